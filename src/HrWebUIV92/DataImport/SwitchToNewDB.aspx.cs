/*
 * Confirmation page that switches the current user's history login back to the new database, then
 * closes its own browser window. Page_Load only prepares resources on the first request, notes
 * whether the request carried from=historymenu, and attaches a client-side confirm script to the
 * OK button. The OK button's server Click handler sets the session connection string to the ZT
 * value and calls HistoryData.SwitchToNewDB.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.Web.UI.WebControls;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HistorySystem;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.WebUI;

namespace HrWebUIV92.DataImport
{
	/// <summary>
	/// SwitchToNewDB 的摘要说明。
	/// </summary>
	public class SwitchToNewDB : KDBasePage
	{
		
	    protected KDErpButton imgCancel;
	    protected KDErpButton imgBtnSure;
	    protected Literal ltscript;
		protected bool IsFromHistoryMenu = false;
		
		#region Private methods

		private void Page_Load(object sender, System.EventArgs e)
		{
			PrepareResources(typeof(SwitchToNewDB));

			if (!IsPostBack)
			{
				IsFromHistoryMenu = false;
				if (Request["from"] != null && Request["from"].ToLower() == "historymenu")
					IsFromHistoryMenu = true;
				// The OK button runs the client function f_confirm before its server Click
				// postback.
				imgBtnSure.Attributes.Add("onclick", "f_confirm();");
			}
		}

		#endregion

		#region Evnet handler

		private void imgBtnSure_Click(object sender, System.EventArgs e)
		{
			string ztConnectionString = (String)this.Session.Contents["ZTConnectionString"];
			// The session ConnectionString is replaced before the switch runs, so it stays
			// replaced even if the switch throws.
			this.Session.Contents["ConnectionString"] = ztConnectionString;

			string userName = System.Web.HttpContext.Current.User.Identity.Name;
			User user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(userName);

			DataTable dtLoginInfo = HistoryData.GetHistoryLoginInfo(user.ID);


			// Only the first row of the user's history login info is read. Its BaseName column
			// names the database passed to the switch.
			string tmpDBName = (string)dtLoginInfo.Rows[0]["BaseName"];
			
			try
			{
				HistoryData.SwitchToNewDB(tmpDBName, ztConnectionString, user.ID);
				// This flag is cleared only after the switch succeeds. On failure, the exception's
				// message is rethrown in a new Exception.
				this.Session.Contents["IsHistoryVersion"] = false;
				window_close();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}

		}
		
		private void window_close()
		{
			// The literal emits this script into the postback response, so the browser flags a
			// true return value and then closes the window.
			ltscript.Text = "m_dictReturn = true;window.close();";
		}

		#endregion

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
            this.imgBtnSure.Click += new System.EventHandler(this.imgBtnSure_Click);
            this.Load += new System.EventHandler(this.Page_Load);
			imgCancel.Text=HRResource.GetResource("取消", "009020033877");
			imgBtnSure.Text=HRResource.GetResource("确定", "009020033598");
		}
		#endregion
	}
}
