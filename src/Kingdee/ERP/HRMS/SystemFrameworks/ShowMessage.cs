/*
 * Builds HTML script blocks that show a message in the browser. The five-argument form always uses
 * alert; the four-argument form opens a dialog page when the browser has showModalDialog and falls
 * back to alert otherwise.
 */
using System.Web;

namespace Kingdee.ERP.HRMS.SystemFrameworks
{
    /// <summary>
    /// 页面上的提示信息：页面以RegisterClientScriptBlock等注册的脚本
    /// </summary>
    public class ShowMessage
    {
        /// <summary>
        /// 显示提示的脚本块：type为提示类型（notice、error…），caption为标题，description为说明，detail为详细信息；
        /// path为提示用到的图片等所在的文件夹
        /// </summary>
        public static string ShowMsg(string path, string type, string caption, string description, string detail)
        {
            // The three texts are joined with line breaks and escaped, so quotes and newlines
            // cannot end the single-quoted literal early.
            return "<script type=\"text/javascript\">alert('" + HttpUtility.JavaScriptStringEncode(caption + "\n" + description + "\n" + detail) + "');</script>";
        }

        /// <summary>
        /// 显示提示（type为notice、warn、question、error）的脚本：可用模式窗口时在提示窗口（Public/DialogInfo.aspx）中显示
        /// 标题title、提示caption与详细信息detail，否则以alert显示提示与详细信息
        /// </summary>
        public static string ShowMsg(string type, string title, string caption, string detail)
        {
            // Each value is URL-encoded and null becomes empty; the app path loses its trailing
            // slash, so a root application gives /Public/... and not //Public/....
            string url = HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/') + "/Public/DialogInfo.aspx?type=" + HttpUtility.UrlEncode(type ?? string.Empty)
                + "&title=" + HttpUtility.UrlEncode(title ?? string.Empty) + "&caption=" + HttpUtility.UrlEncode(caption ?? string.Empty)
                + "&detail=" + HttpUtility.UrlEncode(detail ?? string.Empty);
            // Passing true to JavaScriptStringEncode adds the surrounding double quotes, so the
            // URL and the alert text come out as complete string literals.
            return "<script type=\"text/javascript\">if (window.showModalDialog) { window.showModalDialog("
                + HttpUtility.JavaScriptStringEncode(url, true) + ", null, 'dialogWidth:400px;dialogHeight:220px;status:no;help:no'); } else { alert("
                + HttpUtility.JavaScriptStringEncode((caption ?? string.Empty) + "\n" + (detail ?? string.Empty), true) + "); }</script>";
        }
    }
}
