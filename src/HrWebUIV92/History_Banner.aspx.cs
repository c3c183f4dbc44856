/*
 * Fills a banner with the backup name and backup date taken from the session keys BackName and
 * BackDate, and sends the response as UTF-8.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using Kingdee.ERP.HRMS.BusinessFacade;

using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.Common;


namespace HrWebUIV92
{
	public class History_Banner : KDBasePage
	{
		protected System.Web.UI.WebControls.Literal ltbackupname;
		protected System.Web.UI.WebControls.Literal ltbackupdate;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hasNewMessage;
		protected System.Web.UI.WebControls.Literal ltcompanyname;
		private void Page_Load(object sender, System.EventArgs e)
		{
			base.PrepareResources(typeof(History_Banner));
            Response.ContentEncoding = System.Text.Encoding.GetEncoding("UTF-8");
			// Both session keys must be set before this page loads; a missing key makes ToString
			// throw.
			ltbackupname.Text = Session["BackName"].ToString();
			ltbackupdate.Text = Session["BackDate"].ToString();
		}
		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// Page_Load is attached before the base class runs its own initialization.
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
