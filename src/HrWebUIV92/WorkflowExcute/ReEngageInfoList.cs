/*
 * Lists one workflow service's process instances in a paged grid, building on the WorkflowInfoList
 * base page, which binds the grid and reaches GetData through the grid's data-source event.
 * GetData fetches every instance for the fixed service key and business table, filtered by the
 * hidden filter field. It then copies them into an all-string table whose columns follow the
 * grid's. Only rows in the current page window get their form values through ShowValue and
 * ShowActors; the rest carry just their ID. Column headers are localized on the first load only.
 */
using System;
using System.Data;

namespace HrWebUIV92.WorkflowExcute
{
    /// <summary>
    /// 有关返聘申请的摘要说明。
    /// </summary>
    public class ReEngageInfoList : WorkflowInfoList
    {
        /// <summary>
        /// Service key of this workflow, returned by ServiceID and passed to
        /// GetProcessInstanceList; the base page's drop-down offers the same string, so choosing
        /// that entry re-binds here instead of transferring away.
        /// </summary>
        private Guid serviceID = new Guid("ED63DF0B-AF91-4AE2-8A4C-0C3852DEF212");

        protected override Guid ServiceID
        {
            get { return serviceID; }
        }
        /// <summary>
        /// Business table name passed with the service key to the process-instance query.
        /// </summary>
        protected override string BizTable
        {
            get { return "Wf_biz_ReEngageInfo"; }
        }
        /// <summary>
        /// True only when WebUtils reports a current employee for the request.
        /// </summary>
        protected bool IsEmployeesUser
        {
            get
            {
                if (Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentEmployee != null)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Sets localized headers on grid columns 1 through 9 from a default text and a resource
        /// key; column 0 is left as is, and the order follows the fields GetData fills after ID.
        /// </summary>
        private void InitialGrid()
        {
            dgItemList.Columns[1].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("返聘对象", "009020034013");
            dgItemList.Columns[2].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("返聘后的职位", "009020034014");
            dgItemList.Columns[3].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("返聘类型", "009020034015");
            dgItemList.Columns[4].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("返聘原因", "009020034016");
            dgItemList.Columns[5].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("生效日期", "009020034005");
            dgItemList.Columns[6].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("申请日期", "009020033841");
            dgItemList.Columns[7].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("同步工资生效日期", "009019052346");
            dgItemList.Columns[8].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("流程参与人", "009020033802");
            dgItemList.Columns[9].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("审批结果", "009020033803");
        }
        protected override DataTable GetData()
        {
            // hdFilter.Value carries the client's filter into the query; a null result falls
            // through to the empty table at the end.
            DataTable dt = Kingdee.ERP.HRMS.Base.Workflow.ProcessInstanceFactory.Instance.GetProcessInstanceList(serviceID, BizTable, hdFilter.Value);
            if (dt != null)
            {
                // Every column is typed String, so dates and names go in as already-converted
                // text.
                DataTable ndt = new DataTable();
                ndt.Columns.Add("ID", typeof(String));
                ndt.Columns.Add("employeename", typeof(String));
                ndt.Columns.Add("position", typeof(String));
                ndt.Columns.Add("typename", typeof(String));
                ndt.Columns.Add("Reason", typeof(String));
                ndt.Columns.Add("todate", typeof(String));
                ndt.Columns.Add("CreationTime", typeof(String));
                ndt.Columns.Add("SynPaDate", typeof(String));
                ndt.Columns.Add("Actors", typeof(String));
                ndt.Columns.Add("Status", typeof(String));
                // First row index of the current page; e.g. page index 2 with page size 10 gives
                // 20, and the test below then fills rows 20 through 30.
                int begin = this.dgItemList.CurrentPageIndex * this.dgItemList.PageSize;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr = dt.Rows[i];
                    string id = dr["Id"].ToString();
                    // Rows outside the window are still added, with only their ID, so the table
                    // keeps one row per instance and the grid's paging sees the full count, while
                    // the per-row lookups run only inside the window.
                    if (i >= begin && i <= begin + this.dgItemList.PageSize)
                    {
                        // Value order must match the ndt columns above; the Show helpers all go
                        // through ShowValue, which reuses the cached process data while the row's
                        // Id stays the same.
                        ndt.Rows.Add(new object[] {id,
                      ShowName(dr),
                      ShowPosition(dr),
                      ShowType(dr),
                      ShowReason(dr),
                      ShowPlanDate(dr),
                      dr["CreationTime"].ToString(),
                      this.ShowValue(dr,"同步工资生效日期"),
                      base.ShowActors(id),dr["Status"].ToString()});
                    }
                    else
                    {
                        ndt.Rows.Add(new object[] {id,"","","","","","","","",""});
                    }
                }

                return ndt;
            }
            else
            {
                return new DataTable();
            }
        }



        /// <summary>
        /// PrepareResources runs on every request, headers only on first load; binding is left to
        /// the base page's Load handler, which runs after this one.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            this.PrepareResources(typeof(ReEngageInfoList));
            if (!IsPostBack)
            {
                InitialGrid();
            }
        }

        /// <summary>
        /// These helpers each read one named form field of the row's process through ShowValue and
        /// return null when the process has no field by that name; ShowPlanDate feeds the todate
        /// column.
        /// </summary>
        protected string ShowPosition(DataRow dr)
        {
        
            return ShowValue(dr, "返聘后的职位");
        }
        protected string ShowPlanDate(DataRow dr)
        {
    
            return ShowValue(dr, "返聘开始日期");
        }
        protected string ShowReason(DataRow dr)
        {

            return ShowValue(dr, "返聘原因");
        }
        protected string ShowName(DataRow dr)
        {
            return ShowValue(dr, "返聘对象");
        }
        protected string ShowType(DataRow dr)
        {
            return ShowValue(dr, "返聘类型");
        }
        #region Web 窗体设计器生成的代码
		/// <summary>
		/// Calling this class's InitializeComponent before base.OnInit attaches this Page_Load to
		/// Load ahead of the base page's handler, so headers are set before the base binds the
		/// grid.
		/// </summary>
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
