/*
 * Supplies the transfer-in specifics to the WorkflowInfoList base: a fixed service id, the
 * Wf_biz_TransferInInfo business table and a GetData override. GetData reads the service's process
 * instances for that table with the hdFilter value. It copies them into an eight-column string
 * table, filling full values only for rows around the grid's current page and leaving the rest
 * blank but present. Page_Load only localizes the column headers, and only on the first request.
 */
namespace HrWebUIV92.WorkflowExcute
{
    using Kingdee.ERP.HRMS.Base.Workflow;
    using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
    using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
    using Kingdee.ERP.HRMS.Common;
    using Kingdee.ERP.HRMS.WebUI;
    using Kingdee.HR.Base;
    using Kingdee.Web.UI.WebControls;
    using System;
    using System.Data;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class TransferInInfoList : WorkflowInfoList
    {
        protected override Guid ServiceID { get { return this.serviceID; } }

        protected override string BizTable { get { return "Wf_biz_TransferInInfo"; } }

        /// <summary>
        /// True exactly when WebUtils.CurrentEmployee is non-null.
        /// </summary>
        protected bool IsEmployeesUser
        {
            get
            {
                if (WebUtils.CurrentEmployee != null)
                {
                    return true;
                }
                return false;
            }
        }

        protected override System.Data.DataTable GetData()
        {
            System.Data.DataTable bizData = ProcessInstanceFactory.Instance.GetProcessInstanceList(this.serviceID, this.BizTable, this.hdFilter.Value);
            if (bizData != null)
            {
                DataTable disData = new DataTable();
                disData.Columns.Add("ID", typeof(string));
                disData.Columns.Add("employeename", typeof(string));
                disData.Columns.Add("position", typeof(string));
                disData.Columns.Add("todate", typeof(string));
                disData.Columns.Add("CreationTime", typeof(string));
                disData.Columns.Add("SynPaDate", typeof(string));
                disData.Columns.Add("Actors", typeof(string));
                disData.Columns.Add("Status", typeof(string));
                // Start of the current page window: e.g. CurrentPageIndex 2 with PageSize 10 gives
                // 20, and rows with i from 20 to 30 inclusive get full values.
                int indexPage = this.dgItemList.CurrentPageIndex * this.dgItemList.PageSize;
                for (int i = 0; i < bizData.Rows.Count; i++)
                {
                    DataRow dr = bizData.Rows[i];
                    string id = dr["Id"].ToString();

                    if (i >= indexPage && i <= (indexPage + this.dgItemList.PageSize))
                    {
                        // Only rows inside the window pay for the ShowValue and ShowActors
                        // lookups; CreationTime and Status come straight from the row.
                        disData.Rows.Add(id, ShowName(dr), ShowPosition(dr), ShowPlanDate(dr), dr["CreationTime"].ToString(),
                            ShowValue(dr, "同步工资生效日期"), this.ShowActors(id), dr["Status"].ToString());
                    }
                    else
                    {
                        // Rows outside the window keep only their ID, so the table still has one
                        // row per instance.
                        disData.Rows.Add(id, "", "", "", "", "", "", "");
                    }
                }
                return disData;
            }
            // A null result gives an empty table with no columns.
            return new System.Data.DataTable();
        }

        /// <summary>
        /// Position, planned date and name each come from ShowValue with a fixed field caption.
        /// </summary>
        protected string ShowPosition(System.Data.DataRow dr)
        {
            return ShowValue(dr, "借调后调回的职位");
        }

        protected string ShowPlanDate(System.Data.DataRow dr)
        {
            return ShowValue(dr, "拟生效日期");
        }

        protected string ShowName(System.Data.DataRow dr)
        {
            return ShowValue(dr, "借调对象");
        }

        private void InitialGrid()
        {
            this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("借调对象", "009020034031");
            this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("借调后调回的职位", "009020034032");
            this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("生效日期", "009020034005");
            this.dgItemList.Columns[4].HeaderText = HRResource.GetResource("申请日期", "009020033841");
            this.dgItemList.Columns[5].HeaderText = HRResource.GetResource("同步工资生效日期", "009019052346");
            this.dgItemList.Columns[6].HeaderText = HRResource.GetResource("流程参与人", "009020033802");
            this.dgItemList.Columns[7].HeaderText = HRResource.GetResource("审批结果", "009020033803");
        }

        /// <summary>
        /// Set when the page object is created, so ServiceID is ready before any page event runs.
        /// </summary>
        private Guid serviceID = new Guid("3DA11C5D-F378-45DA-B27A-7FD587DFA266");

        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(TransferInInfoList));
            if (!this.IsPostBack)
            {
                InitialGrid();
            }
        }

        protected override void OnInit(System.EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
