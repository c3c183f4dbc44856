/*
 * Builds a two-level contract tree on the first request: one node per leaf contract category, each
 * holding a node per contract in that category. NodeData marks the kind, "category" or
 * "contractInfo". Node IDs carry the category ID or the contract ID.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.Web.UI.WebControls;

using Kingdee.ERP.HRMS;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;

namespace HrWebUIV92.Trees
{
	/// <summary>
	/// TreeContract 的摘要说明。
	/// </summary>
	public class ContractTree : KDBasePage
	{
		protected KDTreeView KDTreeView1;

		private void Page_Load(object sender, System.EventArgs e)
		{
            this.PrepareResources(typeof(ContractTree));
			// 在此处放置用户代码以初始化页面
			if(!this.IsPostBack)
			{
				//绑定合同信息

				DataTable leafageTable = ContractCategory.LeafageList();
				foreach(DataRow row in leafageTable.Rows)
				{
					//数据节点
					KDTreeNode nodeContractCategory = new KDTreeNode();
					nodeContractCategory.Text = row["Name"].ToString();
					nodeContractCategory.ID = row["ID"].ToString();
					nodeContractCategory.NodeData = "category";

					//组建合同类别节点
					DataTable conTable = ContractInfo.List(new Guid(row["ID"].ToString()));
					foreach(DataRow conRow in conTable.Rows)
					{
						KDTreeNode nodeContractInfo = new KDTreeNode();
						nodeContractInfo.Text = conRow["Name"].ToString();
						nodeContractInfo.ID = conRow["ContractID"].ToString();
						nodeContractInfo.NodeData = "contractInfo";
						nodeContractCategory.Nodes.Add(nodeContractInfo);
					}
					// Categories appear in the order LeafageList returns them.
					KDTreeView1.Nodes.Add(nodeContractCategory);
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

		}
		#endregion
	}
}
