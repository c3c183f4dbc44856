/*
 * Shows an error message taken from the ErrorText request value in the lbErr label. The
 * constructor hooks Page_Init, which registers Page_Load for the Load event. Page_Load prepares
 * this page's resources and fills the label only on the first request, not on postbacks.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.WebUI;

namespace HRWebUI.ErrHandle
{
	/// <summary>
	/// ErrorInfoNoBanner 的摘要说明。
	/// </summary>
    public class ErrorInfoNoBanner : Kingdee.HR.Base.KDBasePage
    {
        protected System.Web.UI.WebControls.Label lbErr;

        #region Web 窗体设计器生成的代码
        public ErrorInfoNoBanner()
        {
            Page.Init += new System.EventHandler(Page_Init);
        }
        #endregion

        #region Page Event

        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(ErrorInfoNoBanner));
            if (!IsPostBack)
			{
				// The value is URL-decoded first and then HTML-encoded, so any markup in it
				// appears as literal text. Two non-breaking spaces indent it.
				this.lbErr.Text = "&nbsp;&nbsp;" + Server.HtmlEncode(Server.UrlDecode(Request["ErrorText"].ToString()));
			}
                 
		}

        private void Page_Init(object sender, System.EventArgs e)
        {
            InitializeComponent();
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
