/*
 * Category codes for organizational units, stored as integers; two of the names share the value 1.
 */
namespace Kingdee.ERP.HRMS.SystemFrameworks
{
    /// <summary>
    /// 组织单元类别（ORG_Unit.CategoryID）。BizGroup与BusinessGroup同为集团（事业群）。
    /// </summary>
    public enum OrganizationalUnitCategory
    {
        /// <summary>集团</summary>
        BizGroup = 1,
        /// <summary>
        /// Has the same value as BizGroup, so turning 1 back into a name may give either one.
        /// </summary>
        BusinessGroup = 1,
        /// <summary>公司</summary>
        Company = 2,
        /// <summary>功能子类</summary>
        Func = 3,
        /// <summary>部门</summary>
        Department = 4
    }
}
