/*
 * Supports building the contract report's SQL. It resolves a field's display name and produces a
 * LEFT JOIN fragment for an extra employee table, joined on EM_ID to the report's s__HM_Employees.
 */
using System;
using System.Text.RegularExpressions;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职员合同报表：字段的显示名，以及报表固定的表（别名s__表名）以外的职员信息表的连接
    /// </summary>
    public class ContractControlReport
    {
        private static readonly Regex Identifier = new Regex(@"^\w+$");

        /// <summary>字段（HRMS_Fields的ID）的显示名，没有这个字段时为空串</summary>
        public static string GetFieldName(string fieldId)
        {
            // lower is needed because the uuid ID renders as lowercase text. A null fieldId is
            // sent as an empty string, which matches no row.
            return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT Name FROM HRMS_Fields WHERE ID::text = lower(@id)",
                DbUtils.MakeVarCharInParam("id", fieldId ?? string.Empty, 50)));
        }

        /// <summary>
        /// 报表固定的表以外的职员信息表tableName（可为别名“s__表名”）的连接：按EM_ID左连接到报表的职员（s__HM_Employees）；
        /// 表名不是标识符时为空串。sysName为选用的字段（连接与它无关）
        /// </summary>
        public static string GetSqlFromPart(string sysName, string tableName)
        {
            // When the regex does not match, for example "a.b" or "a b", no fragment is produced.
            if (tableName == null || !Identifier.IsMatch(tableName))
            {
                return string.Empty;
            }
            string table = tableName.StartsWith("s__", StringComparison.OrdinalIgnoreCase) ? tableName.Substring(3) : tableName;
            // For s__HM_EM_Contracts, the fragment is "LEFT JOIN HM_EM_Contracts
            // s__HM_EM_Contracts ON s__HM_EM_Contracts.EM_ID = s__HM_Employees.EM_ID ". The
            // trailing space lets fragments be appended one after another.
            return "LEFT JOIN " + table + " " + tableName + " ON " + tableName + ".EM_ID = s__HM_Employees.EM_ID ";
        }
    }
}
