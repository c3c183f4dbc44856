/*
 * Serves a random four-character verification image. Page_Load turns off caching and, on a first
 * request, asks GetValidateCode for a code. GenImg then draws that code onto a background image
 * and writes it to the response as a JPEG. The code is stored in session under "ValidateCode" only
 * after the image has been saved to the output, so a failure while drawing or saving leaves any
 * earlier session value in place.
 */
namespace HRWebUI.Public
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.Security.Cryptography;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    public class ValidatePic : System.Web.UI.Page
    {
        private void Page_Load(object sender, EventArgs e)
        {
            this.Response.Buffer = true;
            // A past absolute expiry, a zero Expires and no-cache together make the browser fetch
            // a new image each time instead of showing a cached code.
            this.Response.ExpiresAbsolute = DateTime.Now.AddSeconds(-1.0);
            this.Response.Expires = 0;
            this.Response.CacheControl = "no-cache";
            if (!base.IsPostBack)
            {
                // Postbacks draw nothing, so only a plain request produces an image and a new
                // code.
                this.GenImg(this.GetValidateCode(4));
            }
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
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

        private string GetValidateCode(short codeLength)
        {
            char[] chArray = new char[] { '2', '3', '4', '5', '7', '8', '9', 'A', 'B', 'C', 
                'D', 'E', 'F', 'H', 'J', 'K', 'M', 'N', 'P', 'R', 'S', 'T', 'U', 
                'V', 'W', 'X', 'Y', 'Z' };
            string str = "";
            using (RNGCryptoServiceProvider random = new RNGCryptoServiceProvider())
            {
                byte[] buffer = new byte[4];
                for (int i = 0; i < codeLength; i++)
                {
                    random.GetBytes(buffer);
                    // Each character uses four fresh random bytes read as an unsigned integer and
                    // reduced modulo 28; for example, a value of 30 gives index 2, which is the
                    // character '4'.
                    str = str + chArray[BitConverter.ToUInt32(buffer, 0) % (uint)chArray.Length].ToString();
                }
            }
            return str;
        }

        private void GenImg(string code)
        {
            string filename = this.Page.Server.MapPath("../images/loginjc.jpg");
            Bitmap bitmap = null;
            Graphics graphics = null;
            // Every character from GetValidateCode is a capital letter or a digit, so between them
            // the two patterns let each one through; any other character would be skipped.
            string pattern = "^[A-Z]";
            string str = "^[0-9]";
            try
            {
                bitmap = new Bitmap(filename);
                graphics = Graphics.FromImage((System.Drawing.Image)bitmap);
                graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                char[] chArray = code.ToCharArray();
                Color color = Color.FromArgb(0, 150, 0xcd);
                for (int i = 0; i < chArray.Length; i++)
                {
                    if (Regex.IsMatch(chArray[i].ToString(), pattern))
                    {
                        // Characters are placed left to right, 11 pixels apart at y = 1, so a
                        // four-character code starts glyphs at x = 0, 11, 22 and 33.
                        graphics.DrawString(chArray[i].ToString(), new System.Drawing.Font("Arial", 10, FontStyle.Bold), new SolidBrush(color), (PointF)new PointF((float)(i * 11), (float)1f));
                    }
                    else if (Regex.IsMatch(chArray[i].ToString(), str))
                    {
                        graphics.DrawString(chArray[i].ToString(), new System.Drawing.Font("Arial", 10, FontStyle.Bold), new SolidBrush(color), (PointF)new PointF((float)(i * 11), (float)1f));
                    }
                }
                bitmap.Save(base.Response.OutputStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                base.Session["ValidateCode"] = code;
                graphics.Dispose();
                bitmap.Dispose();
            }
            catch
            {
                // On any exception the drawing objects are released and nothing is rethrown, so
                // the request ends without a new session code.
                if (graphics != null)
                {
                    graphics.Dispose();
                }
                if (bitmap != null)
                {
                    bitmap.Dispose();
                }
            }
        }
    }
}
