/*
 * Page code-behind that, on the first load only, gets a permission code from WebUtils for an empty
 * list of role ids and stores it in view state, where the RangesCode property keeps it across
 * postbacks.
 */
using System;
using System.Web.UI.WebControls;
using System.Web;

using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.RecruitSystem;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;

namespace HRWebUI.WorkflowExcute
{
	/// <summary>
	/// ProcessInstanceSearch 的摘要说明。
	/// </summary>
	public class ProcessInstanceSearchForm : Kingdee.HR.Base.KDBasePage
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			this.PrepareResources(typeof(ProcessInstanceSearchForm));

			if( !this.IsPostBack )
			{
				// An empty array is passed, so no role ids are supplied to GetPermissionCode.
				Guid[] roleID = new Guid[0];
                this.RangesCode
                    = WebUtils.GetPermissionCode(roleID);
            }
		}

		protected string RangesCode
		{
			get
			{
				// When nothing has been stored, the getter returns an empty string rather than
				// null, so callers never need a null check.
				if(this.ViewState["RangesCode"] == null)
				{
					return String.Empty;
				}
				else
				{
					return this.ViewState["RangesCode"].ToString();
				}
			}
			set
			{
				this.ViewState["RangesCode"] = value;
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
