/*
 * Shows a two-level tree of specialities grouped by category. Each category from
 * SpecialCategory.GetAllCategories becomes a top-level node, and each speciality it returns
 * becomes a child of that node. NodeData marks each node as "category" or "speciality", so code
 * reading a selected node can tell the two kinds apart without relying on the ID. The tree is
 * built only on the first request, and the OK and Cancel captions are localized during init.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
namespace HrWebUIV92.Trees
{
    /// <summary>
    /// SpecialityTree 的摘要说明。
    /// </summary>
    public class SpecialityTree : Kingdee.HR.Base.KDBasePage
    {
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnOk;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnCancel;
        protected Kingdee.Web.UI.WebControls.KDTreeView KDTreeView1;
        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            this.PrepareResources(typeof(SpecialityTree));
            if (!IsPostBack)
            {
                ArrayList categories = SpecialCategory.GetAllCategories();
                foreach (SpecialCategory sc in categories)
                {
                    Kingdee.Web.UI.WebControls.KDTreeNode node = new Kingdee.Web.UI.WebControls.KDTreeNode();
                    node.Text = sc.Name;
                    node.ID = sc.ID.ToString();
                    // A category with no specialities still appears, as a node with no children.
                    node.NodeData = "category";
                    foreach (Speciality sp in sc.GetSpecialities())
                    {
                        Kingdee.Web.UI.WebControls.KDTreeNode childNode = new Kingdee.Web.UI.WebControls.KDTreeNode();
                        childNode.Text = sp.Name;
                        childNode.ID = sp.ID.ToString();
                        childNode.NodeData = "speciality";

                        node.Nodes.Add(childNode);
                    }
                    // The parent is added only after its children are attached, so it enters the
                    // tree complete.
                    KDTreeView1.Nodes.Add(node);
                }


            }
        }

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
            base.OnInit(e);
        }

        /// <summary>
        ///  设计器支持所需的方法 - 不要使用代码编辑器
        ///  修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            btnOk.Text = HRResource.GetResource("确定", "009020033598");
            btnCancel.Text = HRResource.GetResource("取消", "009020033877");
        }
        #endregion
    }
}
