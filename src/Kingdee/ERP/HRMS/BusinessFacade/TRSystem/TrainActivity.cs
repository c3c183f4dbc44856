/*
 * Treats a TR_Plan row as a workflow service record whose status column is RunStatus, and lists
 * approval process instances for the training-activity service. The base ServiceDataRecord
 * constructor receives the table name, the status column and the display name, and RunStatus is a
 * second name for the base Status.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Base.Workflow;

namespace Kingdee.ERP.HRMS.BusinessFacade.TRSystem
{
    /// <summary>
    /// 培训活动（培训计划，表TR_Plan）：RunStatus为审批状态（TrainingSystem.ActivityStatus），ApproveDate审批通过的日期
    /// </summary>
    public class TrainActivity : ServiceDataRecord
    {
        /// <summary>培训活动审批的业务</summary>
        public static readonly Guid ServiceID = new Guid("1C879F98-047A-4F52-9169-A2735DDE5EE6");

        /// <summary>按ID取培训活动；没有时抛出异常</summary>
        public TrainActivity(Guid id)
            : base(id, "TR_Plan", "RunStatus", "培训活动")
        {
        }

        /// <summary>
        /// Reading and writing RunStatus goes straight through to the base Status, so both names
        /// refer to one value.
        /// </summary>
        public int RunStatus
        {
            get { return Status; }
            set { Status = value; }
        }

        /// <summary>
        /// 培训活动的审批记录（流程实例列表的列，另有活动的Name、BeginDate、EndDate、Budget）；filter见ProcessInstanceFactory.GetProcessInstanceList
        /// </summary>
        public static DataTable GetProcessInstanceList(string filter)
        {
            // The extra columns are passed as SQL text qualified with b., and they are added to
            // the instance list for the fixed ServiceID.
            return ProcessInstanceFactory.Instance.GetServiceDataInstanceList(ServiceID, "TR_Plan", "b.Name, b.BeginDate, b.EndDate, b.Budget", filter);
        }
    }
}
