/*
 * Reads and writes system parameters kept as key/value rows in t_SystemProfile, plus per-user
 * values from t_UserProfile and menu help links from HRMS_Rights. Most readers go through
 * GetSysParamValue, which matches on key alone. GetValue turns its result into a string with a
 * fallback, and IsSystemProfileSetTrue turns it into a flag. A missing parameter gives a default,
 * false or an empty table rather than an error.
 */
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

        /// <summary>参数值，参数不存在时为defaultValue</summary>
        private static string GetValue(string key, string defaultValue)
        {
            DataTable dt = GetSysParamValue(key);
            // Only the first matching row is read; the query filters on the key alone, not on the
            // category.
            return dt.Rows.Count == 0 ? defaultValue : DbUtils.GetStringValue(dt.Rows[0]["FValue"]);
        }

        /// <summary>当前账套是否已启用（参数DBHasBeenUsed）</summary>
        public static bool DBHasBeenUsed()
        {
            return IsSystemProfileSetTrue("DBHasBeenUsed");
        }

        /// <summary>人力计划是否锁定："1"锁定，"0"未锁定</summary>
        public static string HrPlanLockStatus
        {
            // Read afresh on every access; nothing here is cached, so a changed parameter shows at
            // once.
            get { return GetValue("HrPlanLockStatus", "0"); }
        }

        /// <summary>职位规划是否启用："1"启用（规划中），"0"未启用</summary>
        public static string GetPlanEnableStatus()
        {
            return GetValue("PlanEnableStatus", "0");
        }

        /// <summary>人力计划的初始数据是否已导入</summary>
        public static bool HrPlanInfoHasImported()
        {
            return IsSystemProfileSetTrue("HrPlanInfoHasImported");
        }

        /// <summary>导入人力计划的初始数据：记下已导入</summary>
        public static void ImportDataForHrPlan()
        {
            // Upsert on the (FCategory, FKey) pair: the first call inserts the flag under category
            // HR, and later calls set FValue back to '1', so repeating the call is harmless.
            DbUtils.RunCommand("INSERT INTO t_SystemProfile (FCategory, FKey, FValue) VALUES ('HR', 'HrPlanInfoHasImported', '1')"
                + " ON CONFLICT (FCategory, FKey) DO UPDATE SET FValue = '1'");
        }

        /// <summary>参数是否为开（1或true）</summary>
        public static bool IsSystemProfileSetTrue(string key)
        {
            DataTable dt = GetSysParamValue(key);
            if (dt.Rows.Count == 0)
            {
                return false;
            }
            // The comparison ignores case and surrounding spaces: " TRUE " and "1" count as on,
            // while "0", "yes" or an empty value count as off.
            string value = DbUtils.GetStringValue(dt.Rows[0]["FValue"]).Trim().ToLower();
            return value == "1" || value == "true";
        }

        /// <summary>菜单（功能权限HRMS_Rights）的帮助地址，没有时为空</summary>
        public static string GetHelpUrlByMenuId(string menuId)
        {
            // The ID is compared as text with the lowercased argument, so a GUID given in upper
            // case still matches PostgreSQL's lowercase uuid text.
            return DbUtils.GetStringValue(DbUtils.RunScalarCommand("SELECT HelpUrl FROM HRMS_Rights WHERE CAST(ID AS varchar(36)) = lower(@menu)",
                DbUtils.MakeVarCharInParam("menu", menuId, 50)));
        }

        /// <summary>各用户的数据流参数值（表t_UserProfile）：FUserID（K3用户）、FValue</summary>
        public static DataTable GetUserDataFlowParamValue(string key)
        {
            DataTable dt;
            // Ordered by FUserID, so each user's rows come together and in a stable order.
            DbUtils.RunSelectCommand("SELECT FUserID, FValue FROM t_UserProfile WHERE FKey = @key ORDER BY FUserID", out dt,
                DbUtils.MakeVarCharInParam("key", key, 100));
            return dt;
        }

        /// <summary>某类参数的值，一行一列FValue（参数不存在时没有行）</summary>
        public static DataTable GetSystemParamValue(string category, string key)
        {
            DataTable dt;
            // Unlike GetSysParamValue, this also matches the category, so the same key under
            // another category is not returned.
            DbUtils.RunSelectCommand("SELECT FValue FROM t_SystemProfile WHERE FCategory = @category AND FKey = @key", out dt,
                DbUtils.MakeVarCharInParam("category", category, 50), DbUtils.MakeVarCharInParam("key", key, 100));
            return dt;
        }

        /// <summary>是否检查职员数据权限（参数IsNeedCheckEmployeeDataRight）</summary>
        public static bool IsNeedCheckEmployeeDataRight
        {
            get { return IsSystemProfileSetTrue("IsNeedCheckEmployeeDataRight"); }
        }

        /// <summary>人力规划的当前年度（参数HrPlanCurrentYear），没有设置时为今年</summary>
        public static int GetCurrentYear()
        {
            int year;
            // A missing, empty or non-numeric value such as "abc" fails the parse and falls back
            // to the current year on the server clock.
            return int.TryParse(GetValue("HrPlanCurrentYear", string.Empty), out year) ? year : System.DateTime.Now.Year;
        }
    }
}
