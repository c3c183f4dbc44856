using System;
using System.Data;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.RCSystem
{
    /// <summary>
    /// 人力规划（表RC_ComRmApp）：PlanType 0扩编 1缩编 2增岗 3缩编；审批状态见ApproveStatus
    /// </summary>
    public class HRPlan
    {
        /// <summary>人力规划审批的业务</summary>
        public static readonly Guid ServiceID = new Guid("B8EB5BF4-6EA4-4D4C-885D-A0291BDDBB48");

        private readonly Guid id;

        /// <summary>按ID取人力规划；没有时抛出异常</summary>
        public HRPlan(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT Name, ApproveStatus, ApproveDate FROM RC_ComRmApp WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                throw new ArgumentException("人力规划不存在：" + id);
            }
            this.id = id;
            Name = DbUtils.GetStringValue(dt.Rows[0]["Name"]);
            ApproveStatus = DbUtils.GetIntValue(dt.Rows[0]["ApproveStatus"]);
            ApproveDate = DbUtils.GetDateTimeValue(dt.Rows[0]["ApproveDate"]);
        }

        public string Name { get; private set; }

        public int ApproveStatus { get; set; }

        public DateTime ApproveDate { get; set; }

        /// <summary>保存审批状态和审批日期</summary>
        public void Save()
        {
            DbUtils.RunCommand("UPDATE RC_ComRmApp SET ApproveStatus = @status, ApproveDate = NULLIF(@date, @min) WHERE ID = @id",
                DbUtils.MakeIntInParam("status", ApproveStatus), DbUtils.MakeDateTimeInParam("date", ApproveDate),
                DbUtils.MakeDateTimeInParam("min", DateTime.MinValue), DbUtils.MakeGuidInParam("id", id));
        }

        /// <summary>
        /// 人力规划的审批记录（流程实例列表的列，另有规划的Name、PlanType）；filter见ProcessInstanceFactory.GetProcessInstanceList
        /// </summary>
        public static DataTable GetProcessInstanceList(string filter)
        {
            return ProcessInstanceFactory.Instance.GetServiceDataInstanceList(ServiceID, "RC_ComRmApp", "b.Name, b.PlanType", filter);
        }
    }
}
