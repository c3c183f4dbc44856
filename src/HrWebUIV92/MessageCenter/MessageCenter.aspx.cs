/*
 * Shows the current user's tasks in a sortable grid, filtered by a status choice of 0 (not dealt),
 * 1 (dealt) or 9 (all). A request that carries "source" is handled differently: the message is
 * marked read and only "1" or "0" is written as the whole response. On every normal request the
 * public counter strings used by the markup are filled. On a first GET these counters may come
 * straight from query values, and otherwise they come from Message and the workflow client. An
 * auto-refresh preference is kept per employee in PubTmpDataStore under the type
 * "MyMessageRefresh"; it is read on the first load and written when the checkbox changes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.Library;
using Kingdee.Erp.Base.Workflow.Client;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using Kingdee.ERP.HRMS.SystemFrameworks;
using SystemManager = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;

namespace HrWebUIV92.MessageCenter
{
	public class MessageCenter : Kingdee.HR.Base.KDBasePage
	{
		#region Web 窗体设计器生成的代_RC
		protected HRMSUIV92.UserControls.framebase MyBanner1;
		protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;
		protected System.Web.UI.WebControls.RadioButtonList ReadStatus;
		protected System.Web.UI.HtmlControls.HtmlInputHidden itemid;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdsql;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdAllowRefresh;
		protected System.Web.UI.WebControls.LinkButton lbRead;
		protected System.Web.UI.WebControls.LinkButton lbSearch;
		protected System.Web.UI.WebControls.Literal ltscript;
		public string unreadmsg;
		public string undealtask;
		public string undealProxyTask;
		public string runningprocess;
		protected System.Web.UI.WebControls.CheckBox AllowRefresh;
		public bool isSearch;
		protected Guid m_emid;
		
		/// <summary>
		/// The constructor attaches Page_Init to the Init event, and InitializeComponent then wires
		/// all the other handlers, including Page_Load.
		/// </summary>
		public MessageCenter()
		{
			this.Page.Init += new System.EventHandler(Page_Init);
		}
		private string _ResourceHR;

		private void Page_Init(object sender, EventArgs e)
		{
			InitializeComponent();
		}
		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
            // 在此处放置初始_RC化页的用户代码
            base.PrepareResources(typeof(MessageCenter));
            // The handle returned by LogStart is passed to LogEnd, which is reached only on the
            // normal page path.
            int num = SystemManager.K3Log.LogStart(this);
            this._ResourceHR = HRResource.GetResource("人力资源系统", "009020035736");
            // A null itemid passes this test, but new Guid then throws inside lbRead_Click and the
            // answer is "0"; Response.End stops the page after the answer is written.
            if (Request["source"] != null && Request["itemid"] != "")
            {
                string str = this.lbRead_Click(Request["itemid"]);
                Response.Clear();
                Response.Write(str);
                Response.End();
            }
            else
            {
                this.MyBanner1.text = HRResource.GetResource("任务消息中心", "009020036225");
                this.AllowRefresh.Text = HRResource.GetResource("处理完任务或消息后立即刷新", "009020036244");
                if (Request.QueryString["emid"] != null && Request.QueryString["emid"] != "")
                    this.m_emid = new Guid(Request.QueryString["emid"]);
                if (!this.IsPostBack)
                {
                    Employee currentEmployee = WebUtils.CurrentEmployee;
                    // The preference is looked up by the employee id in lowercase text, and the
                    // box is checked only when the stored value is exactly "true".
                    DataTable valueByType = PubTmpDataStore.GetValueByType(currentEmployee.ID.ToString().ToLower(), "MyMessageRefresh");
                    if (valueByType.Rows.Count > 0)
                    {
                        this.hdAllowRefresh.Value = valueByType.Rows[0]["FValue"].ToString();
                        if (this.hdAllowRefresh.Value == "true")
                            this.AllowRefresh.Checked = true;
                    }
                    this.dgItemList.AutoSort = true;
                    // The check runs unless the FirstLoad query value is present; the group type
                    // is "gr" when the session has none, and a failure sends the user to the error
                    // page and stops the load.
                    if (Request["FirstLoad"] == null)
                    {
                        string dogasString = "gr";
                        if (this.Session["UserGroupType"] != null)
                            dogasString = this.Session["UserGroupType"].ToString();
                        try
                        {
                            LoginLib.CheckDog(dogasString);
                        }
                        catch (Exception ex)
                        {
                            Kingdee.HR.Base.KDBasePage.RedirectErrorPage(this, ex);
                            return;
                        }
                    }
                    this.InitialGrid();
                    // These values are parsed with int.Parse and passed to GetTaskQuery as the
                    // status filter.
                    this.ReadStatus.Items.Add(new ListItem(HRResource.GetResource("未处理", "009020036229"), "0"));
                    this.ReadStatus.Items.Add(new ListItem(HRResource.GetResource("已处理", "009020036230"), "1"));
                    this.ReadStatus.Items.Add(new ListItem(HRResource.GetResource("全部任务", "009020036231"), "9"));
                    this.ReadStatus.SelectedIndex = 0;
                    this.dgItemList.RequireGenerateAttributes.Add("UrlPath", "UrlPath");
                    this.dgItemList.RequireGenerateAttributes.Add("IsDeal", "IsDeal");
                    this.dgItemList.DataBind();
                }
                Guid userId = new Guid(this.ConnectionInfo.UserID);
                string s1 = Request["msg"];
                string process = Request["proc"];
                string s2 = Request["proxyTask"];
                this.undealtask = Message.GetTaskNums(userId, (int)AckType.Default).ToString();
                // On a first GET carrying proxyTask=3 the page shows "3" without a query; when the
                // value is absent, or on any postback, the count is fetched again. The msg and
                // proc values follow the same rule.
                this.undealProxyTask = !(s2 != null) || this.IsPostBack ? Message.GetProxyTaskNums(WebUtils.CurrentEmployee.ID, (int)AckType.Default).ToString() : s2;
                this.unreadmsg = !(s1 != null) || this.IsPostBack ? Message.GetMessageNums(userId, (int)AckType.Default, LoginSystemEnum.BO_K3).ToString() : s1;
                if (process != null && !this.IsPostBack)
                {
                    this.runningprocess = process;
                }
                else
                {
                    WfClientManager wfClientManager = new WfClientManager();
                    // Counts the process instances in the open.running state whose initiator is
                    // the current user id.
                    this.runningprocess = wfClientManager.Client.GetProcessInstancesListCountByFilter("FState ='open.running' and FInitiatorId='" + this.ConnectionInfo.UserID + "'").ToString();
                }
                SystemManager.K3Log.LogEnd(num, 0);
            }
		}
		
		private void InitialGrid()
		{
            // Columns 5, 6 and 7 are addressed by position, so any change to the column order in
            // the grid markup has to be matched here.
            this.dgItemList.Columns[5].HeaderText = HRResource.GetResource("发  件  人", "009020036235");
            this.dgItemList.Columns[6].HeaderText = HRResource.GetResource("主    题", "009020036236");
            this.dgItemList.Columns[7].HeaderText = HRResource.GetResource("接收时间", "009020036216");
			this.dgItemList.Columns[5].SortExpression = "Name";
			this.dgItemList.Columns[6].SortExpression = "Subject";
			this.dgItemList.Columns[7].SortExpression = "RecDate";
		}

		/// <summary>
		/// Both branches ask GetTaskQuery for the user id and the selected status value; the key
		/// field IDAndUrl is set after the query has been chosen.
		/// </summary>
		private void dgItemList_GetDataSource(object sender, EventArgs e)
		{
			if (this.hdsql.Value.Length > 0)
            {
                this.dgItemList.DataSourceExeSql = Message.GetTaskQuery(new Guid(this.ConnectionInfo.UserID), int.Parse(this.ReadStatus.SelectedItem.Value));
            }
            else
            {
                int ReadStatus = int.Parse(this.ReadStatus.SelectedItem.Value);
                this.dgItemList.DataSourceExeSql = Message.GetTaskQuery(new Guid(this.ConnectionInfo.UserID), ReadStatus);

            }

			this.dgItemList.DataKeyField = "IDAndUrl";
		}
        /// <summary>
        /// Compares against the text "False", the ToString form of a false boolean; any other value
        /// gets the read icon.
        /// </summary>
        protected string SetReadStatus(string status)
        {
            string str = "<img src='../images/tbtn_xfread.gif' alt='" + HRResource.GetResource("已阅读", "009020036237") + "'>";
            if (status == "False")
                str = "<img src='../images/tbtn_xfunread.gif' alt='" + HRResource.GetResource("未阅读", "009020036238") + "'>";
            return str;
        }

		/// <summary>
		/// Returns the image fragment only for status 1, and an empty string for every other value.
		/// </summary>
		protected string SetImportant(int status)
		{
			string strHtml="";
			if(status==1)
			{
				strHtml=" <img src='../images/imail.gif'";
				return strHtml;
			}
			else
			{
				return strHtml;
			}
		}
		/// <summary>
		/// "False" gives the not-dealt icon, and any other text gives the dealt icon.
		/// </summary>
		protected string SetDealStatus(string status)
		{
			string ImageUrl;
			if(status=="False")
			{
                ImageUrl = "<img src='../images/cc0.gif' alt='" + HRResource.GetResource("未处理", "009020036229") + "'>";
			}
			else
			{
                ImageUrl = "<img src='../images/cc1.gif' alt='" + HRResource.GetResource("已处理", "009020036230") + "'>"; ;
			}
			return ImageUrl;
		}

		/// <summary>
		/// A null sender gives an empty string, while an empty sender name shows the localized
		/// system name that Page_Load stores in _ResourceHR.
		/// </summary>
		protected string GetSenderName(Object name)
		{
			string result="";
			if(name!=null)
			{
				result = name.ToString();
				if(result.Length==0)
				{
					result = _ResourceHR;
				}
			}
			return result;
		}

		#region Web 窗体设计器生成的代_RC
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代_R编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			Response.Cache.SetNoStore();
			this.ReadStatus.SelectedIndexChanged += new System.EventHandler(this.ReadStatus_SelectedIndexChanged);
			this.dgItemList.GetDataSource += new System.EventHandler(this.dgItemList_GetDataSource);
			this.dgItemList.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.dgItemList_ItemDataBound);
            this.lbSearch.Click += new System.EventHandler(this.lbSearch_Click);
			this.AllowRefresh.CheckedChanged +=new EventHandler(AllowRefresh_CheckedChanged);
			this.Load += new System.EventHandler(this.Page_Load);


		}
		#endregion

		/// <summary>
		/// Clears hdsql before rebinding, so the grid reloads for the newly chosen status.
		/// </summary>
		private void ReadStatus_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.hdsql.Value = string.Empty;
			this.dgItemList.DataBind();
		}
        /// <summary>
        /// Answers "1" only when the message was unread and IsRead has now been set; an
        /// already-read message, a malformed id or any exception gives "0".
        /// </summary>
        private string lbRead_Click(string id)
        {

            try
            {
                Message m = new Message(new Guid(id));
                if (m.IsRead == false)
                {
                    m.IsRead = true;
                    return "1";
                }
                else
                {
                    return "0";
                }

            }
            catch
            {
                return "0";
            }


        }
        private void lbSearch_Click(object sender, System.EventArgs e)
        {
            this.dgItemList.DataBind();
        }

		/// <summary>
		/// Mirrors the checkbox into hdAllowRefresh, then updates the employee's existing
		/// preference record found by its FID, or builds a new one with a fresh Guid; Save runs in
		/// both cases.
		/// </summary>
		private void AllowRefresh_CheckedChanged(object sender, EventArgs e)
		{
			if(AllowRefresh.Checked)
			{
				hdAllowRefresh.Value = "true";
			}
			else
			{
				hdAllowRefresh.Value = "false";
			}
			Employee emp = WebUtils.CurrentEmployee;
			
			DataTable dt = PubTmpDataStore.GetValueByType(emp.ID.ToString().ToLower(),"MyMessageRefresh");
			PubTmpDataStore pub;
			if(dt.Rows.Count>0)
			{
				pub = new PubTmpDataStore(new Guid(dt.Rows[0]["FID"].ToString()));
				pub.FValue = hdAllowRefresh.Value;

			}
			else
			{
				pub = new PubTmpDataStore();
				Guid mid = System.Guid.NewGuid();
				pub.FID = mid;
				pub.FSourceID = emp.ID.ToString().ToLower();
				pub.FType = "MyMessageRefresh";
				pub.FName = "MyMessageRefreshValue";
				pub.FValue = hdAllowRefresh.Value;
			}	
			pub.Save();
		}


		private void dgItemList_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            //判断是数据行   不判断数据行在标题行返回时会报错
            if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)	
            {
                // The cast assumes the grid is bound to a DataView; rows whose IsRead text is
                // "False" are shown in bold.
                DataRowView l_row =(DataRowView)(e.Item.DataItem);

                if (l_row["IsRead"].ToString()=="False")
                {
                     e.Item.Style.Add("font-weight","bold");
                }
            }

        }

	}
}
