/*
 * Lists recruitment plan process instances in a grid. Rows come from
 * RecruitPlan.GetProcessInstanceList, called with the hidden filter value whenever the grid binds,
 * and the grid binds on every request. The protected Show methods take one DataRow each and look
 * up the initiating employee or format the creation date. GetParticipant, SetActiveTag and the two
 * Format methods turn workflow participants into HTML: a name, or a numbered list of names, shown
 * in bold while the activity is running.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;
using Kingdee.ERP.HRMS.Common;
using WorkflowFD = Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.RCSystem;

using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using System.Web.Security;

namespace HrWebUIV92.WorkflowExcute
{
    public class RecruitPlanInfoList : KDBasePage
    {
        protected System.Web.UI.WebControls.DropDownList ddlServcieList;
        /// <summary>
        /// The filter value is passed unchanged to GetProcessInstanceList on each bind.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdFilter;
        protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;
        #region 初始化表格
        /// <summary>
        /// Sets header texts for columns 1 to 8 by index; column 0 is left unchanged. Headers are
        /// set only on the first request.
        /// </summary>
        private void InitialGrid()
        {
            //申请人
            dgItemList.Columns[1].HeaderText = HRResource.GetResource("申请人", "009020033806");
            //职位
            dgItemList.Columns[2].HeaderText = HRResource.GetResource("职位", "009020033765");
            //计划名称
            dgItemList.Columns[3].HeaderText = HRResource.GetResource("计划名称", "009020033976");
            //起止日期
            dgItemList.Columns[4].HeaderText = HRResource.GetResource("起止日期", "009020033977");
            //预算费用
            dgItemList.Columns[5].HeaderText = HRResource.GetResource("预算费用", "009020033978");
            //申请日期
            dgItemList.Columns[6].HeaderText = HRResource.GetResource("申请日期", "009020033807");
            //流程参与人
            dgItemList.Columns[7].HeaderText = HRResource.GetResource("流程参与人", "009020033802");
            //审批结果
            dgItemList.Columns[8].HeaderText = HRResource.GetResource("审批结果", "009020033803");

        }
        #endregion
        #region 页面加载
        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(RecruitPlanInfoList));
            if (!IsPostBack)
            {
                InitialGrid();
            }
            // Binding on every request raises GetDataSource, so the list is fetched again after
            // each postback.
            dgItemList.DataBind();

        }

        #endregion
        #region 表格中数据获取

        private DataTable dgItemList_GetDatasource()
        {
            return RecruitPlan.GetProcessInstanceList(hdFilter.Value);
        }
        /// <summary>
        /// Returns true only when the query string has the key and its value is not blank; for
        /// example, "  " gives false.
        /// </summary>
        private bool IsNotNull(string varName)
        {
            string tempStr = Request.QueryString[varName];
            if ((tempStr != null) && (tempStr.Trim() != string.Empty))
            {
                return true;
            }
            return false;
        }

        #endregion
        #region 表格模板设置

        private void GetDataSource(object sender, System.EventArgs e)
        {
            // DataKeyField "ID" must name a column of the table that GetProcessInstanceList
            // returns.
            dgItemList.DataSource = dgItemList_GetDatasource();
            dgItemList.DataKeyField = "ID";
        }

        #endregion
        #region 设置当前活动
        /// <summary>
        /// Wraps the name in &lt;b&gt; only while the activity instance is in the Running state;
        /// otherwise the name is returned as is.
        /// </summary>
        private string SetActiveTag(string participantName, WorkflowFD.ActivityInstance activityIns)
        {
            if (activityIns.State == WorkflowFD.ActivityInstanceState.Running)
            {
                return "<b>" + participantName + "</b>";
            }
            else
            {
                return participantName;
            }
        }
        /// <summary>
        /// 格式处理流程参与者
        /// </summary>
        /// <param name="processIns"></param>
        /// <param name="activity"></param>
        /// <returns></returns>
        private string GetParticipant(WorkflowFD.ProcessInstance processIns, WorkflowFD.Activity activity)
        {
            // Only the first participant of the activity is used. With no activity instance the
            // result is null.
            Kingdee.ERP.HRMS.Base.Workflow.Participant participant = activity.Participants[0];
            Kingdee.ERP.HRMS.Base.Workflow.ActivityInstance activityIns = processIns.GetActivityInstance(activity);
            if (activityIns == null)
            {
                return null;
            }
            // 如果是人的话,  取得所有办理人的信息
            if (participant.Type == WorkflowFD.ParticipantType.Originator || participant.Type == WorkflowFD.ParticipantType.Role)
            {
                // For originator and role participants, current actors are listed, or the previous
                // actors when there are none. One actor gives "Name (Unit )", two or more give an
                // ordered list, and none gives null.
                if (activityIns != null)
                {
                    UserCollection actors;
                    actors = activityIns.Actors;

                    //如果为空
                    if (actors.Count == 0)
                        actors = activityIns.PreActors;
                    //只有一个办理人的时候
                    if (actors.Count == 1)
                    {
                        Employee em = actors[0].Owner;
                        // Example: one actor named Li in unit Sales, on a running activity, gives
                        // "<b>Li (Sales )</b>".
                        return SetActiveTag(em.Name + " (" + em.OrganizationalUnit.Name + " )", activityIns);
                    }
                    else if (actors.Count > 1)
                    {
                        return SetActiveTag(FormatActors(actors), activityIns);
                    }
                    else
                        return null;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                // 对其它办理人员类型, 显示名称
                if (activityIns != null)
                    return SetActiveTag(Kingdee.ERP.HRMS.Base.Workflow.ParticipantUtils.GetParticipantName(participant), activityIns);
                else
                    return Kingdee.ERP.HRMS.Base.Workflow.ParticipantUtils.GetParticipantName(participant);
            }
        }

        /// <summary>
        /// Returns an empty string for null or empty input. Each item is appended through its
        /// string form: ["A","B"] gives "&lt;ol type="1"&gt;&lt;li&gt; A&lt;li&gt; B&lt;/ol&gt;".
        /// </summary>
        public string FormatParticipants(System.Collections.ArrayList users)
        {
            if ((users == null) || (users.Count == 0))
            {
                return string.Empty;
            }
            StringBuilder builder1 = new StringBuilder();
            builder1.Append("<ol type=\"1\">");
            for (int num1 = 0; num1 < users.Count; num1++)
            {
                builder1.Append("<li> ");
                builder1.Append(users[num1]);
            }
            builder1.Append("</ol>");
            return builder1.ToString();
        }
        /// <summary>
        /// Same list format as FormatParticipants, but each entry is the owning employee's name
        /// followed by its unit name in parentheses. Null or empty input gives an empty string.
        /// </summary>
        public static string FormatActors(UserCollection users)
        {
            if ((users == null) || (users.Count == 0))
            {
                return string.Empty;
            }
            StringBuilder builder1 = new StringBuilder();
            builder1.Append("<ol type=\"1\">");
            for (int num1 = 0; num1 < users.Count; num1++)
            {
                Employee em = users[num1].Owner;
                builder1.Append("<li> ");
                builder1.Append(em.Name);
                builder1.Append(" (");
                builder1.Append(em.OrganizationalUnit.Name);
                builder1.Append(" )");
            }
            builder1.Append("</ol>");
            return builder1.ToString();
        }
        #endregion

        #region 表格列事件
        #region 申请职位
        /// <summary>
        /// Looks up the initiator by the InitiatorEmId column and returns the name of that
        /// employee's primary position. It returns null when the row, the employee or the position
        /// is missing.
        /// </summary>
        protected string ShowPosition(DataRow dr)
        {
            if (dr == null)
                return null;
            Employee em = Employee.GetEmployee(DbUtils.GetGuidValue(dr["InitiatorEmId"]));
            if (em == null || em.PrimaryPosition == null)
            {
                return null;
            }
            return em.PrimaryPosition.Name;
        }
        #endregion

        #region 申请日期
        /// <summary>
        /// Formats CreationTime as a short date under the current culture; a null row gives null.
        /// </summary>
        protected string ShowDate(DataRow dr)
        {
            if (dr == null)
                return null;
            return DbUtils.GetDateTimeValue(dr["CreationTime"]).ToShortDateString();
        }
        #endregion

        #region 申请人
        /// <summary>
        /// Returns the name of the employee found by InitiatorEmId, or null when the row or the
        /// employee is missing.
        /// </summary>
        protected string ShowName(DataRow dr)
        {
            if (dr == null)
                return null;
            Employee em = Employee.GetEmployee(DbUtils.GetGuidValue(dr["InitiatorEmId"]));
            if (em == null)
            {
                return null;
            }
            return em.Name;
        }
        #endregion
        #endregion

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// The grid's GetDataSource and the page's Load handlers are attached before base.OnInit
        /// runs.
        /// </summary>
        protected override void OnInit(EventArgs e)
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
        /// Rebinds the grid, which calls GetDataSource again.
        /// </summary>
        private void ddlServcieList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.dgItemList.DataBind();
        }
    }
}
