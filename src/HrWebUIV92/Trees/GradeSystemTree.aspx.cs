/*
 * Builds a tree of grade systems for the user's permission, in one of two shapes chosen by the
 * "ShowType" query value. With "GradeSystem", it lists grade systems flat and keyed by
 * position-system key, leaving out the one that belongs to a given business unit. Any other value
 * gives a two-level tree of grade systems and their grades. The tree is built only on the first
 * request.
 */
using System;
using System.Collections;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.HR.Base;

namespace HrWebUIV92.Trees
{
	/// <summary>
	/// GradeSystemTree 的摘要说明。
	/// </summary>
	public class GradeSystemTree : KDBasePage    
	{
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn1;
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn2;
        protected KDTreeView kdtreeview;
		/// <summary>
		/// Query-string "ShowType"; only the exact value "GradeSystem" selects the flat mode.
		/// </summary>
		protected string pramShowType;
		/// <summary>
		/// Left null when the query string has no usable permissionName.
		/// </summary>
		protected string permissionName;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.PrepareResources(typeof(GradeSystemTree));

			//页面立即过期
			Response.Expires=0; 

			pramShowType = Request.QueryString["ShowType"];
			// Reads through Request.QueryString and through Request, which also searches form,
			// cookie and server values.
			if(Request.QueryString["permissionName"] != System.String.Empty && Request["permissionName"] != null)
			{
				this.permissionName = Request.QueryString["permissionName"];
			}

			if(!IsPostBack)
			{
				string[] permissionCode;
				string permissionID = Right.GetPermissionID(this.permissionName);
				// An empty permission ID becomes Guid.Empty instead of being parsed.
				Guid permissionGuid = (permissionID == "")?Guid.Empty:new Guid(permissionID);
				permissionCode = WebUtils.GetPermissionCode(permissionGuid);
				
				ArrayList  gs = GradeSystem.GradeSystemList(permissionCode);
				// A null list stops the page with an exception whose message comes from resources;
				// an empty list just gives an empty tree.
				if (gs==null) throw new Exception(Kingdee.ERP.HRMS.Common.HRResource.GetResource("职等不存在！", "009020034095"));//职等不存在
				
				if(pramShowType == "GradeSystem")
				{
					//获取业务单元
					JobSystem job = null;
					// Without unitId, job stays null and every grade system is listed; a unitId
					// that is not a GUID throws.
					if (Request["unitId"] != null)
					{
						job = JobSystem.GetJobSystemByUnit(new Guid(Request["unitId"]));
					}
					foreach(GradeSystem g in gs)
					{
						//如果没有业务单元或者职位体系不同
						if (job == null || g.PositionSystemKey !=  job.JobSystemID)
						{
							KDTreeNode curGradeNode = new KDTreeNode();
							curGradeNode.Text = g.GradeSystemName;
							// In this mode the node ID is the position-system key, not a grade ID.
							curGradeNode.ID = g.PositionSystemKey.ToString();
							kdtreeview.Nodes.Add(curGradeNode);
						}
					}
					
					kdtreeview.ExpandLevel = 3;
				}
				else
				{
					foreach(GradeSystem g in gs)
					{
						KDTreeNode curGradeSysNode = new KDTreeNode();
						// System nodes get no ID; only grade leaves carry IDs.
						curGradeSysNode.Text = g.GradeSystemName;						            
						this.kdtreeview.Nodes.Add(curGradeSysNode);

						foreach(Grade o in g.GradeList)
						{
							KDTreeNode curGradeNode = new KDTreeNode();
							curGradeNode.Text = o.Name;
							curGradeNode.ID = o.ID.ToString();
							curGradeSysNode.Nodes.Add(curGradeNode);
							// Each system node is collapsed once it has children.
							curGradeSysNode.Expanded = false;
						}
					}
					// Two-level mode expands only the top level.
					kdtreeview.ExpandLevel = 1;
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

			this.imgBtn1.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("确定", "009020033598");
			this.imgBtn2.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("取消", "009020033877");
		}
		#endregion
	}
}
