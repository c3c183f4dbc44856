/*
 * Base page for workflow approval lists. A subclass names its service through ServiceID and
 * BizTable and supplies rows by overriding GetData. On the first request a service drop-down, if
 * present, is filled and set to this page's service. The selection handler then either binds the
 * grid or transfers to the list page of another service. Grid data flows from the GetDataSource
 * event through dgItemList_GetDatasource, which clears the ht cache before calling GetData.
 * ShowValue then relies on that cache and on cacheOfProcessInsData, which holds the process data
 * of the last row read, while cell text is produced.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.Common;


namespace HrWebUIV92.WorkflowExcute
{
	public abstract class WorkflowInfoList : Kingdee.HR.Base.KDBasePage
	{
		protected System.Web.UI.WebControls.DropDownList ddlServcieList;
		protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;
		/// <summary>
		/// Holds the process data for the row id last seen. It is kept across data fetches and
		/// replaced only when a row with a different Id is read.
		/// </summary>
		protected IProcessData cacheOfProcessInsData;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdFilter;
		/// <summary>
		/// Maps process id plus field name to a ProcessFormKeyData, which may be null. It is
		/// recreated on every data fetch, so ShowValue must not run before
		/// dgItemList_GetDatasource.
		/// </summary>
		System.Collections.Hashtable ht;
		/// <summary>
		/// 当前流程的服务ID
		/// </summary>
		protected abstract Guid ServiceID{get;}

		/// <summary>
		/// 当前流程的业务表
		/// </summary>
		protected abstract string BizTable{get;}

		/// <summary>
		/// Without a drop-down the grid simply binds. With one, the first request selects this
		/// ServiceID and calls the change handler directly, so the first render either binds or
		/// transfers just as a user's choice would.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				if (ddlServcieList!=null)
				{
					InitSelectControl();
					Kingdee.ERP.HRMS.WebUI.WebUtils.SetListControlSelectedItem(ddlServcieList, this.ServiceID.ToString(), true);
					ddlServcieList_SelectedIndexChanged(sender, e);
				}
				else 
				{
					dgItemList.DataBind();
				}
			}
			else
			{
				// On a postback that changes the drop-down, this bind runs first. The change
				// handler fires afterwards and binds again or transfers.
				dgItemList.DataBind();
			}
		}

		#region 重写流程列表

		protected DataTable dgItemList_GetDatasource()
		{
			// A new cache is built per fetch, so field metadata looked up for an earlier data set
			// is not reused.
			ht=new System.Collections.Hashtable();
			
			return GetData();
		}
		protected virtual DataTable GetData()
		{
			// Returns null unless a subclass overrides it, which leaves the grid with no data
			// source.
			return null;
		}
		/// <summary>
		/// True only for a query string key that has a non-blank value. A missing key or whitespace
		/// gives false.
		/// </summary>
		protected bool IsNotNull(string varName)
		{
			string varValue = Request.QueryString[varName];

			if (varValue != null && varValue.Trim() != string.Empty)
				return true;			

			return false;
		}

		private void GetDataSource(object sender, System.EventArgs e)
		{
			// The grid is taken from sender, so any KDGrid wired to this handler is filled. Its
			// rows are keyed by their "ID" column.
			Kingdee.Web.UI.WebControls.KDGrid kdgrid = (Kingdee.Web.UI.WebControls.KDGrid)sender;

			kdgrid.DataSource = dgItemList_GetDatasource();
			kdgrid.DataKeyField = "ID";//数据源的键 
		}

		/// <summary>
		/// Bolds the text only while the activity instance is Running. Subclasses can override this
		/// to mark active steps differently.
		/// </summary>
		protected virtual string SetActiveTag(string participantName, ActivityInstance activityIns)
		{
			if (activityIns.State==ActivityInstanceState.Running) 
			{
				return "<b>" + participantName + "</b>";
			}

			return participantName;
		}

		/// <summary>
		/// Shows who handles the given activity in this process, or null if the activity has no
		/// instance yet. Role and Group participants are resolved to the actual users, falling back
		/// to the pre-assigned users when none are assigned. One user gives "Name (Unit )", or the
		/// name alone when there is no unit. A missing employee gives null, and several users give
		/// an HTML list. Other participant types use ParticipantUtils' name.
		/// </summary>
		protected virtual string GetParticipant(ProcessInstance processIns, Activity activity)
		{
			Participant part = activity.Participants[0];
			ActivityInstance activityInstance = processIns.GetActivityInstance(activity); 
			if (activityInstance == null)
			{
				return null;
			}

			if (part.Type == ParticipantType.Role || 
				part.Type == ParticipantType.Group) 
			{
				if (activityInstance != null) 
				{
					UserCollection users = activityInstance.Actors;
					if (users.Count == 0)
					{
						users = activityInstance.PreActors; //若候选人没有人，就显示预约去人
					}

					if (users.Count == 1) 
					{
						Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee employee = users[0].Owner;
						if (employee != null)
						{
							Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.OrganizationalUnit org = employee.OrganizationalUnit;
							return SetActiveTag(org != null ? employee.Name + " (" + org.Name + " )" : employee.Name, activityInstance);
						}
						else
						{
							return null;
						}
					} 
					else if (users.Count > 1)
					{
						return SetActiveTag(FormatActors(users), activityInstance);
					}
					return null;
				}
				return null;
			} 
			else 
			{
				
				if (activityInstance != null) 
				{                 
					return SetActiveTag(ParticipantUtils.GetParticipantName(part), activityInstance);
				}
				return ParticipantUtils.GetParticipantName(part);
				
			}
		}

		protected IProcessData GetProcessInstanceData(DataRow dr)
		{
			// 如果是数据源的第一条数据或者数据相关的流程实例发生了变化，
			// 就重新创建一个流程实例
			if (cacheOfProcessInsData == null || cacheOfProcessInsData.ProcessInstance.Id.ToString() != dr["Id"].ToString())
			{
				// Rebuilds only when the row's Id differs from the cached instance. Rows A, A, B
				// create two instances, while A, B, A create three.
				cacheOfProcessInsData = new Kingdee.ERP.HRMS.Base.Workflow.ProcessInstance(dr).ProcessData;
			}
			return cacheOfProcessInsData;
		}
		/// <summary>
		/// Items are appended through ToString without encoding. ["A","B"] gives &lt;ol
		/// type="1"&gt;&lt;li&gt; A&lt;li&gt; B&lt;/ol&gt;.
		/// </summary>
		public string FormatParticipants(System.Collections.ArrayList users)
		{
			if (users == null || users.Count == 0)
			{
				return string.Empty;
			}
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("<ol type=\"1\">");
			for (int i = 0; i < users.Count; i++)
			{
				sb.Append("<li> ");
				sb.Append(users[i]);
			}
			sb.Append("</ol>");
			return sb.ToString();
		}
        /// <summary>
        /// Users without an Owner employee are skipped. An employee without a unit is shown by name
        /// alone, so users A (unit X) and B (no unit) give &lt;ol type="1"&gt;&lt;li&gt; A (X
        /// )&lt;li&gt; B&lt;/ol&gt;.
        /// </summary>
        public static string FormatActors(Kingdee.ERP.HRMS.BusinessFacade.UserSystem.UserCollection users)
		{
			if (users == null || users.Count == 0)
			{
				return string.Empty;
			}
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("<ol type=\"1\">");
			for (int i = 0; i < users.Count; i++)
			{
				Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee employee = users[i].Owner;
				if (employee == null)
				{
					continue;
				}
				sb.Append("<li> ");
				sb.Append(employee.Name);
				if (employee.OrganizationalUnit != null)
				{
					sb.Append(" (" );
					sb.Append(employee.OrganizationalUnit.Name);
					sb.Append(" )");
				}
			}
			sb.Append("</ol>");

			return sb.ToString();
		}
        /// <summary>
        /// 将数据从数据库中显示到前台（以将数据转换为字符）
        /// </summary>
        protected string ShowValue(DataRow dr,string name)
        {
            IProcessData processData = GetProcessInstanceData(dr);
            // The key joins the process id and the field name. A null result from GetInstance is
            // stored too, so a missing field is looked up once per fetch and afterwards returns
            // null.
            if (!ht.ContainsKey(processData.ProcessInstance.ProcessId.ToString()+name))
            {//如果hashtable中没有这个对象
                //GetInstance是根据流程ID和BizKey找到相应的列的属性
                ht.Add(processData.ProcessInstance.ProcessId.ToString()+name,
                    ProcessFormKeyData.GetInstance(processData.ProcessInstance.ProcessId,name));
            }

            ProcessFormKeyData info = (ProcessFormKeyData)ht[processData.ProcessInstance.ProcessId.ToString()+name];
            if (info == null) return null;
            return processData.GetString(info);
        }
        /// <summary>
        /// 显示申请日期
        /// </summary>
        protected string ShowDate(DataRow dr)
        {
            if (dr == null)
            {
                return null;
            }

            // Converts CreationTime and formats it as a short date in the request's current
            // culture.
            return Kingdee.ERP.HRMS.Data.DbUtils.GetDateTimeValue(dr["CreationTime"]).ToShortDateString();
        }

        protected string ShowApplicant(DataRow dr)
        {
            if (dr == null) 
                return null;

            // Looks up the initiator by InitiatorEmId and returns null when no employee matches.
            Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee employee = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee.GetEmployee(Kingdee.ERP.HRMS.Data.DbUtils.GetGuidValue(dr["InitiatorEmId"]));
            if (employee == null)
            {
                return null;
            }
            return employee.Name;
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
			this.dgItemList.GetDataSource += new System.EventHandler(this.GetDataSource);
			this.Load += new System.EventHandler(this.Page_Load);
			if (ddlServcieList != null)
				this.ddlServcieList.SelectedIndexChanged += new System.EventHandler(this.ddlServcieList_SelectedIndexChanged);
		}

		#endregion

		private void ddlServcieList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Throws if the selected value is not a GUID. The comparison is done on Guid values,
			// so the letter case of the item value does not matter here.
			Guid s = new Guid(ddlServcieList.SelectedItem.Value);
			if (s == this.ServiceID)
			{
				dgItemList.DataBind();
				return;
			}
			// Any other service is passed as the raw item string to TransferToOrtherPage.
			this.TransferToOrtherPage(ddlServcieList.SelectedItem.Value);
		}

		/// <summary>
		/// Matches the exact string, letter case included, against the values InitSelectControl
		/// adds. Each of its entries has a case here. An unknown value does nothing, so the current
		/// page renders as bound in Page_Load. Server.Transfer hands the request to the named page.
		/// </summary>
		protected virtual void TransferToOrtherPage(string serviceID)
		{
			switch(serviceID)
			{
				case "f0be0253-9325-49bd-810f-7d81a5fafd55":
					Server.Transfer("./VacationInfoList.aspx");
					break;
				case "E868EBFA-3527-46DD-90E3-1B19B05F4BEA":
					Server.Transfer("./ConfirmVacationInfoList.aspx");
					break;
				case "0fd0d226-6c6c-47df-83e0-cc138203c18b":
					Server.Transfer("./EmployIndueInfoList.aspx");
					break;
				case "859816b9-5cb7-4b6d-9d06-63e61af0f06d":
					Server.Transfer("./DimissionInfoList.aspx");
					break;
				case "E0C8A753-D8E6-4224-AF80-9751D09A2120":
					Server.Transfer("./FireInfoList.aspx");
					break;
				case "01BE7EE3-81FA-4542-BB1C-82C2477F428C":
					Server.Transfer("./RetireInfoList.aspx");
					break;
				case "B313C077-9F2E-4229-A385-88F26E8A8383":
					Server.Transfer("./RedeployInfoList.aspx");
					break;
				case "68074E60-F860-414D-A846-D206B0834A8D":
					Server.Transfer("./InToUnInfoList.aspx");
					break;
				case "F2441AB5-E15E-4E2C-844C-FC2E7E28AAAD":
					Server.Transfer("./UnToInInfoList.aspx");
					break;
				case "9921E892-A3D2-4876-A899-4BEF52F469E3":
					Server.Transfer("./TransferOutInfoList.aspx");
					break;
				case "3DA11C5D-F378-45DA-B27A-7FD587DFA266":
					Server.Transfer("./TransferInInfoList.aspx");
					break;
				case "ED63DF0B-AF91-4AE2-8A4C-0C3852DEF212":
					Server.Transfer("./ReEngageInfoList.aspx");
					break;
                case "CBE42D56-7537-4704-BCB6-DC36B5B9FAAD":
                    Server.Transfer("./InDutyInfoList.aspx");
                    break;
                case "FA952CF9-604D-4B24-9702-3D9E1D8174EF":
                    Server.Transfer("./RankChangeInfoList.aspx");
                    break;
			}			
		}

		/// <summary>
		/// The order of these calls is the order of the drop-down entries. Each value must equal a
		/// case label in TransferToOrtherPage for a selection to move to that page.
		/// </summary>
		protected virtual void InitSelectControl()
		{
			ddlServcieList.Items.Add(new System.Web.UI.WebControls.ListItem(HRResource.GetResource("员工请假审批", "009020033777"), "f0be0253-9325-49bd-810f-7d81a5fafd55"));
			ddlServcieList.Items.Add(new System.Web.UI.WebControls.ListItem(HRResource.GetResource("员工销假审批", "009020033778"), "E868EBFA-3527-46DD-90E3-1B19B05F4BEA"));
			ddlServcieList.Items.Add(new System.Web.UI.WebControls.ListItem(HRResource.GetResource("新员工转正审批", "009020033779"), "0fd0d226-6c6c-47df-83e0-cc138203c18b"));
			ddlServcieList.Items.Add(new System.Web.UI.WebControls.ListItem(HRResource.GetResource("员工辞职审批", "009020033780"), "859816b9-5cb7-4b6d-9d06-63e61af0f06d"));
			ddlServcieList.Items.Add(new System.Web.UI.WebControls.ListItem(HRResource.GetResource("辞退员工审批", "009020033781"), "E0C8A753-D8E6-4224-AF80-9751D09A2120"));
			ddlServcieList.Items.Add(new System.Web.UI.WebControls.ListItem(HRResource.GetResource("员工离退休审批", "009020033782"), "01BE7EE3-81FA-4542-BB1C-82C2477F428C"));
			ddlServcieList.Items.Add(new System.Web.UI.WebControls.ListItem(HRResource.GetResource("内部异动审批", "009020033783"), "B313C077-9F2E-4229-A385-88F26E8A8383"));
            ddlServcieList.Items.Add(new System.Web.UI.WebControls.ListItem(HRResource.GetResource("职级变动审批", "009020033793"), "FA952CF9-604D-4B24-9702-3D9E1D8174EF"));
			ddlServcieList.Items.Add(new System.Web.UI.WebControls.ListItem(HRResource.GetResource("在职转不在职审批", "009020033787"), "68074E60-F860-414D-A846-D206B0834A8D"));
			ddlServcieList.Items.Add(new System.Web.UI.WebControls.ListItem(HRResource.GetResource("不在职转在职审批", "009020033788"), "F2441AB5-E15E-4E2C-844C-FC2E7E28AAAD"));
			ddlServcieList.Items.Add(new System.Web.UI.WebControls.ListItem(HRResource.GetResource("员工借调调出审批", "009020033789"), "9921E892-A3D2-4876-A899-4BEF52F469E3"));
			ddlServcieList.Items.Add(new System.Web.UI.WebControls.ListItem(HRResource.GetResource("员工借调调回审批", "009020033790"), "3DA11C5D-F378-45DA-B27A-7FD587DFA266"));
			ddlServcieList.Items.Add(new System.Web.UI.WebControls.ListItem(HRResource.GetResource("返聘审批", "009020033791"), "ED63DF0B-AF91-4AE2-8A4C-0C3852DEF212"));
            ddlServcieList.Items.Add(new System.Web.UI.WebControls.ListItem(HRResource.GetResource("入职手续流程审批", "009020033792"), "CBE42D56-7537-4704-BCB6-DC36B5B9FAAD"));
		}
	}
}
