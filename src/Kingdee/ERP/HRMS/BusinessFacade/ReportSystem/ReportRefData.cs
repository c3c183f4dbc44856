using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 报表的参照数据：报表可附加的职员多记录信息表（表HR_RPT_MultiTable，信息表见HRMS_Tables）
    /// </summary>
    public class ReportRefData
    {
        private readonly string reportName;

        public ReportRefData(string reportName)
        {
            this.reportName = reportName ?? string.Empty;
        }

        /// <summary>报表可附加的多记录信息表：TableID、TableName、TableEnName、TableChtName（没有译名时同TableName），按顺序</summary>
        public DataTable MultiTableInfo
        {
            get
            {
                DataTable dt;
                DbUtils.RunSelectCommand("SELECT t.ID::text AS TableID, t.Name AS TableName, t.Name AS TableEnName, t.Name AS TableChtName"
                    + " FROM HR_RPT_MultiTable m JOIN HRMS_Tables t ON t.ID = m.TableID WHERE lower(m.ReportName) = lower(@report) ORDER BY m.Sequence_, t.Name",
                    out dt, DbUtils.MakeNVarCharInParam("report", reportName, 100));
                return dt;
            }
        }
    }
}
