// Stand-in for the host's workflow engine client (Kingdee.Erp.Base.Workflow.Client): reads a process
// definition (its activities, T_WF_DefActivity, and the transitions between them, T_WF_DefTransition)
// from the database of the logged-in account set (session "ConnectionString", else the system
// connection "hr"), and counts the engine's process instances (table T_WF_RunObject, objects of
// type WfProcess) through the query function the application sets.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using Kingdee.Erp.Base.Workflow.Model;
using Npgsql;

namespace Kingdee.Erp.Base.Workflow.Client
{
    public class WfClient
    {
        /// <summary>The process with its activities linked by their transitions; null when it has no activities.</summary>
        public Process GetProcess(string processId)
        {
            Dictionary<string, Activity> activities = new Dictionary<string, Activity>();
            Process process = new Process();
            using (NpgsqlConnection conn = new NpgsqlConnection(ConnectionString))
            {
                conn.Open();
                using (NpgsqlCommand cmd = new NpgsqlCommand(
                    "SELECT FActivityID, FName, FStartMode, FType FROM T_WF_DefActivity WHERE FProcessID = @p ORDER BY FIndex", conn))
                {
                    cmd.Parameters.AddWithValue("p", processId);
                    using (NpgsqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Activity activity = new Activity(reader.GetString(0), reader.GetString(1), reader.GetInt32(2));
                            activities[activity.Id] = activity;
                            int type = reader.GetInt32(3);
                            if (type == Activity.StartType)
                            {
                                process.StartActivity = activity;
                            }
                            else if (type == Activity.EndType)
                            {
                                process.EndActivity = activity;
                            }
                        }
                    }
                }
                if (activities.Count == 0)
                {
                    return null;
                }
                using (NpgsqlCommand cmd = new NpgsqlCommand(
                    "SELECT t.FFromActivityID, t.FToActivityID FROM T_WF_DefTransition t JOIN T_WF_DefActivity a"
                    + " ON a.FProcessID = t.FProcessID AND a.FActivityID = t.FToActivityID WHERE t.FProcessID = @p ORDER BY a.FIndex", conn))
                {
                    cmd.Parameters.AddWithValue("p", processId);
                    using (NpgsqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Activity from, to;
                            if (activities.TryGetValue(reader.GetString(0), out from) && activities.TryGetValue(reader.GetString(1), out to)
                                && !from.PostActivities.Contains(to.Id))
                            {
                                from.PostActivities.Add(to.Id, to);
                            }
                        }
                    }
                }
            }
            return process;
        }

        private static string ConnectionString
        {
            get
            {
                HttpContext context = HttpContext.Current;
                string connString = context != null && context.Session != null ? context.Session["ConnectionString"] as string : null;
                return string.IsNullOrEmpty(connString) ? ConfigurationManager.ConnectionStrings["hr"].ConnectionString : connString;
            }
        }

        /// <summary>Runs a query and returns its first value; set by the application that owns the database.</summary>
        public static Func<string, object> ExecuteScalar { get; set; }

        /// <summary>Number of process instances that meet the filter (a condition on T_WF_RunObject's columns).</summary>
        public int GetProcessInstancesListCountByFilter(string filter)
        {
            return Convert.ToInt32(ExecuteScalar("SELECT count(*) FROM T_WF_RunObject WHERE FObjectType = 'WfProcess' AND (" + filter + ")"));
        }
    }
}
