/*
 * Fills a tree view with one top-level node per row of the HM_EM_Nation_Code table, using the
 * row's ID as the node ID and NationName as its text. It also sets localized OK and Cancel button
 * labels during page init. The tree is built only on the first request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.BusinessFacade;

namespace HrWebUIV92.Trees 
{
	/// <summary>
    /// NationNewTree 的摘要说明。
	/// </summary>
    public class NationNewTree : Kingdee.HR.Base.KDBasePage
	{
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnOK;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnCancel;
        protected Kingdee.Web.UI.WebControls.KDTreeView kdtreeview;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
            this.PrepareResources(typeof(NationNewTree));
			if (! IsPostBack)
			{
                this.Init_TreeView();
                this.kdtreeview.ExpandLevel=10;

			}

		}

		#region 初始化TreeView
        private void Init_TreeView()
        {
            //国家信息
            System.Data.DataTable dt;
            string sql;
            sql = "Select * From HM_EM_Nation_Code ";
            // Every column is selected, but only ID and NationName are read. The query has no
            // ORDER BY, so nodes appear in the order the database returns.
            DbUtils.RunSelectCommand(sql, out dt);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                Kingdee.Web.UI.WebControls.KDTreeNode node = new Kingdee.Web.UI.WebControls.KDTreeNode();
                node.ID = dt.Rows[i]["ID"].ToString();
                node.Text = dt.Rows[i]["NationName"].ToString();

                this.kdtreeview.Nodes.Add(node);
            }
        }
		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so the Load handler and button texts
			// are in place before the base page runs its own init.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.Load += new System.EventHandler(this.Page_Load);
            btnOK.Text = HRResource.GetResource("确定", "009020033598");
            btnCancel.Text = HRResource.GetResource("取消", "009020033877");
		}
		#endregion
	}
}
