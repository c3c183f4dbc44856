namespace Kingdee.ERP.HRMS.BusinessFacade.TrainingSystem
{
    /// <summary>
    /// 培训活动的审批状态（TR_Plan.RunStatus）
    /// </summary>
    public enum ActivityStatus
    {
        /// <summary>未审批（含审批未通过而退回的）</summary>
        Unaudited = 0,
        /// <summary>审批通过</summary>
        Audited = 2
    }
}
