/*
 * Gives web code a connection string that is chosen on every read. When the session holds a
 * non-empty account-set string, that string is used; otherwise the web.config entry named by
 * SystemConnectionName is used. The edition comes from the application runtime and the machine
 * name from the environment.
 */
using System.Configuration;
using System.Web;

namespace Kingdee.ERP.HRMS.Data
{
    /// <summary>
    /// Web应用的连接设置：登录后为会话中所登录账套的连接串，登录前（或没有会话时）为web.config中的系统库连接串
    /// </summary>
    public class WebDbSetting : IDbSetting
    {
        public const string SystemConnectionName = "hr";

        public static string SystemConnectionString
        {
            // Needs a connectionStrings entry named hr. If there is none, the indexer yields null
            // and reading ConnectionString from it throws.
            get { return ConfigurationManager.ConnectionStrings[SystemConnectionName].ConnectionString; }
        }

        public string ConnectionString
        {
            get
            {
                HttpContext context = HttpContext.Current;
                // Outside a request, or in a handler without session state, one of these is null
                // and the system database string is returned.
                if (context != null && context.Session != null)
                {
                    string connString = context.Session["ConnectionString"] as string;
                    if (!string.IsNullOrEmpty(connString))
                    {
                        return connString;
                    }
                }
                return SystemConnectionString;
            }
        }

        /// <summary>K3版本：应用程序启动时定下的版本</summary>
        public K3Version K3Version
        {
            // Reads the application-wide value, so every instance reports the same edition.
            get { return Common.HRMSRuntime.K3Version; }
        }

        public string MachineName
        {
            get { return System.Environment.MachineName; }
        }
    }
}
