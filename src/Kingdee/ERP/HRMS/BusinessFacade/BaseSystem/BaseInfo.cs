using System.Data;
using Kingdee.ERP.HRMS.Data;

namespace Kingdee.ERP.HRMS.BusinessFacade.BaseSystem
{
    /// <summary>
    /// 系统参数（表t_SystemProfile）
    /// </summary>
    public class BaseInfo
    {
        /// <summary>参数值，一行一列FValue（参数不存在时没有行）</summary>
        public static DataTable GetSysParamValue(string key)
        {
            DataTable dt;
            DbUtils.RunSelectCommand("SELECT FValue FROM t_SystemProfile WHERE FKey = @key", out dt,
                DbUtils.MakeVarCharInParam("key", key, 100));
            return dt;
        }

        /// <summary>参数是否为开（1或true）</summary>
        public static bool IsSystemProfileSetTrue(string key)
        {
            DataTable dt = GetSysParamValue(key);
            if (dt.Rows.Count == 0)
            {
                return false;
            }
            string value = DbUtils.GetStringValue(dt.Rows[0]["FValue"]).Trim().ToLower();
            return value == "1" || value == "true";
        }
    }
}
