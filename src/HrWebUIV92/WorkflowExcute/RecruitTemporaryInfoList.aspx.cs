/*
 * Shows a grid of process instances, filtered by the hidden hdFilter value, with localized column
 * headers. The grid gets its rows through its GetDataSource event; this page answers it with
 * ReqPosition.GetProcessInstanceList keyed by ID. Page_Load calls DataBind on every request,
 * postbacks included. The other helpers turn a data row or a workflow activity into display text,
 * and the formatters build numbered HTML lists of people.
 */
using System;
using System.Text;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Kingdee.Web.UI.WebControls;
using System.Collections;

namespace HrWebUIV92.WorkflowExcute
{
	/// <summary>
	/// RecruitTemporaryInfoList 的摘要说明。
	/// </summary>
	public class RecruitTemporaryInfoList : Kingdee.HR.Base.KDBasePage
	{
		protected System.Web.UI.WebControls.DropDownList ddlServcieList;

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

		}

		#endregion

		protected System.Web.UI.HtmlControls.HtmlInputHidden hdFilter;
		
		protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;

		private void InitialGrid()
		{  
			// Columns 1 to 7 are set here, so the grid needs at least eight columns, and column 0
			// keeps the header from its markup.
			this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("申请人","009020033806");
			this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("职位","009020033765");
			this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("申请职位","009020034004");
			this.dgItemList.Columns[4].HeaderText = HRResource.GetResource("生效日期","009020034005");
			this.dgItemList.Columns[5].HeaderText = HRResource.GetResource("申请日期","009020033807");
			this.dgItemList.Columns[6].HeaderText = HRResource.GetResource("流程参与人","009020033802");
			this.dgItemList.Columns[7].HeaderText = HRResource.GetResource("审批结果","009020033803");
		}

		/// <summary>
		/// 页面初始化
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			this.PrepareResources(typeof(RecruitTemporaryInfoList));

			// Headers are set only on the first load, while DataBind runs on every request so the
			// grid reloads using the current filter.
			if (!IsPostBack)
			{
				this.InitialGrid();
			}
			this.dgItemList.DataBind();
		}

		/// <summary>
		/// 创建数据表及其架构
		/// </summary>
		/// <returns>数据表</returns>
		private DataTable CreateTable()
		{
			// Builds an empty table with eight string columns, the first of which is ID.
			DataTable dt = new DataTable("ShowProcessInsStatus");
			dt.Columns.Add("ID", typeof(string));
			dt.Columns.Add("Name", typeof(string));
			dt.Columns.Add("OrgUnit", typeof(string));
			dt.Columns.Add("Position", typeof(string));
			dt.Columns.Add("StartTime", typeof(string));
			dt.Columns.Add("Interval", typeof(string));
			dt.Columns.Add("Actors", typeof(string));
			dt.Columns.Add("Status", typeof(string));
			return dt;
		}

		private DataTable dgItemList_GetDatasource()
		{
			DataTable tb = Kingdee.ERP.HRMS.BusinessFacade.RCSystem.ReqPosition.GetProcessInstanceList(this.hdFilter.Value);
	
			return tb;
		}

		private bool IsNotNull(string varName)
		{
			// True only when the query string value is present and not blank after trimming.
			string varValue = Request.QueryString[varName];
			if (varValue != null && varValue.Trim() != string.Empty)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// 读取数据源
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void GetDataSource(object sender, System.EventArgs e)
		{
			Kingdee.Web.UI.WebControls.KDGrid item = (Kingdee.Web.UI.WebControls.KDGrid)sender;
			
			item.DataSource = this.dgItemList_GetDatasource();
			item.DataKeyField = "ID";
		}

		private string SetActiveTag(string participantName, Kingdee.ERP.HRMS.Base.Workflow.ActivityInstance activityIns)
		{
			// The name is wrapped in bold only while the activity instance is running.
			if (activityIns.State == Kingdee.ERP.HRMS.Base.Workflow.ActivityInstanceState.Running)
			{
				return "<b>" + participantName + "</b>";
			}
			return participantName;
		}

		/// <summary>
		/// 获取流程参与者
		/// </summary>
		/// <param name="processIns"></param>
		/// <param name="activity"></param>
		/// <returns></returns>
		private string GetParticipant(Kingdee.ERP.HRMS.Base.Workflow.ProcessInstance processIns,Kingdee.ERP.HRMS.Base.Workflow.Activity activity)
		{
			// Only the first participant is used, so the activity must have at least one. When no
			// activity instance exists yet, the result is null.
			Kingdee.ERP.HRMS.Base.Workflow.Participant part = activity.Participants[0];
			
			Kingdee.ERP.HRMS.Base.Workflow.ActivityInstance activityIns = processIns.GetActivityInstance(activity);
			
			if(activityIns == null)
				return null;

			if (part.Type == Kingdee.ERP.HRMS.Base.Workflow.ParticipantType.Actor 
				|| part.Type == Kingdee.ERP.HRMS.Base.Workflow.ParticipantType.Role)
			{
				if (activityIns != null)
				{
					UserCollection usCo = activityIns.Actors;;
					// When there are no current actors, the previous actors are shown instead. One
					// person gives Name (Unit ), several give a numbered list, and none gives
					// null.
					if (usCo.Count == 0) 
					{
						usCo = activityIns.PreActors;
					}
					if (usCo.Count == 1)
					{
						Employee emp=usCo[0].Owner;
						return SetActiveTag(emp.Name + " (" + emp.OrganizationalUnit.Name + " )", activityIns);
					}
					else if (usCo.Count > 1)
					{
						return SetActiveTag(FormatActors(usCo), activityIns);
					}
					else
					{
						return null;
					}
				}
				else
				{
					return null;
				}
				
			}
			else
			{
				if (activityIns != null)
				{
					// Other participant types show the participant's name, in bold while the
					// activity is running.
					return SetActiveTag(Kingdee.ERP.HRMS.Base.Workflow.ParticipantUtils.GetParticipantName(part), activityIns);
				}
				else
				{
					return Kingdee.ERP.HRMS.Base.Workflow.ParticipantUtils.GetParticipantName(part);
				}
			}
		}

		public string FormatParticipants(ArrayList users)
		{
			if (users == null || users.Count == 0)
			{
				return string.Empty;
			}

			// Each item's ToString goes into an <li> with no closing tag, so two users give <ol
			// type="1"><li> A<li> B</ol>. Null or empty input gives an empty string.
			StringBuilder sBuilder1 = new StringBuilder();
			sBuilder1.Append("<ol type=\"1\">");

			for(int i = 0; i < users.Count; i++)
			{
				sBuilder1.Append("<li> ");
				sBuilder1.Append(users[i]);
			}
  	
			sBuilder1.Append("</ol>");

			return sBuilder1.ToString();
		}

		public static string FormatActors(UserCollection users)
		{
			if (users == null || users.Count == 0)
			{
				return string.Empty;
			}

			StringBuilder sBuilder1 = new StringBuilder();
			sBuilder1.Append("<ol type=\"1\">");

			// Uses the same layout as FormatParticipants, showing each user's owning employee as
			// name and unit, for example <li> A (U ).
			for(int i = 0; i < users.Count; i++)
			{
				Employee employee = users[i].Owner;
				sBuilder1.Append("<li> ");
				sBuilder1.Append(employee.Name);
				sBuilder1.Append(" (");
				sBuilder1.Append(employee.OrganizationalUnit.Name);
				sBuilder1.Append(" )");
			}
  	
			sBuilder1.Append("</ol>");
			return sBuilder1.ToString();
		}

		/// <summary>
		/// 获取传入员工的主职职位的名称
		/// </summary>
		/// <returns>职位名称</returns>
		protected string ShowPosition(DataRow dr)
		{
			if(dr == null)
			{
				return null;
			}

			// The initiator comes from the row's InitiatorEmId column. A missing employee or
			// primary position yields null.
			Employee emp = Employee.GetEmployee(DbUtils.GetGuidValue(dr["InitiatorEmId"]));
			if(emp==null || emp.PrimaryPosition==null)
			{
				return null;
			}

			return emp.PrimaryPosition.Name;

		}

		/// <summary>
		/// 获取传入的流程实例的创建时间
		/// </summary>
		/// <returns>时间</returns>
		protected string ShowDate(DataRow dr)
		{
			if(dr == null)
			{
				return null;
			}

			// CreationTime is shown as a short date in the current culture.
			return Kingdee.ERP.HRMS.Data.DbUtils.GetDateTimeValue(dr["CreationTime"]).ToShortDateString();
		}

		/// <summary>
		/// 获取传入流程实例创建者的姓名
		/// </summary>
		/// <returns>姓名</returns>
		protected string ShowName(DataRow dr)
		{
			if(dr == null)
			{
				return null;
			}

			Employee emp = Employee.GetEmployee(DbUtils.GetGuidValue(dr["InitiatorEmId"]));
			if(emp==null)
			{
				return null;
			}
	
			return emp.Name;
		}

		private void ddlServcieList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Rebinding reloads the rows through GetDataSource.
			this.dgItemList.DataBind();
		}

	}
}
