/*
 * A list page that shows the workflow process instances of recruitment human plans in a KDGrid.
 * Handlers are attached during page init. On each load the grid is bound, which raises its
 * GetDataSource event; that handler fills the grid from HRPlan.GetProcessInstanceList, using the
 * value of the hidden filter field. Row helpers look up the initiating employee to show their name
 * and primary position, and format the creation date and plan type. GetParticipant and
 * FormatActors render an activity's participants as HTML, bolding those whose activity instance is
 * active.
 */
namespace HrWebUIV92.WorkflowExcute
{
    using Kingdee.ERP.HRMS.Base.Workflow;
    using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
    using Kingdee.ERP.HRMS.BusinessFacade.RCSystem;
    using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
    using Kingdee.ERP.HRMS.Common;
    using Kingdee.ERP.HRMS.Data;
    using Kingdee.HR.Base;
    using Kingdee.Web.UI.WebControls;
    using System;
    using System.Collections;
    using System.Data;
    using System.Text;
    using System.Web.UI.WebControls;

    public class RecruitHumanPlanInfoList : KDBasePage
    {
        protected DropDownList ddlServcieList;
        /// <summary>
        /// Its value is passed unchanged as the filter to HRPlan.GetProcessInstanceList on every
        /// grid bind, so it must hold whatever that method expects.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdFilter;
        protected KDGrid dgItemList;

        private void InitialGrid()
        {
            // Columns 1 through 6 are addressed by position and must stay in this order in the
            // grid markup; column 0 keeps its markup header.
            this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("申请人", "009020033806");
            this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("职位", "009020033765");
            this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("规划名称", "009020033967");
            this.dgItemList.Columns[4].HeaderText = HRResource.GetResource("申请日期", "009020033807");
            this.dgItemList.Columns[5].HeaderText = HRResource.GetResource("流程参与人", "009020033802");
            this.dgItemList.Columns[6].HeaderText = HRResource.GetResource("审批结果", "009020033803");
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(RecruitHumanPlanInfoList));
            if (!this.IsPostBack)
            {
                // Headers are set only on the first request, not on postbacks.
                InitialGrid();
            }

            // Binding runs on every load, postbacks included, so the GetDataSource handler queries
            // again with the current filter value each time.
            this.dgItemList.DataBind();
        }

        private System.Data.DataTable CreateTable()
        {
            // Gives an empty table with eight string columns keyed by name; no rows are added
            // here.
            System.Data.DataTable dt = new System.Data.DataTable("ShowProcessInsStatus");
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

        private System.Data.DataTable dgItemList_GetDatasource()
        {
            return HRPlan.GetProcessInstanceList(this.hdFilter.Value);
        }

        private bool IsNotNull(string varName)
        {
            // Returns true only when the query-string parameter exists and is not blank after
            // trimming; for example "?id= " gives false.
            string varValue = base.Request.QueryString[varName];
            if ((varValue != null) && (varValue.Trim() != string.Empty))
            {
                return true;
            }
            return false;
        }
        private void GetDataSource(object sender, System.EventArgs e)
        {
            // The cast requires the event to come from a KDGrid; any other sender throws
            // InvalidCastException.
            KDGrid realSender = (KDGrid)sender;

            realSender.DataSource = this.dgItemList_GetDatasource();
            // The table returned by HRPlan must contain an "ID" column, because the grid uses it
            // as the row key.
            realSender.DataKeyField = "ID";
        }

        private string SetActiveTag(string participantName, ActivityInstance activityIns)
        {
            // Only an Active activity instance is wrapped in <b>; every other state returns the
            // name unchanged.
            if (activityIns.State == ActivityInstanceState.Active)
            {
                return "<b>" + participantName + "</b>";
            }
            return participantName;
        }

        private string GetParticipant(ProcessInstance processIns, Activity activity)
        {
            // 只考虑单个参与人
            Participant participant = activity.Participants[0];
            // When the process has no instance of this activity, the method returns null and the
            // participant type is never checked.
            ActivityInstance activityInstance = processIns.GetActivityInstance(activity);
            if (activityInstance == null)
            {
                return null;
            }
            // Actor-type participants show the concrete users. Any other type shows the
            // participant's name from ParticipantUtils.
            if (participant.Type == ParticipantType.Actors || participant.Type == ParticipantType.PreActors)
            {
                if (activityInstance != null)
                {
                    UserCollection users = activityInstance.Actors;
                    if (users.Count == 0)
                    {
                        // If no actors are assigned yet, the pre-actors are shown instead.
                        users = activityInstance.PreActors;
                    }
                    if (users.Count == 1)
                    {
                        Employee emp = users[0].Owner;

                        // A single user is rendered as "Name (Unit )", with the space before the
                        // closing parenthesis kept.
                        return this.SetActiveTag(emp.Name + " (" + emp.OrganizationalUnit.Name + " )", activityInstance);
                    }
                    else if (users.Count > 1)
                    {
                        return this.SetActiveTag(FormatActors(users), activityInstance);
                    }
                    // Reached when both Actors and PreActors are empty.
                    return null;
                }
                return null;
            }
            else
            {
                if (activityInstance != null)
                {
                    return this.SetActiveTag(ParticipantUtils.GetParticipantName(participant), activityInstance);
                }
                else
                {
                    return ParticipantUtils.GetParticipantName(participant);
                }
            }
        }

        public string FormatParticipants(ArrayList users)
        {
            // A null or empty list gives an empty string rather than an empty <ol>.
            if (users == null || users.Count == 0)
            {
                return string.Empty;
            }
            StringBuilder builder = new StringBuilder();

            builder.Append("<ol type=\"1\">");

            for (int i = 0; i < users.Count; i++)
            {
                builder.Append("<li> ");

                // Each item is appended through its ToString after an "<li> " tag that is never
                // closed.
                builder.Append(users[i]);
            }

            builder.Append("</ol>");

            return builder.ToString();
        }

        /// <summary>
        /// For two users A in unit X and B in unit Y this yields &lt;ol type="1"&gt;&lt;li&gt; A (X
        /// )&lt;li&gt; B (Y )&lt;/ol&gt;; a null or empty collection gives an empty string.
        /// </summary>
        public static string FormatActors(UserCollection users)
        {
            if (users == null || users.Count == 0)
            {
                return string.Empty;
            }

            StringBuilder builder = new StringBuilder();

            builder.Append("<ol type=\"1\">");

            for (int i = 0; i < users.Count; i++)
            {
                // Each user's Owner and its OrganizationalUnit are dereferenced without checks, so
                // both must be set.
                Employee emp = users[i].Owner;

                builder.Append("<li> ");

                builder.Append(emp.Name);
                builder.Append(" (");
                builder.Append(emp.OrganizationalUnit.Name);
                builder.Append(" )");
            }

            builder.Append("</ol>");

            return builder.ToString();
        }

        /// <summary>
        /// Primary position of the request's initiator. Returns null when the row is null, no
        /// employee matches InitiatorEmId, or the employee has no primary position.
        /// </summary>
        protected string ShowPosition(DataRow dr)
        {
            if (dr == null)
            {
                return null;
            }

            // The initiator is looked up again for each row that calls this method.
            Employee employee = Employee.GetEmployee(DbUtils.GetGuidValue(dr["InitiatorEmId"]));
            if (employee == null || employee.PrimaryPosition == null)
            {
                return null;
            }
            return employee.PrimaryPosition.Name;
        }

        protected string ShowDate(DataRow dr)
        {
            if (dr == null)
            {
                return null;
            }
            // The date is formatted with the current culture's short date pattern, and the time
            // part is dropped.
            return DbUtils.GetDateTimeValue(dr["CreationTime"]).ToShortDateString();
        }

        protected string ShowType(int type)
        {
            // Only values 0 to 3 have labels; any other value returns null, so the cell renders
            // empty.
            switch (type)
            {
                case 0:
                    return HRResource.GetResource("扩编", "009020033968");
                case 1:
                    return HRResource.GetResource("缩编", "009020033969");
                case 2:
                    return HRResource.GetResource("增岗", "009020033970");
                case 3:
                    return HRResource.GetResource("缩编", "009020033969");
            }
            return null;
        }

        protected string ShowName(DataRow dr)
        {
            if (dr == null)
            {
                return null;
            }
            else
            {
                // Uses the same InitiatorEmId lookup as ShowPosition. A null row or an unknown
                // employee gives null.
                Employee emp = Employee.GetEmployee(DbUtils.GetGuidValue(dr["InitiatorEmId"]));
                if (emp == null)
                {
                    return null;
                }
                else
                {
                    return emp.Name;
                }
            }
        }

        protected override void OnInit(System.EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            // The handlers are attached before base.OnInit, so Page_Load is registered before the
            // Load event fires.
            base.OnInit(e);
        }

        /// <summary>
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.dgItemList.GetDataSource += new System.EventHandler(this.GetDataSource);
            this.Load += new System.EventHandler(this.Page_Load);

        }

        private void ddlServcieList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Rebinding raises GetDataSource again, so the list is reloaded with the current
            // hdFilter value.
            this.dgItemList.DataBind();
        }
    }
}
