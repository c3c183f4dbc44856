/*
 * Lists training-plan workflow instances in a grid. The grid raises GetDataSource whenever it
 * binds, and the handler fills it from TrainActivity.GetProcessInstanceList with the filter held
 * in the hidden hdFilter field, keyed on ID. Page_Load rebinds on every request and sets column
 * captions only on the first. The remaining helpers turn an activity's participants into display
 * text: one actor as "Name (Unit )", several as an HTML ordered list, in bold while the activity
 * instance is active.
 */
namespace HrWebUIV92.WorkflowExcute
{
    using System;
    using System.Data;
    using System.Text;
	using Kingdee.HR.Base;
	using Kingdee.ERP.HRMS.Common;
    using Kingdee.ERP.HRMS.Base.Workflow;
    using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
    using Kingdee.ERP.HRMS.BusinessFacade.TRSystem;
    using Kingdee.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Kingdee.ERP.HRMS.WebUI;

    /// <summary>
    /// TrainPlanInfoList 的摘要说明。
    /// </summary>
    public class TrainPlanInfoList : KDBasePage
    {
        protected DropDownList ddlServcieList;
        protected HtmlInputHidden hdFilter;
        protected KDGrid dgItemList;        

        /// <summary>
        /// Column 0 keeps its markup header, and columns 1 to 8 get localized captions, so the grid
        /// needs at least nine columns.
        /// </summary>
        private void InitialGrid()
        {
            this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("申请人", "009020033806");
            this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("职位", "009020033765");
            this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("活动名称", "009020034029");
            this.dgItemList.Columns[4].HeaderText = HRResource.GetResource("起止日期", "009020033977");
            this.dgItemList.Columns[5].HeaderText = HRResource.GetResource("预算费用", "009020033978");
            this.dgItemList.Columns[6].HeaderText = HRResource.GetResource("申请日期", "009020033807");
            this.dgItemList.Columns[7].HeaderText = HRResource.GetResource("流程参与人", "009020033802");
            this.dgItemList.Columns[8].HeaderText = HRResource.GetResource("审批结果", "009020033803");                       
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
			PrepareResources(typeof(TrainPlanInfoList));

            if(!this.IsPostBack)
            {
                InitialGrid();
            }
			
            // Binding on postbacks too makes the grid fetch again through GetDataSource, which
            // picks up a changed filter.
            this.dgItemList.DataBind();
        }

		/// <summary>
		/// Builds an empty table with eight string columns and no rows.
		/// </summary>
		private DataTable CreateTable()
		{
			DataTable table = new DataTable("ShowProcessInsStatus");
			table.Columns.Add("ID",typeof(string));
			table.Columns.Add("Name",typeof(string));
			table.Columns.Add("OrgUnit",typeof(string));
			table.Columns.Add("Position",typeof(string));
			table.Columns.Add("StartTime",typeof(string));
			table.Columns.Add("Interval",typeof(string));
			table.Columns.Add("Actors",typeof(string));
			table.Columns.Add("Status",typeof(string));

			return table;
		}

		/// <summary>
		/// 返回已经提交的数据源
		/// </summary>
		/// <returns></returns>
		private DataTable dgItemList_GetDatasource()
		{
			return TrainActivity.GetProcessInstanceList(this.hdFilter.Value);
		}

		private bool IsNotNull(string varName)
		{
			// Returns true only when the parameter is present and not blank after trimming, so a
			// value of only spaces gives false.
			string querystring = Request.QueryString[varName];
			if(querystring != null && querystring.Trim() != string.Empty)
				return true;
			else
				return false;
		}

		private void GetDataSource(object sender, System.EventArgs e)
		{
			KDGrid grid = (KDGrid)sender;
			grid.DataSource = this.dgItemList_GetDatasource();
			// Rows are keyed on the ID column of the returned table.
			grid.DataKeyField = "ID";
		}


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
		/// <summary>
		/// 根据节点状态对节点参与者添加相应的标记
		/// </summary>
		/// <param name="participantName">节点参与者名称</param>
		/// <param name="activityIns">节点实例</param>
		/// <returns>带样式的节点参与者名称</returns>
		private string SetActiveTag(string participantName, ActivityInstance activityIns)
		{
			if(activityIns.State == ActivityInstanceState.Active)
				return string.Format("<b>{0}</b>", participantName);
			else
				return participantName;
		}
		private string GetParticipant(ProcessInstance processIns, Activity activity)
		{
			// Only the first participant of the activity is considered, so the activity needs at
			// least one.
			Participant participant = activity.Participants[0];
			
			ActivityInstance actIns = processIns.GetActivityInstance(activity);

			// An activity with no instance in this process yields null before the participant type
			// is checked.
			if(actIns == null)
				return null;

			if(participant.Type == ParticipantType.Relative || participant.Type == ParticipantType.Absolute)
			{
				if(actIns != null)
				{
					Kingdee.ERP.HRMS.BusinessFacade.UserSystem.UserCollection users = actIns.Actors;

					// When nobody is currently assigned, the previous actors are shown instead.
					if(users.Count == 0)
						users = actIns.PreActors;

                    // One user gives "Name (Unit )", several give the ordered list from
                    // FormatActors, and none gives null.
                    if(users.Count == 1)
					{
						Employee employeeTmp = users[0].Owner;
                        return SetActiveTag(employeeTmp.Name + " (" + employeeTmp.OrganizationalUnit.Name + " )" , actIns);
					}
					else if(users.Count > 1) 
					{
						return SetActiveTag(FormatActors(users), actIns);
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
				// Other participant types show the name resolved by ParticipantUtils, in bold
				// while the instance is active.
				if(actIns != null)
					return SetActiveTag(ParticipantUtils.GetParticipantName(participant), actIns);
				else
					return ParticipantUtils.GetParticipantName(participant);
			}
        }

        public string FormatParticipants(System.Collections.ArrayList users)
        {
            // Null or empty input gives an empty string rather than an empty list.
            if(users == null || users.Count == 0)
               return string.Empty;

            StringBuilder sb = new StringBuilder();

            sb.Append("<ol type=\"1\">");

            for (int i = 0;i < users.Count;i++)
            {                
                // Each item is written as "<li> " plus its ToString text, with no closing tag. Two
                // items A and B give <ol type="1"><li> A<li> B</ol>.
                sb.Append("<li> ");
                sb.Append(users[i]);
            }
            sb.Append("</ol>");

            return sb.ToString();
        }

        public static string FormatActors(Kingdee.ERP.HRMS.BusinessFacade.UserSystem.UserCollection users)
        {
            if(users == null || users.Count == 0)
                return string.Empty;

            StringBuilder sb = new StringBuilder();

            sb.Append("<ol type=\"1\">");
            for (int i = 0;i < users.Count;++i)
            {
                // Each user is shown through its owning employee's name and organizational unit
                // name.
                Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Employee employee = users[i].Owner;

                sb.Append("<li> ");
                sb.Append(employee.Name);
                sb.Append(" (");
                sb.Append(employee.OrganizationalUnit.Name);
                sb.Append(" )");
            }
            sb.Append("</ol>");

            return sb.ToString();
        }

        private void ddlServcieList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A new service selection only rebinds, and the grid then fetches again through
            // GetDataSource.
            this.dgItemList.DataBind();
        }
    }
}
