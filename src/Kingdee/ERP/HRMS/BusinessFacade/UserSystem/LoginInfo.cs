/*
 * Carries one login attempt. The constructor takes the credentials, the caller sets the mode,
 * workstation and similar properties, and Login(acctId) does the work. Login finds the account set
 * by ID, puts its connection string in the session, then loads and checks the user. On success it
 * writes the user, the password, the client address, the permissions and the license version into
 * the session for later pages. Every failure goes through Fail, and GetLoginErrorInfo and
 * LoginException report the outcome. A current HttpContext with session state is required.
 */
using System;
using System.Web;
using System.Web.SessionState;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;

namespace Kingdee.ERP.HRMS.BusinessFacade.UserSystem
{
    /// <summary>
    /// 登录：按账套找到数据库，验证用户和密码，成功后把后续页面要读的信息写入会话
    /// </summary>
    public class LoginInfo
    {
        private readonly string userName;
        private readonly string password;
        /// <summary>
        /// Stays empty until a failure; GetLoginErrorInfo reads it.
        /// </summary>
        private string errorInfo = string.Empty;
        /// <summary>
        /// The account set chosen by the last Login call. IsHistoryVersion reads it, and it is null
        /// before Login runs or when no account set matched.
        /// </summary>
        private Account account;

        public LoginInfo(string userName, string password)
        {
            // Nulls become empty strings, so hashing and the session writes get an empty string
            // rather than null.
            this.userName = userName ?? string.Empty;
            this.password = password ?? string.Empty;
            // In Normal mode Login checks the password; in every other mode it skips that check.
            LoginMode = LoginModeEnum.Normal;
        }

        public LoginModeEnum LoginMode { get; set; }

        public HrLanguageEnum Language { get; set; }

        public string ClientInfo { get; set; }

        public string WorkStation { get; set; }

        public string BinPath { get; set; }

        public User LoginUser { get; private set; }

        public Exception LoginException { get; private set; }

        public static HrLanguageEnum ConvertStringToHrLanguageEnum(string language)
        {
            // Matching ignores case, and only zh-cht and en are recognised. Anything else, null
            // included, falls back to Simplified Chinese. Example: "EN" gives English, and
            // "zh-chs" gives ChineseSimplified.
            switch ((language ?? string.Empty).ToLower())
            {
                case "zh-cht":
                    return HrLanguageEnum.ChineseTraditional;
                case "en":
                    return HrLanguageEnum.English;
                default:
                    return HrLanguageEnum.ChineseSimplified;
            }
        }

        public string GetLoginErrorInfo()
        {
            return errorInfo;
        }

        /// <summary>所登录的账套是否为历史账套</summary>
        public bool IsHistoryVersion()
        {
            return account != null && account.IsHistory;
        }

        /// <summary>
        /// 登录到账套acctId；失败时返回false，GetLoginErrorInfo给出原因，会话中不留登录信息
        /// </summary>
        public bool Login(int acctId)
        {
            HttpSessionState session = HttpContext.Current.Session;
            try
            {
                account = null;
                // The loop goes through every account set without breaking, so if two share the
                // ID, the last one wins.
                foreach (Account a in new LoginLib().GetAccts(string.Empty, string.Empty))
                {
                    if (a.ID == acctId)
                    {
                        account = a;
                    }
                }
                if (account == null)
                {
                    return Fail(HRResource.GetResource("找不到数据库连接串！", "009020033610"));
                }
                // The connection string is stored before the user lookup, and Fail clears it again
                // if any later step fails. The session therefore keeps it only after a full
                // success.
                session["ConnectionString"] = account.ConnectString;

                User user = User.GetUser(userName);
                // An unknown account fails with the same message as a wrong password.
                if (user == null || (LoginMode == LoginModeEnum.Normal && !user.CheckPassword(password)))
                {
                    return Fail(HRResource.GetResource("用户名或密码错误！", ""));
                }
                // A disabled user is rejected only after the password check, and only when IsStop
                // is exactly 1.
                if (user.IsStop == 1)
                {
                    return Fail(HRResource.GetResource("该用户已被禁用，不能登录！", ""));
                }
                // LoginUser is set before the remaining steps; if one of them throws, the catch
                // calls Fail, which clears it again.
                LoginUser = user;

                // The session's SystemKey, or "gr" when it is absent, is passed to LoginLib and
                // stored below as UserGroupType.
                string systemKey = session["SystemKey"] == null ? "gr" : session["SystemKey"].ToString();
                // An exception from this call lands in the catch and fails the whole login.
                new LoginLib().Login(acctId.ToString(), WorkStation, user.Account, password, systemKey);

                HttpRequest request = HttpContext.Current.Request;
                // The forwarded-for header is preferred over REMOTE_ADDR and stored as it is, so
                // it can hold a comma-separated list of addresses.
                string clientIP = request.ServerVariables["HTTP_X_FORWARDED_FOR"];
                if (string.IsNullOrEmpty(clientIP))
                {
                    clientIP = request.ServerVariables["REMOTE_ADDR"] ?? string.Empty;
                }
                // From here on the session receives everything that later pages read. The user ID
                // is stored under both K3UserID and k3userid, and the password under two keys.
                session["HrDbID"] = acctId.ToString();
                session["loginmode"] = LoginMode;
                session["User"] = user;
                session["Workstation"] = WorkStation;
                session["UserNameForK3"] = user.Account;
                session["UserPwdForK3"] = password;
                session["HrUserPassWord"] = password;
                session["ActPassword"] = string.Empty;
                session["K3UserID"] = user.K3UserID;
                session["k3userid"] = user.K3UserID;
                session["UserGroupType"] = systemKey;
                session["HrClientIP"] = clientIP;
                session["HrClientName"] = request.ServerVariables["REMOTE_HOST"] ?? clientIP;
                session["WebsiteName"] = account.Name;
                // The permission table is a snapshot taken at login time.
                session["Permissions"] = Right.GetUserPermissions(user.ID);
                // With no license information the session is marked Demo; otherwise the license's
                // version is stored.
                session["IsDemo"] = HRMSRuntime.LicenseInfo == null ? LoginVersionEnum.Demo : HRMSRuntime.LicenseInfo.Version;
                return true;
            }
            catch (Exception ex)
            {
                // The exception is kept for the caller, and its message becomes the error text.
                LoginException = ex;
                return Fail(ex.Message);
            }
        }

        private bool Fail(string info)
        {
            errorInfo = info;
            LoginUser = null;
            // Only the connection string is cleared. Other session keys written by an earlier
            // successful login are left as they were.
            HttpContext.Current.Session["ConnectionString"] = null;
            return false;
        }
    }
}
