/*
 * Shows the scheme-type categories as a tree under a fixed, localized outer root. On each Load,
 * InitTreeView takes the first row of SchemeTypeTree's table as the top category. AddSubNode then
 * attaches descendants by dotted code, one code segment per level of recursion.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.HR.Base;
using Kingdee.ERP.Web.UI.WebControls;
using Kingdee.Web.UI.WebControls;

namespace HrWebUIV92.Report
{
    /// <summary>
    /// SchemeTypeTrees 的摘要说明。
    /// </summary>
    public class SchemeTypeTrees : KDBasePage
    {
        private const string _rootId = "BDC25650-8BDE-1698-BA8C-169888169888";
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn1;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn2;
        protected Kingdee.Web.UI.WebControls.KDTreeView kdTreeView;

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

            this.imgBtn1.Text = HRResource.GetResource("确定", "009020033598");
            this.imgBtn2.Text = HRResource.GetResource("取消", "009020033877");
        }

        /// <summary>
        /// There is no IsPostBack check, so the tree is built on every request, postbacks included.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            this.PrepareResources(typeof(SchemeTypeTrees));
            // 在此处放置用户代码以初始化页面
            InitTreeView();
        }

        /// <summary>
        /// 建立查询方案分配类别树
        /// </summary>
        private void InitTreeView()
        {
            KDTreeNode pNode_ = new KDTreeNode();
            // The outer root uses the empty-GUID string as its ID.
            pNode_.ID = Guid.Empty.ToString();

            pNode_.Text = HRResource.GetResource("查询方案分配类别", "009020035000");
            this.kdTreeView.Nodes.Add(pNode_);

            DataTable dt = SchemeTypeTree.GetSchemeTypeTreeDataTable();
            // An empty table leaves only the outer root node.
            if (dt.Rows.Count > 0)
            {
                KDTreeNode pNode = new KDTreeNode();
                pNode.ID = dt.Rows[0]["ID"].ToString();
                string parentCode = dt.Rows[0]["Code"].ToString();
                // The first row is taken as the top category. Code "0001" gets a localized label
                // instead of its stored Name.
                if (parentCode == "0001")
                {
                    pNode.Text = HRResource.GetResource("报表统一分类", "009020034897");
                }
                else
                {
                    pNode.Text = dt.Rows[0]["Name"].ToString();
                }
                pNode_.Nodes.Add(pNode);
                AddSubNode(pNode, parentCode, dt);
            }
            // ExpandLevel is set to 10 so that deep category chains are opened.
            this.kdTreeView.ExpandLevel = 10;
        }

        /// <summary>
        /// 添加子树节点
        /// </summary>
        /// <param name="parentNode">上级节点</param>
        /// <param name="parentCode">上级组织代码</param>
        /// <param name="dt">数据集</param>
        private void AddSubNode(KDTreeNode parentNode, string parentCode, DataTable dt)
        {
            // Matches every row whose code starts with parentCode followed by a dot, at any depth;
            // the length check below keeps only direct children.
            DataRow[] rows = dt.Select(" Code like '" + parentCode + ".%'");
            // Example: for parentCode "0001" the length is 9, so "0001.0002" is added here.
            // "0001.0002.0003" is skipped now and added when recursing from "0001.0002".
            int length = parentCode.Length + 5;
            foreach (DataRow row in rows)
            {
                // A node is created for every matched row but added only when the length check
                // passes.
                KDTreeNode vKDTreeNode = new KDTreeNode();

                if (row["Code"].ToString().Length == length)
                {
                    vKDTreeNode.ID = row["ID"].ToString();
                    vKDTreeNode.Text = row["Name"].ToString();
                    parentNode.Nodes.Add(vKDTreeNode);

                    AddSubNode(vKDTreeNode, row["Code"].ToString(), dt);
                }
            }
        }
    }
}
