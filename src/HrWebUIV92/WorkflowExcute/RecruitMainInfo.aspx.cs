/*
 * Guards the recruitment main page on every load, postbacks included. It checks the current user
 * against a fixed permission ID, and on failure redirects to the banner-less error page with a
 * localized message in ErrorText. OnInit calls InitializeComponent before the base init, which
 * wires Page_Load to the Load event.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Kingdee.ERP.HRMS.BusinessFacade.RecruitSystem;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;
using System.Data.SqlClient;

namespace HrWebUIV92.WorkflowExcute
{
    /// <summary>
    /// 招聘主页
    /// </summary>
    public class RecruitMainInfoList : Kingdee.HR.Base.KDBasePage
    {
       private void Page_Load(object sender, System.EventArgs e)
        {
            
            PrepareResources(typeof(RecruitMainInfoList));

            if (!Kingdee.ERP.HRMS.WebUI.WebUtils.ValidatePermission(new Guid("03cdd5bc-cc98-4eef-a5c6-6ebff567fb39")))
            {
                string urlErr = "../ErrHandle/ErrorInfoNoBanner.aspx?ErrorText=";
                // The message is URL-encoded so its spaces and punctuation stay within the single
                // ErrorText query value.
                urlErr += Server.UrlEncode(HRResource.GetResource("对不起，您不能进行此项操作！（原因可能是没有此项权限或范围）！", "009020033786"));
                // Response.Redirect with one argument ends the current response, so a denied user
                // gets no further page processing.
                Response.Redirect(urlErr);
            }
        }

        #region Web Form Designer generated code
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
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
