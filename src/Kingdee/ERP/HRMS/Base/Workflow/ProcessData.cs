/*
 * Holds form values for a process instance, with values set in memory layered over the
 * business-table row that came with the instance. Reads check the set values first, then the row,
 * and fall back to an empty string. Writes go only into the dictionaries, never into the row.
 * Temporary values are kept apart, by name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 表单数据：已有流程实例的为其业务表的一行，新的为提交时写入业务表的值
    /// </summary>
    public class ProcessData : IProcessData
    {
        private readonly DataRow row;
        /// <summary>
        /// Keyed by column name without regard to case, so "Name" and "NAME" are the same entry.
        /// </summary>
        private readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Uses the default comparer, so unlike values its names are case-sensitive.
        /// </summary>
        private readonly Dictionary<string, string> tempValues = new Dictionary<string, string>();

        internal ProcessData(ProcessInstance processInstance, DataRow row)
        {
            ProcessInstance = processInstance;
            ProcessID = processInstance.ProcessId;
            this.row = row;
        }

        internal ProcessData(Guid processId)
        {
            ProcessID = processId;
        }

        public ProcessInstance ProcessInstance { get; internal set; }

        /// <summary>流程定义的ID</summary>
        internal Guid ProcessID { get; private set; }

        /// <summary>设置的表单值：业务表的列 → 值</summary>
        internal Dictionary<string, string> Values
        {
            get { return values; }
        }

        /// <summary>临时值：名称 → 值</summary>
        internal Dictionary<string, string> TempValues
        {
            get { return tempValues; }
        }

        public string GetString(ProcessFormKeyData key)
        {
            string value;
            if (values.TryGetValue(key.FieldName, out value))
            {
                return value;
            }
            // The row is null for new form data built from a process ID, and columns that the row
            // lacks read as empty.
            if (row != null && row.Table.Columns.Contains(key.FieldName))
            {
                return DbUtils.GetStringValue(row[key.FieldName]);
            }
            return string.Empty;
        }

        public void SetValue(ProcessFormKeyData key, string value)
        {
            values[key.FieldName] = value;
        }

        public void SetValueID(ProcessFormKeyData key, string id)
        {
            // An item with no ID column ignores the ID.
            if (!string.IsNullOrEmpty(key.IDFieldName))
            {
                values[key.IDFieldName] = id;
            }
        }

        public void SetTempValue(string name, string value)
        {
            tempValues[name] = value;
        }
    }
}
