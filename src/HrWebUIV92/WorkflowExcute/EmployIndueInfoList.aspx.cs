/*
 * Lists the workflow instances of the service identified by serviceID and stored in
 * Wf_biz_EmployeeIndueInfo, for the grid held by the WorkflowInfoList base. GetData fetches every
 * instance that matches the hidden filter and copies each one into a table of strings. Only the
 * rows inside the grid's current page window get values from the base's ShowValue and ShowActors
 * lookups; other rows keep only their ID. InitialGrid localizes the headers of grid columns 1 to 8
 * on the first load only.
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
	/// EmployIndueInfoList 的摘要说明。
	/// </summary>
    public class EmployIndueInfoList : WorkflowInfoList
    {
        /// <summary>
        /// Fixed service identifier, returned by ServiceID and passed directly to the instance
        /// query in GetData.
        /// </summary>
        private System.Guid serviceID = new System.Guid("0FD0D226-6C6C-47DF-83E0-CC138203C18B");

        protected override Guid ServiceID
        {
            get { return serviceID; }
        }
        protected override string BizTable
        {
            get { return "Wf_biz_EmployeeIndueInfo"; }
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
            // hdFilter.Value goes to the query unchanged; a null result makes GetData return an
            // empty table with no columns.
            DataTable table = ProcessInstanceFactory.Instance.GetProcessInstanceList(serviceID, BizTable, this.hdFilter.Value);
            if (table != null)
            {
                //根据当前页数、每页数据量显示数据
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add("ID", typeof(string));
                dataTable.Columns.Add("emplyeename", typeof(string));
                dataTable.Columns.Add("deptname", typeof(string));
                dataTable.Columns.Add("positionname", typeof(string));
                dataTable.Columns.Add("tryusedate", typeof(string));
                dataTable.Columns.Add("ApplicationDate", typeof(string));
                dataTable.Columns.Add("SynPaDate", typeof(string));
                dataTable.Columns.Add("Actors", typeof(string));
                dataTable.Columns.Add("Status", typeof(string));
                // Start of the page window. With CurrentPageIndex 2 and PageSize 10 it is 20, and
                // the test below fills rows 20 through 30 inclusive.
                int currIndex = this.dgItemList.CurrentPageIndex * this.dgItemList.PageSize;
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    System.Data.DataRow dr = table.Rows[i];
                    string id = dr["Id"].ToString();
                    //当前页数
                    if (i >= currIndex && i <= (currIndex + this.dgItemList.PageSize))
                    {
                        // Each value's position must match the nine columns added above, in the
                        // same order.
                        dataTable.Rows.Add(new object[] {
                            id,
                            this.ShowName(dr),
                            this.ShowOrgUnit(dr),
                            this.ShowPosition(dr),
                            this.ShowPlanDate(dr),
                            dr["CreationTime"].ToString(),
                            this.ShowValue(dr,"同步工资生效日期"),
                            this.ShowActors(id),
                            dr["Status"].ToString()});
                    }
                    else
                    {
                        // Rows outside the window keep their ID and blanks, so the table still has
                        // one row per instance while the lookups run only for the window.
                        dataTable.Rows.Add(new object[] { id, "", "", "", "", "", "", "", "" });
                    }
                }
                return dataTable;
            }
            return new DataTable();
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            this.PrepareResources(typeof(EmployIndueInfoList));
            // Headers are set only on the first request, not on postbacks.
            if (!IsPostBack)
            {
                InitialGrid();
            }
        }
        private void InitialGrid()
        {
            this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("员工姓名", "009020033797");
            this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("所属部门", "009020033798");
            this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("职位", "009020033765");
            this.dgItemList.Columns[4].HeaderText = HRResource.GetResource("试用期", "009020033825");
            this.dgItemList.Columns[5].HeaderText = HRResource.GetResource("申请日期", "009020033807");
            this.dgItemList.Columns[6].HeaderText = HRResource.GetResource("同步工资生效日期", "009019052346");
            this.dgItemList.Columns[7].HeaderText = HRResource.GetResource("流程参与人", "009020033802");
            this.dgItemList.Columns[8].HeaderText = HRResource.GetResource("审批结果", "009020033803");
        }

        protected string ShowOrgUnit(DataRow dr)
        {
            return ShowValue(dr,"试用部门");
        }
        protected string ShowPosition(DataRow dr)
        {
            return ShowValue(dr, "职位");
        }
        /// <summary>
        /// Builds "start - end" from the form keys 试用开始时间 and 转正时间, each printed as yyyy-MM-dd. A
        /// missing start key leaves the left side empty, and a missing end key makes the text end
        /// with " - ", so the separator is always present.
        /// </summary>
        protected string ShowPlanDate(DataRow dr)
        {
            IProcessData data = GetProcessInstanceData(dr);
            ProcessFormKeyData key = ProcessFormKeyData.GetInstance(data.ProcessInstance.ProcessId, "试用开始时间");
            string str;
            if (key == null)
            {
                str= string.Empty;
            }
            else
            {
                // The stored text must parse as a date; Convert.ToDateTime throws on text it
                // cannot read, such as an empty string.
                DateTime dt = Convert.ToDateTime(data.GetString(key));
                str= dt.ToString("yyyy-MM-dd");
            }
            key = ProcessFormKeyData.GetInstance(data.ProcessInstance.ProcessId, "转正时间");
            if (key == null)
            {
                return str + " - ";
            }
            return str + " - " + Convert.ToDateTime(data.GetString(key)).ToString("yyyy-MM-dd");
        }
        protected string ShowName(DataRow dr)
        {
            return ShowValue(dr,"员工姓名");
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
