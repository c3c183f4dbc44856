/*
 * Lists the workflow instances of the service identified by serviceID and stored in
 * Wf_biz_VacationInfo, for the grid held by the WorkflowInfoList base. GetData fetches every
 * instance that matches the hidden filter and builds a nine-column string table with one row per
 * instance. Only the rows inside the current page window get values from the item lookups; the
 * rest carry only an ID. Grid headers for columns 1 to 8 are localized on the first load.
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
    public class VacationInfoList : WorkflowInfoList
    {
        /// <summary>
        /// Fixed service identifier, returned by ServiceID and used in the instance query.
        /// </summary>
        private System.Guid serviceID = new System.Guid("f0be0253-9325-49bd-810f-7d81a5fafd55");

        private void InitialGrid()
        {
            this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("员工姓名", "009020033797");
            this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("所属部门", "009020033798");
            this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("职位", "009020034042");
            this.dgItemList.Columns[4].HeaderText = HRResource.GetResource("请假类型", "009020033799");
            this.dgItemList.Columns[5].HeaderText = HRResource.GetResource("请假开始时间", "009020033800");
            this.dgItemList.Columns[6].HeaderText = HRResource.GetResource("请假结束时间", "009020033801");
            this.dgItemList.Columns[7].HeaderText = HRResource.GetResource("流程参与人", "009020033802");
            this.dgItemList.Columns[8].HeaderText = HRResource.GetResource("审批结果", "009020033803");
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            this.PrepareResources(typeof(VacationInfoList));
            // Headers are localized on the first request only, not on postbacks.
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
            get { return "Wf_biz_VacationInfo"; }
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
            // A null result from the query makes GetData return an empty table with no columns.
            DataTable table = ProcessInstanceFactory.Instance.GetProcessInstanceList(serviceID, BizTable, this.hdFilter.Value);
            if (table != null)
            {
                //根据当前页数、每页数据量显示数据
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add("ID", typeof(string));
                dataTable.Columns.Add("emplyeename", typeof(string));
                dataTable.Columns.Add("orgunitname", typeof(string));
                dataTable.Columns.Add("positionname", typeof(string));
                dataTable.Columns.Add("VacationType", typeof(string));
                dataTable.Columns.Add("BeginTime", typeof(string));
                dataTable.Columns.Add("EndTime", typeof(string));
                dataTable.Columns.Add("Actors", typeof(string));
                dataTable.Columns.Add("Status", typeof(string));
                // First row of the page window. CurrentPageIndex 3 with PageSize 20 gives 60, and
                // rows 60 through 80 inclusive are filled.
                int currIndex = this.dgItemList.CurrentPageIndex * this.dgItemList.PageSize;
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    DataRow dr = table.Rows[i];
                    string id = dr["Id"].ToString();
                    //当前页数
                    if (i >= currIndex && i <= (currIndex + this.dgItemList.PageSize))
                    {
                        // Nine values in the order of the columns added above; the application
                        // status is taken straight from the row's Status field.
                        dataTable.Rows.Add(new object[] {
                            id,
                            this.ShowName(dr),
                            this.ShowOrgUnit(dr),
                            this.ShowPosition(dr),
                            this.ShowType(dr),
                            this.ShowBeginDate(dr),
                            this.ShowInterval(dr),
                            this.ShowActors(id),
                            dr["Status"].ToString()});
                    }
                    else
                    {
                        // Rows outside the window hold only their ID, so every instance still has
                        // a row.
                        dataTable.Rows.Add(new object[] { id, "", "", "", "", "", "", "", "" });
                    }
                }
               
                return dataTable;
            }
            return new DataTable();
        }
        protected string ShowOrgUnit(DataRow dr)
        {
            return ShowValue(dr,"部门");
        }
        protected string ShowPosition(DataRow dr)
        {
            return ShowValue(dr, "职位");
        }
        protected string ShowType(DataRow dr)
        {
            return ShowValue(dr, "请假类型");
        }
        protected string ShowBeginDate(DataRow dr)
        {
            return ShowValue(dr, "请假开始时间");
        }
        /// <summary>
        /// Fills the EndTime column from the item 请假结束时间, whatever the method's name suggests.
        /// </summary>
        protected string ShowInterval(DataRow dr)
        {
            return ShowValue(dr, "请假结束时间");
        }
        /// <summary>
        /// The name is read from the item 姓名, not 员工姓名 as in the probation list.
        /// </summary>
        protected string ShowName(DataRow dr)
        {
            return ShowValue(dr, "姓名");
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
