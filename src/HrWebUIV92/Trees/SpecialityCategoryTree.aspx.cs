/*
 * Page that lists every speciality category as a flat set of tree nodes, with OK and Cancel
 * buttons. OnInit wires Page_Load and sets the localized button captions before the base init
 * runs. On the first request, Page_Load reads all categories and adds one top-level node for each.
 */
using System;
using System.Collections;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.Web.UI.WebControls;

namespace HrWebUIV92.Trees
{
    /// <summary>
    /// 专业类型树
    /// </summary>
    public class SpecialityCategoryTree : Kingdee.HR.Base.KDBasePage
    {
        protected KDTreeView KDTreeView1;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnOk;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnCancel;

        private void Page_Load(object sender, System.EventArgs e)
        {
            //用于国际化
            this.PrepareResources(typeof(SpecialityCategoryTree));
            // Nodes are built only on the first request; postbacks do not rebuild them.
            if (!Page.IsPostBack)
            {
                ArrayList speCategories = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.SpecialCategory.GetAllCategories();
                KDTreeNode categoryNode;
                foreach (SpecialCategory category in speCategories)
                {
                    try
                    {
                        categoryNode = new KDTreeNode();
                        categoryNode.Text = category.Name;
                        // The node ID carries the category ID as a string and the node text shows
                        // its name. Every node uses the same leaf image.
                        categoryNode.ID = category.ID.ToString();
                        categoryNode.LeafImageUrl = "..//images/green_light.gif";
                        this.KDTreeView1.Nodes.Add(categoryNode);
                    }
                    catch (Exception)
                    {
                        throw new Exception("//TODO");
                    }
                }
            }
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(System.EventArgs e)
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

            //本地资源
            this.btnOk.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("确定", "009020033598");
            this.btnCancel.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("取消", "009020033877");
        }

        #endregion
    }
}
