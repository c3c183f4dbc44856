/*
 * Shows the skills of one employee, chosen by the emid query value, in a grid. The grid gets its
 * rows through its GetDataSource event, which builds an Employee and hands back its Skills, keyed
 * by each skill's ID. The employee's name and primary-position name are looked up once on first
 * load and kept in view state, so postbacks restore them without reloading the employee.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Kingdee.ERP.HRMS.Common;

namespace HrWebUIV92.Report {
    /// <summary>
    /// EmployeeSkillList 的摘要说明。
    /// </summary>
    public class EmployeeSkillList : System.Web.UI.Page {
        protected KDGrid dgItemList;
        /// <summary>
        /// Stays Guid.Empty when the query has no emid.
        /// </summary>
        protected System.Guid m_emid;
        protected string m_empName;
        protected string m_empPosition;

        private void Page_Load(object sender, System.EventArgs e) {
           
            //放置用户代码以初始化页面
            if (this.ViewState["EmployeeName"] != null)
                m_empName = this.ViewState["EmployeeName"].ToString();

            if (this.ViewState["PositionName"] != null)
                m_empPosition = this.ViewState["PositionName"].ToString();
            // The ID is parsed again on every request because fields do not persist between
            // postbacks; a string that is not a GUID makes the Guid constructor throw.
            if (Request.QueryString["emid"] != null && Request.QueryString["emid"] != "") {
                m_emid = new Guid(Request.QueryString["emid"]);
            }
            if (!IsPostBack) {
                this.dgItemList.DataBind();

                Employee emp = new Employee(m_emid);
                m_empName = emp.Name;
                // When the employee has no primary position, the fixed text meaning "no position
                // yet" is shown instead.
                if (emp.PrimaryPosition != null)
                    m_empPosition = emp.PrimaryPosition.Name;
                else m_empPosition = "暂无职位";

                //保存员工的姓名以及职位的描述
                this.ViewState["EmployeeName"] = m_empName;
                // Together with the name, this lets the checks at the top of Page_Load refill the
                // fields on postbacks.
                this.ViewState["PositionName"] = m_empPosition;


            }
        }

        /// <summary>
        /// Builds a new Employee from m_emid on each call and returns its Skills collection.
        /// </summary>
        protected ICollection GetDatasource() {
            ICollection dataSource;
            Employee emp = new Employee(m_emid);
            dataSource = emp.Skills;
            return dataSource;
        }


        private void dgItemList_GetDataSource(object sender, EventArgs e) {
            KDGrid ls = (KDGrid)sender;
            ls.DataSource = GetDatasource();
            // Rows are keyed by the ID property of each skill object.
            ls.DataKeyField = "ID";
        }

        #region Web 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        protected override void OnInit(EventArgs e) {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent() {
            this.dgItemList.GetDataSource += new System.EventHandler(this.dgItemList_GetDataSource);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
