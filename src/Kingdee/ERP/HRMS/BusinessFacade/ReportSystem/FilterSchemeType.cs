namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 过滤方案的类别（HRMS_FilterSchema.SchemeType）
    /// </summary>
    public enum FilterSchemeType
    {
        /// <summary>一般方案</summary>
        Normal = 0,
        /// <summary>在员工自助中直接出现的方案</summary>
        StraightShow = 1
    }
}
