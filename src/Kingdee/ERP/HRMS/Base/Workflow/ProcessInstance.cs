using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 流程实例（单据，表Wf_ProcessInstances；在工作流引擎中为T_WF_RunObject中FObjectType为WfProcess的同ID对象）
    /// </summary>
    [Serializable]
    public class ProcessInstance
    {
        internal const string SelectSql = "SELECT p.ID, p.DefinitionID, p.InitiatorEmID, p.FProcessEmpID, p.State, p.CreationTime,"
            + " e.Name AS InitiatorName, d.FName AS ProcessName FROM Wf_ProcessInstances p"
            + " LEFT JOIN HM_Employees e ON e.EM_ID = p.InitiatorEmID LEFT JOIN T_WF_defprocess d ON d.FProcessID = p.DefinitionID ";

        public Guid Id { get; private set; }

        /// <summary>流程定义的ID</summary>
        public Guid ProcessId { get; private set; }

        /// <summary>发起人（职员）的ID</summary>
        public Guid InitiatorEmID { get; private set; }

        /// <summary>流程对象（职员）的ID</summary>
        public Guid ProcessEmpID { get; private set; }

        public ProcessInstanceState State { get; private set; }

        public DateTime CreationTime { get; private set; }

        public string InitiatorName { get; private set; }

        public string ProcessName { get; private set; }

        /// <summary>状态的显示文字</summary>
        public string StateName
        {
            get { return GetStateName(State); }
        }

        /// <summary>流程定义</summary>
        public Process Definition
        {
            get { return ProcessFactory.Instance.GetProcess(ProcessId); }
        }

        /// <summary>开始节点的活动实例（由发起人完成），未提交时为null</summary>
        public ActivityInstance StartActivityInstance
        {
            get { return ActivityInstanceFactory.Instance.GetStartActivityInstance(Id); }
        }

        /// <summary>
        /// 提交（启动）未提交的流程实例：开始节点由发起人完成，第一个审批活动打开，
        /// 其参与者各收到一个任务；流程没有审批活动时即为同意
        /// </summary>
        public void Start()
        {
            if (State != ProcessInstanceState.Initial)
            {
                throw new InvalidOperationException("The process instance " + Id + " has already been started.");
            }
            SetState(ProcessInstanceState.Inprogress, "open.running");
            ActivityInstance.CreateStart(this);
            List<Activity> activities = Definition.Activities;
            if (activities.Count == 0)
            {
                SetState(ProcessInstanceState.Completed, "closed.completed");
            }
            else
            {
                ActivityInstance.Create(this, activities[0]);
            }
        }

        private void SetState(ProcessInstanceState state, string engineState)
        {
            DbUtils.RunCommand("UPDATE Wf_ProcessInstances SET State = @state WHERE ID = @id",
                DbUtils.MakeIntInParam("state", (int)state), DbUtils.MakeGuidInParam("id", Id));
            DbUtils.RunCommand("UPDATE T_WF_RunObject SET FState = @state, FCompleteDateTime = CASE WHEN @state LIKE 'closed.%' THEN now() END WHERE FKey = @id",
                DbUtils.MakeVarCharInParam("state", engineState, 100), DbUtils.MakeGuidInParam("id", Id));
            State = state;
        }

        /// <summary>状态的显示文字</summary>
        internal static string GetStateName(ProcessInstanceState state)
        {
            switch (state)
            {
                case ProcessInstanceState.Initial:
                    return "未提交";
                case ProcessInstanceState.Inprogress:
                    return HRResource.GetResource("审批中", "009020033811");
                case ProcessInstanceState.Completed:
                    return HRResource.GetResource("同意", "009020033812");
                case ProcessInstanceState.Terminated:
                    return "不同意";
                default:
                    return state.ToString();
            }
        }

        internal static ProcessInstance FromRow(DataRow row)
        {
            ProcessInstance pi = new ProcessInstance();
            pi.Id = DbUtils.GetGuidValue(row["ID"]);
            pi.ProcessId = DbUtils.GetGuidValue(row["DefinitionID"]);
            pi.InitiatorEmID = DbUtils.GetGuidValue(row["InitiatorEmID"]);
            pi.ProcessEmpID = DbUtils.GetGuidValue(row["FProcessEmpID"]);
            pi.State = (ProcessInstanceState)DbUtils.GetIntValue(row["State"]);
            pi.CreationTime = Convert.ToDateTime(row["CreationTime"]);
            pi.InitiatorName = DbUtils.GetStringValue(row["InitiatorName"]);
            pi.ProcessName = DbUtils.GetStringValue(row["ProcessName"]);
            return pi;
        }

        [NonSerialized]
        private DataRow dataRow;

        private ProcessInstance()
        {
        }

        /// <summary>
        /// 由流程实例列表（ProcessInstanceFactory.GetProcessInstanceList）的一行构造：行中另有业务表的列，即其表单数据
        /// </summary>
        public ProcessInstance(DataRow row)
        {
            ProcessInstance pi = FromRow(row);
            Id = pi.Id;
            ProcessId = pi.ProcessId;
            InitiatorEmID = pi.InitiatorEmID;
            ProcessEmpID = pi.ProcessEmpID;
            State = pi.State;
            CreationTime = pi.CreationTime;
            InitiatorName = pi.InitiatorName;
            ProcessName = pi.ProcessName;
            dataRow = row;
        }

        /// <summary>表单数据：由列表的行构造的实例为行中业务表的列，否则为空</summary>
        public IProcessData ProcessData
        {
            get { return new ProcessData(this, dataRow); }
        }

        /// <summary>初始化：为流程的每个变量建变量实例（值为空）</summary>
        public void Initiate()
        {
            DbUtils.RunCommand("INSERT INTO T_WF_RunVariant (FProcessInstID, FName) SELECT @id, v.FName FROM T_WF_defvariant v"
                + " WHERE v.FProcessID = @def AND NOT EXISTS (SELECT 1 FROM T_WF_RunVariant r WHERE r.FProcessInstID = @id AND r.FName = v.FName)",
                DbUtils.MakeGuidInParam("id", Id), DbUtils.MakeGuidInParam("def", ProcessId));
        }

        /// <summary>流程变量的实例</summary>
        public List<VariantInstance> VariantInstances
        {
            get { return VariantInstance.Load(Id); }
        }

        /// <summary>
        /// 启动未提交的流程实例：runStartActivity为true时同Start()；为false时只置为审批中，开始节点由调用者建立、完成和流转
        /// </summary>
        public void Start(bool runStartActivity)
        {
            if (runStartActivity)
            {
                Start();
                return;
            }
            if (State != ProcessInstanceState.Initial)
            {
                throw new InvalidOperationException("The process instance " + Id + " has already been started.");
            }
            SetState(ProcessInstanceState.Inprogress, "open.running");
        }

        /// <summary>流程实例的开始节点（未开始，尚未分派）；已有开始节点时为它</summary>
        public ActivityInstance CreateStartActivityInstance()
        {
            return StartActivityInstance ?? ActivityInstance.CreateInstance(this, Guid.Empty);
        }

        /// <summary>流程实例的全部活动实例（含开始节点），按建立的先后</summary>
        public ActivityInstanceCollection ActivityInstances
        {
            get { return ActivityInstanceFactory.Instance.GetActivityInstances(Id, false); }
        }

        /// <summary>未结束的活动实例（当前的节点），没有时为null</summary>
        public ActivityInstance GetActiveActivityInstance()
        {
            ActivityInstanceCollection active = GetActiveActivityInstances();
            return active.Count == 0 ? null : active[0];
        }

        /// <summary>未结束的活动实例</summary>
        public ActivityInstanceCollection GetActiveActivityInstances()
        {
            return ActivityInstanceFactory.Instance.GetActivityInstances(Id, true);
        }

        /// <summary>该活动最近的实例，没有时为null</summary>
        public ActivityInstance GetActivityInstance(Activity activity)
        {
            ActivityInstance found = null;
            foreach (ActivityInstance ai in ActivityInstances)
            {
                if (ai.DefinitionId == activity.ID)
                {
                    found = ai;
                }
            }
            return found;
        }

        /// <summary>是否已同意（完成）：按数据库中的当前状态</summary>
        public bool IsCompleted
        {
            get
            {
                return DbUtils.GetIntValue(DbUtils.RunScalarCommand("SELECT State FROM Wf_ProcessInstances WHERE ID = @id",
                    DbUtils.MakeGuidInParam("id", Id))) == (int)ProcessInstanceState.Completed;
            }
        }

        /// <summary>终止（不同意）：未结束的活动一并终止，全部活动不能再处理</summary>
        public void Terminate()
        {
            Close(ProcessInstanceState.Terminated, "closed.terminated");
        }

        /// <summary>完成（同意）：未结束的活动一并结束，全部活动不能再处理</summary>
        public void Complete()
        {
            Close(ProcessInstanceState.Completed, "closed.completed");
        }

        private void Close(ProcessInstanceState state, string engineState)
        {
            foreach (ActivityInstance ai in GetActiveActivityInstances())
            {
                ai.Close(engineState);
            }
            DbUtils.RunCommand("UPDATE T_WF_RunObject SET FTransited = 1 WHERE FProcessInstID = @id", DbUtils.MakeGuidInParam("id", Id));
            SetState(state, engineState);
        }
    }
}
