/*
 * A list of activity instances that only code in the same assembly can fill. Other callers can
 * read Count, index by position or enumerate. An index outside 0..Count-1 throws, as it does for
 * List.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 活动实例的集合
    /// </summary>
    [Serializable]
    public class ActivityInstanceCollection : IEnumerable
    {
        private readonly List<ActivityInstance> items = new List<ActivityInstance>();

        public int Count
        {
            get { return items.Count; }
        }

        public ActivityInstance this[int index]
        {
            get { return items[index]; }
        }

        internal void Add(ActivityInstance activityInstance)
        {
            items.Add(activityInstance);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
