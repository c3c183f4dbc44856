/*
 * Shows every nation code row as a flat list of tree nodes, with the name as text and the ID as
 * node ID. Init_TreeView runs only on the first request, and the tree's expand level is set at the
 * same time.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Data;
using Kingdee.Web.UI.WebControls;
using Kingdee.HR.Base;
using System.Data.SqlClient;

namespace HrWebUIV92.Trees
{
	/// <summary>
	/// NationTree 的摘要说明。
	/// </summary>
	public class NationTree : KDBasePage
	{
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnOK;
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnCancel;
        protected KDTreeView kdtreeview;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.PrepareResources(typeof(NationTree));
			
			// Runs only on the first request; postbacks do not rebuild the tree.
			if (!IsPostBack)
			{
				Init_TreeView();
                //新增展开节点级数
                kdtreeview.ExpandLevel = 10;
			}
		}
		/// <summary>
		/// Reads all rows of the nation code table and adds one root node per row, keeping the
		/// query's row order.
		/// </summary>
		private void Init_TreeView()
		{
			DataTable dt ;
			string sSql = "Select * From HM_EM_Nation_Code ";
			DbUtils.RunSelectCommand(sSql,out dt);

			for(int i=0;i<dt.Rows.Count;i++)
			{
				KDTreeNode root = new KDTreeNode();
				// Reads the columns through the indexer and ToString, so a DBNull value gives an
				// empty string.
				root.ID = dt.Rows[i]["ID"].ToString();
				root.Text = dt.Rows[i]["NationName"].ToString();
                this.kdtreeview.Nodes.Add(root);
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.btnOK.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("确定", "009020033598");
			this.btnCancel.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("取消", "009020033877");
		}
		#endregion
	}
}
