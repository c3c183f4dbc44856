/*
 * Prepares the personal HR main page: on every request it finds the signed-in user, that user's
 * employee ID through MyTeam, and a comma-joined list of permission codes for one fixed permission
 * ID, all kept in protected fields. On the first request only, it runs the group-type check and
 * resets three session flags to "false".
 */
namespace HRWebUI.MyHR
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Kingdee.ERP.HRMS.BusinessFacade.MyHR;
	using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
	using Kingdee.ERP.HRMS.WebUI;
	using Kingdee.HR.Base;
	using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;

	public partial class MyHRMain : KDBasePage
	{
		protected System.Web.UI.WebControls.Literal ltscript;
		protected string _EMID = "";
		protected string _OpenType = "";
		protected string _permissionRange = "";
		private User CurrentUser;
		/// <summary>
		/// Kept in ViewState so it survives postbacks; reads as an empty string until set.
		/// </summary>
		protected string Status
		{
			get
			{
				if(this.ViewState["Status"] == null)
				{
					return "";
				}
                else
                {
					return this.ViewState["Status"].ToString();
				}
			}
			set
			{
				this.ViewState["Status"] = value;
			}
		}
		private void Page_Load(object sender,System.EventArgs e)
		{
			base.PrepareResources(typeof(MyHRMain));
			_OpenType = Request.QueryString["OpenType"];
			MyHRMain myhrMain = new MyHRMain();
			CurrentUser = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(WebUtils.GetCurrentUserName());
			Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam myteam =new Kingdee.ERP.HRMS.BusinessFacade.MyHR.MyTeam();
			_EMID = myteam.GetEMIDByUserID(CurrentUser.ID);	
			myteam = null;
			// Each code is prefixed with a comma and the leading one is then dropped: ["A","B"]
			// gives ",A,B" and then "A,B"; an empty array leaves the string empty and skips the
			// Substring.
			string [] ranges = WebUtils.GetPermissionCode(new Guid("2D5ED1DD-13EC-4A99-937C-C73C0323E79C"));
			for(int i=0;i<ranges.Length;i++)
			{
				_permissionRange = _permissionRange + ","+ranges[i];
			}
			if(_permissionRange.Trim().Length>0)
				_permissionRange = _permissionRange.Substring(1,_permissionRange.Length-1);  
			if (!IsPostBack)
			{				
				// The default group type here is "jlr"; the early return on failure keeps the
				// session flags below from being reset.
				string type = "jlr";
				if (Session["UserGroupType"] != null)
				{
					type = Session["UserGroupType"].ToString();
				}
				try
				{
					Kingdee.ERP.HRMS.SystemFrameworks.SystemManager.LoginLib.CheckDog(type);
				}
				catch(Exception ex)
				{
					RedirectErrorPage(this,  ex);
					return;
				}
				this.Session["IsFromRenShiGuanLiEmployee"]="false"; 
				this.Session["IsFromRenShiGuanLiPosition"]="false";
				this.Session["IsFromRenShiGuanLiUnit"]="false";	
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
			this.ID = "MyHRMain";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
