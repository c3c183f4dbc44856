/*
 * A delete confirmation control. The host page fills the question and item literals and handles
 * DeleteButtonClick. It then calls WindowClose on success or RedirecErrorPage on failure. The
 * button click is relayed to the host only when a handler is attached; with none, clicking does
 * nothing.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;

namespace HrWebUIV92.UserControls
{
    /// <summary>
    /// 删除确认框：提问、要删除的项和“删除”按钮（引发DeleteButtonClick）；删除后关闭窗口，失败时转到错误提示页
    /// </summary>
    public class DeleteDialogBox : System.Web.UI.UserControl
    {
        public Literal ltQuestionInfo;
        public Literal ltDeleteItemInfo;
        protected Button btnDelete;
        protected Literal ltscript;

        public event EventHandler DeleteButtonClick;

        protected override void OnInit(EventArgs e)
        {
            btnDelete.Click += new EventHandler(btnDelete_Click);
            base.OnInit(e);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (DeleteButtonClick != null)
            {
                DeleteButtonClick(this, e);
            }
        }

        /// <summary>关闭对话框窗口，返回true</summary>
        public void WindowClose()
        {
            // Setting returnValue lets the page that opened this window as a modal dialog read
            // true once it closes.
            ltscript.Text = "<script type=\"text/javascript\">window.returnValue = true; window.close();</script>";
        }

        /// <summary>转到错误提示页，显示标题和错误信息</summary>
        public void RedirecErrorPage(string title, string message)
        {
            // TrimEnd stops a root application path "/" from producing "//ErrHandle". Title and
            // message are joined with no separator and URL-encoded twice before going into the
            // query string. With false, Redirect does not abort the request.
            Response.Redirect(Request.ApplicationPath.TrimEnd('/') + "/ErrHandle/ErrorInfo.aspx?ErrorText="
                + HttpUtility.UrlEncode(HttpUtility.UrlEncode(title + message)), false);
        }
    }
}
