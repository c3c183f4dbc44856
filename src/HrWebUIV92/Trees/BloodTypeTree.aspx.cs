/*
 * Lists every row of the blood type table as a flat set of leaf nodes in a tree view, using the
 * row's name as text and its GUID as node ID. The tree is filled on every load, with no postback
 * check, and the confirm button's caption comes from the resource lookup.
 */
using System;
using System.Data;



using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.WebUI;

using Kingdee.Web.UI.WebControls;
using Kingdee.HR.Base;
using System.Data.SqlClient;

namespace HrWebUIV92.Trees
{
	/// <summary>
	/// BloodTypeTree 的摘要说明。
	/// </summary>
	public class BloodTypeTree : KDBasePage
	{
        protected KDTreeView KDTreeView1;
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgsure;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.PrepareResources(typeof(BloodTypeTree));

			DataTable dtTmp;
			// Selects all columns, but only "name" and "ID" are read below.
			string Sql="select *\r\n\t\t\t\t         from HM_EM_BloodType ";

			DbUtils.RunSelectCommand(Sql,out dtTmp);

			foreach(DataRow  drTmp in dtTmp.Rows)
			{
				Kingdee.Web.UI.WebControls.KDTreeNode  tmpTree=new Kingdee.Web.UI.WebControls.KDTreeNode();
				tmpTree.Text=DbUtils.GetStringValue(drTmp["name"]);
				// The ID goes through GetGuidValue and back to string, so node IDs are in GUID
				// text form.
				tmpTree.ID=DbUtils.GetGuidValue(drTmp["ID"]).ToString();
				// Every node is a leaf with no children, so the leaf image is the only one shown.
				tmpTree.LeafImageUrl="..//images/green_light.gif";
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
			this.imgsure.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("确定", "009020033598");
		}
		#endregion
	}
}
