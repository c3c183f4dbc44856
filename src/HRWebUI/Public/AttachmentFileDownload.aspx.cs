/*
 * Streams a stored attachment to the browser as a file download. Page_Load reads the FileID query
 * or form value, loads that attachment, sets the content type and a Content-Disposition header,
 * writes the bytes and ends the response. ConvertToUTF8 builds the header file name.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;

namespace HRWebUI.Public
{
    public class AttachmentFileDownload : Kingdee.HR.Base.KDBasePage
    {
        private void Page_Load(object sender, System.EventArgs e)
        {
            string fileId = Request["FileID"];
            if (fileId != null && fileId != "")
            {
                // A FileID that is not a valid GUID makes the Guid constructor throw a
                // FormatException.
                PubAttachmentFile af = new PubAttachmentFile(new Guid(fileId));
                if (af != null)
                {
                    Response.ContentType = af.ContentType;

                    Response.ContentEncoding = System.Text.Encoding.Unicode;

                    // The file name is passed through ConvertToUTF8, so characters above 255 reach
                    // the header as percent-encoded UTF-8 bytes.
                    Response.AppendHeader("Content-Disposition", "attachment;filename=\"" + ConvertToUTF8(af.FileName)+"\"");
                    if (af.Content != null)
                    {
                        Response.BinaryWrite(af.Content);

                        // If Content is null, the headers are still set, but no bytes are written
                        // and the page goes on rendering normally.
                        Response.End();
                    }


                }
            }

        }

        private string ConvertToUTF8(string s)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                // Characters 0–255 are copied unchanged, so 'é' (U+00E9) stays as it is.
                if (c >= 0 && c <= 255)
                {
                    sb.Append(c);
                }
                else
                {
                    // '中' (U+4E2D) becomes the UTF-8 bytes E4 B8 AD, which are written out as
                    // "%E4%B8%AD".
                    byte[] b = System.Text.Encoding.UTF8.GetBytes(c.ToString());
                    foreach (byte b1 in b)
                    {
                        int n = (int)b1;
                        if (n < 0)
                        {
                            n = 256 + n;
                        }
                        // These bytes come from multi-byte UTF-8 sequences, so each one is at
                        // least 0x80. The "X" format therefore always gives two hex digits.
                        sb.Append("%" + n.ToString("X"));
                    }
                }
            }
            return sb.ToString();
        }
        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
