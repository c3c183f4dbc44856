/*
 * Builds the message center's navigation tree: one root node for the personal folder, with child
 * nodes for sending messages, the inbox and tasks. Every node opens its page in the frame named
 * frmright.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Resources;
namespace HrWebUIV92.MessageCenter
{
	public class _Default : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.TreeView treeview;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Nodes are added only when the page is not posted back.
			if(!IsPostBack)
				InitPage();
		}
		private void InitPage()
		{
			TreeNode tn = new TreeNode();
			tn.ID = "treeroot";
			tn.NavigateUrl = "PersonFolder.aspx";
			// Expanded so the three child links show without a click.
			tn.Expanded = true;
			tn.ImageUrl = "../images/tree-folder.gif";
			tn.Target = "frmright";
			tn.Text = "个人文件夹";

			TreeNode tndeventlog = new TreeNode();
			tndeventlog.ID = "tndeventlog";
			tndeventlog.NavigateUrl = "Send.aspx";
			tndeventlog.ImageUrl = "../images/tool-send.gif";
			tndeventlog.Text = "发消息";
			tndeventlog.Target = "frmright";
			tn.Nodes.Add(tndeventlog);
			
			TreeNode tnd30 = new TreeNode();
			tnd30.ID = "tndusermanager";
			tnd30.NavigateUrl = "InBox.aspx";
			tnd30.ImageUrl = "../images/tree-inbox.gif";
			tnd30.Text = "收件箱";
			tnd30.Target = "frmright";
			tn.Nodes.Add(tnd30);
			
			TreeNode tnd31 = new TreeNode();
			tnd31.ID = "tndusergroupmanager";
			tnd31.NavigateUrl = "TaskList.aspx";
			tnd31.ImageUrl = "../images/tree-task.gif";
			tnd31.Text = "任务";
			tnd31.Target = "frmright";
			tn.Nodes.Add(tnd31);
			
			// Only the root is added to the tree; the children hang under it.
			treeview.Nodes.Add(tn);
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
