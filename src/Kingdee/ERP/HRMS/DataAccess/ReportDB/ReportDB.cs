/*
 * Reads and sets the change markers on the HRMS_Tables catalogue that drive refreshing of the
 * custom report data dictionary. It lists the tables flagged as changed, takes the newest update
 * time as the dictionary's date, and flags a single table as changed with a position and a time.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.DataAccess.ReportDB
{
    /// <summary>
    /// 自定义报表数据字典的数据访问：表目录HRMS_Tables中各表在数据字典中的异动（HrdbXmlChanged为1的表要刷新，
    /// HrdbXmlPosition为异动位置，HrdbXmlUpdateTime为更新时间）
    /// </summary>
    public class ReportDB
    {
        /// <summary>在数据字典中有异动、要刷新的表：ID、sys_table_name</summary>
        public static DataTable HaTableChanged()
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT ID, sys_table_name FROM HRMS_Tables WHERE HrdbXmlChanged = 1", out dt);
            return dt;
        }

        /// <summary>
        /// 数据字典的日期：表目录最近一次异动的更新时间（到秒），没有时为DateTime.MinValue。生成的数据字典在DATE中记下它
        /// </summary>
        public static DateTime GetXmlDateTime()
        {
            object value = DbUtils.RunScalarCommand("SELECT max(HrdbXmlUpdateTime) FROM HRMS_Tables");
            // max over no rows, or over rows whose time is null, gives DBNull, and that case
            // returns DateTime.MinValue.
            if (value == null || value == DBNull.Value)
            {
                return DateTime.MinValue;
            }
            DateTime time = Convert.ToDateTime(value);
            // Drops fractions of a second, so a stored value of 10:15:30.750 becomes 10:15:30.
            return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second);
        }

        /// <summary>记下表在数据字典中有异动：异动位置、更新时间（空为现在）</summary>
        public static void UpdateTableHrdbXmlSetChanged(string changedPosition, string updateTime, Guid tableId)
        {
            // Null or empty means the current time. Any other text is parsed by Convert.ToDateTime
            // under the current culture, which throws FormatException if it cannot be parsed.
            DateTime time = string.IsNullOrEmpty(updateTime) ? DateTime.Now : Convert.ToDateTime(updateTime);
            // A null position is stored as an empty string. Only the row with the given ID is
            // updated, and an ID that matches no row changes nothing.
            DbUtils.RunCommand("UPDATE HRMS_Tables SET HrdbXmlChanged = 1, HrdbXmlPosition = @position, HrdbXmlUpdateTime = @time WHERE ID = @id",
                DbUtils.MakeNVarCharInParam("position", changedPosition ?? string.Empty, 200),
                DbUtils.MakeDateTimeInParam("time", time),
                DbUtils.MakeGuidInParam("id", tableId));
        }
    }
}
