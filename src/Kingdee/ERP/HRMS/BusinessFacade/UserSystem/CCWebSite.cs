/*
 * Queries t_HR_CCWebSite, in the database named by a given connection string, for the sites
 * granted to one user account.
 */
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.UserSystem
{
    /// <summary>
    /// 集团（控制中心）站点（表t_HR_CCWebSite）：授予用户账号的下属账套站点
    /// </summary>
    public class CCWebSite
    {
        /// <summary>账套（连接串）中授予该用户账号的站点：FID、FName、FURL、FAccountCode、FRemark（列名保持大小写，经Web服务传出）</summary>
        public static DataTable GetWebSiteByAccount(string userAccount, string connectString)
        {
            DataTable dt;
            // Account matching ignores case, and a null account is sent as the empty string. The
            // quoted aliases keep the mixed-case column names, which PostgreSQL would otherwise
            // fold to lower case.
            DbUtils.RunSelectCommand("SELECT FID AS \"FID\", FName AS \"FName\", FURL AS \"FURL\", FAccountCode AS \"FAccountCode\", FRemark AS \"FRemark\" FROM t_HR_CCWebSite WHERE lower(FUserAccount) = lower(@account) ORDER BY FID",
                connectString, out dt, DbUtils.MakeNVarCharInParam("account", userAccount ?? string.Empty, 80));
            return dt;
        }
    }
}
