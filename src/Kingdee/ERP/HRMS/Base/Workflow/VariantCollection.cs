/*
 * Wraps a list of ProcessVariant for enumeration. Only code in this assembly can add to it, and
 * items come back in the order they were added.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 流程变量的集合
    /// </summary>
    [Serializable]
    public class VariantCollection : IEnumerable
    {
        private readonly List<ProcessVariant> items = new List<ProcessVariant>();

        public int Count
        {
            get { return items.Count; }
        }

        internal void Add(ProcessVariant variant)
        {
            items.Add(variant);
        }

        public IEnumerator GetEnumerator()
        {
            // The enumerator is untyped; each item it yields is a ProcessVariant.
            return items.GetEnumerator();
        }
    }
}
