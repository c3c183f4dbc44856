/*
 * Writes paired start and end entries at level 5 under the K3LOG category. A start call returns a
 * process-wide sequence number, and the caller passes it to the matching end call so the two
 * entries can be paired in the log.
 */
using System.Threading;
using System.Web.UI;
using Kingdee.K3.HR.Common.Log;

namespace Kingdee.ERP.HRMS.SystemFrameworks.SystemManager
{
    /// <summary>
    /// 页面入口与出口日志：LogStart记下进入的页面并返回序号，LogEnd以该序号记下结果
    /// </summary>
    public class K3Log
    {
        /// <summary>
        /// Both LogStart overloads share this counter, and it is only changed through Interlocked,
        /// so concurrent requests get distinct numbers.
        /// </summary>
        private static int serial;

        public static int LogStart(Page page)
        {
            int id = Interlocked.Increment(ref serial);
            LogProxy.Info("K3LOG", 5, string.Format("start {0} {1}", id, page.Request.Path));
            return id;
        }

        public static void LogEnd(int logId, int result)
        {
            LogProxy.Info("K3LOG", 5, string.Format("end {0} {1}", logId, result));
        }

        /// <summary>Web服务方法的入口日志</summary>
        public static int LogStart(System.Web.Services.WebService service)
        {
            int id = Interlocked.Increment(ref serial);
            LogProxy.Info("K3LOG", 5, string.Format("start {0} {1}", id, service.Context.Request.Path));
            return id;
        }

        /// <summary>以该序号记下结果0（正常结束）</summary>
        public static void LogEnd(int logId)
        {
            LogEnd(logId, 0);
        }
    }
}
