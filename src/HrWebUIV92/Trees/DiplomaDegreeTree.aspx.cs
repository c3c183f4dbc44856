/*
 * Fills a tree view with one leaf node per diploma code row, showing "DiplomaType" as text and the
 * row's ID as node ID. It runs on every load, including postbacks, and sets the OK and Cancel
 * captions from resources during init.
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
	/// DiplomaDegreeTree 的摘要说明。
	/// </summary>
	public class DiplomaDegreeTree : KDBasePage
	{
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnOk;
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnCancel;
        protected KDTreeView KDTreeView1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.PrepareResources(typeof(DiplomaDegreeTree));

			DataTable dtTmp;
			// All columns are fetched, but only "DiplomaType" and "ID" are used.
			string Sql="select *\r\n\t\t\t\t         from HM_EM_Diploma_Code ";
			
			DbUtils.RunSelectCommand(Sql,out dtTmp);
			foreach(DataRow  drTmp in dtTmp.Rows)
			{
				Kingdee.Web.UI.WebControls.KDTreeNode  tmpTree=new Kingdee.Web.UI.WebControls.KDTreeNode();
				tmpTree.Text=DbUtils.GetStringValue(drTmp["DiplomaType"]);
				// Unlike the GUID-based trees, the ID is taken as a plain string through
				// GetStringValue.
				tmpTree.ID=DbUtils.GetStringValue(drTmp["ID"]);
				tmpTree.LeafImageUrl="..//images/green_light.gif";
				// Nodes are added at the root, so the tree is a single flat level.
				this.KDTreeView1.Nodes.Add(tmpTree);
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
			this.btnOk.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("确定", "009020033598");
			this.btnCancel.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("取消", "009020033877");
		}
		#endregion
	}
}
