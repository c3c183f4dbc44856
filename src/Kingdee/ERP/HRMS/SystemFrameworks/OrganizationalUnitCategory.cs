namespace Kingdee.ERP.HRMS.SystemFrameworks
{
    /// <summary>
    /// 组织单元类别（ORG_Unit.CategoryID）
    /// </summary>
    public enum OrganizationalUnitCategory
    {
        /// <summary>集团</summary>
        BusinessGroup = 1,
        /// <summary>公司</summary>
        Company = 2,
        /// <summary>部门</summary>
        Department = 4
    }
}
