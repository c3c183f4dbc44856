/*
 * Finds the current user from the session or, failing that, from the authenticated identity, then
 * answers permission questions for that user. Function rights come from joining the user's right
 * groups with the rights granted to them. Data ranges are unit-code prefixes read from the groups'
 * range table and reduced so that no code extends another. The array overload merges the ranges of
 * several permissions into one comma-separated string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.WebUI
{
    /// <summary>
    /// 页面公用方法：当前登录的用户和职员，功能权限与数据范围。
    /// 数据范围：用户所在角色组对某功能权限授予的组织单元编码（HRMS_RightGroupRanges），含其下级；管理员为全部顶层组织单元。
    /// </summary>
    public class WebUtils
    {
        /// <summary>当前用户：登录时存入会话的用户，没有时按身份验证的用户名取</summary>
        public static User CurrentUser
        {
            get
            {
                HttpContext context = HttpContext.Current;
                // Works when session state is off; a session value that is not a User counts as
                // missing.
                User user = context.Session == null ? null : context.Session["User"] as User;
                if (user == null && context.User != null && context.User.Identity.IsAuthenticated)
                {
                    // The fallback result is not stored in the session, so it is looked up again
                    // on every access.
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

        /// <summary>当前用户的账号（调用处以它User.GetUser）</summary>
        public static string GetCurrentUserName()
        {
            User user = CurrentUser;
            return user == null ? string.Empty : user.Account;
        }

        #region 功能权限
        /// <summary>当前用户是否有该功能权限（管理员有全部权限）</summary>
        public static bool ValidatePermission(Guid permissionId)
        {
            User user = CurrentUser;
            return user != null && HasPermission(permissionId, user.Account);
        }

        /// <summary>用户是否有该功能权限（管理员有全部权限）</summary>
        public static bool HasPermission(Guid permissionId, string account)
        {
            // Works from the account name alone, so any user can be checked, not only the current
            // one.
            User user = User.GetUser(account);
            if (user == null)
            {
                return false;
            }
            if (user.UserType == UserTypeEnum.Admin)
            {
                return true;
            }
            // Counts links between the user's right groups and the permission; any positive count
            // grants it.
            return Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM HRMS_UserRightGroups ug JOIN HRMS_RightGroupRights gr ON gr.GroupID = ug.GroupID"
                + " WHERE ug.UserID = @user AND gr.RightID = @right",
                DbUtils.MakeGuidInParam("user", user.ID), DbUtils.MakeGuidInParam("right", permissionId))) > 0;
        }
        #endregion

        #region 数据范围
        /// <summary>当前用户对该功能权限的数据范围：组织单元编码（前缀），不重复、不互相包含</summary>
        public static string[] GetPermissionCode(Guid permissionId)
        {
            return GetRangeCodes(permissionId);
        }

        /// <summary>数据范围的组织单元编码（前缀），不重复、不互相包含；permissionId为空时为用户所在的全部角色组的数据范围</summary>
        private static string[] GetRangeCodes(Guid? permissionId)
        {
            User user = CurrentUser;
            if (user == null)
            {
                // No current user means an empty range, not an error.
                return new string[0];
            }
            DataTable dt;
            if (user.UserType == UserTypeEnum.Admin)
            {
                // Administrators get the active top-level units (StatusID 1), which cover every
                // unit below them by code prefix.
                DbUtils.RunSelectCommand("SELECT Code FROM ORG_Unit WHERE ParentID IS NULL AND StatusID = 1 ORDER BY Code", out dt);
            }
            else
            {
                // The permission parameter is always passed, but the query only uses it when a
                // permission is given.
                DbUtils.RunSelectCommand("SELECT DISTINCT r.UnitCode AS Code FROM HRMS_RightGroupRanges r JOIN HRMS_UserRightGroups ug ON ug.GroupID = r.GroupID"
                    + " WHERE ug.UserID = @user" + (permissionId.HasValue ? " AND r.PermissionID = @permission" : "") + " ORDER BY Code",
                    out dt, DbUtils.MakeGuidInParam("user", user.ID), DbUtils.MakeGuidInParam("permission", permissionId.GetValueOrDefault()));
            }
            List<string> codes = new List<string>();
            foreach (DataRow row in dt.Rows)
            {
                string code = row["Code"].ToString();
                // Relies on ORDER BY Code so a parent code comes before the codes that extend it;
                // for example, 01, 0102, 02 gives [01, 02].
                if (!codes.Exists(c => code.StartsWith(c)))
                {
                    codes.Add(code);
                }
            }
            return codes.ToArray();
        }

        /// <summary>数据范围的编码，以逗号连接</summary>
        public static string GetPermissionCodeString(Guid permissionId)
        {
            return string.Join(",", GetPermissionCode(permissionId));
        }

        /// <summary>数据范围的组织单元编码</summary>
        public static string[] GetUserPermissionRanges(Guid permissionId)
        {
            return GetPermissionCode(permissionId);
        }

        /// <summary>数据范围的组织单元编码（层次范围）</summary>
        public static string[] GetUserPermissionLayerRanges(Guid permissionId)
        {
            return GetPermissionCode(permissionId);
        }
        #endregion

        /// <summary>选中列表控件中值为value的项（ignoreCase为true时不区分大小写）</summary>
        public static void SetListControlSelectedItem(ListControl list, string value, bool ignoreCase)
        {
            // Clears first, so at most one item ends up selected; with no match, nothing is
            // selected.
            list.ClearSelection();
            foreach (ListItem item in list.Items)
            {
                if (string.Compare(item.Value, value, ignoreCase) == 0)
                {
                    item.Selected = true;
                    return;
                }
            }
        }

        /// <summary>
        /// 当前用户对这些功能权限的数据范围（合并）的编码，以逗号连接；没有给出功能权限时为他所在的全部角色组的数据范围
        /// （管理员为全部顶层组织单元）
        /// </summary>
        public static string GetPermissionCode(Guid[] permissionIds)
        {
            // An empty array falls back to all of the user's right groups; a null array throws.
            if (permissionIds.Length == 0)
            {
                return string.Join(",", GetRangeCodes(null));
            }
            List<string> codes = new List<string>();
            foreach (Guid permissionId in permissionIds)
            {
                // Only exact duplicates are removed across permissions, so one permission's code
                // may still be a prefix of another's: 01 from one and 0102 from another give
                // "01,0102".
                foreach (string code in GetPermissionCode(permissionId))
                {
                    if (!codes.Contains(code))
                    {
                        codes.Add(code);
                    }
                }
            }
            return string.Join(",", codes.ToArray());
        }
    }
}
