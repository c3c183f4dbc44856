/*
 * License editions stored as integers 0 to 3; LicenseInfo.Version only ever gives Normal or Demo.
 */
namespace Kingdee.ERP.HRMS.SystemFrameworks.SystemManager
{
    /// <summary>
    /// 许可的版本：正式版、演示版、教学版、教学演示版
    /// </summary>
    public enum LoginVersionEnum
    {
        Normal = 0,
        Demo = 1,
        EduPromote = 2,
        EduDemo = 3
    }
}
