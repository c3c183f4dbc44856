/*
 * Loads this page's resources and sets the response content encoding to GB2312, so the rendered
 * output is written in that Chinese character set.
 */
using System;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;
using System.Text;

namespace HrWebUIV92.Public
{
    public class HrmsFlowChart : KDBasePage
	{
        private void Page_Load(object sender, EventArgs e)
        {
            PrepareResources(typeof(HrmsFlowChart));
            Response.ContentEncoding = Encoding.GetEncoding("GB2312");
        }

        protected bool ValidatePermission(string permissionname)
        {
            return false;
        }
        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
