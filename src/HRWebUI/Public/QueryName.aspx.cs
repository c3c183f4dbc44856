/*
 * A dialog page whose two buttons get localized captions during initialization, before the base
 * page's own OnInit runs. Page_Load only loads this page's resources.
 */
using System;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.Common;

namespace HRWebUI.Public
{
    public class QueryName : KDBasePage
    {
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btn_sure_1;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btn_cancel_1;

        private void Page_Load(object sender, EventArgs e)
        {
            PrepareResources(typeof(QueryName));
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            // Each caption is looked up through HRResource by its numeric key, with the Chinese
            // text passed alongside.
            btn_sure_1.Text = HRResource.GetResource("确定", "009020033598");
            btn_cancel_1.Text = HRResource.GetResource("取消", "009020033877");
            base.OnInit(e);
        }
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
