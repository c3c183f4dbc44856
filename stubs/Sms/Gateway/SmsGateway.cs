// Stand-in for the SMS device gateway (a GSM modem service the application hands text messages
// to): no device exists here, so each message is written as one line to the application's log
// ("SMS <mobile> <text>") through LogProxy.
using Kingdee.K3.HR.Common.Log;

namespace Sms.Gateway
{
    public class SmsGateway
    {
        public static void Send(string mobile, string text)
        {
            LogProxy.Info("SMS", 5, mobile + " " + text);
        }
    }
}
