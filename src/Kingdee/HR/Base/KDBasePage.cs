using System;
using System.Threading;
using Kingdee.ERP.HRMS.Common;

namespace Kingdee.HR.Base
{
    /// <summary>
    /// 页面基类
    /// </summary>
    public class KDBasePage : System.Web.UI.Page
    {
        /// <summary>
        /// 准备页面的资源：按会话的当前语言设置线程的界面文化
        /// </summary>
        public void PrepareResources(Type pageType)
        {
            Thread.CurrentThread.CurrentUICulture = HRResource.GetCultureInfo();
        }
    }
}
