/*
 * Answers whether an employee has a usable process for a service, and reads or sets a process
 * definition's published flag. The flag is read or set in the database of whichever account set
 * the caller's connection points to.
 */
using System;
using Kingdee.BOS.SystemFramework;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.Human
{
    /// <summary>
    /// 流程的分配
    /// </summary>
    public class ProcessManage
    {
        /// <summary>职员（按他任的所有职位）是否有该业务可用的流程；业务不存在或没有职员时为false</summary>
        public static bool ExistProcess(string serviceId, Employee employee)
        {
            // This is checked before anything is parsed, so a null employee returns false even
            // when serviceId is not a GUID. With an employee present, a non-GUID serviceId throws
            // FormatException.
            if (employee == null)
            {
                return false;
            }
            Service service = ServiceFactory.Instance.GetService(new Guid(serviceId));
            // Passing false searches every position the employee holds, not only the primary one.
            return service != null && ServiceFactory.Instance.GetProcess(service, employee, false) != null;
        }

        /// <summary>连接所指的账套中流程定义是否已发布到工作流引擎</summary>
        public bool GetPublishStatus(KDConnectionInfo connectionInfo, string processId)
        {
            // Uses the supplied connection string rather than the session's, so a different
            // account set can be queried.
            return DbUtils.GetBoolValue(DbUtils.RunScalarCommand("SELECT FPublished FROM T_WF_defprocess WHERE FProcessID = @id",
                connectionInfo.ConnectionString, DbUtils.MakeGuidInParam("id", new Guid(processId))));
        }

        /// <summary>把流程定义发布到工作流引擎</summary>
        public void ProceDefRelease(KDConnectionInfo connectionInfo, string processId)
        {
            // Only sets the FPublished flag on the matching row; an unknown process ID updates no
            // row.
            DbUtils.RunCommand("UPDATE T_WF_defprocess SET FPublished = 1 WHERE FProcessID = @id",
                connectionInfo.ConnectionString, DbUtils.MakeGuidInParam("id", new Guid(processId)));
        }
    }
}
