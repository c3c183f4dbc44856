/*
 * Starts a new, not yet submitted instance of a process by handing the call straight to the
 * process itself.
 */
namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 流程执行的服务
    /// </summary>
    public class WorkflowExecuteServiceProvider
    {
        /// <summary>由当前用户新建流程的实例（未提交）</summary>
        public ProcessInstance CreateProcessInstance(Process process)
        {
            return process.CreateProcessInstance();
        }
    }
}
