/*
 * Lists score grades from HR_TR_code_ScoreGrade as a flat tree in index_ order, with localized OK
 * and Cancel button labels. Nodes are added only on the first request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.Web.UI.WebControls;
using Kingdee.Web.UI.WebControls;

using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.HR.Base;

namespace HrWebUIV92.Trees
{
    public class TR_CodeScore : KDBasePage
    {
        protected Kingdee.Web.UI.WebControls.KDTreeView KDTreeView1;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnOK;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgCancel;

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent runs before base.OnInit, which wires Page_Load and sets the button
        /// texts.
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

            this.btnOK.Text = HRResource.GetResource("确定", "009020033598");
            this.imgCancel.Text = HRResource.GetResource("取消", "009020033877");
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(TR_CodeScore));
            // On postback nothing here rebuilds the nodes.
            if (!IsPostBack)
            {
                string strSql = "select * from HR_TR_code_ScoreGrade order by index_";
                DataTable dt;
                // DbUtils fills dt through the out parameter with every row of the query.
                DbUtils.RunSelectCommand(strSql, out dt);

                Kingdee.Web.UI.WebControls.KDTreeNode vKDTreeNode;
                // Each row becomes one top-level node, with text from description and ID from
                // code.
                foreach (DataRow row in dt.Rows)
                {
                    vKDTreeNode = new Kingdee.Web.UI.WebControls.KDTreeNode();
                    vKDTreeNode.Text = row["description"].ToString();
                    vKDTreeNode.ID = row["code"].ToString();
                    this.KDTreeView1.Nodes.Add(vKDTreeNode);
                }
            }
        }
    }
}
