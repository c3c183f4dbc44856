/*
 * Code-behind for a page derived from KDBasePage that holds a button and two text boxes. OnInit
 * calls InitializeComponent before base.OnInit, so the Load and button Click handlers are attached
 * before those events fire, and both handlers have empty bodies.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.HR.Base;
using Kingdee.ERP.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using System.Security.Cryptography;

namespace HrWebUIV92.TestCenter
{
	/// <summary>
	///		DatePickTest 的摘要说明。
	/// </summary>
	public class DatePickTest : Kingdee.HR.Base.KDBasePage
	{
		/// <summary>
		/// ASP.NET fills protected fields whose names match control IDs in the page markup when it
		/// builds the page.
		/// </summary>
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton ImageButton1;
		protected System.Web.UI.WebControls.TextBox txtBase64Pwd;
		protected System.Web.UI.WebControls.TextBox TextBox1;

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
			this.ImageButton1.Click += new System.EventHandler(this.ImageButton1_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(IsPostBack==false)
			{
			}
		}

		private void ImageButton1_Click(object sender, System.EventArgs e)
		{
		}
	}
}
