/*
 * Represents a manpower plan as a workflow service record over its table, with its approval state
 * kept in the ApproveStatus column. A static query lists the approval process instances for these
 * plans.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Base.Workflow;

namespace Kingdee.ERP.HRMS.BusinessFacade.RCSystem
{
    /// <summary>
    /// 人力规划（表RC_ComRmApp）：PlanType 0扩编 1缩编 2增岗 3缩编；审批状态见ApproveStatus
    /// </summary>
    public class HRPlan : ServiceDataRecord
    {
        /// <summary>人力规划审批的业务</summary>
        public static readonly Guid ServiceID = new Guid("B8EB5BF4-6EA4-4D4C-885D-A0291BDDBB48");

        /// <summary>按ID取人力规划；没有时抛出异常</summary>
        public HRPlan(Guid id)
            : base(id, "RC_ComRmApp", "ApproveStatus", "人力规划")
        {
        }

        /// <summary>
        /// This is an alias for the base record's Status, which is bound to the column name passed
        /// in the base constructor call. Reads and writes both go through the base property.
        /// </summary>
        public int ApproveStatus
        {
            get { return Status; }
            set { Status = value; }
        }

        /// <summary>
        /// 人力规划的审批记录（流程实例列表的列，另有规划的Name、PlanType）；filter见ProcessInstanceFactory.GetProcessInstanceList
        /// </summary>
        public static DataTable GetProcessInstanceList(string filter)
        {
            // The extra columns carry the b. prefix that the shared query uses for the business
            // table. ServiceID limits the list to manpower plan approvals.
            return ProcessInstanceFactory.Instance.GetServiceDataInstanceList(ServiceID, "RC_ComRmApp", "b.Name, b.PlanType", filter);
        }
    }
}
