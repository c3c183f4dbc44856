/*
 * Base for the HR web pages. The static constructor points the grid control's and workflow
 * client's SQL hooks at DbUtils once per application domain, before the first page of this type is
 * made. Instance members read the session's culture, user and employee from HRResource and
 * WebUtils on each access. PrepareResources sets the thread's UI culture for the rest of the
 * request, and ShowActors renders a workflow instance's participants as HTML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.UI;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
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
            WfClient.Select = delegate(string sql, string value)
            {
                DataTable dt;
                // Binds the value as a varchar parameter p of length 36, the length of a Guid's
                // usual string form, so the workflow SQL must reference p rather than hold the
                // value.
                DbUtils.RunSelectCommand(sql, out dt, DbUtils.MakeVarCharInParam("p", value, 36));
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
            // ErrorText is URL-encoded twice, so the error page still holds encoded text after the
            // framework's own decoding. Passing false keeps the request running instead of
            // aborting the thread. TrimEnd avoids "//" when ApplicationPath is "/".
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
            // A null or empty language keeps the session culture. An unknown name makes the
            // constructor throw ArgumentException, which is swallowed so the session culture
            // stays; for example "en-US" is used but "xx-YY" is not.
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
                // For example, en-US gives "images/en-US". The comparison with
                // HRResource.DefaultCultureName ignores case.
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

        /// <summary>当前职员的ID（字符串），没有时为空串</summary>
        public string EmployeeID
        {
            get
            {
                Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee employee = Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentEmployee;
                return employee == null ? string.Empty : employee.ID.ToString();
            }
        }

        /// <summary>
        /// 准备页面的资源（对话框页面等）：按会话的当前语言设置线程的界面文化
        /// </summary>
        public void PrepareResources(Type pageType, bool isDialog)
        {
            PrepareResources(pageType);
        }

        /// <summary>是否由门户（portal）登录</summary>
        public bool IsLoginFromPortal
        {
            get { return new HrWebUIV92.LoginModule().IsLoginFromPortal(); }
        }

        /// <summary>把文本转为可放进HTML的形式</summary>
        public string EscapeString(string text)
        {
            return HttpUtility.HtmlEncode(text);
        }

        /// <summary>当前用户（登录时存入会话的用户），未登录时为null</summary>
        public new Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User User
        {
            // Hides Page.User, so code that holds the page as a System.Web.UI.Page still gets the
            // IPrincipal.
            get { return Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser; }
        }

        /// <summary>
        /// 流程实例的参与人（审批列表的“流程参与人”列）：每个审批节点一项，为处理（分派给）该节点的人（还没有分派时为其参与者），
        /// 当前的节点加粗；以HTML编号列表显示
        /// </summary>
        public string ShowActors(string processInstanceId)
        {
            // A malformed id makes the Guid constructor throw. A well-formed id with no instance
            // gives the empty string.
            ProcessInstance processInstance = ProcessInstanceFactory.Instance.GetProcessInstance(new Guid(processInstanceId));
            if (processInstance == null)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            foreach (ActivityInstance activityInstance in processInstance.ActivityInstances)
            {
                if (activityInstance.DefinitionId == Guid.Empty)
                {
                    continue;
                }
                UserCollection users = activityInstance.Actors;
                // Before anyone is assigned, the activity's PreActors are listed instead.
                if (users.Count == 0)
                {
                    users = activityInstance.PreActors;
                }
                List<string> names = new List<string>();
                foreach (User user in users)
                {
                    Employee owner = user.Owner;
                    names.Add(HttpUtility.HtmlEncode(owner != null ? owner.Name : user.Name));
                }
                string item = string.Join("、", names.ToArray());
                // The open activity is bold. Names are joined with "、", so actors A and B give
                // "<li> A、B". An activity with no actors still adds an empty item.
                sb.Append("<li> ").Append(activityInstance.State == ActivityInstanceState.Open ? "<b>" + item + "</b>" : item);
            }
            // If every activity was skipped for lacking a definition id, the result is the empty
            // string rather than an empty <ol>.
            return sb.Length == 0 ? string.Empty : "<ol type=\"1\">" + sb + "</ol>";
        }
    }
}
