/*
 * Shows the grade list as a one-level tree under a localized root node, built only on the first
 * request. Each child carries the grade's ID as node ID and its Index as NodeData, while the
 * root's NodeData is "false".
 */
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.Web.UI.WebControls;

using Kingdee.ERP.Web.UI;
using Kingdee.ERP.Web.UI.WebControls;
using Kingdee.ERP.HRMS;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;

namespace HrWebUIV92.Trees
{
	/// <summary>
	/// GradeTree 的摘要说明。
	/// </summary>
	public class GradeTree : KDBasePage
	{
        protected KDErpButton imgBtn1;
        protected KDErpButton imgBtn2;
		protected KDTreeView kdtreeview;

		private void Page_Load(object sender, System.EventArgs e)
		{
            this.PrepareResources(typeof(GradeTree));
            // An Expires of zero makes the response expire at once, so browsers should not reuse a
            // cached copy of the list.
            Response.Expires = 0;
			if(!this.IsPostBack)
			{
				KDTreeNode rootNode = new KDTreeNode();
				rootNode.Text = HRResource.GetResource("职等","009020034097");
				rootNode.NodeData = "false";

				ArrayList grade = Grade.List(false);
                for(int i=0;i<grade.Count;i++)
				{
                    Grade item = (Grade)grade[i];
					KDTreeNode childnode = new KDTreeNode();
					string idx = item.Index.ToString();
					childnode.Text = item.Name;
					childnode.NodeData = idx;
					childnode.ID = item.ID.ToString();
					rootNode.Nodes.Add(childnode);
				}
				kdtreeview.Nodes.Add(rootNode);

				kdtreeview.ExpandLevel = 1;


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
            this.imgBtn1.Text = HRResource.GetResource("确定", "009020033598");
            this.imgBtn2.Text = HRResource.GetResource("取消", "009020033877");

		}
		#endregion

	}
}
