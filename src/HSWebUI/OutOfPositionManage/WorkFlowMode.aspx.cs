/*
 * A choice page where the user picks between the HR transaction path and workflow with two radio
 * buttons, and the pick is kept in IsWorkflow.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using HRMSUIV92.UserControls;
using Kingdee.ERP.HRMS.Common;

namespace HSWebUI.OutOfPositionManage
{
    public class WorkFlowMode : Kingdee.HR.Base.KDBasePage
    {
        protected framebase MyBanner1;
        protected System.Web.UI.WebControls.RadioButton rdbHuman;
        protected System.Web.UI.WebControls.RadioButton rdbWorkflow;
        protected System.Web.UI.WebControls.LinkButton lbChose;

        private void Page_Load(object sender, EventArgs e)
        {
            // Resources are prepared for this page's type before any resource text is read.
            this.PrepareResources(this.GetType());
            MyBanner1.text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("请选择走人事事务,还是工作流", "009020035948");
            // Load reads the workflow button directly; on a postback the CheckedChanged handlers
            // run afterwards and set the same value for whichever button changed.
            IsWorkflow = rdbWorkflow.Checked ? 1 : 0;
        }

        private void rdbHuman_CheckedChanged(object sender, EventArgs e)
        {
            IsWorkflow = 0;
        }

        private void rdbWorkflow_CheckedChanged(object sender, EventArgs e)
        {
            IsWorkflow = 1;
        }

        /// <summary>
        /// 0 means HR transaction, 1 means workflow: it follows the checked radio button on every
        /// request, the posted choice included.
        /// </summary>
        protected int IsWorkflow;

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.rdbHuman.CheckedChanged += new System.EventHandler(this.rdbHuman_CheckedChanged);
            this.rdbWorkflow.CheckedChanged += new System.EventHandler(this.rdbWorkflow_CheckedChanged);
        }
        #endregion
    }
}
