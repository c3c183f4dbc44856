/*
 * Describes the current session for code that takes a connection object: its culture, culture name
 * and logged-in user's ID. Each property reads HRResource or WebUtils afresh on every access, so
 * nothing is cached and any instance gives the same answers.
 */
using Kingdee.ERP.HRMS.Common;

namespace Kingdee.HR.Base
{
    /// <summary>
    /// 当前连接（会话）的信息
    /// </summary>
    public class ConnectionInfo
    {
        /// <summary>当前语言：会话语言的文化名称（如zh-CHS）</summary>
        public string LanguageID
        {
            get { return HRResource.GetCultureInfo().Name; }
        }

        /// <summary>当前登录用户的ID（Guid的字符串形式），未登录时为空串</summary>
        public string UserID
        {
            get
            {
                Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User user = Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser;
                return user == null ? string.Empty : user.ID.ToString();
            }
        }

        /// <summary>当前语言的文化（如zh-CHS）</summary>
        public System.Globalization.CultureInfo CurrentCultureInfo
        {
            get { return HRResource.GetCultureInfo(); }
        }
    }
}
