using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 流程定义的审批活动（表T_WF_defactivity，按FSeq依次进行；流程与活动的ID以GUID文本存放）
    /// </summary>
    [Serializable]
    public class Activity
    {
        private List<Participant> participants;

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>活动的参与者</summary>
        public List<Participant> Participants
        {
            get
            {
                if (participants == null)
                {
                    participants = Participant.Load(ID);
                }
                return participants;
            }
        }

        /// <summary>流程的审批活动，按顺序</summary>
        internal static List<Activity> Load(Guid processId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT FActivityID, FName FROM T_WF_defactivity WHERE FProcessID = @process ORDER BY FSeq",
                out dt, DbUtils.MakeVarCharInParam("process", processId.ToString(), 36));
            List<Activity> activities = new List<Activity>();
            foreach (DataRow row in dt.Rows)
            {
                Activity activity = new Activity();
                activity.ID = DbUtils.GetGuidValue(row["FActivityID"]);
                activity.Name = DbUtils.GetStringValue(row["FName"]);
                activities.Add(activity);
            }
            return activities;
        }
    }
}
