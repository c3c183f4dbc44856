/*
 * Sets the banner caption for the workflow approval view, then calls LoginLib.CheckDog("cx") on
 * the first request only. If that call throws, the user goes to the error page.
 */
using System;


using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using Kingdee.HR.Base;

using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Common;

namespace HrWebUIV92.WorkflowExcute
{
	/// <summary>
	/// ProcessInstanceMain 的摘要说明。
	/// </summary>
	public class ProcessInstanceMain : KDBasePage
	{
		protected HRMSUIV92.UserControls.framebase MyBanner1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.PrepareResources(typeof(ProcessInstanceMain));

            // Set on every request, including postbacks.
            this.MyBanner1.text = HRResource.GetResource("工作流程审批查看", "009020033938");
			// 在此处放置用户代码以初始化页面			
			if(!this.IsPostBack)
			{
                try
                {
                    LoginLib.CheckDog("cx");
                }
                catch (Exception exp)
                {
                    // Any exception from the check goes to the shared error page. The return then
                    // skips the rest of the first-request block.
                    KDBasePage.RedirectErrorPage(this, exp);
                    return;
                }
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
