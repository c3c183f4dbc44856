namespace Kingdee.ERP.HRMS.Base.Workflow
{
    /// <summary>
    /// 流程结束的结果（Wf_ProcessOverReceivers.Conditions）；0（default）为不论结果
    /// </summary>
    public enum Conditions
    {
        /// <summary>审批通过</summary>
        Succeed = 1,
        /// <summary>审批未通过（不同意、退回到开始、没有处理人而终止）</summary>
        Failed = 2
    }
}
