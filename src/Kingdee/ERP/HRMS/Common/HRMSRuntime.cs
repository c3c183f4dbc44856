/*
 * Process-wide static settings shared by all requests; DbUtils.ConnectionString stores a
 * WebDbSetting in DbSetting when it is still null.
 */
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;

namespace Kingdee.ERP.HRMS.Common
{
    /// <summary>
    /// 应用程序运行时的全局设置，由Global.Application_Start设置
    /// </summary>
    public class HRMSRuntime
    {
        public static IDbSetting DbSetting { get; set; }

        public static K3Version K3Version { get; set; }

        public static LoginSystemEnum LoginSystem { get; set; }

        public static LicenseInfo LicenseInfo { get; set; }
    }
}
