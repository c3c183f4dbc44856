/*
 * Refreshes the visitor's UserName cookie on load and picks a system id the same way the default
 * page does, using 8 when sysId is absent. If anything fails, it marks the session with
 * HistoryDataError and redirects to Login.aspx.
 */
namespace HrWebUIV92
{
    using System;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    /// <summary>
    /// History 的摘要说明。
    /// </summary>
    public class History_Default : System.Web.UI.Page
    {
        protected int m_sysId;
        protected System.Web.UI.WebControls.Literal ltmessage;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            string id;
            string message;

            try
            {
                id = Request.QueryString["sysId"];

                if (id != null && id != "")
                {
                    m_sysId = int.Parse(Request.QueryString["sysId"]);
                }
                else
                {
                    m_sysId = 8;
                }
                //cookie数据更新
                Response.Cookies["UserName"].Value = (string)Session.Contents["UserName"];
                // The seven-day expiry is pushed forward on every successful load.
                Response.Cookies["UserName"].Expires = System.DateTime.Now.AddDays(7);
            }
            catch
            {
                // Reached for any failure, including a non-numeric sysId, so the login page can
                // detect the error through the session flag.
                Session["HistoryDataError"] = "true";
                message = "Login.aspx";
                Response.Redirect(message);
            }
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent runs before base.OnInit so that Page_Load is attached before the
        /// load phase fires.
        /// </summary>
        override protected void OnInit(System.EventArgs e)
        {
            //
            // CODEGEN: 此调用是 ASP.NET Web 窗体设计器所必需的。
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
