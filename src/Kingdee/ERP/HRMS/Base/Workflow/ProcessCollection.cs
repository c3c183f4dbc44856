/*
 * Wraps a list of process definitions that outside code can count, index and enumerate but not
 * change, since Add is internal to this assembly.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 流程定义的集合
    /// </summary>
    [Serializable]
    public class ProcessCollection : IEnumerable
    {
        private readonly List<Process> items = new List<Process>();

        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// An index outside 0 to Count - 1 throws from the underlying list.
        /// </summary>
        public Process this[int index]
        {
            get { return items[index]; }
        }

        internal void Add(Process process)
        {
            items.Add(process);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
