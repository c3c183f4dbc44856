/*
 * Holds process instances for list pages and supplies them as a DataTable with display columns.
 * The collection is read-only outside this assembly and implements the non-generic ICollection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 流程实例的集合
    /// </summary>
    [Serializable]
    public class ProcessInstanceCollection : ICollection
    {
        private readonly List<ProcessInstance> items = new List<ProcessInstance>();

        public int Count
        {
            get { return items.Count; }
        }

        public ProcessInstance this[int index]
        {
            get { return items[index]; }
        }

        /// <summary>
        /// 列表用的数据：ID、ProcessName（所属流程）、InitiatorName（发起人）、State（状态文字）、CreationTime（创建时间）
        /// </summary>
        public DataTable Data
        {
            get
            {
                // A new table is built on each read, so edits to it do not affect the instances.
                DataTable table = new DataTable();
                table.Columns.Add("ID", typeof(Guid));
                table.Columns.Add("ProcessName", typeof(string));
                table.Columns.Add("InitiatorName", typeof(string));
                table.Columns.Add("State", typeof(string));
                table.Columns.Add("CreationTime", typeof(DateTime));
                foreach (ProcessInstance pi in items)
                {
                    // State gets the display text from StateName, not the enum value, so the
                    // column sorts and filters as text.
                    table.Rows.Add(pi.Id, pi.ProcessName, pi.InitiatorName, pi.StateName, pi.CreationTime);
                }
                return table;
            }
        }

        internal void Add(ProcessInstance processInstance)
        {
            items.Add(processInstance);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        /// <summary>
        /// Copies through the list's ICollection implementation, so errors for array type and
        /// bounds come from List.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            ((ICollection)items).CopyTo(array, index);
        }

        public bool IsSynchronized
        {
            // Not synchronized; SyncRoot returns the collection itself for callers that lock.
            get { return false; }
        }

        public object SyncRoot
        {
            get { return this; }
        }
    }
}
