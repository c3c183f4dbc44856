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
            return code == null || code == System.DBNull.Value || code.ToString().Length == 0 ? null : code.ToString();
        }

        /// <summary>用户的管理员类型：系统管理员为Administrator，其他用户（及不存在的账号）为Normal</summary>
        public static AdminTypeEnum GetAdminType(string account)
        {
            User user = User.GetUser(account);
            return user != null && user.UserType == UserTypeEnum.Admin ? AdminTypeEnum.Administrator : AdminTypeEnum.Normal;
        }
    }
}
