/*
 * Shows one employee's training records in a grid, with the employee's name and primary position,
 * for the employee named by the EmployeeID query-string value. Every request parses that value
 * into view state and throws if it is absent. On first load the page binds the grid, looks up the
 * employee, and caches the name and position in view state so postbacks can restore them. The grid
 * gets its rows from its GetDataSource handler, which queries attendee rows joined to plan
 * activities and activity subjects.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HistorySystem;

namespace HrWebUIV92.Report
{
    /// <summary>
    /// 员工培训变化历史表
    /// </summary>
	public class EmpTrainingChangingHistory : Page
	{
        protected KDGrid dgItemList;
        #region 自定义变量
        /// <summary>
        /// Employee name shown on the page, restored from view state on postbacks or read from the
        /// Employee lookup on first load.
        /// </summary>
        protected string m_empName;
        /// <summary>
        /// Falls back to 暂无职位 when the employee has no primary position.
        /// </summary>
        protected string m_empPosition;
        /// <summary>
        /// 当前员工ID
        /// </summary>
        protected Guid EmployeeID { get { return (Guid)ViewState["EmployeeID"]; } set { ViewState["EmployeeID"] = value; } }
        #endregion

        #region 页面事件
        private void Page_Load(object sender, EventArgs e)
        {
            if (ViewState["EmployeeName"] != null)
            {
                this.m_empName = ViewState["EmployeeName"].ToString();
            }
            if (ViewState["PositionName"] != null)
            {
                this.m_empPosition = ViewState["PositionName"].ToString();
            }
            // Runs on postbacks too, so the query string must keep EmployeeID; text that is not a
            // valid Guid makes the Guid constructor throw.
            if (Request.QueryString["EmployeeID"] != null && Request.QueryString["EmployeeID"] != string.Empty)
            {
                //员工ID
                EmployeeID = new Guid(Request.QueryString["EmployeeID"]);               
            }
            else
            {
                throw new ArgumentNullException("EmployeeID 参数不应该为空!");
            }

            if (!this.IsPostBack)
            {
                // dgItemList_GetDataSource reads EmployeeID, which was already set above.
                dgItemList.DataBind();
                //得到查询条件中的员工ID
                Guid employeeId = new Guid(Request.QueryString["EmployeeID"]);
                Employee employee = new Employee(employeeId);
                m_empName = employee.Name;//查询条件
                if (employee.PrimaryPosition != null)
                    m_empPosition = employee.PrimaryPosition.Name;
                else
                    m_empPosition = "暂无职位";
                //当前窗口绑定员工名和职位信息
                ViewState["EmployeeName"] = m_empName;
                // Cached because postbacks skip this branch and read these values back at the top
                // of Page_Load.
                ViewState["PositionName"] = m_empPosition;
            }

        }

        #region 获得数据集
        /// <summary>
        /// 获得数据集
        /// </summary>
        /// <returns></returns>
		protected DataTable GetDataSource()
		{
            //培训计划活动、培训计划活动参与者、活动
            //培训，必须先有培训活动（培训计划中审核的那些活动），才能挑选活动的受训者，挑选出来的受训者是一个集合，这个集合需要有个记录信息，所有这个培训计划活动参与者
            //必须有活动、计划、参与者
            //员工、培训活动、是否签合同、开始时间、举办部门、培训费
            //当前员工用TR_Attendee表存储，根据此表查
            string sqlstring = "SELECT A.EmpID, C.Subject,B.HasContract, B.StartTime,B.OrganizingDept,A.Cost "
                + " FROM TR_ActivityBase C RIGHT OUTER JOIN TR_TrainingPlanActivity B ON C.ID = B.ActivityBaseID RIGHT OUTER JOIN TR_Attendee A "
                + " ON B.ID = A.TrainingPlanActivityID " +
                 "Where A.EmpID='" + EmployeeID.ToString() + "'";
            
            // The right outer joins keep each attendee row of the employee even when its plan
            // activity or activity base is missing; those columns are then null.
            return DefaultRecoder.LoadData(sqlstring);
		}

		private void dgItemList_GetDataSource(object sender, System.EventArgs e)
		{
            KDGrid grid = (KDGrid)sender;
            grid.DataSource = this.GetDataSource();
            // Every row has the same EmpID, because the query filters on a single employee.
            grid.DataKeyField = "EmpID";
		}
		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent attaches Page_Load before base.OnInit runs, ahead of the Load
			// event.
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器 
		///		修改此方法的内容。
		/// </summary>
        private void InitializeComponent()
        {
            this.dgItemList.GetDataSource += new System.EventHandler(this.dgItemList_GetDataSource);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
        #endregion
	}
}
