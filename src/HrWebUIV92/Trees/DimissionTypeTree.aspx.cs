/*
 * Shows every row of Wf_biz_DemissionType as a flat, single-level tree, filled on the first load
 * only with one node per row. Each node takes the row's ID and Name. The OK and Cancel buttons get
 * localized text in InitializeComponent.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;

#region 流程表结构树的设计
namespace HrWebUIV92.Trees
{
    public class DimissionTypeTree : Kingdee.HR.Base.KDBasePage
    {
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn1;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn2;
        protected System.Web.UI.WebControls.LinkButton lbsave;
        protected Kingdee.Web.UI.WebControls.KDTreeView kdtreeview;

        #region 设计器生成的代码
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
            this.imgBtn1.Text = HRResource.GetResource("确定","009020033598");
            this.imgBtn2.Text = HRResource.GetResource("取消","009020033877");
        }
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
            ///注入多语言资源
            PrepareResources(typeof(DimissionTypeTree));
            // On postbacks no rows are read and no nodes are added here.
            if (!IsPostBack)
            {
                this.Init_TreeView();
                this.kdtreeview.ExpandLevel = 10;
            }
        }

        /// <summary>
        /// 初始化离职类型树。
        /// </summary>
        private void Init_TreeView()
        {
            DataTable dt;
            string strSql = "Select * From Wf_biz_DemissionType ";
            
            // All columns of every row are selected. The query has no ORDER BY, so nodes follow
            // whatever order the database returns.
            DbUtils.RunSelectCommand(strSql, out dt);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                Kingdee.Web.UI.WebControls.KDTreeNode node = new Kingdee.Web.UI.WebControls.KDTreeNode();
                node.ID = dt.Rows[i]["ID"].ToString();
                node.Text = dt.Rows[i]["Name"].ToString();

                this.kdtreeview.Nodes.Add(node);
            }
        }
    }
}
#endregion
