namespace Kingdee.ERP.HRMS.BusinessFacade.RecruitSystem
{
    /// <summary>
    /// 应聘人的录用状态（RC_Applicant.Status），由面试流程的结果置
    /// </summary>
    public enum ApplicantStatus
    {
        /// <summary>可以录用（等待试用）</summary>
        AbleHire = 1,
        /// <summary>不录用</summary>
        HireReject = 2,
        /// <summary>转其它部门（转岗）</summary>
        JobTranfer = 3
    }
}
