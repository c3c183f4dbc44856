/*
 * Shows an error page: Page_Init wires Page_Load, which copies the ErrorInfo and ErrorSource
 * request values into two literals after HTML-encoding them.
 */
using System;
using System.Web;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;

namespace HRWebUI.ErrHandle
{
	public class Error : Kingdee.HR.Base.KDBasePage
	{
		protected System.Web.UI.WebControls.Literal ltErrorSource;
		protected System.Web.UI.WebControls.Literal ltErrorInfo;

        /// <summary>
        /// The handler is subscribed in the constructor so Page_Init runs during Init, before Load,
        /// which attaches Page_Load in time.
        /// </summary>
        public Error()
        {
            this.Page.Init += Page_Init;
        }

		private void Page_Load(object sender, System.EventArgs e)
		{
            this.PrepareResources(typeof(Error));

			ltErrorInfo.Text    =   HttpUtility.HtmlEncode(Request.Params["ErrorInfo"]);
			ltErrorSource.Text  =   HttpUtility.HtmlEncode(Request.Params["ErrorSource"]);
		}

		private void Page_Init(object sender, EventArgs e)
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
		
	}
}
