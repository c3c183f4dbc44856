/*
 * Represents an approval process definition from T_WF_defprocess and creates its instances. Load
 * builds definitions from a WHERE clause supplied by the caller. The approval activities are read
 * once and cached on the object, and the navigation methods treat Guid.Empty as the start activity
 * that comes before the first approval activity. Creating an instance writes a row in
 * Wf_ProcessInstances and a matching engine row in T_WF_RunObject under one new ID, then reloads
 * it through ProcessInstanceFactory. IsValidToCreateProcessInstance checks that every activity can
 * reach at least one user.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.BOS.SystemFramework;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.WebUI;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 流程定义（表T_WF_defprocess）：属于一个业务（FServiceID），FUseStatus 1为启用；
    /// 其审批活动见T_WF_defactivity，可发起它的人见HRMS_ProcessOwners
    /// </summary>
    [Serializable]
    public class Process
    {
        /// <summary>
        /// The trailing space lets Load append its WHERE clause directly.
        /// </summary>
        internal const string SelectSql = "SELECT FProcessID, FName, FServiceID, FUseStatus FROM T_WF_defprocess ";

        /// <summary>
        /// Stays null until Activities is first read. After that the same list is returned, so
        /// later changes to T_WF_defactivity are not seen by this object.
        /// </summary>
        private List<Activity> activities;

        public Guid ID { get; private set; }

        public string Name { get; private set; }

        /// <summary>所属业务的ID</summary>
        public Guid ServiceID { get; private set; }

        /// <summary>1启用 0停用</summary>
        public int UseStatus { get; private set; }

        /// <summary>该流程的实例，新的在前</summary>
        public ProcessInstanceCollection Instances
        {
            // Not cached: each read runs a new query.
            get { return ProcessInstanceFactory.Instance.GetProcessInstanceList(this, null, null); }
        }

        /// <summary>审批活动，按顺序</summary>
        internal List<Activity> Activities
        {
            get
            {
                if (activities == null)
                {
                    activities = Activity.Load(ID);
                }
                return activities;
            }
        }

        /// <summary>
        /// 新建该流程的实例（未提交的单据）：发起人为initiator（其用户为引擎中的发起用户），流程对象为processEmployee
        /// </summary>
        public ProcessInstance CreateProcessInstance(Employee initiator, Employee processEmployee)
        {
            Guid id = Guid.NewGuid();
            // The instance row is written with State 0. A null processEmployee makes the initiator
            // the process employee as well.
            DbUtils.RunCommand("INSERT INTO Wf_ProcessInstances (ID, DefinitionID, InitiatorEmID, FProcessEmpID, State) VALUES (@id, @def, @initiator, @emp, 0)",
                DbUtils.MakeGuidInParam("id", id), DbUtils.MakeGuidInParam("def", ID), DbUtils.MakeGuidInParam("initiator", initiator.ID),
                DbUtils.MakeGuidInParam("emp", processEmployee == null ? initiator.ID : processEmployee.ID));
            // The engine row uses the instance's ID as FKey. Its initiator is the user account
            // whose FEmpID is the initiator employee, found by a subquery.
            DbUtils.RunCommand("INSERT INTO T_WF_RunObject (FKey, FObjectType, FProcessDefId, FProcessInstName, FState, FInitiatorID)"
                + " VALUES (@id, 'WfProcess', @def, @name, 'open.not_running.not_started', (SELECT ID FROM HRMS_Users WHERE FEmpID = @initiator))",
                DbUtils.MakeGuidInParam("id", id), DbUtils.MakeGuidInParam("def", ID), DbUtils.MakeNVarCharInParam("name", Name, 400),
                DbUtils.MakeGuidInParam("initiator", initiator.ID));
            return ProcessInstanceFactory.Instance.GetProcessInstance(id);
        }

        internal static ProcessCollection Load(string where, params IDbDataParameter[] parameters)
        {
            DataTable dt;
            // The where text is joined into the SQL as it stands, so callers include the WHERE
            // keyword and bind values through parameters, as ProcessFactory does. Results are
            // ordered by name.
            DbUtils.RunSelectCommand(SelectSql + where + " ORDER BY FName", out dt, parameters);
            ProcessCollection processes = new ProcessCollection();
            foreach (DataRow row in dt.Rows)
            {
                Process process = new Process();
                process.ID = DbUtils.GetGuidValue(row["FProcessID"]);
                process.Name = DbUtils.GetStringValue(row["FName"]);
                process.ServiceID = DbUtils.GetGuidValue(row["FServiceID"]);
                process.UseStatus = DbUtils.GetIntValue(row["FUseStatus"]);
                processes.Add(process);
            }
            return processes;
        }

        public Guid Id
        {
            get { return ID; }
        }

        /// <summary>开始活动（开始节点的定义，ID为Guid.Empty）</summary>
        public Activity StartActivity
        {
            // A new start activity is built on each read and is told whether the process has no
            // approval activities.
            get { return Activity.CreateStart(ID, Activities.Count == 0); }
        }

        /// <summary>按ID取流程的活动：Guid.Empty为开始活动，不是该流程的活动时为null</summary>
        internal Activity GetActivity(Guid activityId)
        {
            // Guid.Empty selects the start activity, which is not held in Activities.
            if (activityId == Guid.Empty)
            {
                return StartActivity;
            }
            return Activities.Find(a => a.ID == activityId);
        }

        /// <summary>该活动之后的活动（开始活动之后为第一个审批活动），是最后一个时为null</summary>
        internal Activity GetNextActivity(Guid activityId)
        {
            // The start activity maps to index -1, so the activity after it is index 0. With three
            // activities, the last has index 2, and since 3 is not less than 3, null is returned.
            int index = activityId == Guid.Empty ? -1 : Activities.FindIndex(a => a.ID == activityId);
            return index + 1 < Activities.Count ? Activities[index + 1] : null;
        }

        /// <summary>该活动之前的活动（第一个审批活动之前为开始活动）</summary>
        internal Activity GetPreviousActivity(Guid activityId)
        {
            int index = Activities.FindIndex(a => a.ID == activityId);
            // Index 0, the first approval activity, has the start activity before it.
            return index > 0 ? Activities[index - 1] : StartActivity;
        }

        /// <summary>
        /// 由当前用户新建该流程的实例（未提交）：发起人和流程对象为当前用户的职员，引擎中的发起用户为当前用户
        /// </summary>
        public ProcessInstance CreateProcessInstance()
        {
            User user = WebUtils.CurrentUser;
            return CreateProcessInstance(user.EmployeeID, user.EmployeeID, user.ID);
        }

        /// <summary>新建该流程的实例（未提交）：发起人、流程对象为职员（可为Guid.Empty），发起用户</summary>
        internal ProcessInstance CreateProcessInstance(Guid initiatorEmId, Guid processEmpId, Guid initiatorUserId)
        {
            Guid id = Guid.NewGuid();
            // NULLIF stores NULL in place of Guid.Empty, so an instance can be created without an
            // initiator or a process employee.
            DbUtils.RunCommand("INSERT INTO Wf_ProcessInstances (ID, DefinitionID, InitiatorEmID, FProcessEmpID, State)"
                + " VALUES (@id, @def, NULLIF(@initiator, @empty), NULLIF(@emp, @empty), 0)",
                DbUtils.MakeGuidInParam("id", id), DbUtils.MakeGuidInParam("def", ID), DbUtils.MakeGuidInParam("initiator", initiatorEmId),
                DbUtils.MakeGuidInParam("emp", processEmpId), DbUtils.MakeGuidInParam("empty", Guid.Empty));
            // Unlike the Employee overload, this takes the engine initiator from the given user ID
            // instead of looking it up from the employee.
            DbUtils.RunCommand("INSERT INTO T_WF_RunObject (FKey, FObjectType, FProcessDefId, FProcessInstName, FState, FInitiatorID)"
                + " VALUES (@id, 'WfProcess', @def, @name, 'open.not_running.not_started', @user)",
                DbUtils.MakeGuidInParam("id", id), DbUtils.MakeGuidInParam("def", ID), DbUtils.MakeNVarCharInParam("name", Name, 400),
                DbUtils.MakeGuidInParam("user", initiatorUserId));
            return ProcessInstanceFactory.Instance.GetProcessInstance(id);
        }

        /// <summary>
        /// 该用户发起时每个审批活动是否都有处理人（有用户的职员）；由流程变量决定的参与者到运行时才定，算作有
        /// </summary>
        public bool IsValidToCreateProcessInstance(User user)
        {
            // Each activity needs at least one participant that resolves to a user account. The
            // first activity without one returns false, and an activity with no participants fails
            // as well.
            foreach (Activity activity in Activities)
            {
                bool hasActor = false;
                foreach (Participant participant in activity.Participants)
                {
                    switch (participant.Type)
                    {
                        case ParticipantType.Originator:
                            // An originator counts only when a user is given.
                            hasActor |= user != null;
                            break;
                        case ParticipantType.Employee:
                            hasActor |= User.GetUserByEmployee(participant.ID) != null;
                            break;
                        case ParticipantType.Position:
                            // Counts the holders of the position who have a user account; holders
                            // without one do not help.
                            hasActor |= Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM ORG_Position_Employee pe JOIN HRMS_Users u ON u.FEmpID = pe.EmID"
                                + " WHERE pe.PositionID = @pos", DbUtils.MakeGuidInParam("pos", participant.ID))) > 0;
                            break;
                        case ParticipantType.Relative:
                            hasActor = true;
                            break;
                    }
                }
                if (!hasActor)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>连接所指的账套中是否有启用的流程尚未发布到工作流引擎（需要更新工作流）</summary>
        public static bool IsNeedUpgrade(KDConnectionInfo connectionInfo)
        {
            // Runs against the given connection's string instead of the default database.
            return Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM T_WF_defprocess WHERE FUseStatus = 1 AND FPublished = 0",
                connectionInfo.ConnectionString)) > 0;
        }
    }
}
