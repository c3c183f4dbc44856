/*
 * Shows an error message, taken from the ErrorText request value, under a localized banner title.
 * The constructor hooks Page_Init, and Page_Init wires Page_Load. The message is therefore set
 * only on the first request and not on postbacks.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.BusinessFacade;

using Kingdee.HR.Base;

namespace HRWebUI.ErrHandle
{
    public class ErrorInfo : KDBasePage
    {
        protected System.Web.UI.WebControls.Label lbErr;

        public ErrorInfo()
        {
            this.Page.Init += new System.EventHandler(this.Page_Init);
        }

        #region 页面加载
        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(ErrorInfo));
            this.MyBanner1.text = HRResource.GetResource("页面提示", "009020036625");
            if (!IsPostBack)
            {
                // The value is URL-decoded and then HTML-encoded before it goes into the label, so
                // any markup in the message shows as literal text; the four non-breaking spaces
                // indent it.
                lbErr.Text = "&nbsp;&nbsp;&nbsp;&nbsp;" + Server.HtmlEncode(Server.UrlDecode(Request["ErrorText"].ToString()));
            }
        }
        #endregion

        #region Web 窗体设计器生成的代码

        private void Page_Init(object sender, EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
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
        protected HRMSUIV92.UserControls.framebase MyBanner1;
    }
}
