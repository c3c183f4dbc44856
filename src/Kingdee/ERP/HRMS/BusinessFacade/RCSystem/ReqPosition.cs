/*
 * Loads a department staffing request once by ID and exposes its type, position, unit and approval
 * status. Save writes back only the status. The expected flow is to construct the object, change
 * ApproveStatus, then call Save. A static query lists the approval process instances for these
 * requests.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.RCSystem
{
    /// <summary>
    /// 部门用工（临时用工）申请（表RC_DeptRequirementApplication）：ReqType 2为不在编的职位（只有职位名），
    /// 否则为组织单元UnitID中的职位PositionID；EffectDate生效日期
    /// </summary>
    public class ReqPosition
    {
        /// <summary>部门用工申请审批的业务</summary>
        public static readonly Guid ServiceID = new Guid("2260C7D0-9A6B-4905-A277-31DCAC29E4E1");

        private readonly Guid id;

        /// <summary>按ID取申请；没有时抛出异常</summary>
        public ReqPosition(Guid id)
        {
            DataTable dt;
            // Every field comes from this single query, and only the first row returned is used.
            DbUtils.RunSelectCommand("SELECT ReqType, PositionID, PositionName, UnitID, ApproveStatus FROM RC_DeptRequirementApplication WHERE ID = @id",
                out dt, DbUtils.MakeGuidInParam("id", id));
            // An empty result throws ArgumentException before any field is set.
            if (dt.Rows.Count == 0)
            {
                throw new ArgumentException("用工申请不存在：" + id);
            }
            DataRow row = dt.Rows[0];
            this.id = id;
            // These values are a snapshot taken when the object is built. Only ApproveStatus can
            // be changed afterwards, and it is the only value Save writes.
            ReqType = DbUtils.GetIntValue(row["ReqType"]);
            PositionID = DbUtils.GetGuidValue(row["PositionID"]);
            PositionName = DbUtils.GetStringValue(row["PositionName"]);
            UnitID = DbUtils.GetGuidValue(row["UnitID"]);
            ApproveStatus = DbUtils.GetIntValue(row["ApproveStatus"]);
        }

        public int ReqType { get; private set; }

        public Guid PositionID { get; private set; }

        public string PositionName { get; private set; }

        public Guid UnitID { get; private set; }

        public int ApproveStatus { get; set; }

        /// <summary>保存审批状态</summary>
        public void Save()
        {
            // Writes the in-memory ApproveStatus to the row with this ID and leaves every other
            // column as it is in the table.
            DbUtils.RunCommand("UPDATE RC_DeptRequirementApplication SET ApproveStatus = @status WHERE ID = @id",
                DbUtils.MakeIntInParam("status", ApproveStatus), DbUtils.MakeGuidInParam("id", id));
        }

        /// <summary>
        /// 用工申请的审批记录（流程实例列表的列，另有申请的PositionName、EffectDate）；filter见ProcessInstanceFactory.GetProcessInstanceList
        /// </summary>
        public static DataTable GetProcessInstanceList(string filter)
        {
            // PositionName comes back under the alias ReqPositionName, so callers must read that
            // column name. EffectDate is returned as stored.
            return ProcessInstanceFactory.Instance.GetServiceDataInstanceList(ServiceID, "RC_DeptRequirementApplication", "b.PositionName AS ReqPositionName, b.EffectDate", filter);
        }
    }
}
