/*
 * Builds a flat tree of retirement types from Wf_biz_RetireType, one node per row, with ID as the
 * node ID and Name as its text. During init it sets localized OK and Cancel captions on imgBtn1
 * and imgBtn2. Nodes are added only on the first request.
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
    /// RetireTypeTree 的摘要说明。
    /// </summary>
    public class RetireTypeTree : Kingdee.HR.Base.KDBasePage
    {
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn1;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn2;
        protected System.Web.UI.WebControls.LinkButton lbsave;
        protected Kingdee.Web.UI.WebControls.KDTreeView kdtreeview;
        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            this.PrepareResources(typeof(RetireTypeTree));
            if (!IsPostBack)
            {
                this.Init_TreeView();
                this.kdtreeview.ExpandLevel = 10;

            }

        }

        #region 初始化TreeView
        private void Init_TreeView()
        {
            //离职单
            System.Data.DataTable dt;
            string sql;
            sql = "Select * From Wf_biz_RetireType ";
            // The query has no ORDER BY, so node order is whatever the database returns.
            DbUtils.RunSelectCommand(sql, out dt);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                Kingdee.Web.UI.WebControls.KDTreeNode node = new Kingdee.Web.UI.WebControls.KDTreeNode();
                node.ID = dt.Rows[i]["ID"].ToString();
                // The node label is the row's Name column; an empty Name gives an empty label.
                node.Text = dt.Rows[i]["Name"].ToString();

                this.kdtreeview.Nodes.Add(node);
            }
        }
        #endregion

        #region WEB 窗体设计器生成的代码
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
            // InitializeComponent runs first, so Page_Load is attached and the button texts are
            // set before the base page runs its own init.
            base.OnInit(e);
        }

        /// <summary>
        ///  设计器支持所需的方法 - 不要使用代码编辑器
        ///  修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            imgBtn1.Text = HRResource.GetResource("确定", "009020033598");
            imgBtn2.Text = HRResource.GetResource("取消", "009020033877");
        }
        #endregion
    }
}
