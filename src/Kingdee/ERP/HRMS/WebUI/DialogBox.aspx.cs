/*
 * Dialog page that derives straight from the ASP.NET Page class and does no server-side work: the
 * constructor hooks Page_Init, which attaches an empty Page_Load.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;



namespace Kingdee.ERP.HRMS.WebUI
{
	/// <summary>
	/// DialogBox 的摘要说明。
	/// </summary>
	public class DialogBox : System.Web.UI.Page
	{
        public DialogBox()
        {
            Page.Init += new System.EventHandler(Page_Init);
        }

		/// <summary>
		/// Because the class derives from Page rather than KDBasePage, no PrepareResources call
		/// takes place here.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		private void Page_Init(object sender, System.EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
		}

		#region Web 窗体设计器生成的代码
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
