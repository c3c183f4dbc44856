/*
 * Test page for a KDGrid. The grid gets its SQL through its GetDataSource event and is bound once
 * on the first request, and three check boxes switch the grid's search box, max-return box and
 * footer on postbacks.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.Web.UI.WebControls;

namespace HrWebUIV92.TestCenter
{
	/// <summary>
	/// TestKDGrid 的摘要说明。
	/// </summary>
	public class TestKDGrid : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.CheckBox ckShowSearchKeyword;
		protected System.Web.UI.WebControls.CheckBox ckShowMaxReturn;
		protected System.Web.UI.WebControls.TextBox txtContent;
		protected System.Web.UI.WebControls.CheckBox ckShowKDGridFooter;
		protected Kingdee.Web.UI.WebControls.KDGrid KDGrid1;

		/// <summary>
		/// Page_Init is attached here in the constructor, ahead of the handlers that
		/// InitializeComponent adds in OnInit.
		/// </summary>
		public TestKDGrid()
		{
			this.Init += new System.EventHandler(this.Page_Init);
		}
		private void CreateChildControlsInternal()
		{

		}

		private void KDGrid1_GetDataSource(object sender, System.EventArgs e)
		{
			// The grid reads its query from DataSourceExeSql, so this handler supplies the SQL
			// each time the grid raises GetDataSource.
			this.KDGrid1.DataSourceExeSql = "Select * From HM_Employees";
		}

		private void Page_Init(object sender, System.EventArgs e)
		{
			
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			
			// DataBind is called only on the first request; postbacks do not rebind from this
			// handler.
			if(!IsPostBack)
			{
				this.KDGrid1.DataBind();
			}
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
			this.ckShowSearchKeyword.CheckedChanged += new System.EventHandler(this.ckShowSearchKeyword_CheckedChanged);
			this.ckShowMaxReturn.CheckedChanged += new System.EventHandler(this.ckShowMaxReturn_CheckedChanged);
			this.ckShowKDGridFooter.CheckedChanged += new System.EventHandler(this.ckShowKDGridFooter_CheckedChanged);
			this.KDGrid1.GetDataSource += new System.EventHandler(this.KDGrid1_GetDataSource);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void ckShowSearchKeyword_CheckedChanged(object sender, System.EventArgs e)
		{
			// CheckedChanged fires on a postback in which the box's checked state differs from the
			// one saved before; each of these handlers copies that state into one grid display
			// flag.
			this.KDGrid1.ShowSearchTextBox = this.ckShowSearchKeyword.Checked;
		} 

		private void ckShowMaxReturn_CheckedChanged(object sender, System.EventArgs e)
		{
			this.KDGrid1.ShowMaxReturnTextBox = ckShowMaxReturn.Checked;
		}

		private void ckShowKDGridFooter_CheckedChanged(object sender, System.EventArgs e)
		{
			this.KDGrid1.ShowKDGridFooter = this.ckShowKDGridFooter.Checked;
		}
	}
}
