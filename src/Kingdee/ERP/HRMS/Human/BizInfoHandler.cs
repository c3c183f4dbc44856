/*
 * Copies a service's business data fields into a workflow process as variables that are bound to
 * the business table's columns. Because the constructor is internal, callers obtain an instance
 * from Service.BizInfoHandler.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Human
{
    /// <summary>
    /// 业务的业务信息：业务数据项（表HRMS_ServiceBizFields：项名和存于业务表的列）
    /// </summary>
    public class BizInfoHandler
    {
        internal BizInfoHandler()
        {
        }

        /// <summary>
        /// 为流程定义表单项：业务的每个数据项成为流程的一个绑定到业务表的列的变量（流程已有同名变量的不再定义）
        /// </summary>
        public void DefineKeyData(string processId, Service service)
        {
            // The NOT EXISTS check means a rerun adds only the field names the process does not
            // have yet. processId must be GUID text, or new Guid throws before any SQL runs.
            DbUtils.RunCommand("INSERT INTO T_WF_defvariant (FVariantID, FProcessID, FName, FFieldName, FIDFieldName)"
                + " SELECT gen_random_uuid(), @process, f.Name, f.FieldName, f.IDFieldName FROM HRMS_ServiceBizFields f"
                + " WHERE f.ServiceID = @service AND NOT EXISTS (SELECT 1 FROM T_WF_defvariant v WHERE v.FProcessID = @process AND v.FName = f.Name)",
                DbUtils.MakeGuidInParam("process", new Guid(processId)), DbUtils.MakeGuidInParam("service", service.ID));
        }
    }
}
