namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 职务体系的管理模式（JobSystem.ManageModel）
    /// </summary>
    public enum JobSystemType
    {
        /// <summary>全集团统一的职务体系</summary>
        UnifiedModel = 0,
        /// <summary>各公司各用自己的职务体系</summary>
        PersonalModel = 1
    }
}
