/*
 * Page with a text box and a KDErpButton whose Click is routed to btn_onclick by
 * InitializeComponent. OnInit calls that method before base.OnInit, and both Page_Load and
 * btn_onclick have empty bodies.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.Web.UI.WebControls;
using Kingdee.Web.UI.WebControls;
using Kingdee.Web.UI.WebControls.Chart;

namespace HrWebUIV92.TestCenter
{
	/// <summary>
	/// testHRChart 的摘要说明。
	/// </summary>
	public class TestHRChart : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnApprove;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(this.IsPostBack==false)
			{
			
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load and Click handlers are in place
		/// before the page raises them.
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
			this.btnApprove.Click += new System.EventHandler(this.btn_onclick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <summary>
		/// 按钮事件处理事件
		/// </summary>
		protected void btn_onclick(Object obj,System.EventArgs args)
		{
		}
	}
}
