using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 活动定义的参与者（表T_WF_defparticipant）
    /// </summary>
    [Serializable]
    public class Participant
    {
        public ParticipantType Type { get; private set; }

        /// <summary>职员或职位的ID（发起人时为空）</summary>
        public Guid ID { get; private set; }

        internal static List<Participant> Load(Guid activityId)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT FParticipantType, FParticipantID FROM T_WF_defparticipant WHERE FActivityID = @act",
                out dt, DbUtils.MakeGuidInParam("act", activityId));
            List<Participant> participants = new List<Participant>();
            foreach (DataRow row in dt.Rows)
            {
                Participant p = new Participant();
                p.Type = (ParticipantType)DbUtils.GetIntValue(row["FParticipantType"]);
                p.ID = DbUtils.GetGuidValue(row["FParticipantID"]);
                participants.Add(p);
            }
            return participants;
        }

        /// <summary>参与者在该流程实例中对应的职员ID</summary>
        internal List<Guid> GetEmployeeIds(ProcessInstance processInstance)
        {
            List<Guid> ids = new List<Guid>();
            switch (Type)
            {
                case ParticipantType.Employee:
                    ids.Add(ID);
                    break;
                case ParticipantType.Originator:
                    ids.Add(processInstance.InitiatorEmID);
                    break;
                case ParticipantType.Position:
                    DataTable dt;
                    DbUtils.RunSelectCommand("SELECT EmID FROM ORG_Position_Employee WHERE PositionID = @pos ORDER BY IsPrimary DESC",
                        out dt, DbUtils.MakeGuidInParam("pos", ID));
                    foreach (DataRow row in dt.Rows)
                    {
                        ids.Add(DbUtils.GetGuidValue(row["EmID"]));
                    }
                    break;
            }
            return ids;
        }

        /// <summary>发起人（开始活动的参与者）</summary>
        internal static Participant CreateOriginator()
        {
            Participant p = new Participant();
            p.Type = ParticipantType.Originator;
            return p;
        }
    }
}
