/*
 * Holds the ID and node status of one Wf_ServiceDataDetail row and rewrites that row's approval
 * fields on Update.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 审批工作单（表Wf_ServiceDataDetail）：一个用户在一个节点上对服务数据的审批意见；NodeStatus 2已处理（通过、回退或不通过）
    /// </summary>
    [Serializable]
    public class ServiceDataDetail
    {
        internal ServiceDataDetail(Guid id, int nodeStatus)
        {
            Id = id;
            NodeStatus = nodeStatus;
        }

        public Guid Id { get; private set; }

        public int NodeStatus { get; private set; }

        /// <summary>更新审批意见、节点状态、备注和所审批的数据</summary>
        public void Update(string feedback, int nodeStatus, string remark, Guid dataId)
        {
            // Feedback and remark are sent as parameters sized 4000 and 400. All four fields are
            // replaced, so callers pass the current values of any they do not change.
            DbUtils.RunCommand("UPDATE Wf_ServiceDataDetail SET Feedback = @feedback, NodeStatus = @status, Remark = @remark, DataID = @data WHERE ID = @id",
                DbUtils.MakeNVarCharInParam("feedback", feedback, 4000), DbUtils.MakeIntInParam("status", nodeStatus),
                DbUtils.MakeNVarCharInParam("remark", remark, 400), DbUtils.MakeGuidInParam("data", dataId), DbUtils.MakeGuidInParam("id", Id));
            // The in-memory status changes only after the UPDATE has run.
            NodeStatus = nodeStatus;
        }
    }
}
