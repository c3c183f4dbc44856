/*
 * Lists the workflow process instances of one chosen custom service in a grid, after a permission
 * check that sends users lacking it to an error page. The chosen service ID lives in view state
 * and is set either from the ServiceID query parameter on first load or from the service
 * drop-down. The grid's GetDataSource event rebuilds its rows from the process-instance list for
 * that ID, filtered by the hidden field's value. The other helpers turn process instances, their
 * activities and users into display strings, HTML ordered lists and localized status labels.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text;

using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Human;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.WebUI;

namespace HrWebUIV92.WorkflowExcute
{
    /// <summary>
    /// CustomBizInfoList 的摘要说明。
    /// </summary>
    public class CustomBizInfoList : Kingdee.HR.Base.KDBasePage
    {
        protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;
        /// <summary>
        /// Filled on first load with the custom services (text Name, value ID) plus a placeholder
        /// at index 0 whose value is empty.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList ddlServcieList;
        /// <summary>
        /// Visible only while a real service is selected; the placeholder entry hides it.
        /// </summary>
        protected System.Web.UI.WebControls.Panel displayPanel;
        /// <summary>
        /// Its value is passed unchanged as the filter argument each time the grid loads its rows.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdFilter;
        #region 自定义代码
        /// <summary>
        /// Kept in view state so the chosen service survives postbacks; it reads Guid.Empty until
        /// one has been chosen, and that empty ID is then what a postback rebind queries with.
        /// </summary>
        private Guid ServiceID
        {
            get
            {
                if (ViewState["ServiceID"] == null)
                {
                    return Guid.Empty;
                }
                return (Guid)ViewState["ServiceID"];
            }
            set
            {
                ViewState["ServiceID"] = value;
            }
        }

        /// <summary>
        /// True only when the parameter exists and holds more than whitespace, so a value of a
        /// single space counts as absent.
        /// </summary>
        private bool IsNotNull(string varName)
        {
            string var = Request.QueryString[varName];
            if (var != null && var.Trim() != string.Empty)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取或设置当前查看的雇员和查看雇员的有效性
        /// </summary>
        protected bool IsEmployeesUser
        {
            // True whenever a current employee is resolved for the request, otherwise false.
            get
            {
                if (WebUtils.CurrentEmployee != null)
                    return true;
                return false;
            }
        }
        #endregion

        #region event handler

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            this.PrepareResources(typeof(CustomBizInfoList));
            // Every request checks the permission first. Response.Redirect with one argument ends
            // the request, so users without it never reach the grid or the drop-down.
            if (!WebUtils.ValidatePermission(new Guid("02149009-7546-4DC5-873B-CFA9E2AADF5B")))
            {
                // The localized message is URL-encoded before it is appended, so its spaces and
                // punctuation survive as one query value.
                string url = "../ErrHandle/ErrorInfoNoBanner.aspx?ErrorText=";
                url += Server.UrlEncode(HRResource.GetResource("对不起，您不能进行此项操作！（原因可能是没有此项权限或范围）", "009020033809"));//对不起，您不能进行此项操作！（原因可能是没有此项权限或范围）
                Response.Redirect(url);
            }
            // On the first request, set the headers, fill the drop-down and restore any ServiceID
            // from the query string. On a postback, only rebind the grid so it reloads through
            // GetDataSource.
            if (!IsPostBack)
            {
                // Headers are set only on first load because the grid's column settings are
                // expected to persist across postbacks.
                InitialGrid();
                ServiceCollection parentServices = ServiceFactory.Instance.GetCustomServiceList();
                ddlServcieList.DataTextField = "Name";
                ddlServcieList.DataValueField = "ID";
                ddlServcieList.DataSource = parentServices;
                ddlServcieList.DataBind();
                // The placeholder's empty value is what the change handler tests to tell "no
                // selection" from a real service.
                ddlServcieList.Items.Insert(0, new ListItem(HRResource.GetResource("请选择流程类型", "009020033810"), string.Empty));//请选择流程类型
                if (IsNotNull("ServiceID"))
                {
                    // A malformed ServiceID value makes the Guid constructor throw here.
                    ServiceID = new Guid(Request.QueryString["ServiceID"]);
                    WebUtils.SetListControlSelectedItem(ddlServcieList, ServiceID.ToString(), false);
                    displayPanel.Visible = true;
                }
                else
                {
                    ddlServcieList.SelectedIndex = 0;
                    displayPanel.Visible = false;
                }
                if (IsNotNull("ServiceID"))
                {
                    // No change event fires on a first request, so the handler is called directly
                    // to bind the grid with the ServiceID from the query string.
                    this.ddlServcieList_SelectedIndexChanged(sender, e);
                }
            }
            else
            {
                // On a drop-down postback this runs with the old ServiceID from view state; the
                // change handler runs after Load and rebinds again with the new one.
                dgItemList.DataBind();
            }

        }

        #region WEB 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器
        /// 修改此方法的内容。
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // The handlers are attached during Init so they are in place before Load and before
            // postback change events are raised.
            base.OnInit(e);
        }

        /// <summary>
        ///  设计器支持所需的方法 - 不要使用代码编辑器
        ///  修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.ddlServcieList.SelectedIndexChanged += ddlServcieList_SelectedIndexChanged;
            this.dgItemList.GetDataSource += GetDataSource;
            this.Load += new System.EventHandler(Page_Load);

        }
        #endregion

        /// <summary>
        /// Column 0 keeps its own header; indexes 1 to 5 must match the grid's column layout or the
        /// wrong headers get renamed.
        /// </summary>
        private void InitialGrid()
        {
            //申请人
            dgItemList.Columns[1].HeaderText = HRResource.GetResource("申请人", "009020033806");
            //职位
            dgItemList.Columns[2].HeaderText = HRResource.GetResource("职位", "009020033765");
            //申请日期
            dgItemList.Columns[3].HeaderText = HRResource.GetResource("申请日期", "009020033807");
            //流程参与人
            dgItemList.Columns[4].HeaderText = HRResource.GetResource("流程参与人", "009020033802");
            //审批结果
            dgItemList.Columns[5].HeaderText = HRResource.GetResource("审批结果", "009020033803");
        }

        #endregion
        private DataTable dgItemList_GetDatasource()
        {
            // A null result yields an empty table with no columns rather than an exception.
            DataTable dt = ProcessInstanceFactory.Instance.GetProcessInstanceList(ServiceID, null, hdFilter.Value);
            if (dt != null)
            {
                DataTable finalDataTable = new DataTable();
                finalDataTable.Columns.Add("ID", typeof(string));
                finalDataTable.Columns.Add("emplyeename", typeof(string));
                finalDataTable.Columns.Add("positionname", typeof(string));
                // The date column is typed DateTime while the value added is CreationTime's text,
                // so the DataTable converts that text back on add.
                finalDataTable.Columns.Add("date", typeof(DateTime));
                finalDataTable.Columns.Add("Actors", typeof(string));
                finalDataTable.Columns.Add("Status", typeof(string));
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dataRow = dt.Rows[i];
                    string id = dataRow["Id"].ToString();
                    // Values are positional and must follow the column order above: ID, name,
                    // position, date, actors, status.
                    finalDataTable.Rows.Add(new object[] {id,
						dataRow["EmployeeName"].ToString(),
						dataRow["PositionName"].ToString(),
						dataRow["CreationTime"].ToString(),
                        ShowActors(id),
						dataRow["Status"].ToString()});
                }
                return finalDataTable;
            }
            else
            {
                return new DataTable();
            }
        }

        private void GetDataSource(object sender, EventArgs e)
        {
            Kingdee.Web.UI.WebControls.KDGrid grid = (Kingdee.Web.UI.WebControls.KDGrid)sender;
            DataTable dt = dgItemList_GetDatasource();
            grid.DataSource = dt;
            // The key field must equal the "ID" column built above, so each grid row is keyed by
            // its process instance ID.
            grid.DataKeyField = "ID";
        }


        /// <summary>
        /// Example: with the activity in progress, "Name" becomes "&lt;b&gt;Name&lt;/b&gt;"; any
        /// other state returns the name unchanged.
        /// </summary>
        private string SetActiveTag(string participantName, ActivityInstance activityIns)
        {
            if (activityIns.State == ActivityInstanceState.InProgress)
            {
                return "<b>" + participantName + "</b>";
            }
            else
            {
                return participantName;
            }
        }

        /// <summary>
        /// Reads Participants[0] before anything else, so the activity must have at least one
        /// participant; returns null when the process has no instance of this activity.
        /// </summary>
        private string GetParticipant(ProcessInstance processIns, Activity activity)
        {
            Participant participant = activity.Participants[0];
            ActivityInstance activityIns = processIns.GetActivityInstance(activity);
            if (activityIns == null)
            {//该活动节点不存在
                return null;
            }
            if ((participant.Type == ParticipantType.AuditedEmpSupervisor) ||
                (participant.Type == ParticipantType.AuditedEmpTeamLeader))
            {
                if (activityIns != null)
                {
                    // For supervisor or team-leader participants the real people come from the
                    // activity instance: current actors first, then the previous actors when none
                    // are assigned.
                    UserCollection users = activityIns.Actors;
                    if (users.Count == 0)
                    {
                        users = activityIns.PreActors;
                    }
                    if (users.Count == 1)
                    {
                        Employee emp = users[0].Owner;
                        // A single user shows as "name (unit )"; several are rendered as an HTML
                        // ordered list, and no users at all gives null.
                        return SetActiveTag(emp.Name + " (" + emp.OrganizationalUnit.Name + " )", activityIns);
                    }
                    else if (users.Count > 1)
                    {
                        return SetActiveTag(FormatActors(users), activityIns);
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
                    // Other participant types show the participant's configured name, bolded when
                    // the activity is in progress.
                    return SetActiveTag(ParticipantUtils.GetParticipantName(participant), activityIns);
                }
                else
                {
                    return ParticipantUtils.GetParticipantName(participant);
                }
            }
        }

        private ProcessInstance GetProcessInstance(DataRow dr)
        {
            if (dr == null)
            {
                return null;
            }
            // The row is wrapped as-is, so it must carry the columns the ProcessInstance
            // constructor reads.
            return new ProcessInstance(dr);
        }

        protected string ShowServiceName(System.Data.DataRow dr)
        {
            ProcessInstance pro = GetProcessInstance(dr);
            if (pro == null)
            {
                return null;
            }
            // Null either when the row is null or when no service is found for the instance's
            // process ID.
            Service serCustom = (Service)ServiceFactory.Instance.GetServiceByProcessId(pro.ProcessId.ToString());
            if (serCustom != null)
                return serCustom.Name;
            return null;
        }
        /// <summary>
        /// 显示沿用该业务信息的流程参与人
        /// </summary>
        /// <param name="users"></param>
        /// <returns></returns>
        public string FormatParticipants(ArrayList users)
        {
            // Null or empty input gives an empty string instead of an empty list.
            if (users == null || users.Count == 0)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("<ol type=\"1\">");
            for (int i = 0; i < users.Count; i++)
            {

                sb.Append("<li> ");
                // Each item is written with its ToString form and no closing li tag; two items A
                // and B give <ol type="1"><li> A<li> B</ol>.
                sb.Append(users[i]);
            }
            sb.Append("</ol>");
            return sb.ToString();
        }
        /// <summary>
        /// 显示沿用该业务信息的流程参与人
        /// </summary>
        /// <param name="users"></param>
        /// <returns></returns>
        public static string FormatActors(UserCollection users)
        {
            if (users == null || users.Count == 0)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("<ol type=\"1\">");
            for (int i = 0; i < users.Count; i++)
            {
                Employee emp = users[i].Owner;
                sb.Append("<li> ");
                // Each user's owning employee and that employee's unit must be set; a user named X
                // in unit Sales adds "<li> X (Sales )".
                sb.Append(emp.Name);
                sb.Append(" (");
                sb.Append(emp.OrganizationalUnit.Name);
                sb.Append(" )");
            }
            sb.Append("</ol>");
            return sb.ToString();
        }

        protected string ShowPosition(System.Data.DataRow dr)
        {
            if (dr == null)
            {
                return null;
            }
            // Null when the initiator's employee record is not found or has no primary position.
            Employee em = Employee.GetEmployee(DbUtils.GetGuidValue(dr["InitiatorEmId"]));
            // Both lookups read the same InitiatorEmId column, so name and position always
            // describe the same employee.
            if (em == null || em.PrimaryPosition == null)
                return null;
            else
                return em.PrimaryPosition.Name;
        }

        protected string ShowDate(System.Data.DataRow dr)
        {
            if (dr == null)
            {
                return null;
            }
            // Formatted with the current culture's short date pattern.
            return DbUtils.GetDateTimeValue(dr["CreationTime"]).ToShortDateString();
        }

        protected string ShowName(System.Data.DataRow dr)
        {
            if (dr == null)
            {
                return null;
            }
            // Null when no employee is found for the initiator ID.
            Employee em = Employee.GetEmployee(DbUtils.GetGuidValue(dr["InitiatorEmId"]));
            if (em == null)
                return null;
            else
                return em.Name;
        }

        protected string ShowStatus(System.Data.DataRow dr)
        {
            ProcessInstance processIns = GetProcessInstance(dr);
            if (processIns == null)
            {
                return null;
            }
            // In progress maps to the pending label, completed to the approved label and
            // terminated to the returned label; any other state gives null.
            switch (processIns.State)
            {
                case ProcessInstanceState.Inprogress:
                    return HRResource.GetResource("审批中", "009020033811");
                case ProcessInstanceState.Completed:
                    return HRResource.GetResource("同意", "009020033812");
                case ProcessInstanceState.Terminated:
                    return HRResource.GetResource("退回", "009020033813");
                default:
                    return null;
            }
        }

        private void ddlServcieList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing the placeholder only hides the panel; the previous ServiceID stays in view
            // state and is used by later rebinds.
            if (ddlServcieList.SelectedItem.Value != string.Empty)
            {
                // The value must be a Guid string, which holds for items bound from the services'
                // ID field.
                ServiceID = new Guid(ddlServcieList.SelectedItem.Value);
                this.dgItemList.DataBind();
                displayPanel.Visible = true;
            }
            else
            {
                displayPanel.Visible = false;
            }
        }
    }
}
