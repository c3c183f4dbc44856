/*
 * Builds a two-level tree on the first request: one node per special category, each holding child
 * nodes for that category's specialities. Each node's ID carries the entity ID, and NodeData tags
 * its level as "category" or "speciality". The OK and Cancel button captions are localized in
 * InitializeComponent.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.Web.UI.WebControls;
using Kingdee.ERP.HRMS.Common;

namespace HrWebUIV92.Trees
{
    /// <summary>
    /// Summary description for SpecialityNewTree.
    /// </summary>
    public class SpecialityNewTree : KDBasePage
    {
        protected KDTreeView KDTreeView1;
        protected KDErpButton btnOK;
        protected KDErpButton btnCancel;

        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(SpecialityNewTree));

            #region 这个因该合理的写在前台，不该写在后台
            // Nodes are built only on the first request; postbacks add nothing, so the tree is not
            // duplicated.
            if (!IsPostBack)
            {
                ArrayList lsSpecialCategory = SpecialCategory.GetAllCategories();
                foreach (SpecialCategory oSpecialCategory in lsSpecialCategory)
                {
                    KDTreeNode oCategoryNode = new KDTreeNode();
                    oCategoryNode.Text = oSpecialCategory.Name;
                    oCategoryNode.ID = oSpecialCategory.ID.ToString();
                    oCategoryNode.NodeData = "category";


                    // Child nodes are attached to the category node before it is added to the
                    // tree.
                    foreach (Speciality oSpeciality in oSpecialCategory.GetSpecialities())
                    {
                        KDTreeNode oSecondNode = new KDTreeNode();
                        oSecondNode.Text = oSpeciality.Name;
                        oSecondNode.ID = oSpeciality.ID.ToString();
                        oSecondNode.NodeData = "speciality";
                        oCategoryNode.Nodes.Add(oSecondNode);
                    }

                    // Categories are added in the order GetAllCategories returns them.
                    this.KDTreeView1.Nodes.Add(oCategoryNode);
                }
            } 
            #endregion
        }

        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e)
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
            this.btnOK.Text = HRResource.GetResource("确定", "009020033598");
            this.btnCancel.Text = HRResource.GetResource("取消", "009020033877");

        }

        #endregion

    }
}
