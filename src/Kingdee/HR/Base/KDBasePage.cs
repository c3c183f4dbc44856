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

        /// <summary>
        /// 准备页面的资源：按给定的语言（空或不认识时按会话的当前语言）设置线程的界面文化
        /// </summary>
        public void PrepareResources(Type pageType, string language)
        {
            System.Globalization.CultureInfo culture = HRResource.GetCultureInfo();
            if (!string.IsNullOrEmpty(language))
            {
                try
                {
                    culture = new System.Globalization.CultureInfo(language);
                }
                catch (ArgumentException)
                {
                }
            }
            Thread.CurrentThread.CurrentUICulture = culture;
        }

        /// <summary>页面的编号资源</summary>
        public PageResources Resources
        {
            get { return new PageResources(HRResource.GetCultureInfo()); }
        }

        /// <summary>当前语言的图片目录：简体中文为images，其它语言为images/文化名称</summary>
        public string ImagePackURL
        {
            get
            {
                string culture = CultureName;
                return culture.Equals(HRResource.DefaultCultureName, StringComparison.OrdinalIgnoreCase) ? "images" : "images/" + culture;
            }
        }

        /// <summary>当前连接（会话）的信息</summary>
        public ConnectionInfo ConnectionInfo
        {
            get { return new ConnectionInfo(); }
        }

        /// <summary>当前登录用户的ID，未登录时为空串</summary>
        public string UserID
        {
            get
            {
                Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User user = Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser;
                return user == null ? string.Empty : user.ID.ToString();
            }
        }

        /// <summary>当前登录用户的职员ID，没有时为Guid.Empty</summary>
        public Guid EmployeeID
        {
            get
            {
                Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee employee = Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentEmployee;
                return employee == null ? Guid.Empty : employee.ID;
            }
        }
    }
}
