/*
 * Lists the input control kinds a field can have, parsed from the stored name in HRMS_Fields.
 */
namespace Kingdee.ERP.HRMS.BusinessFacade.BaseSystem
{
    /// <summary>
    /// 字段的录入控件类型（HRMS_Fields.InputType存其名称，空为文本框）
    /// </summary>
    public enum InputControlType
    {
        文本框 = 0,
        /// <summary>不显示的字段</summary>
        隐藏 = 1
    }
}
