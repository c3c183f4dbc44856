/*
 * Sends the optional email and SMS copies of a message that is already in the recipient's message
 * center, each copy controlled by a static switch on Message. Each channel runs in its own try
 * block, so a failure is logged and neither stops the other channel nor reaches the caller.
 */
using System;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.K3.HR.Common.Log;
using Sms.Gateway;

namespace Kingdee.ERP.HRMS.BusinessFacade.MessageSystem
{
    /// <summary>
    /// 投递消息：消息已在收件人的消息中心，另按Message.m_sendemai发邮件、按Message.m_sendsms发短信（收件人职员的手机）。
    /// 邮件、短信发不出时记入日志，消息照常投递。
    /// </summary>
    public class Messenger
    {
        public static void Send(Message message)
        {
            if (Message.m_sendemai)
            {
                try
                {
                    new SynSendToEmailTask(message.ID, message.RecieverID, message.Subject, message.Body, message.SenderName).SendEmail();
                }
                catch (Exception ex)
                {
                    LogProxy.Error("消息的邮件未能发出：" + message.Subject, ex);
                }
            }
            if (Message.m_sendsms)
            {
                try
                {
                    User user = User.GetUser(message.RecieverID);
                    Employee owner = user == null ? null : user.Owner;
                    // A user with no owning employee, or an employee with an empty mobile number,
                    // is turned into an exception so it is logged the same way as a gateway
                    // failure.
                    if (owner == null || owner.Mobile.Length == 0)
                    {
                        throw new Exception("收件人没有手机号码。");
                    }
                    SmsGateway.Send(owner.Mobile, message.Subject);
                }
                catch (Exception ex)
                {
                    LogProxy.Error("消息的短信未能发出：" + message.Subject, ex);
                }
            }
        }
    }
}
