/*
 * Shows an employee's name and primary position for the contract-expiry notice page. The first
 * request reads EmployeeID from the query, loads the employee and caches name and position in
 * ViewState. Every request copies the cached values back into the protected fields, so postbacks
 * keep them without reloading the employee. An employee without a primary position gets a fixed
 * "no position" text.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.WebControls;

namespace HrWebUIV92.Report
{
    /// <summary>
    /// 合同到期提示
    /// </summary>

    public class EmpPactInfo : System.Web.UI.Page
    {
        protected string m_empName;
        protected Kingdee.ERP.HRMS.WebControls.EmployeeSingletonInfoViewerControl singletonview;
        protected string m_empPosition;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // On the first load these entries are still empty, so the fields are filled by the
            // block below instead.
            if (this.ViewState["EmployeeName"] != null)
            {
                m_empName = this.ViewState["EmployeeName"].ToString();
            }

            if (this.ViewState["PositionName"] != null)
            {
                m_empPosition = this.ViewState["PositionName"].ToString();
            }

            if (!this.Page.IsPostBack)
            {
                //1.设置头部#员工基本信息------------------------begin-------
                Guid id;
                Employee emp;

                // EmployeeID must be a GUID string; a missing or malformed value throws here.
                id = new Guid(Request.Params["EmployeeID"]);
                emp = new Employee(id);

                m_empName = emp.Name;
                if (emp.PrimaryPosition != null)
                {
                    m_empPosition = emp.PrimaryPosition.Name;
                }
                else
                {
                    m_empPosition = "暂无职位";
                }

                this.ViewState["EmployeeName"] = m_empName;
                this.ViewState["PositionName"] = m_empPosition;

                //1.设置头部#员工基本信息--------------------------------end---
            }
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
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
    }
}
