/*
 * Checks and sets host-platform users in t_User, matched by FName. HasSet counts rows through the
 * default connection string. SetHRUserInfo writes to the database whose connection string is the
 * ConnectString property of the given platform properties.
 */
using System;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.UserSystem
{
    /// <summary>
    /// 宿主平台的用户：用户表t_User在账套数据库中，按用户名（FName）对应HR用户的账号。
    /// 密码以SHA-256(用户名 + ':' + 密码)的十六进制保存。
    /// </summary>
    public class UserInfo
    {
        /// <summary>该用户是否已在宿主平台设置（t_User中有同名用户）</summary>
        public bool HasSet(string userName)
        {
            return Convert.ToInt32(DbUtils.RunScalarCommand("SELECT count(*) FROM t_User WHERE FName = @name",
                DbUtils.MakeNVarCharInParam("name", userName, 80))) > 0;
        }

        /// <summary>
        /// 按宿主平台的连接属性（其中ConnectString={...}为账套数据库的连接串）设置宿主平台用户的密码
        /// </summary>
        public void SetHRUserInfo(string k3Props, string userName, string userDescription, string password)
        {
            Kingdee.K3.K3ConnectString props = new Kingdee.K3.K3ConnectString(k3Props);
            // If no row has that FName, the update changes nothing and no error is raised.
            DbUtils.RunCommand("UPDATE t_User SET FPassword = @pwd WHERE FName = @name", props["ConnectString"],
                DbUtils.MakeVarCharInParam("pwd", User.HashPassword(userName, password), 64),
                DbUtils.MakeNVarCharInParam("name", userName, 80));
        }
    }
}
