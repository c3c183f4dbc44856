/*
 * Loads a process definition's approval activities from T_WF_defactivity in FSeq order and models
 * the start node as an activity with an empty ID. Load marks the last loaded activity as the end.
 * CreateStart gives the start node the originator as its participant and automatic finish.
 * Participants are loaded on first access and then cached. PostActivities reloads the whole list
 * on every read and finds the successor by position.
 */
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

        private Guid processId;

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>活动的参与者</summary>
        public List<Participant> Participants
        {
            get
            {
                if (participants == null)
                {
                    // The list is queried once per object. The start node's list is preset in
                    // CreateStart, so it never queries with Guid.Empty.
                    participants = Participant.Load(ID);
                }
                return participants;
            }
        }

        /// <summary>流程的审批活动，按顺序</summary>
        internal static List<Activity> Load(Guid processId)
        {
            DataTable dt;
            // The process ID is passed as 36-character text to match the GUID text stored in
            // FProcessID.
            DbUtils.RunSelectCommand("SELECT FActivityID, FName, FFinishMode FROM T_WF_defactivity WHERE FProcessID = @process ORDER BY FSeq",
                out dt, DbUtils.MakeVarCharInParam("process", processId.ToString(), 36));
            List<Activity> activities = new List<Activity>();
            foreach (DataRow row in dt.Rows)
            {
                Activity activity = new Activity();
                activity.ID = DbUtils.GetGuidValue(row["FActivityID"]);
                activity.Name = DbUtils.GetStringValue(row["FName"]);
                activity.FinishMode = (AutomationMode)DbUtils.GetIntValue(row["FFinishMode"]);
                activity.processId = processId;
                activities.Add(activity);
            }
            if (activities.Count > 0)
            {
                // Only the final row becomes the end activity. An empty list marks none, which
                // leaves CreateStart's isEndActivity to make the start node the end.
                activities[activities.Count - 1].IsEndActivity = true;
            }
            return activities;
        }

        public Guid Id
        {
            get { return ID; }
        }

        /// <summary>完成方式</summary>
        public AutomationMode FinishMode { get; private set; }

        /// <summary>是否流程的最后一个活动（其完成即流程完成）</summary>
        public bool IsEndActivity { get; private set; }

        /// <summary>
        /// 流程的开始活动（开始节点，ID为Guid.Empty）：参与者为发起人，自动完成；流程没有审批活动时它也是最后一个活动
        /// </summary>
        internal static Activity CreateStart(Guid processId, bool isEndActivity)
        {
            Activity start = new Activity();
            start.ID = Guid.Empty;
            start.Name = "开始";
            start.FinishMode = AutomationMode.AutoFinish;
            start.IsEndActivity = isEndActivity;
            start.processId = processId;
            start.participants = new List<Participant>();
            start.participants.Add(Participant.CreateOriginator());
            return start;
        }

        /// <summary>其后的活动：开始活动之后为第一个审批活动，审批活动之后为下一个，最后一个之后没有</summary>
        public List<Activity> PostActivities
        {
            get
            {
                List<Activity> activities = Load(processId);
                // Index -1 makes the successor the first approval activity. Example: with three
                // activities, the second gives index 1 and returns the third, while the third
                // gives index 2 and returns an empty list. An ID not in the list also gives -1, so
                // it too yields the first activity.
                int index = ID == Guid.Empty ? -1 : activities.FindIndex(a => a.ID == ID);
                List<Activity> post = new List<Activity>();
                if (index + 1 < activities.Count)
                {
                    post.Add(activities[index + 1]);
                }
                return post;
            }
        }
    }
}
