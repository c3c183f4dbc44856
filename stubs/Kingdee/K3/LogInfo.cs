// Stand-in for the host ERP platform's log writer (Kingdee.K3.LogInfo): the host's log is not
// available here, so entries go to the application's log through LogProxy.
using Kingdee.K3.HR.Common.Log;

namespace Kingdee.K3
{
    public class LogInfo
    {
        public void Writelog(string logTypeId, string level, string text, string clientIp, string clientName)
        {
            LogProxy.Info(logTypeId, 5, string.Format("{0} ({1} {2})", text, clientIp, clientName));
        }
    }
}
