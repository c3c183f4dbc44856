/*
 * Shows the signed-in user's messages in a grid filtered by read status, with counts of pending
 * tasks, proxy tasks, unread messages and running workflow processes. Page_Load reads the login
 * system from session, sets localized labels, and on the first request restores the employee's
 * saved refresh setting and fills the read-status list before binding the grid. When the grid asks
 * for data, HR logins get a query built by Message, while any other login loads a plugin assembly
 * by reflection that returns K3 messages as DataTables. Delete, search, status change and the
 * refresh checkbox are handled by events wired in InitializeComponent.
 */
using System;
using System.Data;
using System.Web.Security;
using System.ComponentModel;
using Kingdee.Web.UI.WebControls;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.Erp.Base.Workflow.Client;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;

namespace HrWebUIV92.MessageCenter_Msg
{
    public class MessageCenter_Msg : Kingdee.HR.Base.KDBasePage
    {
        #region Controls

        /// <summary>
        /// Holds the refresh setting as the text "true" or "false", loaded from the stored
        /// preference on first HR load and rewritten whenever the checkbox changes.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdAllowRefresh;

        protected HRMSUIV92.UserControls.framebase MyBanner1;
        protected KDGrid dgItemList;
        protected RadioButtonList ReadStatus;
        /// <summary>
        /// Read on delete and parsed as a Guid, so a posted value that is empty or malformed makes
        /// the Guid constructor throw.
        /// </summary>
        protected HtmlInputHidden itemid;
        /// <summary>
        /// Only its length is tested in dgItemList_GetDataSource, where both branches build the
        /// same query; ReadStatus changes reset it to empty.
        /// </summary>
        protected HtmlInputHidden hdsql;
        protected LinkButton lbDelete;
        protected LinkButton lbSearch;
        protected Literal ltscript;
        protected CheckBox AllowRefresh;

        #endregion Controls

        #region Declarations

        /// <summary>
        /// Set from the emid query value only when it is present and non-empty; text that is not a
        /// Guid throws FormatException.
        /// </summary>
        protected Guid m_emid;
        protected LoginSystemEnum LoginSystem;
        /// <summary>
        /// Counter strings filled in Page_Load for HR logins; unreadmsg is also set in
        /// dgItemList_GetDataSource for other logins.
        /// </summary>
        public string unreadmsg;
        public string undealtask;
        public string undealProxyTask;
        public string runningprocess;

        #endregion Declarations

        #region Event Handlers

        public MessageCenter_Msg()
        {
            // Hooking Init here lets InitializeComponent wire the remaining handlers, including
            // Load, before the Load stage runs.
            Page.Init += new EventHandler(Page_Init);
        }

        private void Page_Init(object sender, System.EventArgs e)
        {
            InitializeComponent();
        }

        #endregion Event Handlers

        #region EventHandlers

        private void Page_Load(object sender, System.EventArgs e)
        {
            this.PrepareResources(typeof(MessageCenter_Msg));

            // If the session value is missing or is neither BOS nor K3, LoginSystem keeps its
            // default enum value.
            if (this.Session["LoginSystemNumber"] != null
                && (LoginSystemEnum)this.Session["LoginSystemNumber"] == LoginSystemEnum.BOS)
            {
                this.LoginSystem = LoginSystemEnum.BOS;
            }
            else if (this.Session["LoginSystemNumber"] != null
                && (LoginSystemEnum)this.Session["LoginSystemNumber"] == LoginSystemEnum.K3)
            {
                this.LoginSystem = LoginSystemEnum.K3;
            }

            MyBanner1.text = HRResource.GetResource("任务消息中心", "009020036225");
            if (LoginSystem == LoginSystemEnum.HR)
            {
                AllowRefresh.Text = HRResource.GetResource("处理完任务或消息后立即刷新", "009020036244");
            }
            else
            {
                AllowRefresh.Text = HRResource.GetResource("处理完消息后立即刷新", "009020036264");
            }

            // Cleared each request so script text set earlier is not rendered again.
            ltscript.Text = "";

            if (Request.QueryString["emid"] != null && Request.QueryString["emid"] != "")
                m_emid = new Guid(Request.QueryString["emid"]);

            // List items and the checkbox state persist across postbacks, so they are set up only
            // on the first request.
            if (!IsPostBack)
            {
                if (LoginSystem == LoginSystemEnum.HR)
                {
                    Employee myemp = WebUtils.CurrentEmployee;
                    // The preference is keyed by the lower-cased employee ID plus the type
                    // "MyMessageRefresh"; only the first row's FValue is used, and only the exact
                    // text "true" checks the box.
                    DataTable refreshdt = PubTmpDataStore.GetValueByType(myemp.ID.ToString().ToLower(), "MyMessageRefresh");
                    if (refreshdt.Rows.Count > 0)
                    {
                        this.hdAllowRefresh.Value = refreshdt.Rows[0]["FValue"].ToString();
                        if (this.hdAllowRefresh.Value == "true")
                        {
                            this.AllowRefresh.Checked = true;
                        }
                    }
                }

                dgItemList.AutoSort = true;
                InitialGrid();
                //绑定类型
                //009020036238未阅读
                //009020036259已阅读
                //009020036260全部消息
                ReadStatus.Items.Add(new ListItem(HRResource.GetResource("未阅读", "009020036238"), "0"));
                ReadStatus.Items.Add(new ListItem(HRResource.GetResource("已阅读", "009020036259"), "1"));
                ReadStatus.Items.Add(new ListItem(HRResource.GetResource("全部消息", "009020036260"), "9"));
                // Index 0 makes "unread" (value "0") the default filter; values "0", "1" and "9"
                // are later parsed with int.Parse as the read status.
                ReadStatus.SelectedIndex = 0;
            }
            // Rebinds on every request, postbacks included, so the grid reflects the current
            // filter and any deletion done by an earlier handler.
            this.dgItemList.DataBind();

            // Parsed as a Guid for the HR counters below, so it must hold Guid text.
            string UserID = this.ConnectionInfo.UserID;

            if (LoginSystem == LoginSystemEnum.HR)
            {
                // On the first request a task or proxyTask value in the URL is shown as-is, for
                // example ?task=3 shows "3"; on postbacks the counts are always queried again.
                this.undealtask = Request["task"] != null && !IsPostBack ? Request["task"] : Message.GetTaskNums(new Guid(UserID), (int)AckType.Default).ToString();
                this.undealProxyTask = Request["proxyTask"] != null && !IsPostBack ? Request["proxyTask"] : Message.GetProxyTaskNums(WebUtils.CurrentEmployee.ID, (int)AckType.Default).ToString();
                this.unreadmsg = Message.GetMessageNums(new Guid(UserID), (int)AckType.Default, LoginSystemEnum.HR).ToString();


                if (Request["proc"] != null && !IsPostBack)
                {
                    this.runningprocess = Request["proc"];
                }
                else
                {
                    WfClientManager client = new WfClientManager();
                    // Single quotes in UserID are doubled before being embedded in the filter
                    // literal, so O'x becomes O''x and the quoted string stays closed.
                    this.runningprocess = client.Client.GetProcessInstancesListCountByFilter("FState ='open.running' and FInitiatorId='" + UserID.Replace("'", "''") + "'").ToString();
                }
            }
        }

        /// <summary>
        /// Headers and sort expressions are assigned by column index 4, 5 and 6, so the grid markup
        /// must keep sender, subject and receive time in those positions.
        /// </summary>
        private void InitialGrid()
        {
            //发件人
            //009020036235 
            //主题
            //009020036261
            //接收时间
            //009020036216                        
            this.dgItemList.Columns[4].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("发  件  人", "009020036235");
            this.dgItemList.Columns[5].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("主   题 ", "009020036261");
            this.dgItemList.Columns[6].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("接收时间", "009020036216");

            this.dgItemList.RegisteRequireGenerateAttribute("IsRead", "IsRead");
            this.dgItemList.RegisteRequireGenerateAttribute("senderName", "Name");

            this.dgItemList.Columns[4].SortExpression = "Name";
            this.dgItemList.Columns[5].SortExpression = "Subject";
            this.dgItemList.Columns[6].SortExpression = "RecDate";
        }

        private void dgItemList_GetDataSource(object sender, System.EventArgs e)
        {
            //绑定消息中心消息
            string whereClause = string.Empty;
            DataTable dtSource;
            DataTable dtAll;
            if (LoginSystem != LoginSystemEnum.HR)
            {
                // The plugin is loaded from the application's bin folder and its method is called
                // by name through the wrappers below.
                string classpath = Request.PhysicalApplicationPath + "bin\\Kingdee.K3.CRM.OPP.PlugIn.dll";
                string clsName = "Kingdee.K3.CRM.OPP.PlugIn.MessagesPlugIn";
                object target = this.CreateInstance(classpath, clsName, null);
                string methodName = "GetK3MessageList";
                object[] vargs = new object[2];
                vargs[0] = WebUtils.CurrentUser.K3UserID;
                vargs[1] = int.Parse(ReadStatus.SelectedItem.Value);
                dtSource = (DataTable)this.InvokeMethod(target, methodName, vargs);
                // The same argument array is reused with status 0 (unread), so unreadmsg counts
                // unread messages whichever filter is selected; choosing "9" shows all rows but
                // the counter stays the unread total.
                vargs[1] = 0;

                dtAll = (DataTable)this.InvokeMethod(target, methodName, vargs);
                this.unreadmsg = dtAll.Rows.Count.ToString();
                // When the plugin returns null, no DataSource is assigned.
                if (dtSource != null)
                {
                    this.dgItemList.DataSource = dtSource;
                }
            }
            else
            {
                if (hdsql.Value.Length > 0)
                {
                    dgItemList.DataSourceExeSql = Message.GetMessageQuery(WebUtils.CurrentUser.ID, int.Parse(this.ReadStatus.SelectedItem.Value), LoginSystemEnum.HR);
                }
                else
                {
                    int readstatus = int.Parse(this.ReadStatus.SelectedItem.Value);
                    dgItemList.DataSourceExeSql = Message.GetMessageQuery(WebUtils.CurrentUser.ID, readstatus, LoginSystemEnum.HR);
                }
            }
            // Each row is keyed by its ID column.
            this.dgItemList.DataKeyField = "ID";
        }

        /// <summary>
        /// Thin wrapper that hands assembly loading to KDEnvirment.
        /// </summary>
        private object CreateInstance(string assemblyDll, string clsName, object[] args)
        {
            return KDEnvirment._CreateInstance(assemblyDll, clsName, args);
        }

        /// <summary>
        /// Thin wrapper that hands method invocation by name to KDEnvirment.
        /// </summary>
        private object InvokeMethod(object target, string methodName, object[] args)
        {
            return KDEnvirment._InvokeMethod(target, methodName, args);
        }

        /// <summary>
        /// 设置已读，未读的Icon
        /// </summary>
        /// <param name="status">Icon状态</param>
        /// <returns></returns>
        protected string SetReadStatus(string status)
        {
            // Starts with the read icon and switches only when status equals "FALSE" ignoring
            // case, as with the bool text "False".
            string result = "<img src='../images/tbtn_xfread.gif' alt='" + HRResource.GetResource("已阅读", "009020036259") + "'>";
            if (status.ToUpper() == "FALSE")
            {
                result = "<img src='../images/tbtn_xfunread.gif' alt='" + HRResource.GetResource("未阅读", "009020036238") + "'>";
            }
            return result;
        }

        /// <summary>
        /// 设置重要状态
        /// </summary>
        /// <param name="status">状态</param>
        /// <returns></returns>
        protected string SetImportant(int status)
        {
            string result = "";
            // Only the value 1 yields the important icon; every other value yields an empty
            // string.
            if (status == 1)
            {
                result = "<img src='../images/imail.gif'>";
            }
            return result;
        }

        protected string GetSenderName(object Name)
        {
            string result;
            // A null or empty name falls back to the localized system sender name.
            if (Name == null || Name.ToString() == "")
                result = HRResource.GetResource("人力资源系统", "009020035736"); //人力资源系统
            else
                result = Name.ToString();
            return result;
        }

        #endregion EventHandlers

        #region Web Form Designer generated code

        private void InitializeComponent()
        {
            this.ReadStatus.SelectedIndexChanged += new EventHandler(ReadStatus_SelectedIndexChanged);
            this.dgItemList.GetDataSource += new EventHandler(dgItemList_GetDataSource);
            this.lbDelete.Click += new EventHandler(LinkButton1_Click);
            this.lbSearch.Click += new EventHandler(lbSearch_Click);
            this.dgItemList.ItemDataBound += new DataGridItemEventHandler(dgItemList_ItemDataBound);
            this.AllowRefresh.CheckedChanged += new EventHandler(AllowRefresh_CheckedChanged);
            this.Load += new System.EventHandler(this.Page_Load);
        }

        /// <summary>
        /// Mirrors the checkbox into hdAllowRefresh, then, for HR logins only, saves it: an
        /// existing row is reopened by its FID and updated, otherwise a new row is created with a
        /// fresh Guid and the same source and type keys Page_Load reads.
        /// </summary>
        private void AllowRefresh_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.AllowRefresh.Checked)
            {
                this.hdAllowRefresh.Value = "true";
            }
            else
            {
                hdAllowRefresh.Value = "false";
            }
            if (LoginSystem == LoginSystemEnum.HR)
            {
                Employee myemp = WebUtils.CurrentEmployee;
                DataTable refreshdt = PubTmpDataStore.GetValueByType(myemp.ID.ToString().ToLower(), "MyMessageRefresh");
                PubTmpDataStore refresh;
                if (refreshdt.Rows.Count > 0)
                {
                    refresh = new PubTmpDataStore(new Guid(refreshdt.Rows[0]["FID"].ToString()));
                    refresh.FValue = this.hdAllowRefresh.Value;
                }
                else
                {
                    refresh = new PubTmpDataStore();
                    Guid newGUID = Guid.NewGuid();
                    refresh.FID = newGUID;
                    refresh.FSourceID = myemp.ID.ToString().ToLower();
                    refresh.FType = "MyMessageRefresh";
                    refresh.FName = "MyMessageRefreshValue";
                    refresh.FValue = this.hdAllowRefresh.Value;
                }
                refresh.Save();
            }
        }

        /// <summary>
        /// Resets hdsql and rebinds so the grid picks up the newly chosen read status.
        /// </summary>
        private void ReadStatus_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.hdsql.Value = string.Empty;
            this.dgItemList.DataBind();
        }

        private void LinkButton1_Click(object sender, System.EventArgs e)
        {
            Guid msgid = new Guid(itemid.Value);
            // The message is removed only when its receiver is the current user; otherwise the
            // click does nothing.
            if (new Message(msgid).RecieverID == WebUtils.CurrentUser.ID)
            {
                Message.MessageDropByID(msgid);
            }
        }

        private void lbSearch_Click(object sender, System.EventArgs e)
        {
            // Rebinds the grid with the current filter.
            this.dgItemList.DataBind();
        }

        private void dgItemList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {
            // Header, footer and other non-data rows are skipped because they have no DataRowView.
            if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
            {
                // Unread rows, whose IsRead text is "False", are shown in bold.
                if (((DataRowView)e.Item.DataItem).Row["IsRead"].ToString() == "False")
                {
                    e.Item.Style.Add(@"font-weight", @"bold");
                }
            }
        }

        #endregion Web Form Designer generated code
    }
}
