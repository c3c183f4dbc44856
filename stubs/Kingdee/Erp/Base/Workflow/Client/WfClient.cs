// Stand-in for the host workflow engine's client (Kingdee.Erp.Base.Workflow.Client): reads the
// engine's process instances (table T_WF_RunObject, objects of type WfProcess) from the
// application's database, through the query function the application sets.
using System;

namespace Kingdee.Erp.Base.Workflow.Client
{
    public class WfClient
    {
        /// <summary>Runs a query and returns its first value; set by the application that owns the database.</summary>
        public static Func<string, object> ExecuteScalar { get; set; }

        /// <summary>Number of process instances that meet the filter (a condition on T_WF_RunObject's columns).</summary>
        public int GetProcessInstancesListCountByFilter(string filter)
        {
            return Convert.ToInt32(ExecuteScalar("SELECT count(*) FROM T_WF_RunObject WHERE FObjectType = 'WfProcess' AND (" + filter + ")"));
        }
    }
}
