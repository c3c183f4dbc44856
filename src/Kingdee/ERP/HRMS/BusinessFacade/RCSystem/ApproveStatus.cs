namespace Kingdee.ERP.HRMS.BusinessFacade.RCSystem
{
    /// <summary>
    /// 招聘单据（人力规划、用工申请、招聘计划）的审批状态
    /// </summary>
    public enum ApproveStatus
    {
        /// <summary>未审批（含审批未通过而退回的）</summary>
        Unapproved = 0,
        /// <summary>审批通过</summary>
        Approved = 2
    }
}
