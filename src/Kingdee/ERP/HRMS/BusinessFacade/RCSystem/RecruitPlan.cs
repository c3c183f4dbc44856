/*
 * Represents a recruitment plan as a workflow service record whose Status column holds the
 * approval state. It offers two list queries: approved plans, optionally narrowed to given IDs,
 * and the approval process instances for plans.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.RCSystem
{
    /// <summary>
    /// 招聘计划（表RC_RecruitPlan；Status为审批状态，见ApproveStatus，2为已审批通过）
    /// </summary>
    public class RecruitPlan : ServiceDataRecord
    {
        /// <summary>
        /// 审批通过的招聘计划（ID、Name），按名称排列：planIds中有计划ID时只取这些计划。
        /// 后两个参数调用处都给空串，不作条件。
        /// </summary>
        public static DataTable GetPassedList(string[] planIds, string reserved1, string reserved2)
        {
            List<IDbDataParameter> parameters = new List<IDbDataParameter>();
            // Status = 2 matches ApproveStatus.Approved, so only approved plans are listed.
            string sql = "SELECT ID, Name FROM RC_RecruitPlan WHERE Status = 2";
            List<string> ids = new List<string>();
            // A null planIds array is treated as empty.
            foreach (string id in planIds ?? new string[0])
            {
                Guid guid;
                // Strings that are not GUIDs are skipped. If none parse, no ID filter is added and
                // every approved plan is returned.
                if (Guid.TryParse(id, out guid))
                {
                    // Each valid ID gets its own numbered parameter; for example, two IDs give
                    // @id0 and @id1. The name is built before the parameter is added, so Count - 1
                    // points back to the same index.
                    ids.Add("@id" + ids.Count);
                    parameters.Add(DbUtils.MakeGuidInParam("id" + (ids.Count - 1), guid));
                }
            }
            if (ids.Count > 0)
            {
                // Only parameter names go into the SQL text, for example " AND ID IN (@id0,
                // @id1)", while the values travel as parameters.
                sql += " AND ID IN (" + string.Join(", ", ids.ToArray()) + ")";
            }
            DataTable dt;
            DbUtils.RunSelectCommand(sql + " ORDER BY Name", out dt, parameters.ToArray());
            return dt;
        }

        /// <summary>招聘计划审批的业务</summary>
        public static readonly Guid ServiceID = new Guid("063CC463-F5B4-4865-ADD7-963206A57EE8");

        /// <summary>按ID取招聘计划；没有时抛出异常</summary>
        public RecruitPlan(Guid id)
            : base(id, "RC_RecruitPlan", "Status", "招聘计划")
        {
        }

        public int ApproveStatus
        {
            get { return Status; }
            set { Status = value; }
        }

        /// <summary>
        /// 招聘计划的审批记录（流程实例列表的列，另有计划的Name、BeginDate、EndDate、Budget）；filter见ProcessInstanceFactory.GetProcessInstanceList
        /// </summary>
        public static DataTable GetProcessInstanceList(string filter)
        {
            // The extra columns use the b. prefix for the plan table in the shared query.
            // ServiceID limits the results to recruitment plan approvals.
            return ProcessInstanceFactory.Instance.GetServiceDataInstanceList(ServiceID, "RC_RecruitPlan", "b.Name, b.BeginDate, b.EndDate, b.Budget", filter);
        }
    }
}
