using System;
using System.Data;
using System.Threading;
using System.Web;
using System.Web.UI;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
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

        /// <summary>当前登录的连接信息</summary>
        public ConnectionInfo ConnectionInfo
        {
            get { return new ConnectionInfo(); }
        }

        /// <summary>当前用户的ID（字符串），未登录时为空串</summary>
        public string UserID
        {
            get { return ConnectionInfo.UserID; }
        }

        /// <summary>当前职员的ID（字符串），没有时为空串</summary>
        public string EmployeeID
        {
            get
            {
                Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee employee = Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentEmployee;
                return employee == null ? string.Empty : employee.ID.ToString();
            }
        }

        /// <summary>是否由门户（portal）登录</summary>
        public bool IsLoginFromPortal
        {
            get { return new HrWebUIV92.LoginModule().IsLoginFromPortal(); }
        }

        /// <summary>按编号取的资源文本</summary>
        public PageResources Resources
        {
            get { return new PageResources(); }
        }

        /// <summary>把文本转为可放进HTML的形式</summary>
        public string EscapeString(string text)
        {
            return HttpUtility.HtmlEncode(text);
        }

        /// <summary>当前用户（登录时存入会话的用户），未登录时为null</summary>
        public new Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User User
        {
            get { return Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser; }
        }
    }
}
