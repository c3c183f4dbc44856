/*
 * Resolves an administrator account's unit code, admin type and data range. GetRangeCode builds on
 * GetUnitCode: it returns the user's own unit when one is set, and otherwise every top-level unit
 * with StatusID 1.
 */
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.UserSystem
{
    /// <summary>
    /// 系统管理用户的设置
    /// </summary>
    public class SysManager
    {
        /// <summary>管理员用户所属组织单元的编码（HRMS_Users.UnitCode），没有时为null</summary>
        public static string GetUnitCode(string account)
        {
            object code = DbUtils.RunScalarCommand("SELECT UnitCode FROM HRMS_Users WHERE lower(Account) = lower(@account)",
                DbUtils.MakeNVarCharInParam("account", account, 80));
            // A null scalar, a database null and an empty string all count as no unit code.
            return code == null || code == System.DBNull.Value || code.ToString().Length == 0 ? null : code.ToString();
        }

        /// <summary>用户的管理员类型：系统管理员为Administrator，其他用户（及不存在的账号）为Normal</summary>
        public static AdminTypeEnum GetAdminType(string account)
        {
            User user = User.GetUser(account);
            // A missing account is handled like any non-admin user.
            return user != null && user.UserType == UserTypeEnum.Admin ? AdminTypeEnum.Administrator : AdminTypeEnum.Normal;
        }

        /// <summary>管理员用户的数据范围：其所属组织单元的编码，没有时为全部顶层组织单元的编码（以逗号连接）</summary>
        public static string GetRangeCode(string account)
        {
            string code = GetUnitCode(account);
            if (code != null)
            {
                return code;
            }
            System.Data.DataTable dt;
            // Top-level means ParentID is null; the codes are taken in code order.
            DbUtils.RunSelectCommand("SELECT Code FROM ORG_Unit WHERE ParentID IS NULL AND StatusID = 1 ORDER BY Code", out dt);
            System.Collections.Generic.List<string> codes = new System.Collections.Generic.List<string>();
            foreach (System.Data.DataRow row in dt.Rows)
            {
                codes.Add(row["Code"].ToString());
            }
            // Example: root codes 01 and 02 give "01,02". With no such unit the result is the
            // empty string, not null as in GetUnitCode.
            return string.Join(",", codes.ToArray());
        }
    }
}
