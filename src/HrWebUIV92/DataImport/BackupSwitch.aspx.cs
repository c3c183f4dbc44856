/*
 * Switches the user's session to a history backup database. On the first request the page takes
 * the backup id from the query string, keeps it in ViewState and reads the backup's name. On the
 * confirm click it asks HistoryData for the old database's connection string and keeps the current
 * one under ZTConnectionString for a later restore. It then stores the backup's name and date,
 * swaps the session connection string and writes a script that closes the window. Each failure
 * path redirects to the shared error page with a localized message.
 */
namespace HrWebUIV92.DataImport
{
    using System;
    using System.Data;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Kingdee.HR.Base;
    using Kingdee.ERP.HRMS.Common;
    using Kingdee.ERP.HRMS.Data;
    using Kingdee.ERP.HRMS.WebUI;
    using Kingdee.ERP.HRMS.BusinessFacade.HistorySystem;
    using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;

    /// <summary>
    /// BackupSwitch 的摘要说明。
    /// </summary>
    public class BackupSwitch : KDBasePage
    {
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgCancel;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtnSure;
        /// <summary>
        /// Receives the client script written by window_close and stays empty until a switch
        /// succeeds.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltscript;
        /// <summary>
        /// Filled only on the first request, from the history record. As a plain field it is empty
        /// again on postbacks.
        /// </summary>
        protected string m_name;
        /// <summary>
        /// Kept in ViewState so it survives postbacks. It reads as "load" when never set and
        /// becomes "process" once the switch begins.
        /// </summary>
        protected string Status
        {
            get
            {
                if (this.ViewState["Status"] == null)
                    return "load";
                else
                    return this.ViewState["Status"].ToString();
            }
            set
            {
                this.ViewState["Status"] = value;
            }
        }


        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            PrepareResources(typeof(BackupSwitch));
            PrepareResources(typeof(BackupSwitch));

            if (!this.IsPostBack)
            {
                Status = "load";
                // A missing or empty id throws at once, so the page never renders without a backup
                // to switch to. A value that is not a GUID makes the Guid constructor throw
                // instead.
                if (Request.QueryString["id"] != null && Request.QueryString["id"] != "")
                {
                    string id = Request.QueryString["id"];
                    // Stored in ViewState because the confirm click arrives on a postback, where
                    // this first-request branch does not run.
                    this.ViewState["id"] = id;

                    DataTable dt = HistoryData.GetHistoryData(new Guid(id));
                    m_name = dt.Rows[0]["Name"].ToString();
                    return;
                }
                else
                    throw new Exception(HRResource.GetResource("备份数据的id为空！", "009020036660"));
            }
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(System.EventArgs e)
        {
            //
            // CODEGEN: 此调用是 ASP.NET Web 窗体设计器所必需的。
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
            this.imgCancel.Text = HRResource.GetResource("取消", "009020033877");
            this.imgBtnSure.Text = HRResource.GetResource("确定", "009020033598");
        }
        #endregion

        /// <summary>
        /// 点击确定按钮时触发的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void imgBtnSure_Click(object sender, System.EventArgs e)
        {
            //前台用于备份切换到历史备份账中

            try
            {
                if (this.ViewState["id"].ToString() != null && this.ViewState["id"].ToString() != "")
                {
                    Status = "process";
                    //CurrentUser 为获取当前登录用户
                    User currentUser = WebUtils.CurrentUser;
                    //取当前连接字符串
                    string currentConnectionString = (string)this.Session.Contents["ConnectionString"];
                    //将该字符串放入另一个Session中，供用户还原回原数据库时使用。
                    this.Session.Contents["ZTConnectionString"] = currentConnectionString;

                    Guid id = new Guid(this.ViewState["id"].ToString());

                    //获得切换到老数据库后的连接字符串
                    string newConnectionString = HistoryData.SwitchToOldDB(id, currentConnectionString, currentUser.ID);

                    DataTable dataTable;
                    // Joins the current user's history login with the backup record on BaseName to
                    // get the backup's name and date.
                    string sql = "Select B.Name,B.BackupDate "
                                + "From Org_HistoryLogin A "
                                + "Left Outer Join ORG_HistoryData B On A.BaseName = B.BaseName "
                                + "Where A.UserID='" + currentUser.ID.ToString() + "'";

                    DbUtils.RunSelectCommand(sql, out dataTable, new IDbDataParameter[0]);

                    // Only the first matching row is used. With no row, BackName and BackDate keep
                    // whatever the session already held.
                    if(dataTable.Rows.Count > 0)
                    {
                        Session["BackName"] = dataTable.Rows[0]["Name"].ToString();
                        Session["BackDate"] = ((DateTime)dataTable.Rows[0]["BackupDate"]).Date.ToShortDateString();
                    }

                    // Only at this step does the session point at the history database, and
                    // IsHistoryVersion marks the session as working on a backup.
                    this.Session.Contents["ConnectionString"] = newConnectionString;
                    this.Session.Contents["IsHistoryVersion"] = true;
                }
                else
                {
                    // With no id in ViewState, the redirect message separates a lost database
                    // connection from other misuse.
                    if (this.Session.Contents["ConnectionString"] == null || this.Session.Contents["ConnectionString"].ToString() == "")
                    {
                        Response.Redirect("../ErrHandle/HumanSystemError.aspx?ErrMsg=" + 
                            Server.HtmlEncode(HRResource.GetResource("切换历史备份操作失败！", "009020036661")) + "~" + 
                            Server.HtmlDecode(HRResource.GetResource("数据库连接已断开！", "009020036662")));
                        return;
                    }
                    Response.Redirect("../ErrHandle/HumanSystemError.aspx?ErrMsg=" + 
                        Server.HtmlEncode(HRResource.GetResource("切换历史备份操作失败！", "009020036661")) + "~" + 
                        Server.HtmlDecode(HRResource.GetResource("请确认操作是否有误！", "009020036663")));
                    return;
                }
                // Reached only when the switch finished without an exception.
                window_close();
            }
            catch (Exception)
            {
                // Any exception during the switch lands here, with a message that names more than
                // one backed-up account set as a likely cause.
                Response.Redirect("../ErrHandle/HumanSystemError.aspx?ErrMsg=" + 
                    Server.HtmlEncode(HRResource.GetResource("切换历史备份操作失败！", "009020036661")) + "~" + 
                    Server.HtmlDecode(HRResource.GetResource("错误原因可能是在同一个HR系统里备份了两个（以上）帐套。目前HR系统只支持备份及恢复同一个帐套。", "009020036664")));
            }
        }

        private void window_close()
        {
            // Sets the client variable m_dictReturn to true, then closes the window.
            ltscript.Text = "m_dictReturn = true;window.close();";
        }
    }
}
