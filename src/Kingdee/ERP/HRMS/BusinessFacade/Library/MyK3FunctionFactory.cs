/*
 * Exposes one shared instance, created by the static field initializer, for reading a user's
 * custom shortcuts. It also has a static lookup of the module linked to a menu right.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.Library
{
    /// <summary>
    /// 菜单与功能，我的快捷功能的取数（单例）
    /// </summary>
    public class MyK3FunctionFactory
    {
        private static readonly MyK3FunctionFactory instance = new MyK3FunctionFactory();

        public static MyK3FunctionFactory Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// 菜单（功能权限HRMS_Rights）所关联的模块：进入该菜单时以此模块记登录日志；没有关联时为空
        /// </summary>
        public static string GetMenuRelationModule(string menuId)
        {
            // The right's ID is cast to text and compared with lower() of the argument. A null
            // menuId is sent as an empty string.
            return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT RelationModule FROM HRMS_Rights WHERE CAST(ID AS varchar(36)) = lower(@menu)",
                DbUtils.MakeVarCharInParam("menu", menuId ?? string.Empty, 50)));
        }

        /// <summary>用户自定义的快捷功能：FName、FCode、FUrl</summary>
        public DataTable GetUserSelfDefinedFunctionList(Guid userId)
        {
            DataTable dt;
            // FUserDefined = 1 leaves out system-function shortcuts. The rows keep the grid order,
            // by row and then column.
            DbUtils.RunSelectCommand("SELECT FName, FCode, FUrl FROM HR_MyK3Function WHERE FUserID = @user AND FUserDefined = 1 ORDER BY FRow, FCol",
                out dt, DbUtils.MakeGuidInParam("user", userId));
            return dt;
        }
    }
}
