/*
 * Inserts and reads Wf_ServiceData rows, which tie a process instance to its service, submitter,
 * current activity name and status, and to the ID of the business data under approval. The
 * ServiceData it returns carries only the row ID and the service ID.
 */
using System;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.Human;

namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 建立和取服务数据
    /// </summary>
    public class ServiceDataFactory
    {
        private static readonly ServiceDataFactory instance = new ServiceDataFactory();

        public static ServiceDataFactory Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// 建立流程实例的服务数据：业务、提交人（可为null）、提交时间、当前节点名、状态和所审批的业务数据的ID
        /// </summary>
        public ServiceData CreateServiceData(ProcessInstance processInstance, Service service, Employee employee, DateTime beginTime,
            string activityName, int status, Guid dataId)
        {
            Guid id = Guid.NewGuid();
            // When employee is null, Guid.Empty is sent and NULLIF(@emp, @empty) stores NULL in
            // EmID. The activity name goes as a parameter sized 200.
            DbUtils.RunCommand("INSERT INTO Wf_ServiceData (ID, ProcessInstanceID, ServiceID, EmID, BeginTime, ActivityName, Status, DataID)"
                + " VALUES (@id, @process, @service, NULLIF(@emp, @empty), @begin, @activity, @status, @data)",
                DbUtils.MakeGuidInParam("id", id), DbUtils.MakeGuidInParam("process", processInstance.Id),
                DbUtils.MakeGuidInParam("service", service.ID), DbUtils.MakeGuidInParam("emp", employee == null ? Guid.Empty : employee.ID),
                DbUtils.MakeGuidInParam("empty", Guid.Empty), DbUtils.MakeDateTimeInParam("begin", beginTime),
                DbUtils.MakeNVarCharInParam("activity", activityName, 200), DbUtils.MakeIntInParam("status", status),
                DbUtils.MakeGuidInParam("data", dataId));
            return new ServiceData(id, service.ID);
        }

        /// <summary>按ID取服务数据，没有时为null</summary>
        public ServiceData GetServiceData(Guid serviceDataId)
        {
            object serviceId = DbUtils.RunScalarCommand("SELECT ServiceID FROM Wf_ServiceData WHERE ID = @id", DbUtils.MakeGuidInParam("id", serviceDataId));
            // A null scalar means no row and gives null; otherwise the service ID from the row is
            // kept with the given ID.
            return serviceId == null ? null : new ServiceData(serviceDataId, DbUtils.GetGuidValue(serviceId));
        }
    }
}
