/*
 * Ends a user's session. On load it logs the session's Workstation out under the SystemKey held in
 * session, then sets rtnPath for the markup. With End=True in the query string it also signs out
 * of forms authentication, abandons the session and points to End.htm. Otherwise it starts from
 * hdPath's value, or KDLogin.aspx when the LoginMode app setting is "kdlogin" in any case, then
 * adds Source=Logoff and, if known, the current language.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;

using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;



namespace HRWebUI
{
	/// <summary>
	/// Logoff 的摘要说明。
	/// </summary>
	public class Logoff : System.Web.UI.Page
	{
		#region 系统自动生成代码.
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdPath;
		
		#endregion
        protected string rtnPath;

		public Logoff()
		{
			// The Init handler is attached in the constructor, so InitializeComponent runs during
			// Init and wires Page_Load.
			this.Page.Init += new System.EventHandler(this.Page_Init);
		}

		#region 页面装载事件处理
		/// <summary>
        /// 页面装载
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void Page_Load(object sender, System.EventArgs e)
		{
            string systemkey = Session["SystemKey"].ToString();
            LoginLib loginLib = new LoginLib();
            loginLib.Logout((string)Session.Contents["Workstation"], systemkey);
            if (Request.QueryString["End"]=="True")
            {
                FormsAuthentication.SignOut();
                Session.Abandon();
                // Session.Abandon only takes effect at the end of the request, so the language can
                // still be read here.
                rtnPath = "End.htm?CurrentLanguage=" + Session["CurrentLanguage"].ToString();
                return;
            }
			string strLoginMode = System.Configuration.ConfigurationSettings.AppSettings["LoginMode"];
			if (strLoginMode!=null)
			if (strLoginMode.ToLower()=="kdlogin")
			{
				this.hdPath.Value = "KDLogin.aspx";
			}
            string url = hdPath.Value + "?Source=Logoff";
            if (Session["CurrentLanguage"] != null)
            {
                url = url + "&CurrentLanguage=" + Session["CurrentLanguage"].ToString();
            }
            rtnPath = url;
		}

		#endregion
		#region 设计器生成的代码

		private void Page_Init(object sender, System.EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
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
