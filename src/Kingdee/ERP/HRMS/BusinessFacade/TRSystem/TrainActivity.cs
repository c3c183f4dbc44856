using System;
using System.Data;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.TRSystem
{
    /// <summary>
    /// 培训活动（培训计划，表TR_Plan）：RunStatus为审批状态（TrainingSystem.ActivityStatus），ApproveDate审批通过的日期
    /// </summary>
    public class TrainActivity
    {
        /// <summary>培训活动审批的业务</summary>
        public static readonly Guid ServiceID = new Guid("1C879F98-047A-4F52-9169-A2735DDE5EE6");

        private readonly Guid id;

        /// <summary>按ID取培训活动；没有时抛出异常</summary>
        public TrainActivity(Guid id)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT Name, RunStatus, ApproveDate FROM TR_Plan WHERE ID = @id", out dt, DbUtils.MakeGuidInParam("id", id));
            if (dt.Rows.Count == 0)
            {
                throw new ArgumentException("培训活动不存在：" + id);
            }
            this.id = id;
            Name = DbUtils.GetStringValue(dt.Rows[0]["Name"]);
            RunStatus = DbUtils.GetIntValue(dt.Rows[0]["RunStatus"]);
            ApproveDate = DbUtils.GetDateTimeValue(dt.Rows[0]["ApproveDate"]);
        }

        public string Name { get; private set; }

        public int RunStatus { get; set; }

        public DateTime ApproveDate { get; set; }

        /// <summary>保存审批状态和审批日期</summary>
        public void Save()
        {
            DbUtils.RunCommand("UPDATE TR_Plan SET RunStatus = @status, ApproveDate = NULLIF(@date, @min) WHERE ID = @id",
                DbUtils.MakeIntInParam("status", RunStatus), DbUtils.MakeDateTimeInParam("date", ApproveDate),
                DbUtils.MakeDateTimeInParam("min", DateTime.MinValue), DbUtils.MakeGuidInParam("id", id));
        }

        /// <summary>
        /// 培训活动的审批记录（流程实例列表的列，另有活动的Name、BeginDate、EndDate、Budget）；filter见ProcessInstanceFactory.GetProcessInstanceList
        /// </summary>
        public static DataTable GetProcessInstanceList(string filter)
        {
            return ProcessInstanceFactory.Instance.GetServiceDataInstanceList(ServiceID, "TR_Plan", "b.Name, b.BeginDate, b.EndDate, b.Budget", filter);
        }
    }
}
