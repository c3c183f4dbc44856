/*
 * Lists dimission reasons as a flat tree, with one top-level node per row of
 * HM_EM_Code_DimmissionReason in index_ order. Nodes are added only on the first request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.Web.UI.WebControls;

using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.Web.UI.WebControls;

using Kingdee.ERP.HRMS.Data;

using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.HR.Base;

namespace HrWebUIV92.Trees
{
    /// <summary>
    /// 离职原因类别树
    /// </summary>
    public class DimissionReasonTree : KDBasePage
    {
        protected Kingdee.Web.UI.WebControls.KDTreeView kdtreeview;

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so Page_Load is attached before Load fires.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // 设计器需要该调用。
            //
            InitializeComponent();
            base.OnInit(e);
        }
        #endregion

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(DimissionReasonTree));
            // On postback nothing here rebuilds the nodes.
            if (!IsPostBack)
            {
                Init_TreeView();
                kdtreeview.ExpandLevel = 10;
            }
        }

        private void Init_TreeView()
        {
            DataTable dt;
            string strSql = "Select * From HM_EM_Code_DimmissionReason order by index_ ";
            // DbUtils fills dt through the out parameter with every row of the query.
            DbUtils.RunSelectCommand(strSql, out dt);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                KDTreeNode pNode = new KDTreeNode();
                // The reason's Code becomes the node ID, and its Name the visible text.
                pNode.ID = dt.Rows[i]["Code"].ToString();
                pNode.Text = dt.Rows[i]["Name"].ToString();
                this.kdtreeview.Nodes.Add(pNode);
            }
        }
    }
}
