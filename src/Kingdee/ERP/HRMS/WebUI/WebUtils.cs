using System.Web;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;

namespace Kingdee.ERP.HRMS.WebUI
{
    /// <summary>
    /// 页面公用方法：当前登录的用户和职员
    /// </summary>
    public class WebUtils
    {
        /// <summary>当前用户：登录时存入会话的用户，没有时按身份验证的用户名取</summary>
        public static User CurrentUser
        {
            get
            {
                HttpContext context = HttpContext.Current;
                User user = context.Session == null ? null : context.Session["User"] as User;
                if (user == null && context.User != null && context.User.Identity.IsAuthenticated)
                {
                    user = User.GetUser(context.User.Identity.Name);
                }
                return user;
            }
        }

        public static Employee CurrentEmployee
        {
            get
            {
                User user = CurrentUser;
                return user == null ? null : user.Owner;
            }
        }

        public static string GetCurrentUserName()
        {
            User user = CurrentUser;
            return user == null ? string.Empty : user.Name;
        }
    }
}
