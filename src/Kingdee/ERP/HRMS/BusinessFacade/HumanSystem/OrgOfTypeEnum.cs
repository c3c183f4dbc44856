namespace Kingdee.ERP.HRMS.BusinessFacade.HumanSystem
{
    /// <summary>
    /// 组织单元的类型（ORG_Unit.CategoryID，同SystemFrameworks.OrganizationalUnitCategory）
    /// </summary>
    public enum OrgOfTypeEnum
    {
        /// <summary>集团</summary>
        Organization = 1,
        /// <summary>公司</summary>
        Company = 2
    }
}
