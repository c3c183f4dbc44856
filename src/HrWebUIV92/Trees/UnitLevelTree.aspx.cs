/*
 * Builds a tree of organizational unit levels from one flat table whose hierarchy is carried in
 * dot-separated Code values. The first row becomes the root, and AddSubNode recursively attaches
 * each row whose code is its parent's code plus one five-character segment; the tree is built only
 * on the first request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.OganizationSystem;

using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;

namespace HrWebUIV92.Trees
{
	public class UnitLevelTree : KDBasePage
	{
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn1;
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn2;
		protected Kingdee.Web.UI.WebControls.KDTreeView kdtreeview;
		
		#region 页面加载
		private void Page_Load(object sender, System.EventArgs e)
		{
			base.PrepareResources(typeof(UnitLevelTree));
			// Expires = 0 marks the response as already expired, so the browser fetches the tree
			// again.
			Response.Expires=0;	
			if(!IsPostBack)
			{	
				Init_TreeView();
				this.kdtreeview.ExpandLevel = 3;
			}	
		}
		#endregion	
		#region 树的绑定
		private void Init_TreeView()
		{
			DataTable dt = OrganizationalUnitLevel.GetOrgUnitLevelDataTable();

			//创建根节点
			Kingdee.Web.UI.WebControls.KDTreeNode node = new Kingdee.Web.UI.WebControls.KDTreeNode();
			// The table must not be empty, and its first row must be the root.
			node.ID = dt.Rows[0]["ID"].ToString();
			node.Text = dt.Rows[0]["Name"].ToString();
			this.kdtreeview.Nodes.Add(node);
			AddSubNode(node,dt.Rows[0]["Code"].ToString(),dt);
		}

		private void AddSubNode(Kingdee.Web.UI.WebControls.KDTreeNode parentNode,string parentCode,DataTable dt)
		{
			//取得所有的组织单位类别
			DataRow[] allrows = dt.Select("Code like '" + parentCode + ".%'");
			//取得子结点编码的长度
			int length = parentCode.Length + 5;
			foreach(DataRow row in allrows)
			{
				Kingdee.Web.UI.WebControls.KDTreeNode node = new Kingdee.Web.UI.WebControls.KDTreeNode();
				if(row["Code"].ToString().Length == length)
				{
					node.ID = row["ID"].ToString();
					node.Text = row["Name"].ToString();
					parentNode.Nodes.Add(node);
					AddSubNode(node,row["Code"].ToString(),dt);
				}
			}
		}


		#endregion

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
			this.imgBtn1.Text = HRResource.GetResource("确定","009020033598");
			this.imgBtn2.Text = HRResource.GetResource("取消","009020033877");
		}
		#endregion
	}
}
