/*
 * Lists the interface languages; LoginInfo.ConvertStringToHrLanguageEnum maps language codes to
 * these values.
 */
namespace Kingdee.ERP.HRMS.BusinessFacade.UserSystem
{
    /// <summary>
    /// 界面语言
    /// </summary>
    public enum HrLanguageEnum
    {
        ChineseSimplified = 0,
        ChineseTraditional = 1,
        English = 2
    }
}
