/*
 * Reads the HR database version text from t_SystemProfile and compares it, as a string, with the
 * CurrentVersion constant. Any other text fails the check.
 */
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.Library
{
    /// <summary>
    /// 版本检查：账套数据库的版本（t_SystemProfile的DBVersion）须与程序版本一致
    /// </summary>
    public class SystemVersion
    {
        public const string CurrentVersion = "9.2";

        public static bool IsCurrentVersion()
        {
            object version = DbUtils.RunScalarCommand("SELECT FValue FROM t_SystemProfile WHERE FCategory = 'HR' AND FKey = 'DBVersion'");
            return DbUtils.GetStringValue(version) == CurrentVersion;
        }
    }
}
