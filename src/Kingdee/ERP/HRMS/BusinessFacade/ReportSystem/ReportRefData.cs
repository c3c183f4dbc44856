using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 报表的引用数据：报表可选的信息表
    /// </summary>
    public class ReportRefData
    {
        private const string EmployeeCategory = "Human.Employee";

        public ReportRefData(string reportName)
        {
            ReportName = reportName;
        }

        public string ReportName { get; private set; }

        /// <summary>
        /// 可选的多行信息表（职员信息表）：TableID、TableName、TableEnName、TableChtName（信息表目录只有一种名称，三种语言同名）
        /// </summary>
        public DataTable MultiTableInfo
        {
            get
            {
                DataTable dt;
                DbUtils.RunSelectCommand("SELECT ID AS TableID, Name AS TableName, Name AS TableEnName, Name AS TableChtName FROM HRMS_Tables"
                    + " WHERE Category = @category ORDER BY Name", out dt, DbUtils.MakeNVarCharInParam("category", EmployeeCategory, 100));
                return dt;
            }
        }
    }
}
