/*
 * Page that lists workflow process instances for a training plan process in a KDGrid. The grid
 * gets its rows through its GetDataSource event. The handler answers with the instance list for
 * one fixed process identifier, filtered by the hidden hdFilter value and keyed on ID. Page_Load
 * localizes the column headers on the first request and rebinds the grid on every request. The
 * remaining helpers turn workflow participants and actors into display HTML, with participants of
 * still-running activities shown in bold.
 */
using System;
using System.Collections;
using System.Data;
using System.Web.UI.WebControls;
using System.Text;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.TRSystem;

namespace HrWebUIV92.WorkflowExcute
{
    /// <summary>
    ///页面说明：
    ///	培训外请内引申请单审批已完成记录查询列表Web页面
    /// </summary>
    public class TrainOuterInfoList : Kingdee.HR.Base.KDBasePage
    {


        #region 页面组件

        protected System.Web.UI.WebControls.DropDownList ddlServcieList;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdFilter;
        protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;
        #endregion

        /// <summary>
        /// 初始化界面上列表数据
        /// </summary>
        private void InitialGrid()
        {		//列表"申请人"列
            ((System.Web.UI.WebControls.DataGrid)(this.dgItemList)).Columns[1].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("申请人", "009020033806");
            //列表"职位"列
            ((System.Web.UI.WebControls.DataGrid)(this.dgItemList)).Columns[2].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("职位", "009020033765");
            //列表"申请日期"列
            ((System.Web.UI.WebControls.DataGrid)(this.dgItemList)).Columns[3].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("申请日期", "009020033807");
            //状态"流程参与人"列
            ((System.Web.UI.WebControls.DataGrid)(this.dgItemList)).Columns[4].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("流程参与人", "009020033802");
            //状态"审批结果"列
            ((System.Web.UI.WebControls.DataGrid)(this.dgItemList)).Columns[5].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("审批结果", "009020033803");

        }
        /// <summary>
        /// 页面加载事件处理方法
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置页面初始化使用代码
            base.PrepareResources(typeof(TrainOuterInfoList));
            if (!IsPostBack)
            {
                // Sets header text for grid columns 1 to 5 from the resource table. Column 0 keeps
                // its designed header, so the grid needs at least six columns.
                this.InitialGrid();

            }

            // Runs on every request, postbacks included. The rows come from the GetDataSource
            // handler wired in InitializeComponent.
            this.dgItemList.DataBind();
        }
        /// <summary>
        /// Builds an empty table named ShowProcessInsStatus with eight string columns; no rows are
        /// added here.
        /// </summary>
        private DataTable CreateTable()
        {
            DataTable table = new DataTable("ShowProcessInsStatus");
            table.Columns.Add("ID", typeof(string));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("OrgUnit", typeof(string));
            table.Columns.Add("Position", typeof(string));
            table.Columns.Add("StartTime", typeof(string));
            table.Columns.Add("Interval", typeof(string));
            table.Columns.Add("Actors", typeof(string));
            table.Columns.Add("Status", typeof(string));
            return table;
        }
        /// <summary>
        /// 定义列表数据源
        /// </summary>
        /// <returns></returns>
        private DataTable dgItemList_GetDatasource()
        {
            // The first argument is a fixed process identifier. The second is whatever filter text
            // the client left in the hidden hdFilter field, passed through unchanged.
            return TrainPlan.GetProcessInstanceList("060A37FE-E993-49AB-A382-DFCAFF8EAD86", this.hdFilter.Value);
        }

        private bool IsNotNull(string varName)
        {
            // True only when the query-string value exists and is not blank after trimming, so a
            // value of only spaces counts as absent.
            string querystring = Request.QueryString[varName];
            if ((querystring != null) && (querystring.Trim() != string.Empty))
            {
                return true;
            }
            return false;
        }



        /// <summary>
        /// 给列表传入数据源和设置主键字段
        /// </summary>
        private void GetDataSource(object sender, System.EventArgs e)
        {
            // The grid that raises the event is taken from sender, and its rows are keyed by the
            // ID column.
            Kingdee.Web.UI.WebControls.KDGrid dg = (Kingdee.Web.UI.WebControls.KDGrid)sender;
            dg.DataSource = dgItemList_GetDatasource();
            dg.DataKeyField = "ID";
        }
        /// <summary>
        /// 高亮度显示
        /// </summary>
        /// <returns></returns>
        private string SetActiveTag(string participantName, ActivityInstance activityIns)
        {
            // Only a Running activity instance gets its participant text wrapped in b tags; any
            // other state returns the text unchanged.
            if (activityIns.State == ActivityInstanceState.Running)
            {
                return "<b>" + participantName + "</b>";
            }
            else
            {
                return participantName;
            }

        }
        /// <summary>
        /// 取得参与者
        /// </summary>
        private string GetParticipant(ProcessInstance processIns, Activity activity)
        {
            // Only the first participant defined on the activity is used.
            Participant p = activity.Participants[0];
            ActivityInstance actIns = processIns.GetActivityInstance(activity);

            // An activity with no instance in this process yields null before the participant type
            // is checked.
            if (actIns == null)
            {

                return null;
            }

            // 参与者的具体人Actor
            if (p.Type == ParticipantType.Actors || p.Type == ParticipantType.PreviousActors)
            {
                if (actIns != null)
                {
                    UserCollection actors = actIns.Actors;
                    if (actors.Count == 0)
                    {
                        actors = actIns.PreActors;
                    }
                    if (actors.Count == 1)
                    {
                        Employee owner = actors[0].Owner;
                        return this.SetActiveTag(owner.Name + " (" + owner.OrganizationalUnit.Name + " )", actIns);
                    }
                    else if (actors.Count > 1)
                    {
                        return SetActiveTag(FormatActors(actors), actIns);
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
                // Any other participant type shows its configured name, bolded when the activity
                // is running.
                if (actIns != null)
                {
                    return this.SetActiveTag(ParticipantUtils.GetParticipantName(p), actIns);
                }
                else
                {
                    return ParticipantUtils.GetParticipantName(p);
                }
            }
        }
        /// <summary>
        /// 将ArrayList格式化并便于展示
        /// </summary>
        /// <param name="users"></param>
        /// <returns></returns>
        public string FormatParticipants(ArrayList users)
        {
            // Null or empty input gives an empty string. Otherwise each item becomes an li
            // element, left unclosed, inside an ol with type "1", in the order of the list.
            if (users == null || users.Count == 0)
            {
                return string.Empty;
            }
            else
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("<ol type=\"1\">");
                for (int i = 0; i < users.Count; i++)
                {
                    builder.Append("<li> ");
                    builder.Append(users[i]);
                }
                builder.Append("</ol>");

                return builder.ToString();
            }

        }
        /// <summary>
        /// 将UserCollection格式化，便于展示
        /// </summary>
        /// <param name="users"></param>
        /// <returns></returns>
        public static string FormatActors(UserCollection users)
        {
            // Uses the same list layout as FormatParticipants, but each entry is the owner's name
            // followed by the unit name in parentheses. Null or empty input gives an empty string.
            if (users == null || users.Count == 0)
            {
                return string.Empty;
            }
            else
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("<ol type=\"1\">");
                for (int i = 0; i < users.Count; i++)
                {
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
        }

        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法。
        /// </summary>
        private void InitializeComponent()
        {
            this.dgItemList.GetDataSource += new System.EventHandler(this.GetDataSource);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        private void ddlServcieList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebinds the grid when the service selection changes.
            this.dgItemList.DataBind(); ;
        }
    }
}
