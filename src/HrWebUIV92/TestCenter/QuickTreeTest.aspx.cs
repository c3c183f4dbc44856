/*
 * Fills the framework drop-down from the database on every request, first load and postback alike,
 * showing each row's Name and posting its ID.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;

namespace HrWebUIV92.TestCenter
{
	/// <summary>
	/// QuickTreeTest 的摘要说明。
	/// </summary>
	public class QuickTreeTest : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DropDownList drdFrameworkList;
		protected Microsoft.Web.UI.WebControls.TreeView treeview;

		private void Page_Load(object sender, System.EventArgs e)
		{
			drdFrameworkList_DataBind();
		}

		private void drdFrameworkList_DataBind()
		{
			// Deleted frameworks are left out; built-in ones come first (Built_In DESC), then the
			// rest by name in reverse order.
			string strSQL = @"
						SELECT ID, Name
							FROM ORG_Framework
								WHERE (IsDelete = 0)
									ORDER BY Built_In DESC, Name DESC
				";
			// The query result comes back as a DataTable, and the code below maps its Name and ID
			// columns to the list's text and value.
			System.Data.DataTable dt = DataEngineUtils.RunSelectCommand(strSQL);
            
			this.drdFrameworkList.DataTextField ="Name";
			this.drdFrameworkList.DataValueField = "ID";
			this.drdFrameworkList.DataSource = dt;
			this.drdFrameworkList.DataBind();
		}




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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
