/*
 * Page base for pages that a delegate may open. On top of KDBasePage it adds the request's
 * ProxyID, the current user and account, and permission codes, all read from the request or
 * WebUtils on each access.
 */
using System;
using Kingdee.ERP.HRMS.WebUI;

namespace Kingdee.HR.Base
{
    /// <summary>
    /// 可由代理人打开的页面的基类：请求参数ProxyID（流程页面带来的代理人）随页面的链接传下去
    /// </summary>
    public class KDPoxyPage : KDBasePage
    {
        /// <summary>请求参数ProxyID，没有时为空串</summary>
        public string ProxyID
        {
            // The request indexer searches the query string, form, cookies and server variables,
            // so ProxyID may come from any of them.
            get { return Request["ProxyID"] ?? string.Empty; }
        }

        /// <summary>当前用户，未登录时为null</summary>
        public new Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User User
        {
            get { return WebUtils.CurrentUser; }
        }

        /// <summary>当前用户的账号，未登录时为空串</summary>
        public string UserName
        {
            get
            {
                Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User user = User;
                return user == null ? string.Empty : user.Account;
            }
        }

        /// <summary>当前用户对该功能权限的数据范围编码，以逗号连接</summary>
        public string GetPemissionCodeString(Guid permissionId)
        {
            return WebUtils.GetPermissionCodeString(permissionId);
        }
    }
}
