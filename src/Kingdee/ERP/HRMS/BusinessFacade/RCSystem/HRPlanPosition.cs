/*
 * Holds one position of a manpower plan together with its approval status. Callers change the
 * status and persist it with Save.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.RCSystem
{
    /// <summary>
    /// 人力规划中的职位（表RC_ComRmAppPosition）
    /// </summary>
    public class HRPlanPosition
    {
        /// <summary>
        /// Instances come from HRPlanPositionCollection, which passes in values it has already
        /// read, so no existence check happens here.
        /// </summary>
        internal HRPlanPosition(Guid id, int approveStatus)
        {
            ID = id;
            ApproveStatus = approveStatus;
        }

        public Guid ID { get; private set; }

        public int ApproveStatus { get; set; }

        /// <summary>保存审批状态</summary>
        public void Save()
        {
            // Only ApproveStatus is written. If no row has this ID, the update changes nothing.
            DbUtils.RunCommand("UPDATE RC_ComRmAppPosition SET ApproveStatus = @status WHERE ID = @id",
                DbUtils.MakeIntInParam("status", ApproveStatus), DbUtils.MakeGuidInParam("id", ID));
        }
    }
}
