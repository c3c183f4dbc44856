/*
 * Shows an error page whose code-behind only loads localized resources: the constructor hooks
 * Page_Init onto Init, Page_Init calls InitializeComponent to attach Page_Load, and Page_Load
 * calls PrepareResources.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.HR.Base;
namespace HRWebUI.ErrHandle
{
	/// <summary>
	/// EvateFlowNullErr 的摘要说明。
	/// </summary>
	public class EvateFlowNullErr : KDBasePage
	{
		public EvateFlowNullErr()
		{
			// Hooking Init in the constructor, rather than overriding OnInit, makes
			// InitializeComponent run before Load fires, so Page_Load is attached in time.
			Page.Init += new EventHandler(Page_Init);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
            this.PrepareResources(typeof(EvateFlowNullErr));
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
