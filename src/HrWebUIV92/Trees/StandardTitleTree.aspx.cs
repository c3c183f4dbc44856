/*
 * Builds a two-level checkbox tree of standard titles on the first request. There is one node per
 * category, and under each category one node per speciality, loaded by the category name. Each
 * level uses its own node ID format: a category ID is its name wrapped in "-<" and ">-", and a
 * speciality ID joins its name, category and level with commas and ends with "~".
 */
using System;
using System.Data;

using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.HR.Base;

namespace HrWebUIV92.Trees
{
	/// <summary>
	/// StandardTitleTree 的摘要说明。
	/// </summary>
	public class StandardTitleTree : KDBasePage    
	{
        protected KDTreeView KDTreeView1;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtnCancel;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtnSure;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.PrepareResources(typeof(StandardTitleTree));

			if(!IsPostBack)
			{

				DataTable dt = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.StandardTitle.GetAllCategory();
				// Reused for each category's speciality query.
				DataTable dts = null;
				// A null category table leaves the tree empty without error.
				if (dt != null)
				{
					foreach(DataRow row in dt.Rows)
					{
						KDTreeNode curCategoryNode = new KDTreeNode();
						// Trimmed before use, so the node text, the node ID and the speciality
						// lookup key all see the same name.
						string categoryName = row["CategoryName"].ToString().Trim();
						curCategoryNode.Text = categoryName;
						// For category "X" the ID is "-<X>-", so it cannot be mistaken for a
						// speciality ID, which ends in "~".
						curCategoryNode.ID = "-<" + categoryName +">-";
						curCategoryNode.CheckBox = true;
						// One query per category.
						dts = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.StandardTitle.GetSpecialitiesByCategory(categoryName);
						if (dts != null)
						{
							foreach(DataRow drow in dts.Rows)
							{
								KDTreeNode curSpecialityNode = new KDTreeNode();
								string specName = drow["Name"].ToString().Trim();
								string specCateName = drow["CategoryName"].ToString().Trim();
								string specLeveName = drow["LevelName"].ToString().Trim();

								curSpecialityNode.Text = specName;
								// For name "A", category "B" and level "C", the ID is "A,B,C~".
								curSpecialityNode.ID = specName + "," + specCateName + "," + specLeveName + "~";
								curSpecialityNode.CheckBox = true;
								curCategoryNode.Nodes.Add(curSpecialityNode);
							}
						}
						// Added even when it has no specialities.
						KDTreeView1.Nodes.Add(curCategoryNode);
					}
				}
				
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
			this.imgBtnCancel.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("取消", "009020033877");
			this.imgBtnSure.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("确定", "009020033598");

		}
		#endregion
	}
}
