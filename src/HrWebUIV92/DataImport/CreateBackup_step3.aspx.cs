/*
 * Third step of the history-data backup wizard: it takes a backup name and an optional description
 * from the query string. When the backup button is clicked, it runs HistoryData.Backup with the
 * current user's ID and the session connection string. On success it emits client script that
 * moves to CreateBackup_step4.aspx. On failure it redirects to the shared error page, choosing the
 * message by the connection string. A missing or empty name sends the first load straight to the
 * error page.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.HistorySystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.HR.Base;

namespace HrWebUIV92.DataImport
{
	/// <summary>
	/// 历史数据备份
	/// </summary>
	public class CreateBackup_step3 : Kingdee.HR.Base.KDBasePage
	{
        protected LinkButton lbBackup;
        protected Literal Literal1;
        /// <summary>
        /// Carries script text; on success it is set to navigate to the next wizard step.
        /// </summary>
        protected Literal ltscript;

		private void Page_Load(object sender, System.EventArgs e)
		{
            // 在此处放置用户代码以初始化页面
            PrepareResources(typeof(CreateBackup_step3));

            // Query values are checked only on the first request; the button's postback skips this
            // block.
            if(!Page.IsPostBack)
            {
                if(Request.QueryString["name"]!=null&&Request.QueryString["name"]!="")
                {
                    this.ViewState["name"] = Request.QueryString["name"];
                }
                else
                {
                    // The error page text is a title and a detail joined by '~'.
                    Response.Redirect("../ErrHandle/HumanSystemError.aspx?ErrMsg=" +
                        Server.HtmlEncode(HRResource.GetResource("备份历史数据失败！","009020036685")) + "~" + 
                        Server.HtmlDecode(HRResource.GetResource("备份名称为空！","009020036683"))
                        );
                }

                if(Request.QueryString["description"]!=null && Request.QueryString["description"]!="")
                {
                    this.ViewState["description"] = Request.QueryString["description"];
                }
                else
                {
                    // An absent or empty description is stored as an empty string rather than left
                    // unset.
                    this.ViewState["description"] = "";
                }
            }
		}

		#region Web Form Designer generated code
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
            this.lbBackup.Click += new System.EventHandler(this.lbBackup_Click);
            this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

        private void lbBackup_Click(object sender, System.EventArgs e)
        {
            // Both values are read again from the query string, not from ViewState, so the
            // postback URL must still carry them.
            string name = Request.QueryString["name"];
            string description = Request.QueryString["description"];
            string connString = (string)Session.Contents["ConnectionString"];
            string UserName=System.Web.HttpContext.Current.User.Identity.Name;
            // GetUser runs before the try block, so a failure here does not lead to the backup
            // error redirect.
            User user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(UserName);
            try
            {
                HistoryData.Backup(name, user.ID, description, connString);
                ltscript.Text = "self.navigate('CreateBackup_step4.aspx');";
            }
            catch
            {
                // Only an empty string selects the disconnected-database message; a null session
                // value falls to the directory-conflict message.
                if (connString == "")
                {
                    Response.Redirect("../ErrHandle/HumanSystemError.aspx?ErrMsg=" +
                        Server.HtmlEncode(HRResource.GetResource("备份历史数据失败！", "009020036685")) + "~" +
                        Server.HtmlDecode(HRResource.GetResource("数据库连接已断开！", "009020036684"))
                        );
                }
                else
                {
                    Response.Redirect("../ErrHandle/HumanSystemError.aspx?ErrMsg=" +
                        Server.HtmlEncode(HRResource.GetResource("备份历史数据失败！", "009020036685")) + "~" +
                        Server.HtmlDecode(
                        HRResource.GetResource("已有另外的账套的数据库文件存在于服务器的同样目录：", "009020036686") +
                        GetBackupDirPath(connString) +
                        HRResource.GetResource("，请将当前账套的数据库文件放在其他路径中！", "009020036687"))
                        );
                }
            }
        }

        /// <summary>
        /// Asks HistoryData for the directory named in the conflict message, based on the
        /// connection string.
        /// </summary>
        private string GetBackupDirPath(string connString)
        {
            return HistoryData.GetBackupDirPath(connString);
        }
    }
}
