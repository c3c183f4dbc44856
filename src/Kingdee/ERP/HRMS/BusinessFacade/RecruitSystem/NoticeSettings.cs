/*
 * Reads the notification settings (administrator email, mail server address, account, password,
 * authentication switch, and whether email or SMS is also sent) from t_SystemProfile rows in
 * category Notice. Each property runs its own query on every read, and nothing is cached between
 * reads.
 */
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.RecruitSystem
{
    /// <summary>
    /// 通知设置：管理员邮箱和发信服务器（t_SystemProfile，类别Notice）
    /// </summary>
    public class NoticeSettings
    {
        private static string Get(string key)
        {
            // The key is bound as a parameter of up to 100 characters. IsSendEmail and IsSendSms
            // treat any value other than exactly "1" as false, and that includes a missing key.
            return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT FValue FROM t_SystemProfile WHERE FCategory = 'Notice' AND FKey = @key",
                DbUtils.MakeVarCharInParam("key", key, 100)));
        }

        public static string AdminEmail { get { return Get("AdminEmail"); } }

        public static string SMTPADDRESS { get { return Get("SMTPADDRESS"); } }

        public static string SMTP_Account { get { return Get("SMTP_Account"); } }

        public static string SMTP_Password { get { return Get("SMTP_Password"); } }

        /// <summary>发信服务器是否要求身份验证（1为要求）</summary>
        public static string SMTP_AuthenType { get { return Get("SMTP_AuthenType"); } }

        /// <summary>发消息时是否同时发邮件（1为是）</summary>
        public static bool IsSendEmail { get { return Get("IsSendEmail") == "1"; } }

        /// <summary>发消息时是否同时发短信（1为是）</summary>
        public static bool IsSendSms { get { return Get("IsSendSms") == "1"; } }
    }
}
