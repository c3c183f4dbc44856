using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;

#region 在本系统尚留职员用工协议到期前提示
namespace HrWebUIV92.Public
{
    public class ServiceExpireAlert : Kingdee.HR.Base.KDBasePage
    {
        #region 声明页面上的窗体控件

        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnOK;
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region App Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Forms Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            btnOK.Text = HRResource.GetResource("确定","009020033598");
        }
        #endregion
    }
}
#endregion
