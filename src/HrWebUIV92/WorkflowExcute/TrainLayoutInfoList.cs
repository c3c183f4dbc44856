/*
 * Shows a grid of workflow process instances for one fixed service id, filtered by a hidden field,
 * and localizes the grid's column headers on the first request. Page_Load rebinds the grid on
 * every request. The rows arrive through the grid's GetDataSource event, whose handler asks
 * TrainPlan.GetProcessInstanceList for the table. The remaining helpers turn a process instance's
 * actors into HTML text, with a running step shown in bold, and look up the initiator's position
 * for a row.
 */
using System;
using System.Data;
using Kingdee.ERP.HRMS.Common;

namespace HrWebUIV92.WorkflowExcute
{
	/// <summary>
	/// TrainLayoutInfoList 的摘要说明。
	/// </summary>
	public class TrainLayoutInfoList : Kingdee.HR.Base.KDBasePage
	{
		protected System.Web.UI.WebControls.DropDownList ddlServcieList;
		/// <summary>
		/// The value this hidden input holds when the page is posted back is handed to the data
		/// query as its filter.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdFilter;
		protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;

		/// <summary>
		/// Only columns 1 to 5 get localized headers. Column 0 keeps its header unchanged, so the
		/// index order must match the grid's column layout.
		/// </summary>
		private void InitialGrid()
		{
			dgItemList.Columns[1].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("申请人","009020033806");

			dgItemList.Columns[2].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("职位","009020033765"); 

			dgItemList.Columns[3].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("申请日期","009020033807");

			dgItemList.Columns[4].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("流程参与人","009020033802");

			dgItemList.Columns[5].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("审批结果","009020033803");
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Headers are set only when the page is not posted back, while the grid is rebound on
			// every request, postbacks included.
			this.PrepareResources(typeof(TrainLayoutInfoList));
			if (!IsPostBack)
			{
				InitialGrid();
			}
			dgItemList.DataBind();
		}
		private DataTable dgItemList_GetDatasource()
		{
			// Queries with a fixed service id and the current filter text. The returned table is
			// bound exactly as it comes back.
			return Kingdee.ERP.HRMS.BusinessFacade.TRSystem.TrainPlan.GetProcessInstanceList("CC23E83E-4E41-42B1-82BA-4C113949D92E",hdFilter.Value);
		}
		/// <summary>
		/// True only when the query string has the key with a non-blank value. A missing key, "?x="
		/// or "?x=%20" all give false.
		/// </summary>
		private bool IsNotNull(string varName)
		{
			string varValue = Request.QueryString[varName];

			if (varValue != null && varValue.Trim() != string.Empty)
				return true;			

			return false;
		}
		private void GetDataSource(object sender, System.EventArgs e)
		{
			dgItemList.DataSource = dgItemList_GetDatasource();
			// Row keys are read from the "ID" column, so the returned table must contain one.
			dgItemList.DataKeyField = "ID";
		}
		/// <summary>
		/// The name is wrapped in &lt;b&gt; only while the activity instance is Running. The text
		/// is inserted without HTML encoding.
		/// </summary>
		private string SetActiveTag(string participantName, Kingdee.ERP.HRMS.Base.Workflow.ActivityInstance activityIns)
		{
			if (activityIns.State==Kingdee.ERP.HRMS.Base.Workflow.ActivityInstanceState.Running) 
			{
				return "<b>" + participantName + "</b>";
			}

			return participantName;
		}
		/// <summary>
		/// Uses only the first participant of the activity. It returns null when the activity has
		/// no instance in this process. For a Role or Group participant it shows the resolved
		/// users. Any other participant type gets its name from ParticipantUtils, and in every case
		/// SetActiveTag bolds the result while the step runs.
		/// </summary>
		private string GetParticipant(Kingdee.ERP.HRMS.Base.Workflow.ProcessInstance processIns, Kingdee.ERP.HRMS.Base.Workflow.Activity activity)
		{
			Kingdee.ERP.HRMS.Base.Workflow.Participant part = activity.Participants[0];
			Kingdee.ERP.HRMS.Base.Workflow.ActivityInstance activityInstance = processIns.GetActivityInstance(activity);
			if (activityInstance == null)
			{
				return null;
			}

			if (part.Type == Kingdee.ERP.HRMS.Base.Workflow.ParticipantType.Role || 
				part.Type == Kingdee.ERP.HRMS.Base.Workflow.ParticipantType.Group) 
			{
				if (activityInstance != null) 
				{
					Kingdee.ERP.HRMS.BusinessFacade.UserSystem.UserCollection users = activityInstance.Actors;
					if (users.Count == 0)
					{
						// When no actors are assigned yet, the pre-assigned users are shown
						// instead. If both lists are empty, the method returns null.
						users = activityInstance.PreActors; //若候选人没有人，就显示预约去人
					}

					if (users.Count == 1) 
					{
						Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee employee = users[0].Owner;

						// A single user produces "Name (Unit )", with a space before the closing
						// bracket.
						return SetActiveTag(employee.Name + " (" + employee.OrganizationalUnit.Name + " )",activityInstance);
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
					return SetActiveTag(Kingdee.ERP.HRMS.Base.Workflow.ParticipantUtils.GetParticipantName(part), activityInstance);
				}
				return Kingdee.ERP.HRMS.Base.Workflow.ParticipantUtils.GetParticipantName(part);
				
			}
		}
		/// <summary>
		/// Each item is appended through its ToString. For example, ["A","B"] gives &lt;ol
		/// type="1"&gt;&lt;li&gt; A&lt;li&gt; B&lt;/ol&gt;, and a null or empty list gives an empty
		/// string.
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
		/// Builds one list item per user in the form "Name (Unit )". Two users give &lt;ol
		/// type="1"&gt;&lt;li&gt; A (X )&lt;li&gt; B (Y )&lt;/ol&gt;.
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
				sb.Append("<li> ");
				sb.Append(employee.Name);
				sb.Append(" (" );
				sb.Append(employee.OrganizationalUnit.Name);
				sb.Append(" )");
			}
			sb.Append("</ol>");

			return sb.ToString();
		}
		/// <summary>
		/// Returns the initiator's primary position, or null when the row is null, no employee
		/// matches InitiatorEmId, or the employee has no primary position.
		/// </summary>
		protected string ShowPosition(System.Data.DataRow dr)
		{
            if (dr == null) return null;

            // The row's InitiatorEmId value is converted to a Guid before the employee lookup.
            Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee employee = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee.GetEmployee(Kingdee.ERP.HRMS.Data.DbUtils.GetGuidValue(dr["InitiatorEmId"]));
            if (employee == null || employee.PrimaryPosition == null)
            {
                return null;
            }
            return employee.PrimaryPosition.Name;

		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Attaching the handlers during Init ensures that Page_Load and the grid's GetDataSource
		/// handler are in place before the Load stage runs.
		/// </summary>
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
		}

		#endregion

		private void ddlServcieList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			dgItemList.DataBind();
		}
	}
}
