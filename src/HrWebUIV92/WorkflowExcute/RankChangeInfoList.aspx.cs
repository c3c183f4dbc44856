/*
 * Lists the workflow instances of the service identified by serviceID and stored in
 * HR_Wf_biz_RankChangeInfo, for the grid held by the WorkflowInfoList base. GetData fetches every
 * instance that matches the hidden filter and builds an eleven-column string table with one row
 * per instance. Only the rows inside the current page window are filled through the base's
 * ShowValue and ShowActors; the rest hold only an ID. InitialGrid localizes the headers of grid
 * columns 1 to 10 on the first load.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;

using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;

namespace HrWebUIV92.WorkflowExcute
{
	/// <summary>
	/// RankChangeInfoList 的摘要说明。
	/// </summary>
    public class RankChangeInfoList :  WorkflowInfoList
    {
        /// <summary>
        /// Fixed service identifier, returned by ServiceID and passed directly to the instance
        /// query.
        /// </summary>
        private System.Guid serviceID = new System.Guid("FA952CF9-604D-4B24-9702-3D9E1D8174EF");

        /// <summary>
        /// Labels grid columns 1 through 10; column 0 keeps the header from markup.
        /// </summary>
        private void InitialGrid()
        {
            this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("职员姓名", "009019033064");
            this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("所属部门", "009020033844");
            this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("职位", "009020033765");
            this.dgItemList.Columns[4].HeaderText = HRResource.GetResource("变动类型", "009020033964");
            this.dgItemList.Columns[5].HeaderText = HRResource.GetResource("变动原因", "009020033965");
            this.dgItemList.Columns[6].HeaderText = HRResource.GetResource("生效日期", "009020033966");
            this.dgItemList.Columns[7].HeaderText = HRResource.GetResource("申请日期", "009020033807");
            this.dgItemList.Columns[8].HeaderText = HRResource.GetResource("同步工资生效日期", "009019052346");
            this.dgItemList.Columns[9].HeaderText = HRResource.GetResource("流程参与人", "009020033802");
            this.dgItemList.Columns[10].HeaderText = HRResource.GetResource("审批结果", "009020033803");
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            this.PrepareResources(typeof(RankChangeInfoList));
            // Headers are set on the first request only, not on postbacks.
            if (!this.IsPostBack)
            {
                InitialGrid();
            }
        }

        protected override Guid ServiceID
        {
            get { return serviceID; }
        }

        protected override string BizTable
        {
            get { return "HR_Wf_biz_RankChangeInfo"; }
        }

        /// <summary>
        /// True when WebUtils.CurrentEmployee is set for the current request, otherwise false.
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

        protected override DataTable GetData()
        {
            // The hidden filter value is passed unchanged; a null result yields an empty table
            // with no columns.
            DataTable table = ProcessInstanceFactory.Instance.GetProcessInstanceList(serviceID, BizTable, this.hdFilter.Value);
            if (table != null)
            {
                //根据当前页数、每页数据量显示数据
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add("ID", typeof(string));
                dataTable.Columns.Add("emplyeename", typeof(string));
                dataTable.Columns.Add("orgunitname", typeof(string));
                dataTable.Columns.Add("positionname", typeof(string));
                dataTable.Columns.Add("RankChangeType", typeof(string));
                dataTable.Columns.Add("Reason", typeof(string));
                dataTable.Columns.Add("ValidDate", typeof(string));
                dataTable.Columns.Add("ApplicationDate", typeof(string));
                dataTable.Columns.Add("SynPaDate", typeof(string));
                dataTable.Columns.Add("Actors", typeof(string));
                dataTable.Columns.Add("Status", typeof(string));
                // First row of the page window. Page 1 with PageSize 15 gives 15, and the test
                // below fills rows 15 through 30 inclusive.
                int currIndex = this.dgItemList.CurrentPageIndex * this.dgItemList.PageSize;
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    System.Data.DataRow dr = table.Rows[i];
                    string id = dr["Id"].ToString();
                    //当前页数
                    if (i >= currIndex && i <= (currIndex + this.dgItemList.PageSize))
                    {
                        // Eleven values in the same order as the columns added above. The reason,
                        // effective date and application date come from form items through
                        // ShowItemValue, not from the row's CreationTime.
                        dataTable.Rows.Add(new object[] { 
                                id, 
                                this.ShowName(dr),
                                this.ShowOrgUnit(dr),
                                this.ShowPosition(dr),
                                this.ShowType(dr),
                                this.ShowItemValue(dr,"原因"),
                                this.ShowItemValue(dr,"生效日期"),
                                this.ShowItemValue(dr, "申请日期"),
                                this.ShowValue(dr,"同步工资生效日期"),
                                this.ShowActors(id),
                                dr["Status"].ToString()});
                    }
                    else
                    {
                        // Rows outside the window keep only their ID, so the row count still
                        // equals the instance count while the lookups run only for the window.
                        dataTable.Rows.Add(new object[] { id, "", "", "", "", "", "", "", "", "", "" });
                    }
                }
                return dataTable;
            }
            return new DataTable();
        }
        /// <summary>
        /// Reads the 组织单元 item, although the column it fills is named orgunitname.
        /// </summary>
        protected string ShowOrgUnit(System.Data.DataRow dr)
        {
            return ShowValue(dr,"组织单元");
        }
        protected string ShowPosition(System.Data.DataRow dr)
        {
            return ShowValue(dr,"职位");
        }
        protected string ShowType(System.Data.DataRow dr)
        {
            return ShowValue(dr, "变动类型");
        }
        /// <summary>
        /// The employee name comes from the item 职员, unlike the other lists, which read 员工姓名 or 姓名.
        /// </summary>
        protected string ShowName(System.Data.DataRow dr)
        {
            return ShowValue(dr, "职员");
        }
        /// <summary>
        /// Forwards to ShowValue with the given item name.
        /// </summary>
        protected string ShowItemValue(DataRow dr, string itemName)
        {
            return ShowValue(dr, itemName);
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
