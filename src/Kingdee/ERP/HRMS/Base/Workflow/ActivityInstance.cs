using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 活动实例（T_WF_RunObject中FObjectType为WfActivity的对象；开始节点的FActivityDefId为空）。
    /// 分派给参与者的记录在T_WF_RunAssignment；打开的审批活动给其参与者的用户发任务（MS_Message，MsgType 1），
    /// 活动完成时这些任务标为已处理。
    /// </summary>
    [Serializable]
    public class ActivityInstance
    {
        internal const string SelectSql = "SELECT FKey, FProcessInstID, FActivityDefId, FState FROM T_WF_RunObject WHERE FObjectType = 'WfActivity' ";

        private Guid processInstanceId;

        public Guid Id { get; private set; }

        /// <summary>活动定义的ID（开始节点为Guid.Empty）</summary>
        public Guid DefinitionId { get; private set; }

        public ActivityInstanceState State { get; private set; }

        public ProcessInstance ProcessInstance
        {
            get { return ProcessInstanceFactory.Instance.GetProcessInstance(processInstanceId); }
        }

        /// <summary>分派给的参与者（有用户的职员）的用户</summary>
        public UserCollection Actors
        {
            get
            {
                DataTable dt;
                DbUtils.RunSelectCommand("SELECT FResourceID FROM T_WF_RunAssignment WHERE FActivityInstID = @id ORDER BY FResourceName",
                    out dt, DbUtils.MakeGuidInParam("id", Id));
                UserCollection users = new UserCollection();
                foreach (DataRow row in dt.Rows)
                {
                    User user = User.GetUserByEmployee(DbUtils.GetGuidValue(row["FResourceID"]));
                    if (user != null)
                    {
                        users.Add(user);
                    }
                }
                return users;
            }
        }

        /// <summary>完成活动：关闭活动和它的分派，参与者的任务标为已处理</summary>
        public void Complete()
        {
            DbUtils.RunCommand("UPDATE T_WF_RunObject SET FState = 'closed.completed', FCompleteDateTime = now() WHERE FKey = @id",
                DbUtils.MakeGuidInParam("id", Id));
            DbUtils.RunCommand("UPDATE T_WF_RunAssignment SET FStatus = 1 WHERE FActivityInstID = @id", DbUtils.MakeGuidInParam("id", Id));
            DbUtils.RunCommand("UPDATE MS_Message SET IsDeal = 1 WHERE MsgType = 1 AND UrlPath LIKE @url",
                DbUtils.MakeVarCharInParam("url", "%ActivityInstanceId=" + Id + "&%", 1000));
            State = ActivityInstanceState.Completed;
        }

        /// <summary>流程实例的开始节点：分派给发起人，即已完成</summary>
        internal static ActivityInstance CreateStart(ProcessInstance processInstance)
        {
            Guid id = Insert(processInstance, Guid.Empty, "closed.completed");
            Assign(id, processInstance, processInstance.InitiatorEmID, 1);
            return ActivityInstanceFactory.Instance.GetActivityInstance(id);
        }

        /// <summary>打开流程实例的一个审批活动：分派给其参与者，参与者的用户各收到一个任务</summary>
        internal static ActivityInstance Create(ProcessInstance processInstance, Activity activity)
        {
            Guid id = Insert(processInstance, activity.ID, "open.running");
            List<Guid> assigned = new List<Guid>();
            foreach (Participant participant in activity.Participants)
            {
                foreach (Guid employeeId in participant.GetEmployeeIds(processInstance))
                {
                    if (employeeId == Guid.Empty || assigned.Contains(employeeId))
                    {
                        continue;
                    }
                    assigned.Add(employeeId);
                    Assign(id, processInstance, employeeId, 0);
                    SendTask(id, processInstance, activity, employeeId);
                }
            }
            return ActivityInstanceFactory.Instance.GetActivityInstance(id);
        }

        private static Guid Insert(ProcessInstance processInstance, Guid activityId, string state)
        {
            Guid id = Guid.NewGuid();
            DbUtils.RunCommand("INSERT INTO T_WF_RunObject (FKey, FObjectType, FProcessDefId, FProcessInstID, FActivityDefId, FProcessInstName, FState, FInitiatorID, FCompleteDateTime)"
                + " SELECT @id, 'WfActivity', FProcessDefId, FKey, CAST(NULLIF(@act, '') AS uuid), FProcessInstName, @state, FInitiatorID,"
                + " CASE WHEN @state LIKE 'closed.%' THEN now() END FROM T_WF_RunObject WHERE FKey = @process",
                DbUtils.MakeGuidInParam("id", id), DbUtils.MakeVarCharInParam("act", activityId == Guid.Empty ? string.Empty : activityId.ToString(), 36),
                DbUtils.MakeVarCharInParam("state", state, 100), DbUtils.MakeGuidInParam("process", processInstance.Id));
            return id;
        }

        private static void Assign(Guid activityInstanceId, ProcessInstance processInstance, Guid employeeId, int status)
        {
            DbUtils.RunCommand("INSERT INTO T_WF_RunAssignment (FActivityInstID, FProcessInstID, FResourceID, FResourceName, FStatus)"
                + " SELECT @act, @process, @emp, (SELECT Name FROM HM_Employees WHERE EM_ID = @emp), @status",
                DbUtils.MakeGuidInParam("act", activityInstanceId), DbUtils.MakeGuidInParam("process", processInstance.Id),
                DbUtils.MakeGuidInParam("emp", employeeId), DbUtils.MakeIntInParam("status", status));
        }

        /// <summary>给参与者（职员）的用户发审批任务，链接到工作流表单；职员没有用户时不发</summary>
        private static void SendTask(Guid activityInstanceId, ProcessInstance processInstance, Activity activity, Guid employeeId)
        {
            User user = User.GetUserByEmployee(employeeId);
            if (user == null)
            {
                return;
            }
            Guid msgId = Guid.NewGuid();
            string subject = "请审批：" + processInstance.InitiatorName + "的" + processInstance.ProcessName;
            string body = processInstance.InitiatorName + "提交了" + processInstance.ProcessName + "，请在“" + activity.Name + "”处理。";
            string url = "MessageCenter/WorkflowForm.aspx?ActivityInstanceId=" + activityInstanceId + "&msgid=" + msgId;
            DbUtils.RunCommand("INSERT INTO MS_Message (ID, SenderName, RecieverID, Subject, Body, MsgType, UrlPath, IsRead, IsDeal, RecDate)"
                + " VALUES (@id, @sender, @reciever, @subject, @body, @type, @url, 0, 0, now())",
                DbUtils.MakeGuidInParam("id", msgId), DbUtils.MakeNVarCharInParam("sender", processInstance.InitiatorName, 100),
                DbUtils.MakeGuidInParam("reciever", user.ID), DbUtils.MakeNVarCharInParam("subject", subject, 400),
                DbUtils.MakeNVarCharInParam("body", body, 4000), DbUtils.MakeIntInParam("type", Message.TaskType),
                DbUtils.MakeNVarCharInParam("url", url, 1000));
        }

        internal static ActivityInstance FromRow(DataRow row)
        {
            ActivityInstance ai = new ActivityInstance();
            ai.Id = DbUtils.GetGuidValue(row["FKey"]);
            ai.processInstanceId = DbUtils.GetGuidValue(row["FProcessInstID"]);
            ai.DefinitionId = DbUtils.GetGuidValue(row["FActivityDefId"]);
            string state = DbUtils.GetStringValue(row["FState"]);
            ai.State = state == "open.running" ? ActivityInstanceState.Open
                : state.StartsWith("closed.") ? ActivityInstanceState.Completed : ActivityInstanceState.Initial;
            return ai;
        }

        /// <summary>是否已完成</summary>
        public bool IsComplated
        {
            get { return State == ActivityInstanceState.Completed; }
        }

        /// <summary>活动的参与者在该流程实例中对应的用户（尚未分派时即将分派给的人）</summary>
        public UserCollection PreActors
        {
            get
            {
                ProcessInstance processInstance = ProcessInstance;
                UserCollection users = new UserCollection();
                Activity activity = DefinitionId == Guid.Empty ? processInstance.Definition.StartActivity
                    : processInstance.Definition.Activities.Find(a => a.ID == DefinitionId);
                if (activity == null)
                {
                    return users;
                }
                List<Guid> assigned = new List<Guid>();
                foreach (Participant participant in activity.Participants)
                {
                    foreach (Guid employeeId in participant.GetEmployeeIds(processInstance))
                    {
                        User user = employeeId == Guid.Empty || assigned.Contains(employeeId) ? null : User.GetUserByEmployee(employeeId);
                        if (user != null)
                        {
                            assigned.Add(employeeId);
                            users.Add(user);
                        }
                    }
                }
                return users;
            }
        }
    }
}
