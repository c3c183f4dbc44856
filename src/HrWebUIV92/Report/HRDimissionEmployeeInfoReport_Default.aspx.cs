/*
 * Code-behind of the frame page for the dismissed-employee statistics report; on every load it
 * prepares the page's resources and sets the banner control's title.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Common;

namespace HrWebUIV92.Report
{
    /// <summary>
    /// HrWebUIV92.Report.HRDimissionEmployeeInfoReport_Default 的摘要说明。
    /// </summary>
    public class HRDimissionEmployeeInfoReport_Default : Kingdee.HR.Base.KDBasePage
    {
        protected HRMSUIV92.UserControls.framebase MyBanner1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(HRDimissionEmployeeInfoReport_Default));

            // The title comes from the resource key with the Chinese text as fallback; there is no
            // IsPostBack check, so it is set on postbacks too.
            MyBanner1.text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("离职职员基本情况统计表", "009020034846");
        }

        #region Web 窗体设计器生成的代码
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
        }
        #endregion
    }
}
