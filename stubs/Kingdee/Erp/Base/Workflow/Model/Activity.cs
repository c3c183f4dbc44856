// Stand-in for the host's workflow engine activity definition (Kingdee.Erp.Base.Workflow.Model.Activity):
// an activity of a process and the activities its transitions lead to.
using System.Collections.Specialized;

namespace Kingdee.Erp.Base.Workflow.Model
{
    public class Activity
    {
        /// <summary>T_WF_DefActivity.FType: 1 the start, 2 the end, 0 any other activity.</summary>
        internal const int StartType = 1;
        internal const int EndType = 2;

        private readonly OrderedDictionary postActivities = new OrderedDictionary();

        public Activity(string id, string name, int startMode)
        {
            Id = id;
            Name = name;
            StartMode = startMode;
        }

        public string Id { get; private set; }

        public string Name { get; private set; }

        /// <summary>0 started by the engine itself, 1 started by a person.</summary>
        public int StartMode { get; private set; }

        /// <summary>The activities this one leads to: ID → Activity, in order.</summary>
        public OrderedDictionary PostActivities
        {
            get { return postActivities; }
        }
    }
}
