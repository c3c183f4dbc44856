namespace Kingdee.ERP.HRMS.SystemFrameworks
{
    /// <summary>
    /// 组织单元的类别（ORG_Unit.CategoryID）。BizGroup与BusinessGroup同为集团（事业群）。
    /// </summary>
    public enum OrganizationalUnitCategory
    {
        BizGroup = 1,
        BusinessGroup = 1,
        Company = 2,
        Department = 3,
        /// <summary>功能子类</summary>
        Func = 4
    }
}
