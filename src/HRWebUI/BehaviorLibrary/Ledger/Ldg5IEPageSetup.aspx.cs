/*
 * Page-setup dialog for a report. On the first request it records in view state whether the
 * logged-in user is a center user; if so, it emits script that shows an alert and closes the
 * window, and does nothing else. Otherwise, and on every postback, it finds the owner ID of the
 * current user, takes the report URL from the "URL" request value, and loads the page-setup schema
 * list for that pair. That list is kept in SchemaString, and like ReportURL it lives in view
 * state.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;

namespace HRWebUI.BehaviorLibrary.Ledger
{
	/// <summary>
	/// Ldg5IEPageSetup 的摘要说明。
	/// </summary>
	public class Ldg5IEPageSetup : Kingdee.HR.Base.KDBasePage
	{
		protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnOk;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton btnCancel;
		protected System.Web.UI.WebControls.Literal lstScript;

		#region Viewstate
		/// <summary>
		/// Returns an empty string, not null, when nothing has been stored yet.
		/// </summary>
		public string SchemaString
		{	
			get
			{
				if(ViewState["SchemaString"]==null)
					return string.Empty;
				return ViewState["SchemaString"].ToString();
			}
			set
			{
				ViewState["SchemaString"] = value;
			}
		}
	
		public string ReportURL
		{	
			get
			{
				if(ViewState["ReportURL"]==null)
					return string.Empty;
				return ViewState["ReportURL"].ToString();
			}
			set
			{
				ViewState["ReportURL"] = value;
			}
		}
		/// <summary>
		/// Holds "1" for a center user and "0" otherwise. An unset value reads as "0", so the
		/// center-user branch can only be taken after SetUserType has run.
		/// </summary>
		protected string IsCCUser
		{	
			get
			{
				if(ViewState["IsCCUser"]==null)
				{
					return "0";
				}
				else
					return ViewState["IsCCUser"].ToString();
			}
			set
			{
				ViewState["IsCCUser"] = value;
			}
		}

		#endregion

		#region 页面加载
		private void Page_Load(object sender, System.EventArgs e)
		{
             //加载资源文件中的语言资源
            base.PrepareResources(typeof(Ldg5IEPageSetup));
			// The user-type check runs only on the first request; postbacks go straight to
			// reloading the schema list.
			if(!IsPostBack)
			{
				SetUserType();
				if(IsCCUser=="1")
				{
                    lstScript.Text = "alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("登陆用户是“控制中心集团查询用户”，不能进行页面设置！", "009020036762") + "');window.close();";
					// Returning here leaves SchemaString and ReportURL empty, so the response
					// carries only the alert script.
					return;
				}
			}
			PageSetSchema ps = new PageSetSchema();
			string strUserName = Kingdee.ERP.HRMS.WebUI.WebUtils.GetCurrentUserName();
			User user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(strUserName);
			// Schemas are keyed by the ID of the user's Owner, not by the user's own ID.
			string userid = user.Owner.ID.ToString();
			ReportURL = Request["URL"];
			SchemaString = ps.GetSchemaList(userid,ReportURL);
		}
		#endregion

		#region SetUserType
		private void SetUserType()
		{
			// UserID comes from the base page and must be GUID text; new Guid throws on any other
			// format.
			User user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(new Guid(UserID));
			if(user.UserType == UserTypeEnum.CenterUser)
			{
				IsCCUser = "1";
				return;
			}
			IsCCUser = "0";
		}
		#endregion

		#region Web Form 设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.btnOk.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("确定", "009020033598");
            this.btnCancel.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("取消", "009020033877");
        }
		#endregion
	}
}
