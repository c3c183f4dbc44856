/*
 * Fills a tree with every row of HM_EM_CertificateClass. A single root node with an empty-GUID ID
 * holds one checkable child per row, using fname as the text and ID as the node ID. Page_Load
 * builds the tree on every request, postbacks included, and InitializeComponent only sets the
 * button captions.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Data;
using Kingdee.HR.Base;
using Kingdee.Web.UI.WebControls;
namespace HrWebUIV92.Trees
{
	/// <summary>
	///    证件类别列表
	///    创建时间：2007-05-10
	/// </summary>
	public class CertificateClassTree : KDBasePage
	{
		protected Kingdee.Web.UI.WebControls.KDTreeView KDTreeView1;
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtnSure;
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtnCancel;

		#region   页面装载
		private void Page_Load(object sender, System.EventArgs e)
		{	
			this.PrepareResources(typeof(CertificateClassTree));
			//查询证件类别中的全部类型
			string strSql = @"select *
				         from HM_EM_CertificateClass ";
			DataTable myData;
			DbUtils.RunSelectCommand(strSql,out myData);
			KDTreeNode root = new KDTreeNode();
			root.ID = Guid.Empty.ToString();
			root.Text = HRResource.GetResource("证件类别","009020034045");
			KDTreeNode tempNode;
			// With no rows, the root appears alone with no children.
			foreach(DataRow dr in myData.Rows)
			{
				tempNode = new KDTreeNode();
				tempNode.Text = DbUtils.GetStringValue(dr["fname"]);
				tempNode.ID = DbUtils.GetGuidValue(dr["ID"]).ToString();
				tempNode.CheckBox = true;
				root.Nodes.Add(tempNode);				
			}
			// The root is added after the loop, so it enters the control with all its children
			// already attached.
			this.KDTreeView1.Nodes.Add(root);
		}
		#endregion

		#region 控件样式设置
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
			this.imgBtnSure.Text=HRResource.GetResource("确定","009020033598");
			this.imgBtnCancel.Text=HRResource.GetResource("取消","009020033877");
		}
		#endregion
	}
}
