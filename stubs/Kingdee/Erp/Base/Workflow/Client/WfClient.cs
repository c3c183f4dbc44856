// Stand-in for the host's workflow engine client (Kingdee.Erp.Base.Workflow.Client): reads a process
// definition (its activities, T_WF_DefActivity, and the transitions between them, T_WF_DefTransition)
// and counts the engine's process instances (table T_WF_RunObject, objects of type WfProcess), all
// through the query function the application sets (the database of the logged-in account set).
using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.Erp.Base.Workflow.Model;

namespace Kingdee.Erp.Base.Workflow.Client
{
    public class WfClient
    {
        /// <summary>The process with its activities linked by their transitions; null when it has no activities.</summary>
        public Process GetProcess(string processId)
        {
            Dictionary<string, Activity> activities = new Dictionary<string, Activity>();
            Process process = new Process();
            foreach (DataRow row in Select("SELECT FActivityID, FName, FStartMode, FType FROM T_WF_DefActivity WHERE FProcessID = @p ORDER BY FIndex", processId).Rows)
            {
                Activity activity = new Activity((string)row[0], (string)row[1], Convert.ToInt32(row[2]));
                activities[activity.Id] = activity;
                int type = Convert.ToInt32(row[3]);
                if (type == Activity.StartType)
                {
                    process.StartActivity = activity;
                }
                else if (type == Activity.EndType)
                {
                    process.EndActivity = activity;
                }
            }
            if (activities.Count == 0)
            {
                return null;
            }
            foreach (DataRow row in Select("SELECT t.FFromActivityID, t.FToActivityID FROM T_WF_DefTransition t JOIN T_WF_DefActivity a"
                + " ON a.FProcessID = t.FProcessID AND a.FActivityID = t.FToActivityID WHERE t.FProcessID = @p ORDER BY a.FIndex", processId).Rows)
            {
                Activity from, to;
                if (activities.TryGetValue((string)row[0], out from) && activities.TryGetValue((string)row[1], out to)
                    && !from.PostActivities.Contains(to.Id))
                {
                    from.PostActivities.Add(to.Id, to);
                }
            }
            return process;
        }

        /// <summary>Runs a query (its one parameter @p given as the second argument) and returns its rows; set by the application that owns the database.</summary>
        public static Func<string, string, DataTable> Select { get; set; }

        /// <summary>Number of process instances that meet the filter (a condition on T_WF_RunObject's columns).</summary>
        public int GetProcessInstancesListCountByFilter(string filter)
        {
            return Convert.ToInt32(Select("SELECT count(*) FROM T_WF_RunObject WHERE FObjectType = 'WfProcess' AND (" + filter + ")", string.Empty).Rows[0][0]);
        }
    }
}
