/*
 * Supplies short login-error phrases in English, Traditional Chinese or Simplified Chinese. The
 * protected GetResource(resourceId) reads CurrentLanguage from the session and passes it to the
 * private overload, which picks one of three switch tables keyed by the same IDs 40000 to 40004;
 * Page_Load itself does nothing.
 */
using System;

using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Common;


namespace HRWebUI.ErrHandle
{
	public class LoginErr : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Literal Literal1;
		protected System.Web.UI.WebControls.Literal ltErrInfo;
	
		public LoginErr()
		{
			this.Page.Init += new System.EventHandler(this.Page_Init);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		private void Page_Init(object sender, EventArgs e)
		{
			InitializeComponent();
		}

		/// <summary>
		/// The language match ignores case: "EN" gives English, "zh-CHT" gives Traditional Chinese,
		/// and any other value, such as "zh-chs" or "fr", falls back to Simplified Chinese.
		/// </summary>
		private string GetResource(string resourceID,string curLanguage)
		{
			if(curLanguage.ToLower()== "en")
			{
				return GetEnResource(resourceID);
			}
			else if(curLanguage.ToLower() == "zh-cht")
			{
				return GetChtResource(resourceID);
			}
			else
			{
				return GetChsResource(resourceID);
			}
		}

		private string GetChtResource(string resourceId)
		{
			// An ID missing from the switch returns string.Empty, not null; the other two tables
			// behave the same way.
			string strResource = string.Empty;
			switch(resourceId)
			{
				case "40000":
					strResource = "請";
					break;
				case "40001":
					strResource = "返回";
					break;
				case "40002":
					strResource = "重新登錄";
					break;
				case"40003":
					strResource = "用戶名或密碼輸入";
					break;
				case "40004":
					strResource ="有誤";
					break;
				default:
					break;
			}
			return strResource;
		}

		private string GetChsResource(string resourceId)
		{
			string strResource = string.Empty;
			switch(resourceId)
			{
				case "40000":
					strResource = "请";
					break;
				case "40001":
					strResource = "返回";
					break;
				case "40002":
					strResource = "重新登录";
					break;
				case "40003":
					strResource = "用户名或密码输入";
					break;
				case "40004":
					strResource ="有误";
					break;
				default:
					break;
			}
			return strResource;
		}

		private string GetEnResource(string resourceId)
		{
			string strResource = string.Empty;
			switch(resourceId)
			{
				case "40000":
					strResource = "Please";
					break;
				case "40001":
					strResource = "back";
					break;
				case "40002":
					strResource = "Relogin";
					break;
				case "40003":
					// Unlike the other entries, this phrase ends with a space.
					strResource = "Username or Password is ";
					break;
				case "40004":
					strResource ="Error";
					break;
				default:
					break;
			}
			return strResource;
		}

		protected string GetResource(string resourceId)
		{
			// A missing CurrentLanguage session key casts to null, and the overload then throws on
			// ToLower.
			return GetResource(resourceId,(string)this.Session["CurrentLanguage"]);
		}

		#region Web 窗体设计器生成的代码
		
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
