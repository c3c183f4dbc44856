/*
 * Builds the frame page for the list of unsubmitted processes. The banner title is set on every
 * load. On the first request Page_Load copies five query values into ViewState and composes
 * BillListUrl, a WfBillList.aspx address that carries four of them.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;

namespace HRWebUI.MessageCenter
{
	public class WfBillListFrameset : Kingdee.HR.Base.KDBasePage
	{
		protected HRMSUIV92.UserControls.framebase MyBanner1;

		/// <summary>
		/// ViewState keeps the first request's value across postbacks. When unset, this property
		/// and the four after it return an empty string.
		/// </summary>
		protected String ServiceID
		{
			get
			{
				if (ViewState["ServiceID"] != null)
					return ViewState["ServiceID"].ToString();
				else
					return  string.Empty;
			}
			set
			{
				ViewState["ServiceID"] = value;
			}
		}

		protected String ProcessID
		{
			get
			{
				if (ViewState["ProcessID"] != null)
					return ViewState["ProcessID"].ToString();
				else
					return  string.Empty;
			}
			set
			{
				ViewState["ProcessID"] = value;
			}
		}

		protected String ProcessEmpID
		{
			get
			{
				if (ViewState["ProcessEmpID"] != null)
					return ViewState["ProcessEmpID"].ToString();
				else
					return  string.Empty;
			}
			set
			{
				ViewState["ProcessEmpID"] = value;
			}
		}

		protected String PermissionID
		{
			get
			{
				if (ViewState["PermissionID"] != null)
					return ViewState["PermissionID"].ToString();
				else
					return  string.Empty;
			}
			set
			{
				ViewState["PermissionID"] = value;
			}
		}

		protected String PositionID
		{
			get
			{
				if (ViewState["PositionID"] != null)
					return ViewState["PositionID"].ToString();
				else
					return  string.Empty;
			}
			set
			{
				ViewState["PositionID"] = value;
			}
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
            this.PrepareResources(typeof(WfBillListFrameset));

            MyBanner1.text = HRResource.GetResource("未提交流程列表", "009020036585");

			if(!this.Page.IsPostBack) 
			{
				// A missing key leaves the property at its empty-string default.
				if(Request["ServiceID"] != null)
					ServiceID = Request["ServiceID"].ToString();
				if(Request["ProcessID"] != null)
					ProcessID = Request["ProcessID"].ToString();
				if(Request["ProcessEmpID"] != null)
					ProcessEmpID = Request["ProcessEmpID"].ToString();
				if(Request["PermissionID"] != null)
					PermissionID = Request["PermissionID"].ToString();
				if(Request["PositionID"] != null)
					PositionID = Request["PositionID"].ToString();
				
				// Empty values are still written; for example, no ProcessID gives
				// "&ProcessID=&ProcessEmpID=...". WfBillList then sees an empty, non-null
				// PermissionID and does not apply its default. PositionID is not included in the
				// URL.
				BillListUrl = "WfBillList.aspx?ServiceID=" + ServiceID + "&ProcessID=" + ProcessID + 
					"&ProcessEmpID=" + ProcessEmpID + "&PermissionID=" + PermissionID;
			}
		}


		#region Web 窗体设计器生成的代码
		
		/// <summary>
		/// Filled only on the first request; on a postback it keeps its empty initial value.
		/// </summary>
		protected string BillListUrl = "";

		/// <summary>
		/// InitializeComponent attaches Page_Load before the base Init runs.
		/// </summary>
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
