namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 流程实例的状态（Wf_ProcessInstances.State）
    /// </summary>
    public enum ProcessInstanceState
    {
        /// <summary>未提交</summary>
        Initial = 0,
        /// <summary>审批中</summary>
        Inprogress = 1,
        /// <summary>不同意（退回）</summary>
        Terminated = 4,
        /// <summary>同意</summary>
        Completed = 5,
        /// <summary>审批中（同Inprogress）</summary>
        Running = Inprogress
    }
}
