/*
 * Describes a form item, which is a process variable from T_WF_defvariant bound to a
 * business-table column through FFieldName. Both queries share one SELECT whose aliases match the
 * column names that the DataRow constructor reads, so rows from GetProcessVariants can be turned
 * into objects directly. Variables with a null FFieldName are never returned.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 流程的表单项：绑定到业务表的列的流程变量（T_WF_defvariant中FFieldName不为空的行）。
    /// FieldName为存值（显示文字）的列，IDFieldName为存其ID的列（可为空）
    /// </summary>
    [Serializable]
    public class ProcessFormKeyData
    {
        /// <summary>
        /// Callers add further conditions with AND, or an ORDER BY clause, after the process
        /// filter.
        /// </summary>
        private const string SelectSql = "SELECT FVariantID AS ID, FProcessID AS ProcessID, FName AS Name, FFieldName AS FieldName, FIDFieldName AS IDFieldName"
            + " FROM T_WF_defvariant WHERE FFieldName IS NOT NULL AND FProcessID = @process";

        /// <summary>由GetProcessVariants的一行构造</summary>
        public ProcessFormKeyData(DataRow row)
        {
            ProcessID = DbUtils.GetGuidValue(row["ProcessID"]);
            Name = DbUtils.GetStringValue(row["Name"]);
            FieldName = DbUtils.GetStringValue(row["FieldName"]);
            IDFieldName = DbUtils.GetStringValue(row["IDFieldName"]);
        }

        public Guid ProcessID { get; private set; }

        public string Name { get; private set; }

        public string FieldName { get; private set; }

        public string IDFieldName { get; private set; }

        /// <summary>流程中名为name的表单项，没有时为null</summary>
        public static ProcessFormKeyData GetInstance(Guid processId, string name)
        {
            DataTable dt;
            // The name parameter is limited to 100 characters, and the first matching row is used.
            DbUtils.RunSelectCommand(SelectSql + " AND FName = @name", out dt,
                DbUtils.MakeGuidInParam("process", processId), DbUtils.MakeNVarCharInParam("name", name, 100));
            return dt.Rows.Count == 0 ? null : new ProcessFormKeyData(dt.Rows[0]);
        }

        /// <summary>流程的表单项：列ID、ProcessID、Name、FieldName、IDFieldName</summary>
        public static DataTable GetProcessVariants(Guid processId)
        {
            DataTable dt;
            // Returns the raw table, sorted by variable name, for binding or for the DataRow
            // constructor.
            DbUtils.RunSelectCommand(SelectSql + " ORDER BY FName", out dt, DbUtils.MakeGuidInParam("process", processId));
            return dt;
        }
    }
}
