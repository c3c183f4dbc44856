/*
 * Shows every row of Wf_bizInfo in a grid and supplies protected helpers that turn a bound value
 * into workflow text: status, participant chain, starter and day span. The grid pulls its rows
 * through its GetDataSource event, which InitializeComponent wires during OnInit. Page_Load
 * triggers that event by calling DataBind on the first request only. Participant text is built as
 * HTML ordered lists, and the active step is shown in bold.
 */
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.Web.UI.WebControls;
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.UI;
namespace HrWebUIV92.Report
{
	public class VacationReport : System.Web.UI.Page
	{
		protected KDGrid dgItemList;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!base.IsPostBack)
			{
				this.dgItemList.RegisteRequireGenerateAttribute("ProcessInsID", "ProcessInsID");
				// DataBind raises GetDataSource, which supplies the query result and sets ID as
				// the key column.
				this.dgItemList.DataBind();
			}
		}
		private DataTable dgItemList_GetDatasource()
		{
			DataTable data;
			// Takes all columns and all rows, with no filter and no parameters.
			string searchstr = "select * from Wf_bizInfo";
			DbUtils.RunSelectCommand(searchstr, out data, new System.Data.IDbDataParameter[0]);
			return data;
		}
		private bool IsNotNull(string varName)
		{
			string str = base.Request.QueryString[varName];
			return str != null && !(str.Trim() == string.Empty);
		}
		/// <summary>
		/// Returns true at the first activity instance that is either not complete or lists the
		/// current user among its actors. Returns false when none match, including when there are
		/// no instances.
		/// </summary>
		private bool IsActorOrParicipant(ProcessInstance processIns)
		{
			ActivityInstanceCollection activityIns = processIns.ActivityInstances;
			foreach (ActivityInstance insActivityInstance in activityIns)
			{
				if (!insActivityInstance.IsComplated || insActivityInstance.Actors.Contains(WebUtils.CurrentUser))
				{
					return true;
				}
			}
			return false;
		}
		private void GetDataSource(object sender, System.EventArgs e)
		{
			KDGrid dg = (KDGrid)sender;
			dg.DataSource = this.dgItemList_GetDatasource();
			dg.DataKeyField = "ID";
		}
		private string SetActiveTag(string participantName, ActivityInstance activityIns)
		{
			if (activityIns.State == ActivityInstanceState.Active)
			{
				return "<b>" + participantName + "</b>";
			}
			return participantName;
		}
		/// <summary>
		/// Looks only at the activity's first participant. For employee or position participants,
		/// it names the real users of the matching activity instance. Otherwise it returns the
		/// participant's configured name. Returns null when there is no instance or no user.
		/// </summary>
		private string GetParticipant(ProcessInstance processIns, Activity activity)
		{
			Participant participants = activity.Participants[0];
			if (participants.Type == ParticipantType.Employee || participants.Type == ParticipantType.Position)
			{
				ActivityInstance activityIns = processIns.GetActivityInstance(activity);
				if (activityIns != null)
				{
					UserCollection actors = activityIns.Actors;
					if (actors.Count == 0)
					{
						// When nobody has acted yet, falls back to PreActors so a pending step
						// still shows who it is waiting on.
						actors = activityIns.PreActors;
					}
					if (actors.Count == 1)
					{
						Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee employee = actors[0].Owner;
						return this.SetActiveTag(employee.Name + " (" + employee.OrganizationalUnit.Name + " )", activityIns);
					}
					if (actors.Count > 1)
					{
						return this.SetActiveTag(this.FormatActors(actors), activityIns);
					}
					return null;
				}
				else
				{
					return null;
				}
			}
			else
			{
				return ParticipantUtils.GetParticipantName(participants);
			}
		}
		/// <summary>
		/// obj must be a process-instance GUID string. Only the Running, Completed and Terminated
		/// states map to a label; other states and unknown instances give null.
		/// </summary>
		protected string ShowStatus(object obj)
		{
			ProcessInstance processIns = ProcessInstanceFactory.Instance.GetProcessInstance(new Guid(obj.ToString()));
			if (processIns == null)
			{
				return null;
			}
			switch (processIns.State)
			{
			case ProcessInstanceState.Running:
				return "审批中";
			case ProcessInstanceState.Completed:
				return "同意";
			case ProcessInstanceState.Terminated:
				return "退回";
			default:
				return null;
			}
		}
		/// <summary>
		/// Walks the definition from StartActivity, following only the first post-activity at each
		/// step, until it reaches an activity with no successors. Steps whose participant resolves
		/// to null are dropped from the list.
		/// </summary>
		protected string ShowActors(object obj)
		{
			ProcessInstance processIns = ProcessInstanceFactory.Instance.GetProcessInstance(new Guid(obj.ToString()));
			if (processIns == null)
			{
				return null;
			}
			Kingdee.ERP.HRMS.Base.Workflow.Process process = processIns.Definition;
			Activity currentActivity = process.StartActivity;
			ArrayList participants = new ArrayList();
			do
			{
				string participantName = this.GetParticipant(processIns, currentActivity);
				if (participantName != null)
				{
					participants.Add(participantName);
				}
				if (currentActivity.PostActivities.Count != 0)
				{
					currentActivity = currentActivity.PostActivities[0];
				}
				else
				{
					currentActivity = null;
				}
			}
			while (currentActivity != null);
			return VacationReport.FormatParticipants(participants);
		}
		/// <summary>
		/// Returns the raw fractional day count as text, for example 09:00 to 21:00 two days later
		/// gives "2.5". Returns null when obj is not a DataRow.
		/// </summary>
		protected string ShowDate(object obj)
		{
			DataRow r = obj as DataRow;
			if (r == null)
			{
				return null;
			}
			DateTime start = DbUtils.GetDateTimeValue(r["BeginTime"]);
			DateTime end = DbUtils.GetDateTimeValue(r["EndTime"]);
			return end.Subtract(start).TotalDays.ToString();
		}
		/// <summary>
		/// Names the first actor of the start activity instance. Returns null when obj is not a
		/// ProcessInstance.
		/// </summary>
		protected string ShowStartor(object obj)
		{
			ProcessInstance processIns = obj as ProcessInstance;
			if (processIns == null)
			{
				return null;
			}
			return processIns.StartActivityInstance.Actors[0].EmployeeName;
		}
		/// <summary>
		/// Returns an empty string for a null or empty list. Otherwise each entry becomes an
		/// unclosed list item, so the list A, B gives &lt;ol type="1"&gt;&lt;li&gt; A&lt;li&gt;
		/// B&lt;/ol&gt;.
		/// </summary>
		public static string FormatParticipants(ArrayList users)
		{
			if (users == null || users.Count == 0)
			{
				return string.Empty;
			}
			StringBuilder sb = new StringBuilder();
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
		/// Same list shape as FormatParticipants, but each item is the owning employee's "Name
		/// (Unit )".
		/// </summary>
		public string FormatActors(UserCollection users)
		{
			if (users == null || users.Count == 0)
			{
				return string.Empty;
			}
			StringBuilder sb = new StringBuilder();
			sb.Append("<ol type=\"1\">");
			for (int i = 0; i < users.Count; i++)
			{
				Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee emp = users[i].Owner;
				sb.Append("<li> ");
				sb.Append(emp.Name);
				sb.Append(" (");
				sb.Append(emp.OrganizationalUnit.Name);
				sb.Append(" )");
			}
			sb.Append("</ol>");
			return sb.ToString();
		}
		protected override void OnInit(System.EventArgs e)
		{
			this.InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{
			this.dgItemList.GetDataSource += new System.EventHandler(this.GetDataSource);
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
