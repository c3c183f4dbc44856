/*
 * Looks up and inserts Wf_ServiceDataDetail rows, each recording one user's action on one activity
 * of a service data item. Both methods return a ServiceDataDetail that holds only the row's ID and
 * node status; later changes go through ServiceDataDetail.Update.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 建立和取审批工作单
    /// </summary>
    public class ServiceDataDetailFactory
    {
        private static readonly ServiceDataDetailFactory instance = new ServiceDataDetailFactory();

        public static ServiceDataDetailFactory Instance
        {
            get { return instance; }
        }

        /// <summary>用户在某节点（活动定义）上对服务数据的工作单，没有时为null</summary>
        public ServiceDataDetail GetServiceDataDetail(Guid serviceDataId, Guid activityId, Guid userId)
        {
            DataTable dt;
            // A detail is keyed by service data, activity and user. If several rows match, only
            // the first returned is used, and the query sets no order.
            DbUtils.RunSelectCommand("SELECT ID, NodeStatus FROM Wf_ServiceDataDetail WHERE ServiceDataID = @data AND ActivityID = @activity AND UserID = @user",
                out dt, DbUtils.MakeGuidInParam("data", serviceDataId), DbUtils.MakeGuidInParam("activity", activityId), DbUtils.MakeGuidInParam("user", userId));
            return dt.Rows.Count == 0 ? null : new ServiceDataDetail(DbUtils.GetGuidValue(dt.Rows[0]["ID"]), DbUtils.GetIntValue(dt.Rows[0]["NodeStatus"]));
        }

        /// <summary>建立工作单：seq为处理时流程已有的节点数</summary>
        public ServiceDataDetail CreateServiceDataDetail(ServiceData serviceData, Activity activity, Guid userId, int seq, string feedback,
            int nodeStatus, string remark, Guid dataId)
        {
            // The ID is created here, so the returned object needs no read-back; its NodeStatus is
            // the value passed in, and userId is stored as the UserID column.
            Guid id = Guid.NewGuid();
            DbUtils.RunCommand("INSERT INTO Wf_ServiceDataDetail (ID, ServiceDataID, ActivityID, UserID, Seq, Feedback, NodeStatus, Remark, DataID)"
                + " VALUES (@id, @data, @activity, @user, @seq, @feedback, @status, @remark, @dataId)",
                DbUtils.MakeGuidInParam("id", id), DbUtils.MakeGuidInParam("data", serviceData.Id), DbUtils.MakeGuidInParam("activity", activity.ID),
                DbUtils.MakeGuidInParam("user", userId), DbUtils.MakeIntInParam("seq", seq),
                DbUtils.MakeNVarCharInParam("feedback", feedback, 4000), DbUtils.MakeIntInParam("status", nodeStatus),
                DbUtils.MakeNVarCharInParam("remark", remark, 400), DbUtils.MakeGuidInParam("dataId", dataId));
            return new ServiceDataDetail(id, nodeStatus);
        }
    }
}
