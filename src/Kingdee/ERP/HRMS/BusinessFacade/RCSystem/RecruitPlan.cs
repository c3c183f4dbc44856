using System;
using System.Data;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.RCSystem
{
    /// <summary>
    /// 招聘计划（表RC_RecruitPlan；Status为审批状态，见ApproveStatus）
    /// </summary>
    public class RecruitPlan
    {
        /// <summary>招聘计划审批的业务</summary>
        public static readonly Guid ServiceID = new Guid("063CC463-F5B4-4865-ADD7-963206A57EE8");

        private readonly Guid id;

        /// <summary>按ID取招聘计划；没有时抛出异常</summary>
        public RecruitPlan(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT Name, Status, ApproveDate FROM RC_RecruitPlan WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                throw new ArgumentException("招聘计划不存在：" + id);
            }
            this.id = id;
            Name = DbUtils.GetStringValue(dt.Rows[0]["Name"]);
            ApproveStatus = DbUtils.GetIntValue(dt.Rows[0]["Status"]);
            ApproveDate = DbUtils.GetDateTimeValue(dt.Rows[0]["ApproveDate"]);
        }

        public string Name { get; private set; }

        public int ApproveStatus { get; set; }

        public DateTime ApproveDate { get; set; }

        /// <summary>保存审批状态和审批日期</summary>
        public void Save()
        {
            DbUtils.RunCommand("UPDATE RC_RecruitPlan SET Status = @status, ApproveDate = NULLIF(@date, @min) WHERE ID = @id",
                DbUtils.MakeIntInParam("status", ApproveStatus), DbUtils.MakeDateTimeInParam("date", ApproveDate),
                DbUtils.MakeDateTimeInParam("min", DateTime.MinValue), DbUtils.MakeGuidInParam("id", id));
        }

        /// <summary>
        /// 招聘计划的审批记录（流程实例列表的列，另有计划的Name、BeginDate、EndDate、Budget）；filter见ProcessInstanceFactory.GetProcessInstanceList
        /// </summary>
        public static DataTable GetProcessInstanceList(string filter)
        {
            return ProcessInstanceFactory.Instance.GetServiceDataInstanceList(ServiceID, "RC_RecruitPlan", "b.Name, b.BeginDate, b.EndDate, b.Budget", filter);
        }
    }
}
