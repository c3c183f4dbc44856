using Kingdee.ERP.HRMS.BusinessFacade.RecruitSystem;

namespace Kingdee.ERP.HRMS.BusinessFacade.MessageSystem
{
    /// <summary>
    /// 消息：发信设置
    /// </summary>
    public partial class Message
    {
        public static string m_stmp = string.Empty;
        public static string m_account = string.Empty;
        public static string m_password = string.Empty;
        public static string m_authenType = string.Empty;
        public static string m_adminEmail = string.Empty;
        /// <summary>是否发送邮件</summary>
        public static bool m_sendemai;

        /// <summary>从通知设置读取发信服务器和管理员邮箱</summary>
        public static void InitMessage()
        {
            m_stmp = NoticeSettings.SMTPADDRESS;
            m_account = NoticeSettings.SMTP_Account;
            m_password = NoticeSettings.SMTP_Password;
            m_authenType = NoticeSettings.SMTP_AuthenType;
            m_adminEmail = NoticeSettings.AdminEmail;
        }
    }
}
