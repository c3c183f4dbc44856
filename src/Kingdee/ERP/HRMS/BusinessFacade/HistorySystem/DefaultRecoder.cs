/*
 * Runs whatever SELECT text the caller passes, with no parameters, and returns the resulting table
 * unchanged.
 */
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HistorySystem
{
    /// <summary>
    /// 历史记录的查询：按页面给出的SQL取数
    /// </summary>
    public class DefaultRecoder
    {
        public static DataTable LoadData(string sql)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(sql, out dt);
            return dt;
        }
    }
}
