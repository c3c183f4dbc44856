/*
 * Runs a whole SQL query built by a report page exactly as given and returns the filled DataTable,
 * adding no parameters, filter or ordering.
 */
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 人事报表的数据
    /// </summary>
    public class Report
    {
        /// <summary>报表页面拼好的查询（职员明细表等）的结果</summary>
        public static DataTable GetReportDataSource(string sql)
        {
            DataTable dt;
            DbUtils.RunSelectCommand(sql, out dt);
            return dt;
        }
    }
}
