/*
 * Localizes a dialog page. InitializeComponent hooks Page_Load and sets the OK and Cancel button
 * captions from resource lookups, and Page_Load then loads this page type's language resources.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Common;

namespace HRWebUI.BehaviorLibrary.Ledger
{
	/// <summary>
	/// CommonQueryTitle 的摘要说明。
	/// </summary>
	public class CommonQueryTitle : Kingdee.HR.Base.KDBasePage
	{
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnOk;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnCancel;
        #region 页面加载
        private void Page_Load(object sender, System.EventArgs e)
		{
            //加载资源文件中的语言资源
            base.PrepareResources(typeof(CommonQueryTitle));
		}
		#endregion
		
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs here, during Init, so the captions are set on both first
		/// requests and postbacks, and the Load handler is attached before Load fires.
		/// </summary>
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
            this.btnOk.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("确定", "009020033598");
            this.btnCancel.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("取消", "009020033877");

		}
		#endregion
	}
}
