/*
 * Records the tree and frame settings passed in the query string of a left-hand tree frameset
 * page, then runs a license check before the page renders. Page_Load copies framebasename,
 * treeviewname and frmrighturl into view state through three string properties, so those values
 * survive later requests that arrive without them. It reads the other tree options into protected
 * fields for the markup to use. An EmployeeCheckDog request value forces one fixed check;
 * otherwise FramebaseName decides whether any check runs, so the view-state properties must be
 * filled before that switch.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.HR.Base;
using SystemManager = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using Kingdee.ERP.HRMS.BusinessFacade.EventLogSystem;

namespace HrWebUIV92.Public
{
	public class LeftTreeFrameset : Kingdee.HR.Base.KDBasePage
	{
		/// <summary>
		/// Raw query-string values, copied on every load; each is null when its parameter is
		/// absent, except pramDisplayBS, which Page_Load turns into an empty string.
		/// </summary>
		protected string pramShowType;
		protected string pramFrameworkId;
		protected string pramAllowMultiSelect;
		protected string pramShowLevel;
		protected string pramSelectType;			
		protected string pramCustomRootItem;
		protected string pramCustomRootItemDataType;
		protected string pramCustomRootItemData;		
		protected string pramDisplayBS;				
		protected string pramSelectedID;

		/// <summary>
		/// Returns an empty string for a missing or empty view-state entry, so the switch in
		/// Page_Load can call ToLower without a null check.
		/// </summary>
		protected string FramebaseName
		{
			get
			{
				if(this.ViewState["framebasename"]!=null && this.ViewState["framebasename"].ToString()!="")
				{
					return this.ViewState["framebasename"].ToString();
				}
				return "";							
			}
			set
			{
				this.ViewState["framebasename"]=value;				
			}
		}
		protected string TreeviewName
		{
			get
			{
				if(this.ViewState["treeviewname"]!=null && this.ViewState["treeviewname"].ToString()!="")
				{
					return this.ViewState["treeviewname"].ToString();
				}
				return "";							
			}
			set
			{
				this.ViewState["treeviewname"]=value;				
			}
		}
		/// <summary>
		/// Falls back to Welcome.aspx when no right-frame URL has been stored.
		/// </summary>
		protected string FrmrightUrl
		{
			get
			{
				if(this.ViewState["frmrighturl"]!=null && this.ViewState["frmrighturl"].ToString()!="")
				{
					return this.ViewState["frmrighturl"].ToString();
				}
				return "Welcome.aspx";							
			}
			set
			{
				this.ViewState["frmrighturl"]=value;				
			}
		}

		/// <summary>
		/// Unlike the other properties, an unset or empty value throws with a localized message
		/// instead of returning a default, so reading TreeUrl needs the setter to have run first.
		/// </summary>
		protected string TreeUrl
		{
			get
			{
                if (this.ViewState["treeurl"] != null && this.ViewState["treeurl"].ToString() != "")
                {
                    return this.ViewState["treeurl"].ToString();
                }
                throw new Exception("treeurl " + Kingdee.ERP.HRMS.Common.HRResource.GetResource("不可以为空！", "009020035611"));
			}
			set
			{
				this.ViewState["treeurl"]=value;
			}
		}
		private void Page_Load(object sender, EventArgs e)
		{
            PrepareResources(typeof(LeftTreeFrameset));//获取数据项资源 
			//记录参数。
			if(this.Request.QueryString["framebasename"]!=null&&this.Request.QueryString["framebasename"]!="")
			{
				this.FramebaseName=this.Request.QueryString["framebasename"].ToString();
			}
			if(this.Request.QueryString["treeviewname"]!=null&&this.Request.QueryString["treeviewname"]!="")
			{
                this.TreeviewName = this.Request.QueryString["treeviewname"].ToString();
			}
			if(this.Request.QueryString["frmrighturl"]!=null&&this.Request.QueryString["frmrighturl"]!="")
			{
				this.FrmrightUrl = this.Request.QueryString["frmrighturl"].ToString();
			}
 
			pramShowType = Request.QueryString["ShowType"];													
			pramFrameworkId = Request.QueryString["FrameworkId"];										
			pramAllowMultiSelect = Request.QueryString["AllowMultiSelect"];	
			pramShowLevel = Request.QueryString["ShowLevel"];															
			pramSelectType = Request.QueryString["SelectType"];																		
			pramCustomRootItem = Request.QueryString["CustomRootItem"];	
			pramCustomRootItemDataType = Request.QueryString["CustomRootItemDataType"];	
			pramCustomRootItemData = Request.QueryString["CustomRootItemData"];	
			pramSelectedID=Request.QueryString["SelectedID"];			
			if(Request.QueryString["DisplayBS"]!=null&&Request.QueryString["DisplayBS"]!="")
			{
				pramDisplayBS = Request.QueryString["DisplayBS"].ToString();
			}
			else
			{
				pramDisplayBS ="";//V5层项目专用
			}
			//check狗权限	 
			if(Request["EmployeeCheckDog"]!=null)
			{
				try
				{
					SystemManager.LoginLib.CheckDog("rs");
				}
				catch(Exception lex)
				{
                    //登录状态不正确，转向错误页面
                    RedirectErrorPage(this, lex);
					return;	
				}
				 
			}
			else
			{
				string permissionType=string.Empty;
				// Matches after trimming and lowering, so " EmployeeHistory " selects the same
				// check as "employeehistory"; any other name leaves permissionType empty and skips
				// the check.
				switch(FramebaseName.ToLower().Trim())
				{
					//历史信息
					case "orgunithistory":
					case "positionhistory":
					case "employeehistory":
						permissionType="cx";
						break;
				}
				
				if(permissionType!=string.Empty)
				{
					try
					{
						SystemManager.LoginLib.CheckDog(permissionType);
					}
					catch(Exception lex)
					{
                        RedirectErrorPage(this, lex);
					}	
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
