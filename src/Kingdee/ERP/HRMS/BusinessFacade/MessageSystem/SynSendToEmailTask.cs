/*
 * Sends one message as an HTML e-mail to the address of the user's employee, using the SMTP host,
 * authentication type, account and sender address held in Message's static settings.
 */
using System;
using System.Net;
using System.Net.Mail;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;

namespace Kingdee.ERP.HRMS.BusinessFacade.MessageSystem
{
    /// <summary>
    /// 把一条消息作为邮件同步发给用户（职员的邮箱），发信设置见Message.InitMessage
    /// </summary>
    public class SynSendToEmailTask
    {
        private readonly Guid messageId;
        private readonly Guid userId;
        private readonly string subject;
        private readonly string content;
        private readonly string senderName;

        public SynSendToEmailTask(Guid messageId, Guid userId, string subject, string content, string senderName)
        {
            this.messageId = messageId;
            this.userId = userId;
            this.subject = subject;
            this.content = content;
            this.senderName = senderName;
        }

        public void SendEmail()
        {
            // When e-mail sending is turned off in Message, the call returns without doing
            // anything.
            if (!Message.m_sendemai)
            {
                return;
            }
            User user = User.GetUser(userId);
            Employee owner = user == null ? null : user.Owner;
            if (owner == null || owner.EMail.Length == 0)
            {
                throw new Exception("收件人没有邮箱。");
            }
            // m_stmp holds host or host:port: "host:587" connects to port 587, a bare host uses
            // 25, and a non-numeric port makes int.Parse throw.
            string[] server = Message.m_stmp.Split(':');
            using (SmtpClient client = new SmtpClient(server[0], server.Length > 1 ? int.Parse(server[1]) : 25))
            {
                // Credentials are set only for authentication type "1"; any other value sends
                // without them.
                if (Message.m_authenType == "1")
                {
                    client.Credentials = new NetworkCredential(Message.m_account, Message.m_password);
                }
                // The sender is the administrator address, shown with the given display name.
                MailMessage mail = new MailMessage(new MailAddress(Message.m_adminEmail, senderName), new MailAddress(owner.EMail));
                mail.Subject = subject;
                mail.Body = content;
                mail.IsBodyHtml = true;
                client.Send(mail);
            }
        }
    }
}
