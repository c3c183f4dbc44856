/*
 * Builds the left-frame tree of report scheme categories from one flat table whose Code column
 * encodes the hierarchy as dot-separated segments. On first load, after the license check passes,
 * Init_TreeView makes the first row the root and AddSubNode recursively attaches children found by
 * code prefix. Each node opens ManagerSchemeList.aspx for its ID in the frmright frame.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;




using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;

namespace HrWebUIV92.Report
{
	/// <summary>
	/// MSchemeLeftTree 的摘要说明。
	/// </summary>
	public class MSchemeLeftTree : Kingdee.HR.Base.KDBasePage
	{
		protected Kingdee.Web.UI.WebControls.KDTreeView kdtreeview;
		public string currentuserid;
		public string code;
		private void Page_Load(object sender, System.EventArgs e)
		{
			PrepareResources(typeof(MSchemeLeftTree));
			if(!IsPostBack)
			{
				try
				{
                    // If the check throws, the user is sent to the error page and the tree is
                    // never built.
                    Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib.CheckDog("cx");
				}
                catch (Exception ex)
				{
                    KDBasePage.RedirectErrorPage(this, ex);
					return;
				}

				Init_TreeView();

				
			}

		}
		private void Init_TreeView()
		{
			DataTable dt=SchemeTypeTree.GetSchemeTypeTreeDataTable();
			if(dt.Rows.Count>0)
			{
				Kingdee.Web.UI.WebControls.KDTreeNode node=new Kingdee.Web.UI.WebControls.KDTreeNode();
				// The first row is taken as the root, so the table's row order decides which
				// category heads the tree; an empty table leaves the tree empty.
				node.ID=dt.Rows[0]["ID"].ToString();
				code=dt.Rows[0]["Code"].ToString();
				// A root with code 0001 shows a localized caption instead of its stored name.
				if(code=="0001")
				{
					node.Text=HRResource.GetResource("报表统一分类","009020034897");
				}
				else
				{
					node.Text=dt.Rows[0]["Name"].ToString();
				}
				node.ImageUrl="../images/folderopen.gif";
				node.NavigateUrl="ManagerSchemeList.aspx?isfav=0&type=0&parentid="+dt.Rows[0]["ID"].ToString();
				node.Target="frmright";
				node.NodeData=dt.Rows[0]["ID"].ToString()+"~"+dt.Rows[0]["Name"].ToString()+"~"+dt.Rows[0]["Code"].ToString();
				this.kdtreeview.Nodes.Add(node);
				AddSubNode(node,code,dt);

			}

		}
		private void AddSubNode(Kingdee.Web.UI.WebControls.KDTreeNode parentNode,string parentCode,DataTable dt)
		{
			DataRow[] drs=dt.Select(" Code like '"+parentCode+".%'");
			// A direct child's code is the parent code plus a dot and four more characters: parent
			// 0001 (length 4) gives length 9, such as 0001.0002. The LIKE also matches deeper
			// descendants such as 0001.0002.0003 (length 14), and this length test drops them so
			// each one is attached once, under its own parent.
			int codeLength=parentCode.Length+5;
			foreach(DataRow dr in drs)
			{
				if(dr["Code"].ToString().Length==codeLength)
				{
					Kingdee.Web.UI.WebControls.KDTreeNode node=new Kingdee.Web.UI.WebControls.KDTreeNode();
					node.ID=dr["ID"].ToString();
					node.Text=dr["Name"].ToString();
					node.ImageUrl="../images/folderopen.gif";
					node.NavigateUrl="ManagerSchemeList.aspx?isfav=0&type=0&parentid="+dr["ID"].ToString();
					node.Target="frmright";
					node.NodeData=dr["ID"].ToString()+"~"+dr["Name"].ToString()+"~"+dr["Code"].ToString();
					parentNode.Nodes.Add(node);
					AddSubNode(node,dr["Code"].ToString(),dt);
				}
			}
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
