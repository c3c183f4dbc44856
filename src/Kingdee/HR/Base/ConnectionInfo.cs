using System.Web;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;

namespace Kingdee.HR.Base
{
    /// <summary>
    /// 当前登录的连接信息
    /// </summary>
    public class ConnectionInfo
    {
        /// <summary>当前用户的ID（字符串），未登录时为空串</summary>
        public string UserID
        {
            get
            {
                User user = Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser;
                return user == null ? string.Empty : user.ID.ToString();
            }
        }
    }
}
