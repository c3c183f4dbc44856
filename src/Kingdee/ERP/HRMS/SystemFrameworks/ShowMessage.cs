using System.Web;

namespace Kingdee.ERP.HRMS.SystemFrameworks
{
    /// <summary>
    /// 页面上的提示信息
    /// </summary>
    public class ShowMessage
    {
        /// <summary>
        /// 显示提示的脚本块：type为提示类型（notice、error…），caption为标题，description为说明，detail为详细信息；
        /// path为提示用到的图片等所在的文件夹
        /// </summary>
        public static string ShowMsg(string path, string type, string caption, string description, string detail)
        {
            return "<script type=\"text/javascript\">alert('" + HttpUtility.JavaScriptStringEncode(caption + "\n" + description + "\n" + detail) + "');</script>";
        }

        /// <summary>显示提示的脚本块（type、path、caption、detail的四参数形式）</summary>
        public static string ShowMsg(string type, string path, string caption, string detail)
        {
            return ShowMsg(path, type, caption, string.Empty, detail);
        }
    }
}
