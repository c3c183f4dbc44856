using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 流程定义（表T_WF_defprocess）：属于一个业务（FServiceID），FUseStatus 1为启用；
    /// 其审批活动见T_WF_defactivity，可发起它的人见HRMS_ProcessOwners
    /// </summary>
    [Serializable]
    public class Process
    {
        internal const string SelectSql = "SELECT FProcessID, FName, FServiceID, FUseStatus FROM T_WF_defprocess ";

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
            DbUtils.RunCommand("INSERT INTO Wf_ProcessInstances (ID, DefinitionID, InitiatorEmID, FProcessEmpID, State) VALUES (@id, @def, @initiator, @emp, 0)",
                DbUtils.MakeGuidInParam("id", id), DbUtils.MakeGuidInParam("def", ID), DbUtils.MakeGuidInParam("initiator", initiator.ID),
                DbUtils.MakeGuidInParam("emp", processEmployee == null ? initiator.ID : processEmployee.ID));
            DbUtils.RunCommand("INSERT INTO T_WF_RunObject (FKey, FObjectType, FProcessDefId, FProcessInstName, FState, FInitiatorID)"
                + " VALUES (@id, 'WfProcess', @def, @name, 'open.not_running.not_started', (SELECT ID FROM HRMS_Users WHERE FEmpID = @initiator))",
                DbUtils.MakeGuidInParam("id", id), DbUtils.MakeGuidInParam("def", ID), DbUtils.MakeNVarCharInParam("name", Name, 400),
                DbUtils.MakeGuidInParam("initiator", initiator.ID));
            return ProcessInstanceFactory.Instance.GetProcessInstance(id);
        }

        internal static ProcessCollection Load(string where, params IDbDataParameter[] parameters)
        {
            DataTable dt;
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

        /// <summary>开始活动（开始节点的定义，ID为Guid.Empty），其后为第一个审批活动</summary>
        public Activity StartActivity
        {
            get { return Activity.CreateStart(ID); }
        }
    }
}
