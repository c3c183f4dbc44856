/*
 * Lists the multi-record employee tables that a named report can attach. The report name is fixed
 * at construction, and each read of MultiTableInfo runs a fresh query matching that name
 * case-insensitively.
 */
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 报表的参照数据：报表可附加的职员多记录信息表（为报表登记的见表HR_RPT_MultiTable，其余职员信息表见HRMS_Tables）
    /// </summary>
    public class ReportRefData
    {
        private const string EmployeeCategory = "Human.Employee";

        private readonly string reportName;

        public ReportRefData(string reportName)
        {
            // A null name is stored as an empty string, so the query parameter is never null and a
            // null name simply finds no registered tables.
            this.reportName = reportName ?? string.Empty;
        }

        public string ReportName
        {
            get { return reportName; }
        }

        /// <summary>报表可附加的多记录信息表：TableID、TableName、TableEnName、TableChtName（没有译名时同TableName）：为报表登记的按顺序在前，其后为其余职员信息表</summary>
        public DataTable MultiTableInfo
        {
            get
            {
                DataTable dt;
                // The first half of the UNION tags tables registered for the report with
                // Registered 0 and their Sequence_. The second half tags the other Human.Employee
                // tables with Registered 1 and sequence 0, and NOT EXISTS keeps a registered table
                // from appearing twice. The outer ORDER BY then puts registered tables first in
                // sequence order and the rest by name. All three name columns repeat Name.
                DbUtils.RunSelectCommand("SELECT TableID, TableName, TableEnName, TableChtName FROM ("
                    + "SELECT t.ID::text AS TableID, t.Name AS TableName, t.Name AS TableEnName, t.Name AS TableChtName, 0 AS Registered, m.Sequence_"
                    + " FROM HR_RPT_MultiTable m JOIN HRMS_Tables t ON t.ID = m.TableID WHERE lower(m.ReportName) = lower(@report)"
                    + " UNION ALL SELECT t.ID::text, t.Name, t.Name, t.Name, 1, 0 FROM HRMS_Tables t WHERE t.Category = @category"
                    + " AND NOT EXISTS (SELECT 1 FROM HR_RPT_MultiTable m WHERE m.TableID = t.ID AND lower(m.ReportName) = lower(@report))"
                    + ") x ORDER BY Registered, Sequence_, TableName",
                    out dt, DbUtils.MakeNVarCharInParam("report", reportName, 100), DbUtils.MakeNVarCharInParam("category", EmployeeCategory, 100));
                return dt;
            }
        }
    }
}
