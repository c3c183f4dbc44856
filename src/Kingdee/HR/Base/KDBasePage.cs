using System;
using System.Data;
using System.Threading;
using System.Web;
using System.Web.UI;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.Erp.Base.Workflow.Client;
using Kingdee.Web.UI.WebControls;

namespace Kingdee.HR.Base
{
    /// <summary>
    /// 页面基类
    /// </summary>
    public class KDBasePage : System.Web.UI.Page
    {
        static KDBasePage()
        {
            // 表格控件按SQL取数时经DbUtils访问数据库
            KDGrid.ExecuteSql = delegate(string sql)
            {
                DataTable dt;
                DbUtils.RunSelectCommand(sql, out dt);
                return dt;
            };
            // 工作流引擎的客户端按SQL取流程实例时经DbUtils访问数据库
            WfClient.ExecuteScalar = delegate(string sql)
            {
                return DbUtils.RunScalarCommand(sql);
            };
        }

        /// <summary>当前语言的文化名称（如zh-CHS）</summary>
        public string CultureName
        {
            get { return HRResource.GetCultureInfo().Name; }
        }

        /// <summary>
        /// 转到错误提示页，显示异常的信息
        /// </summary>
        public static void RedirectErrorPage(Page page, Exception exception)
        {
            page.Response.Redirect(page.Request.ApplicationPath.TrimEnd('/') + "/ErrHandle/ErrorInfo.aspx?ErrorText="
                + HttpUtility.UrlEncode(HttpUtility.UrlEncode(exception.Message)), false);
        }

        /// <summary>
        /// 准备页面的资源：按会话的当前语言设置线程的界面文化
        /// </summary>
        public void PrepareResources(Type pageType)
        {
            Thread.CurrentThread.CurrentUICulture = HRResource.GetCultureInfo();
        }

        /// <summary>当前连接的信息（登录的用户）</summary>
        public KDConnectionInfo ConnectionInfo
        {
            get
            {
                User user = WebUtils.CurrentUser;
                KDConnectionInfo info = new KDConnectionInfo();
                info.UserID = user == null ? string.Empty : user.ID.ToString();
                return info;
            }
        }

        /// <summary>图片包所在的目录（相对站点根）</summary>
        public string ImagePackURL
        {
            get { return "images"; }
        }

        /// <summary>页面的编号资源</summary>
        public PageResources Resources
        {
            get { return new PageResources(HRResource.GetCultureInfo()); }
        }

        /// <summary>准备页面的资源（弹出的对话框页面用）：按会话的当前语言设置线程的界面文化</summary>
        public void PrepareResources(Type pageType, bool isDialog)
        {
            PrepareResources(pageType);
        }

        /// <summary>当前用户（登录时存入会话的用户），未登录时为null</summary>
        public new Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User User
        {
            get { return Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser; }
        }
    }
}
