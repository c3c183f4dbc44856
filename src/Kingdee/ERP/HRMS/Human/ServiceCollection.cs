/*
 * A list of services that callers can count, index and enumerate; only code in this assembly can
 * add to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Kingdee.ERP.HRMS.Human
{
    /// <summary>
    /// 业务的集合
    /// </summary>
    [Serializable]
    public class ServiceCollection : IEnumerable
    {
        private readonly List<Service> items = new List<Service>();

        public int Count
        {
            get { return items.Count; }
        }

        public Service this[int index]
        {
            get { return items[index]; }
        }

        /// <summary>业务在集合中的位置（按ID），没有时为-1</summary>
        public int IndexOf(Service service)
        {
            // Matches by ID rather than by reference, so a separately loaded copy of the same
            // service is still found. A null argument gives -1.
            return service == null ? -1 : items.FindIndex(s => s.ID == service.ID);
        }

        internal void Add(Service service)
        {
            items.Add(service);
        }

        public IEnumerator GetEnumerator()
        {
            // Returns a non-generic enumerator, so foreach yields object unless the loop variable
            // is declared as Service.
            return items.GetEnumerator();
        }
    }
}
