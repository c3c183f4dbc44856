using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.BaseSystem
{
    /// <summary>
    /// 业务表（表HRMS_Tables）：表名sys_table_name
    /// </summary>
    [Serializable]
    public class Table
    {
        public string SysName { get; private set; }

        /// <summary>按ID取表，没有时为null</summary>
        internal static Table GetTable(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT sys_table_name FROM HRMS_Tables WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            Table table = new Table();
            table.SysName = DbUtils.GetStringValue(dt.Rows[0]["sys_table_name"]);
            return table;
        }
    }
}
