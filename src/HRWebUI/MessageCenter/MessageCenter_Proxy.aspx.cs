/*
 * Shows the current user's proxy tasks in a sortable grid and fills counters for unread messages,
 * open tasks, proxy tasks and running processes. The constructor hooks Init, and Init wires every
 * other handler, including Load. On each request Page_Load sets localized captions and fills the
 * counters. On the first request it also builds the grid columns and the status filter. The grid
 * asks for its data through GetDataSource, which builds a query from the selected status. Changing
 * the filter or clicking search rebinds the grid, and the refresh checkbox stores a per-employee
 * preference.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
using Kingdee.Erp.Base.Workflow.Client;
using Kingdee.ERP.HRMS.WebUI;

namespace HRWebUI.MessageCenter
{
	public class MessageCenter_Proxy : Kingdee.HR.Base.KDBasePage
	{

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Counter fields are held as strings and reassigned in Page_Load on every request.
		/// </summary>
		public string unreadmsg;
		public string undealtask;

		public string undealProxyTask;//代办任务数

		public string runningprocess;
		public bool isSearch;
		protected Guid m_emid;
        protected System.Web.UI.WebControls.Literal ltscript;
        protected System.Web.UI.HtmlControls.HtmlForm MessageCenter;
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        protected System.Web.UI.WebControls.RadioButtonList ReadStatus;
        protected System.Web.UI.WebControls.CheckBox AllowRefresh;
        protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;
        protected System.Web.UI.HtmlControls.HtmlInputHidden itemid;
        protected System.Web.UI.WebControls.LinkButton lbRead;
        protected System.Web.UI.WebControls.LinkButton lbSearch;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdAllowRefresh;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdsql;

		#endregion

		public MessageCenter_Proxy()
		{
			// Subscribing here makes InitializeComponent run during Init, which registers
			// Page_Load; without it the Load handler would never be attached.
			this.Page.Init += new System.EventHandler(this.Page_Init);
		}

		private void Page_Init(object sender, System.EventArgs e)
		{
			InitializeComponent();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			//沙盒需要的代码
			PrepareResources(typeof(MessageCenter_Proxy));
			MyBanner1.text = HRResource.GetResource("任务消息中心", "009020036225");
            this.AllowRefresh.Text = HRResource.GetResource("处理完任务或消息后立即刷新", "009020036244");
			// Columns and filter items are added only on the first request, so postbacks do not
			// add the items again.
			if(!IsPostBack)
			{				
				InitialGrid();
                // The values 0, 1 and 9 are parsed as integers in dgItemList_GetDataSource and
                // passed as the status to the proxy-task query.
                this.ReadStatus.Items.Add(new ListItem(HRResource.GetResource("未处理", "009020036229") , "0"));
                this.ReadStatus.Items.Add(new ListItem(HRResource.GetResource("已处理", "009020036230") , "1"));
                this.ReadStatus.Items.Add(new ListItem(HRResource.GetResource("全部任务", "009020036231") , "9"));
				this.ReadStatus.SelectedIndex = 0;
				this.dgItemList.RequireGenerateAttributes.Add("UrlPath","UrlPath");
				this.dgItemList.RequireGenerateAttributes.Add("IsDeal", "IsDeal");
				this.dgItemList.DataBind();
			}

			// UserID must be in GUID format, or the Guid constructor throws.
			Guid employeeId = new Guid(this.ConnectionInfo.UserID);
			string messageNums = Request["msg"];
			string userMessageNums = Request["proc"];
            string taskNums = Request["task"];
			//任务数
			this.undealtask = taskNums == null ? Message.GetTaskNums(employeeId, (int)Message.MessageStatus.UnBroseed).ToString() : taskNums;

            // This count is always read from the database and is keyed by the current employee's
            // ID, not by the connection's user ID.
            this.undealProxyTask = Message.GetProxyTaskNums(WebUtils.CurrentEmployee.ID, (int)Message.MessageStatus.UnBroseed).ToString();	

			//消息数			
			this.unreadmsg = messageNums == null ? Message.GetMessageNums(employeeId, (int)Message.MessageStatus.UnBroseed,(LoginSystemEnum)(int)(LoginSystemEnum.Hrm)).ToString() : messageNums;
			//未发起业务数
			if(userMessageNums != null)
			{
				this.runningprocess = userMessageNums;
				return;
			}
			WfClientManager myWfClientManager = new WfClientManager();
			// Counts process instances in the open.running state that the current user started.
			this.runningprocess = myWfClientManager.Client.GetProcessInstancesListCountByFilter("FState ='open.running' and FInitiatorId='" + this.ConnectionInfo.UserID  + "'").ToString();
		}

		
		/// <summary>
		/// 初始化列表
		/// </summary>
		void InitialGrid()
		{
			// Headers and sort keys are set by position, so the grid needs at least ten columns,
			// and reordering them in markup shifts these assignments.
			this.dgItemList.Columns[5].HeaderText = HRResource.GetResource("发  件  人", "009020036235");
			this.dgItemList.Columns[6].HeaderText = HRResource.GetResource("主    题", "009020036236");
            this.dgItemList.Columns[7].HeaderText = HRResource.GetResource("被代理人", "009020058418");
            this.dgItemList.Columns[8].HeaderText = HRResource.GetResource("被代理人职位", "009020058419");
            this.dgItemList.Columns[9].HeaderText = HRResource.GetResource("接收时间", "009020036216");
			this.dgItemList.AutoSort = true;
			this.dgItemList.Columns[5].SortExpression = "Name";
			this.dgItemList.Columns[6].SortExpression = "Subject";
            this.dgItemList.Columns[7].SortExpression = "Principal";
            this.dgItemList.Columns[8].SortExpression = "PrincipalPosition";
            this.dgItemList.Columns[9].SortExpression = "RecDate";
		}
		private void dgItemList_GetDataSource(object sender, System.EventArgs e)
		{			
			if(hdsql.Value.Length>0)
			{
				// The query is built from the current employee and the numeric value of the
				// selected status.
				dgItemList.DataSourceExeSql = Message.GetProxyTaskQuery(WebUtils.CurrentEmployee.ID, int.Parse(this.ReadStatus.SelectedItem.Value));
			}
			else
			{
                int status = int.Parse(this.ReadStatus.SelectedItem.Value);
                dgItemList.DataSourceExeSql = Message.GetProxyTaskQuery(WebUtils.CurrentEmployee.ID, status);
			}
			// Each row's data key is taken from the IDAndUrl column of the result.
			this.dgItemList.DataKeyField = "IDAndUrl";
		}
		
		/// <summary>
		/// 设置阅读状态
		/// </summary>
		/// <param name="status"></param>
		/// <returns></returns>
		protected string SetReadStatus(string status)
		{
			string ret = "<img src='../images/tbtn_xfread.gif' alt='" + HRResource.GetResource("已阅读", "009020036237") + "'>";
			// The flag arrives as the text of a boolean, so only "False" shows the unread icon,
			// and any other value, null included, shows the read icon.
			if(status == "False")
			{
				ret = "<img src='../images/tbtn_xfunread.gif' alt='" + HRResource.GetResource("未阅读", "009020036238") + "'>";
			}
			return ret;
		}

		/// <summary>
		/// 设置重要标志
		/// </summary>
		/// <param name="status"></param>
		/// <returns></returns>
		protected string SetImportant(int status)
		{
			string ret = "";
			// Only High importance produces markup, and every other level returns an empty string.
			if(status == (int)Message.MessageImportantStatus.High)
			{
				ret = "<img src='../images/imail.gif'";
			}
			return ret;
		}
		protected string SetDealStatus(string status)
		{
			string ret;
			if (status == "False")
			{
				ret = "<img src='../images/cc0.gif' alt='" + HRResource.GetResource("未处理", "009020036229") + "'>";
			}
			else
			{
				ret = "<img src='../images/cc1.gif' alt='" + HRResource.GetResource("已处理", "009020036230") + "'>";
			}
			return ret;
		}

		/// <summary>
		/// A null sender gives an empty string, and an empty name is shown as the system itself.
		/// </summary>
		protected string GetSenderName(object name)
		{
			string s = "";
			if (name != null)
			{
				s = name.ToString();
				if (s.Length == 0)
				{
					s = HRResource.GetResource("人力资源系统", "009020035736");
				}
			}
			return s;
		}

		#region grid相关操作
		private void InitializeComponent()
		{    
			this.Response.Cache.SetNoStore();
			this.ReadStatus.SelectedIndexChanged += new System.EventHandler(this.ReadStatus_SelectedIndexChanged);
			this.dgItemList.GetDataSource += new System.EventHandler(this.dgItemList_GetDataSource);
			this.dgItemList.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.dgItemList_ItemDataBound);
			this.lbSearch.Click += new System.EventHandler(this.lbSearch_Click);
			this.AllowRefresh.CheckedChanged += new System.EventHandler(this.AllowRefresh_CheckedChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion


			
		private void ReadStatus_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Clears hdsql before rebinding, so GetDataSource runs with an empty hidden value.
			hdsql.Value = string.Empty;
			this.dgItemList.DataBind();
		}		

		private string lbRead_Click(string id)
		{
			// Marks the message read. It returns "1" only when the flag actually changed, and "0"
			// when it was already read or when the id or the load fails.
			try
			{
				Message msg = new Message( new Guid(id));
				if(!msg.IsRead)
				{
					msg.IsRead = true;
					return "1";
				}
				return "0";
			}
			catch(Exception ex)
			{
				return "0";
			}
		}

		private void lbSearch_Click(object sender, System.EventArgs e)
		{
			this.dgItemList.DataBind();
		}
		
		private void AllowRefresh_CheckedChanged(object sender, System.EventArgs e)
		{
			// Copies the checkbox state into the hidden field, which is also the value that gets
			// persisted.
			if(this.AllowRefresh.Checked)
			{
				this.hdAllowRefresh.Value = "true";
			}
			else
			{
				this.hdAllowRefresh.Value = "false";
			}
			Employee m_item = Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentEmployee;				
			// The preference is keyed by the lowercase employee ID and the type MyMessageRefresh.
			// If a row exists, the first one is updated; otherwise a new record with a fresh GUID
			// is created. Both paths then save.
			DataTable dt = PubTmpDataStore.GetValueByType(m_item.ID.ToString().ToLower(),"MyMessageRefresh");
			PubTmpDataStore tmp;
			if(dt.Rows.Count > 0)
			{				
				tmp = new PubTmpDataStore(new Guid(dt.Rows[0]["FID"].ToString()));
				tmp.FValue = this.hdAllowRefresh.Value;
			}
			else
			{
				tmp = new PubTmpDataStore();
				Guid tmpId = Guid.NewGuid();
				tmp.FID = tmpId;
				tmp.FSourceID = m_item.ID.ToString().ToLower();
				tmp.FType = "MyMessageRefresh";
				tmp.FName = "MyMessageRefreshValue";
				tmp.FValue = this.hdAllowRefresh.Value;
			}
			tmp.Save();
		}
		//生成行样式
		private void dgItemList_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header, footer and pager rows are skipped, and a data row is shown in bold when its
			// IsRead column reads "False".
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				if(((System.Data.DataRowView)e.Item.DataItem).Row["IsRead"].ToString()=="False")
				{
					e.Item.Style.Add("font-weight","bold");
				}
			}
		}
	}
}
