using System;
using System.Collections;
using System.Collections.Generic;

namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职位的集合
    /// </summary>
    [Serializable]
    public class PositionCollection : IEnumerable
    {
        private readonly List<Position> items = new List<Position>();

        public int Count
        {
            get { return items.Count; }
        }

        public Position this[int index]
        {
            get { return items[index]; }
        }

        internal void Add(Position position)
        {
            items.Add(position);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
