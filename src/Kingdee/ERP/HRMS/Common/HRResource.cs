/*
 * Returns UI text unchanged, ignoring the resource ID and culture. Also reads the current culture
 * from session state and escapes text for script string literals.
 */
using System;
using System.Globalization;
using System.Web;

namespace Kingdee.ERP.HRMS.Common
{
    /// <summary>
    /// 多语言资源：程序中给出的文本即简体中文文本，没有其它语言的资源，按原文返回。
    /// </summary>
    public class HRResource
    {
        public const string DefaultCultureName = "zh-CHS";

        public static string GetResource(string text, string resourceId)
        {
            return text;
        }

        public static string GetResource(string text, string resourceId, CultureInfo culture)
        {
            return text;
        }

        /// <summary>
        /// 当前语言：Session["CurrentLanguage"]，没有时为简体中文
        /// </summary>
        public static CultureInfo GetCultureInfo()
        {
            string name = null;
            HttpContext context = HttpContext.Current;
            if (context != null && context.Session != null && context.Session["CurrentLanguage"] != null)
            {
                name = context.Session["CurrentLanguage"].ToString();
            }
            // A name that is not a valid culture throws ArgumentException, and the default culture
            // is returned instead.
            try
            {
                return new CultureInfo(string.IsNullOrEmpty(name) ? DefaultCultureName : name);
            }
            catch (ArgumentException)
            {
                return new CultureInfo(DefaultCultureName);
            }
        }

        /// <summary>资源文本，转义为可放入脚本字符串的形式</summary>
        public static string GetJSResource(string text, string resourceId)
        {
            // Backslashes are doubled first, so the backslashes added for quotes and line breaks
            // are not doubled again; for example it's becomes it\'s.
            return GetResource(text, resourceId).Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"")
                .Replace("\r", "\\r").Replace("\n", "\\n");
        }
    }
}
