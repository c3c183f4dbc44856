/*
 * Workflow list page built on WorkflowInfoList for the Wf_biz_TransferOutInfo business table. It
 * names its workflow service by a fixed GUID and overrides GetData to turn the raw
 * process-instance list into the grid's display table. Only rows on the grid's current page are
 * filled, through the base class's ShowValue and ShowActors. The other rows keep just their ID and
 * blank fields, so the table still has one row per instance for paging. Page_Load only sets column
 * captions, and only on the first request.
 */
namespace HrWebUIV92.WorkflowExcute
{
    using System;
    using System.Data;
    using System.Web;
    using System.Web.UI.WebControls;
    using Kingdee.HR.Base;
    using Kingdee.ERP.HRMS.Base.Workflow;
    using Kingdee.ERP.HRMS.WebUI;
    using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
    using Kingdee.ERP.HRMS.Common;
    using Kingdee.Web.UI.WebControls;

    public class TransferOutInfoList : WorkflowInfoList
    {
        /// <summary>
        /// Fixed service id, returned by ServiceID and also used directly in GetData.
        /// </summary>
        private Guid serviceID = new Guid("9921E892-A3D2-4876-A899-4BEF52F469E3");
        protected override Guid ServiceID
        {
            get
            {
                return this.serviceID;
            }
        }

        protected override string BizTable
		{
			get
			{
				return "Wf_biz_TransferOutInfo";
			}
		}

        /// <summary>
        /// True when WebUtils reports a current employee for the logged-in user.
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
            // The hidden hdFilter field carries the user's filter into the process-instance query.
            DataTable dtRaw = ProcessInstanceFactory.Instance.GetProcessInstanceList(this.serviceID, this.BizTable, hdFilter.Value);

            if (dtRaw != null)
            {
                // The column order here must match the argument order of both Rows.Add calls
                // below.
                DataTable dtHis = new DataTable();
                dtHis.Columns.Add("ID", typeof(string));
                dtHis.Columns.Add("employeename", typeof(string));
                dtHis.Columns.Add("position", typeof(string));
                dtHis.Columns.Add("typename", typeof(string));
                dtHis.Columns.Add("Reason", typeof(string));
                dtHis.Columns.Add("todate", typeof(string));
                dtHis.Columns.Add("CreationTime", typeof(string));
                dtHis.Columns.Add("SynPaDate", typeof(string));
                dtHis.Columns.Add("Actors", typeof(string));
                dtHis.Columns.Add("Status", typeof(string));

                // Despite its name, this is the index of the first row on the current page: page
                // index 2 with PageSize 10 gives 20.
                int pageSize = this.dgItemList.CurrentPageIndex * this.dgItemList.PageSize;

                for (int i = 0; i < dtRaw.Rows.Count; i++)
                {
                    DataRow row = dtRaw.Rows[i];
                    string processInstId = row["Id"].ToString();

                    if (i >= pageSize && i <= (pageSize + this.dgItemList.PageSize))
                    {
                        // Each display field is read by its caption through ShowValue, and the
                        // Actors column comes from ShowActors by process instance id.
                        dtHis.Rows.Add(
                            processInstId,
                            this.ShowName(row),
                            this.ShowPosition(row),
                            this.ShowType(row),
                            this.ShowReason(row),
                            this.ShowPlanDate(row),
                            row["CreationTime"].ToString(),
                            this.ShowValue(row, "同步工资生效日期"),
                            this.ShowActors(processInstId),
                            row["Status"].ToString());
                    }
                    else
                    {
                        // Rows outside the current page still get a row holding only the ID, so
                        // the grid's row count matches the full list.
                        dtHis.Rows.Add(
                            processInstId,
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "",
                            "");
                    }

                }

                return dtHis;
            }

            // A null raw list gives an empty table with no columns.
            return new DataTable();
		}

        /// <summary>
        /// Sets nine captions for columns 1 to 9, in the same order as the display table's fields
        /// after ID. Column 0 keeps its markup header.
        /// </summary>
        private void InitialGrid()
        {
            this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("借调对象", "009020034031");
            this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("借调后的职位", "009020034034");
            this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("借调类型", "009020034035");
            this.dgItemList.Columns[4].HeaderText = HRResource.GetResource("借调原因", "009020034036");
            this.dgItemList.Columns[5].HeaderText = HRResource.GetResource("生效日期", "009020034005");
            this.dgItemList.Columns[6].HeaderText = HRResource.GetResource("申请日期", "009020033841");
            this.dgItemList.Columns[7].HeaderText = HRResource.GetResource("同步工资生效日期", "009019052346");
            this.dgItemList.Columns[8].HeaderText = HRResource.GetResource("流程参与人", "009020033802");
            this.dgItemList.Columns[9].HeaderText = HRResource.GetResource("审批结果", "009020033803");                       
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
			PrepareResources(typeof(TransferOutInfoList));

            if(!this.IsPostBack)
            {
                InitialGrid();
            }
        }

        /// <summary>
        /// Each Show helper reads one field of the row by its caption through the base class's
        /// ShowValue.
        /// </summary>
        protected string ShowPosition(DataRow dr)
        {
            return this.ShowValue(dr, "借调后的职位");
        }

        protected string ShowPlanDate(DataRow dr)
        {
            return this.ShowValue(dr, "拟生效日期");
        }

        protected string ShowReason(DataRow dr)
        {
            return this.ShowValue(dr, "借调原因");
        }

        protected string ShowName(DataRow dr)
        {
            return this.ShowValue(dr, "借调对象");
        }

        protected string ShowType(DataRow dr)
        {
            return this.ShowValue(dr, "借调类型");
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
