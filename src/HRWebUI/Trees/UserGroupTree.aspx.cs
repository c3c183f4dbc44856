/*
 * Code-behind for a tree page that does nothing but load its localized resources; OnInit attaches
 * Page_Load through InitializeComponent before calling base.OnInit.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.WebUI;
using Kingdee.HR.Base;
namespace HRWebUI.Trees
{
	/// <summary>
	/// Tree窗口页面
	/// </summary>
	public class UserGroupTree : KDBasePage
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
            this.PrepareResources(typeof(UserGroupTree));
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
