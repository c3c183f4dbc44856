/*
 * Refers to one Wf_ServiceData row by ID and keeps its service ID. Status is written straight to
 * the database and is not kept in memory.
 */
using System;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.Human;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 服务数据（表Wf_ServiceData）：一个审批流程实例所审批的业务数据（DataID）、所属业务和提交人；Status 1审批中 2已通过
    /// </summary>
    [Serializable]
    public class ServiceData
    {
        private Guid serviceId;

        internal ServiceData(Guid id, Guid serviceId)
        {
            Id = id;
            this.serviceId = serviceId;
        }

        public Guid Id { get; private set; }

        /// <summary>所属的业务</summary>
        public Service Service
        {
            // Fetched from ServiceFactory on every read; nothing is cached here.
            get { return ServiceFactory.Instance.GetService(serviceId); }
        }

        public void SetStatus(int status)
        {
            DbUtils.RunCommand("UPDATE Wf_ServiceData SET Status = @status WHERE ID = @id",
                DbUtils.MakeIntInParam("status", status), DbUtils.MakeGuidInParam("id", Id));
        }
    }
}
