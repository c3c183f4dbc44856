/*
 * Exercises the DeleteDialogBox user control. The first request fills its question and item
 * literals with fixed sample text, and its DeleteButtonClick event runs DeleteData, which either
 * closes the dialog window or sends it to the error page.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace HrWebUIV92.TestCenter
{
	/// <summary>
	/// DeleteDialogBoxTest 的摘要说明。
	/// </summary>
	public class DeleteDialogBoxTest : System.Web.UI.Page
	{
		protected HrWebUIV92.UserControls.DeleteDialogBox deleteDialogBox1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用于初始化页的用户代码
			if (!IsPostBack)
			{
				this.deleteDialogBox1.ltQuestionInfo.Text="你真的要删除下列数据吗？";
				this.deleteDialogBox1.ltDeleteItemInfo.Text="员工甲，员工乙";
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
			this.deleteDialogBox1.DeleteButtonClick += new System.EventHandler(this.DeleteData);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void DeleteData(object sender, System.EventArgs e)
		{
			// Request[] searches the query string, form, cookies and server variables. Only the
			// exact string "true" closes the window, and a missing value (null) goes to the error
			// branch.
			if(Request["IsClose"]=="true")
			{
				this.deleteDialogBox1.WindowClose();
			}
			else
			{
				this.deleteDialogBox1.RedirecErrorPage("该员工已经转正，不可以删除！","员工甲，员工乙！");
			}
		}
	}
}
