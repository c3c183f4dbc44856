/*
 * Loads a page that only checks a fixed permission. Users without that permission are redirected
 * to the error page, which shows a localized message.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;

namespace HrWebUIV92.WorkflowExcute
{
	/// <summary>
	/// TrainMainInfoList 的摘要说明。
	/// </summary>
    public class TrainMainInfoList : Kingdee.HR.Base.KDBasePage
	{
        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            PrepareResources(typeof(TrainMainInfoList));
            // ValidatePermission is asked for one fixed permission Guid. The error text is
            // URL-encoded because it is passed in the ErrorText query parameter.
            if (!WebUtils.ValidatePermission(new Guid("2DA8B8B1-B8C4-40C6-83FB-051441C5992D")))
            {
                string errRedirect = "../ErrHandle/ErrorInfoNoBanner.aspx?ErrorText=";
                errRedirect += this.Server.UrlEncode(HRResource.GetResource("对不起，您不能进行此项操作！（原因可能是没有此项权限或范围）！", "009020033786"));
                this.Response.Redirect(errRedirect);
                // Stops the rest of Page_Load for users who were denied.
                return;
            }
        }

		#region Web Form Designer generated code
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
