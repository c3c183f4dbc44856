/*
 * Each activity instance is a T_WF_RunObject row with FObjectType 'WfActivity'. Its assignments to
 * employees are T_WF_RunAssignment rows, and its approval tasks are MS_Message rows whose UrlPath
 * carries the instance ID. Create and CreateStart insert a row and assign participants. Active,
 * Trans, InsuranceTransBack, Close and Complete move the state text between
 * open.not_running.not_started, open.running and closed.*, and FromRow maps that text back onto
 * ActivityInstanceState. ProcessInstance, Actors, WorkItems and IsTransited query the database on
 * every read, whereas State holds the value read at load plus this object's own updates.
 */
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
        /// <summary>
        /// Callers append conditions that begin with AND. The trailing space keeps the joined text
        /// valid SQL.
        /// </summary>
        internal const string SelectSql = "SELECT FKey, FProcessInstID, FActivityDefId, FState FROM T_WF_RunObject WHERE FObjectType = 'WfActivity' ";

        private Guid processInstanceId;

        public Guid Id { get; private set; }

        /// <summary>活动定义的ID（开始节点为Guid.Empty）</summary>
        public Guid DefinitionId { get; private set; }

        public ActivityInstanceState State { get; private set; }

        /// <summary>
        /// Fetched through the factory on every access and never cached, so repeated reads return
        /// separate objects.
        /// </summary>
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
                // Assignments to employees without a user account are skipped, so the result can
                // hold fewer users than there are assignment rows.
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
            // This marks the row closed, sets every assignment to status 1 (handled), then marks
            // task messages dealt with. Tasks are matched by the "ActivityInstanceId=<id>&"
            // fragment that SendTask writes into UrlPath.
            DbUtils.RunCommand("UPDATE T_WF_RunObject SET FState = 'closed.completed', FCompleteDateTime = now() WHERE FKey = @id",
                DbUtils.MakeGuidInParam("id", Id));
            DbUtils.RunCommand("UPDATE T_WF_RunAssignment SET FStatus = 1 WHERE FActivityInstID = @id", DbUtils.MakeGuidInParam("id", Id));
            DbUtils.RunCommand("UPDATE MS_Message SET IsDeal = 1 WHERE MsgType = 1 AND UrlPath LIKE @url",
                DbUtils.MakeVarCharInParam("url", "%ActivityInstanceId=" + Id + "&%", 1000));
            // State is updated in memory after the database writes, so this object matches its row
            // without a reload.
            State = ActivityInstanceState.Completed;
            // Only an end activity completes the whole process. That means the last approval
            // activity, or a start node created as the end.
            if (Definition.IsEndActivity)
            {
                ProcessInstance.Complete();
            }
        }

        /// <summary>流程实例的开始节点：分派给发起人，即已完成</summary>
        internal static ActivityInstance CreateStart(ProcessInstance processInstance)
        {
            // The start node is inserted already closed. Its one assignment, to the initiator, is
            // written with status 1 (already handled).
            Guid id = Insert(processInstance, Guid.Empty, "closed.completed");
            Assign(id, processInstance, processInstance.InitiatorEmID, 1);
            return ActivityInstanceFactory.Instance.GetActivityInstance(id);
        }

        /// <summary>打开流程实例的一个审批活动：分派给其参与者，参与者的用户各收到一个任务</summary>
        internal static ActivityInstance Create(ProcessInstance processInstance, Activity activity)
        {
            Guid id = Insert(processInstance, activity.ID, "open.running");
            List<Guid> assigned = new List<Guid>();
            // Employees are deduplicated across all participants and Guid.Empty is skipped.
            // Someone named by two participants therefore gets one assignment and one task.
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
            // Reading back through the factory returns the instance with the state parsed from the
            // new row.
            return ActivityInstanceFactory.Instance.GetActivityInstance(id);
        }

        private static Guid Insert(ProcessInstance processInstance, Guid activityId, string state)
        {
            Guid id = Guid.NewGuid();
            // The new row copies the definition, instance name and initiator from the process
            // instance's own row. If that row does not exist, nothing is inserted, and reading the
            // returned ID gives null. An empty activity ID is sent as '', and NULLIF stores it as
            // NULL, which is how the start node is marked. A closed.* state also stamps
            // FCompleteDateTime.
            DbUtils.RunCommand("INSERT INTO T_WF_RunObject (FKey, FObjectType, FProcessDefId, FProcessInstID, FActivityDefId, FProcessInstName, FState, FInitiatorID, FCompleteDateTime)"
                + " SELECT @id, 'WfActivity', FProcessDefId, FKey, CAST(NULLIF(@act, '') AS uuid), FProcessInstName, @state, FInitiatorID,"
                + " CASE WHEN @state LIKE 'closed.%' THEN now() END FROM T_WF_RunObject WHERE FKey = @process",
                DbUtils.MakeGuidInParam("id", id), DbUtils.MakeVarCharInParam("act", activityId == Guid.Empty ? string.Empty : activityId.ToString(), 36),
                DbUtils.MakeVarCharInParam("state", state, 100), DbUtils.MakeGuidInParam("process", processInstance.Id));
            return id;
        }

        private static void Assign(Guid activityInstanceId, ProcessInstance processInstance, Guid employeeId, int status)
        {
            // The employee's name is copied into FResourceName at insert time, and Actors and
            // WorkItems order by it. Status 0 is pending and 1 is handled.
            DbUtils.RunCommand("INSERT INTO T_WF_RunAssignment (FActivityInstID, FProcessInstID, FResourceID, FResourceName, FStatus)"
                + " SELECT @act, @process, @emp, (SELECT Name FROM HM_Employees WHERE EM_ID = @emp), @status",
                DbUtils.MakeGuidInParam("act", activityInstanceId), DbUtils.MakeGuidInParam("process", processInstance.Id),
                DbUtils.MakeGuidInParam("emp", employeeId), DbUtils.MakeIntInParam("status", status));
        }

        /// <summary>给参与者（职员）的用户发审批任务，链接到工作流表单；职员没有用户时不发</summary>
        private static void SendTask(Guid activityInstanceId, ProcessInstance processInstance, Activity activity, Guid employeeId)
        {
            // An employee without a user still keeps the assignment made by Create but receives no
            // task.
            User user = User.GetUserByEmployee(employeeId);
            if (user == null)
            {
                return;
            }
            Guid msgId = Guid.NewGuid();
            string subject = "请审批：" + processInstance.InitiatorName + "的" + processInstance.ProcessName;
            string body = processInstance.InitiatorName + "提交了" + processInstance.ProcessName + "，请在“" + activity.Name + "”处理。";
            // The "ActivityInstanceId=<id>&msgid=" layout of this URL is what Complete and Close
            // match with LIKE to mark the task dealt with.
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
            // Only "open.running" maps to Open, and any "closed." prefix maps to Completed. Any
            // other text, including open.not_running.not_started or an empty value, becomes
            // Initial.
            ai.State = state == "open.running" ? ActivityInstanceState.Open
                : state.StartsWith("closed.") ? ActivityInstanceState.Completed : ActivityInstanceState.Initial;
            return ai;
        }

        /// <summary>活动的定义（开始节点为流程的开始活动）</summary>
        public Activity Definition
        {
            get { return ProcessInstance.Definition.GetActivity(DefinitionId); }
        }

        /// <summary>是否已流转（处理完毕，流程已离开该节点或已结束）</summary>
        public bool IsTransited
        {
            get
            {
                // Read from the row on every access, so it reflects a Trans made through another
                // object for the same instance.
                return DbUtils.GetBoolValue(DbUtils.RunScalarCommand("SELECT FTransited FROM T_WF_RunObject WHERE FKey = @id",
                    DbUtils.MakeGuidInParam("id", Id)));
            }
        }

        /// <summary>活动的参与者在该流程实例中对应的用户（尚未分派时即将分派给的人）</summary>
        public UserCollection PreActors
        {
            get
            {
                UserCollection users = new UserCollection();
                // Built from the definition's participants rather than from assignment rows, so it
                // shows who would be assigned even before Active runs. A user the collection
                // already contains is not added again.
                foreach (Guid employeeId in GetParticipantEmployeeIds())
                {
                    User user = User.GetUserByEmployee(employeeId);
                    if (user != null && !users.Contains(user))
                    {
                        users.Add(user);
                    }
                }
                return users;
            }
        }

        /// <summary>待处理的工作项：分派给有用户的职员而未处理的</summary>
        public List<WorkItem> WorkItems
        {
            get
            {
                DataTable dt;
                // Only status 0 rows are pending; handled rows (status 1) are left out. Employees
                // without a user yield no work item.
                DbUtils.RunSelectCommand("SELECT FResourceID FROM T_WF_RunAssignment WHERE FActivityInstID = @id AND FStatus = 0 ORDER BY FResourceName",
                    out dt, DbUtils.MakeGuidInParam("id", Id));
                List<WorkItem> items = new List<WorkItem>();
                foreach (DataRow row in dt.Rows)
                {
                    User user = User.GetUserByEmployee(DbUtils.GetGuidValue(row["FResourceID"]));
                    if (user != null)
                    {
                        items.Add(new WorkItem(user));
                    }
                }
                return items;
            }
        }

        /// <summary>置为未开始</summary>
        public void Init()
        {
            // This only resets the state text and clears the completion time; existing assignments
            // are left untouched.
            SetEngineState("open.not_running.not_started");
            State = ActivityInstanceState.Initial;
        }

        /// <summary>激活：置为打开；还没有分派时分派给活动的参与者（不发任务，由调用者通知）</summary>
        public void Active()
        {
            SetEngineState("open.running");
            State = ActivityInstanceState.Open;
            // Any existing assignment, handled or not, stops new ones from being made. Repeated
            // activation, or reopening a node that already has assignments, therefore adds
            // nothing.
            if (Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM T_WF_RunAssignment WHERE FActivityInstID = @id",
                DbUtils.MakeGuidInParam("id", Id))) > 0)
            {
                return;
            }
            ProcessInstance processInstance = ProcessInstance;
            foreach (Guid employeeId in GetParticipantEmployeeIds())
            {
                Assign(Id, processInstance, employeeId, 0);
            }
        }

        /// <summary>确保节点处于打开并已分派（被打回或新流转到的节点）</summary>
        public void InsuranceActive()
        {
            // The check uses the State this object holds, not a fresh read of the row.
            if (State != ActivityInstanceState.Completed)
            {
                Active();
            }
        }

        /// <summary>删除未处理的工作项（分派）</summary>
        public void ClearWorkItem()
        {
            // Handled rows (status 1) are kept, so the record of who acted survives.
            DbUtils.RunCommand("DELETE FROM T_WF_RunAssignment WHERE FActivityInstID = @id AND FStatus = 0", DbUtils.MakeGuidInParam("id", Id));
        }

        /// <summary>记下用户（其职员）处理了该节点</summary>
        public void AddActor(User user)
        {
            if (user == null || user.EmployeeID == Guid.Empty)
            {
                return;
            }
            // The result is compared with 0 as the count of updated rows. If the user's employee
            // had no assignment, one is inserted already handled, so someone acting outside the
            // assigned list is still recorded.
            if (DbUtils.RunCommand("UPDATE T_WF_RunAssignment SET FStatus = 1 WHERE FActivityInstID = @id AND FResourceID = @emp",
                DbUtils.MakeGuidInParam("id", Id), DbUtils.MakeGuidInParam("emp", user.EmployeeID)) == 0)
            {
                Assign(Id, ProcessInstance, user.EmployeeID, 1);
            }
        }

        /// <summary>流转：建立下一活动的实例（未开始）；已是最后一个活动时流程完成。已流转的不再流转</summary>
        public void Trans()
        {
            Trans(false);
        }

        /// <summary>流转；activate为true时随即激活下一活动的实例</summary>
        public void Trans(bool activate)
        {
            // The FTransited flag makes repeat calls return without creating another instance,
            // whether they come through this object or another one.
            if (IsTransited)
            {
                return;
            }
            // The flag is set before the next instance is created or the process is completed.
            SetTransited();
            ProcessInstance processInstance = ProcessInstance;
            // A null next activity means this was the last one, so the process completes instead
            // of creating an instance.
            Activity next = processInstance.Definition.GetNextActivity(DefinitionId);
            if (next == null)
            {
                processInstance.Complete();
                return;
            }
            // The new instance starts not-started with no assignments until Active runs on it.
            ActivityInstance created = CreateInstance(processInstance, next.ID);
            if (activate)
            {
                created.Active();
            }
        }

        /// <summary>回退：结束该节点，为前一活动（第一个审批活动之前为开始活动）建立新的实例；activate为true时随即激活它</summary>
        public void InsuranceTransBack(bool activate)
        {
            // The node is closed as aborted rather than completed, and Close marks its tasks dealt
            // with.
            Close("closed.aborted");
            SetTransited();
            ProcessInstance processInstance = ProcessInstance;
            // Going back from the first approval activity reaches the start activity. This creates
            // a fresh start-node row with a null FActivityDefId.
            ActivityInstance created = CreateInstance(processInstance, processInstance.Definition.GetPreviousActivity(DefinitionId).ID);
            if (activate)
            {
                created.Active();
            }
        }

        /// <summary>建立流程实例中某活动（Guid.Empty为开始活动）的实例，未开始</summary>
        internal static ActivityInstance CreateInstance(ProcessInstance processInstance, Guid activityId)
        {
            return ActivityInstanceFactory.Instance.GetActivityInstance(Insert(processInstance, activityId, "open.not_running.not_started"));
        }

        /// <summary>结束节点（engineState为closed.*），其任务标为已处理</summary>
        internal void Close(string engineState)
        {
            // Used with a closed.* state, this also stamps FCompleteDateTime.
            SetEngineState(engineState);
            DbUtils.RunCommand("UPDATE MS_Message SET IsDeal = 1 WHERE MsgType = 1 AND UrlPath LIKE @url",
                DbUtils.MakeVarCharInParam("url", "%ActivityInstanceId=" + Id + "&%", 1000));
            State = ActivityInstanceState.Completed;
        }

        private void SetEngineState(string engineState)
        {
            // A state that is not closed.* makes the CASE yield NULL, so reopening a node clears
            // its completion time.
            DbUtils.RunCommand("UPDATE T_WF_RunObject SET FState = @state, FCompleteDateTime = CASE WHEN @state LIKE 'closed.%' THEN now() END WHERE FKey = @id",
                DbUtils.MakeVarCharInParam("state", engineState, 100), DbUtils.MakeGuidInParam("id", Id));
        }

        private void SetTransited()
        {
            DbUtils.RunCommand("UPDATE T_WF_RunObject SET FTransited = 1 WHERE FKey = @id", DbUtils.MakeGuidInParam("id", Id));
        }

        /// <summary>活动定义的参与者在该流程实例中对应的职员（去重）</summary>
        private List<Guid> GetParticipantEmployeeIds()
        {
            ProcessInstance processInstance = ProcessInstance;
            List<Guid> ids = new List<Guid>();
            foreach (Participant participant in Definition.Participants)
            {
                foreach (Guid employeeId in participant.GetEmployeeIds(processInstance))
                {
                    // Guid.Empty is dropped and each employee is kept once, in the order first
                    // seen.
                    if (employeeId != Guid.Empty && !ids.Contains(employeeId))
                    {
                        ids.Add(employeeId);
                    }
                }
            }
            return ids;
        }

        /// <summary>是否已完成</summary>
        public bool IsComplated
        {
            // This reflects only the in-memory State, which does not change when the row is
            // updated elsewhere.
            get { return State == ActivityInstanceState.Completed; }
        }
    }
}
