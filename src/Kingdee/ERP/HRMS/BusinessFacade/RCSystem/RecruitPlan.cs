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
    public class RecruitPlan
    {
        /// <summary>
        /// 审批通过的招聘计划（ID、Name），按名称排列：planIds中有计划ID时只取这些计划。
        /// 后两个参数调用处都给空串，不作条件。
        /// </summary>
        public static DataTable GetPassedList(string[] planIds, string reserved1, string reserved2)
        {
            List<IDbDataParameter> parameters = new List<IDbDataParameter>();
            string sql = "SELECT ID, Name FROM RC_RecruitPlan WHERE Status = 2";
            List<string> ids = new List<string>();
            foreach (string id in planIds ?? new string[0])
            {
                Guid guid;
                if (Guid.TryParse(id, out guid))
                {
                    ids.Add("@id" + ids.Count);
                    parameters.Add(DbUtils.MakeGuidInParam("id" + (ids.Count - 1), guid));
                }
            }
            if (ids.Count > 0)
            {
                sql += " AND ID IN (" + string.Join(", ", ids.ToArray()) + ")";
            }
            DataTable dt;
            DbUtils.RunSelectCommand(sql + " ORDER BY Name", out dt, parameters.ToArray());
            return dt;
        }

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
