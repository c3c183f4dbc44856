/*
 * Guards a report scheme page. Each load runs LoginLib.CheckDog with the argument shown and then
 * looks up the user's permission range for a fixed function id. Either failure redirects to an
 * error page.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.HR.Base;

namespace HrWebUIV92.Report
{
	/// <summary>
	/// SchemeFrameset 的摘要说明。
	/// </summary>
	public class SchemeFrameset : KDBasePage
	{
        private void Page_Load(object sender, System.EventArgs e)
        {
            this.PrepareResources(typeof(SchemeFrameset));
            // 在此处放置用户代码以初始化页面
            try
            {
                // Any exception from this check goes to the shared error page, and the load stops
                // there.
                Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib.CheckDog("cx");
            }
            catch (Exception ex)
            {
                KDBasePage.RedirectErrorPage(this, ex);
                return;
            }
            string[] rangeCodeTable = WebUtils.GetPermissionCode(new Guid("6569ca45-130c-4909-b8ab-5e26ff7c53a2"));
            // An empty range list stops the user here. The localized message is HTML-encoded
            // before it is put into the error page's query string.
            if (rangeCodeTable.Length == 0)
            {

                string errView = "../ErrHandle/ErrorInfo.aspx?" + "ErrorText=";
                errView += Server.HtmlEncode(HRResource.GetResource("对不起，您不能进行此项操作！（原因可能是没有此项权限或范围）", "009020034913"));
                Response.Redirect(errView);
                return;
            }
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
            this.Load += new EventHandler(this.Page_Load);
		}
		#endregion
	}
}
