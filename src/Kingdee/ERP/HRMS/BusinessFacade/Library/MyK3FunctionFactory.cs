using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.Library
{
    /// <summary>
    /// 菜单与功能
    /// </summary>
    public class MyK3FunctionFactory
    {
        /// <summary>
        /// 菜单（功能权限HRMS_Rights）所关联的模块：进入该菜单时以此模块记登录日志；没有关联时为空
        /// </summary>
        public static string GetMenuRelationModule(string menuId)
        {
            return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT RelationModule FROM HRMS_Rights WHERE CAST(ID AS varchar(36)) = lower(@menu)",
                DbUtils.MakeVarCharInParam("menu", menuId ?? string.Empty, 50)));
        }
    }
}
