/*
 * Lists the ways a scheme's owner is compared when schemes are grouped.
 */
namespace Kingdee.ERP.HRMS.BusinessFacade.ReportSystem
{
    /// <summary>
    /// 取方案归类时按所有者比较的方式：Equal为所有者等于当前用户
    /// </summary>
    public enum FilterOperator
    {
        Equal = 0
    }
}
