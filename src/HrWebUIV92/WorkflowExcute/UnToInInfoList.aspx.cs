/*
 * Workflow list page built on WorkflowInfoList for the Wf_biz_InActiveServiceInfo business table,
 * with its own fixed service GUID. GetData fetches the process instances for that service and
 * table under the hdFilter filter. It then copies them into a ten-column string table the grid
 * binds to. Full values are computed only for rows on the current grid page, and the rest keep
 * their ID with blank fields so paging still sees every instance. Column captions are set on the
 * first request only.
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

    public class UnToInInfoList : WorkflowInfoList
    {
        /// <summary>
        /// Fixed service id. ServiceID returns it and GetData passes it straight to the factory.
        /// </summary>
        private Guid serviceID = new Guid("F2441AB5-E15E-4E2C-844C-FC2E7E28AAAD");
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
				return "Wf_biz_InActiveServiceInfo";
			}
		}

        /// <summary>
        /// True when WebUtils finds an employee for the current user, false otherwise.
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
            // Raw instance list for this service and business table, narrowed by the hidden filter
            // field.
            DataTable dtRaw = ProcessInstanceFactory.Instance.GetProcessInstanceList(this.serviceID, this.BizTable, hdFilter.Value);

            if (dtRaw != null)
            {
                // The ten columns are positional, so any change here must be mirrored in both
                // Rows.Add calls below.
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

                // This holds the first row index of the current page, not a size; with PageSize 20
                // on page index 1 it is 20.
                int pageSize = this.dgItemList.CurrentPageIndex * this.dgItemList.PageSize;

                for (int i = 0; i < dtRaw.Rows.Count; i++)
                {
                    DataRow row = dtRaw.Rows[i];
                    string processInstId = row["Id"].ToString();

                    if (i >= pageSize && i <= (pageSize + this.dgItemList.PageSize))
                    {
                        // The expensive lookups, ShowValue by caption and ShowActors by instance
                        // id, run only for rows on the current page.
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
                        // A placeholder row with the real ID and empty fields keeps the total row
                        // count equal to the raw list.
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

            // When the factory returns null, the grid gets a table with no columns at all.
            return new DataTable();
		}

        /// <summary>
        /// Captions for columns 1 to 9 follow the display table's field order after ID, and column
        /// 0 is left as declared in markup.
        /// </summary>
        private void InitialGrid()
        {
            this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("转在职对象", "009020034038");
            this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("不在职转在职后职位", "009020034039");
            this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("转在职类型", "009020034040");
            this.dgItemList.Columns[4].HeaderText = HRResource.GetResource("转在职原因", "009020034041");
            this.dgItemList.Columns[5].HeaderText = HRResource.GetResource("生效日期", "009020034005");
            this.dgItemList.Columns[6].HeaderText = HRResource.GetResource("申请日期", "009020033841");
            this.dgItemList.Columns[7].HeaderText = HRResource.GetResource("同步工资生效日期", "009019052346");
            this.dgItemList.Columns[8].HeaderText = HRResource.GetResource("流程参与人", "009020033802");
            this.dgItemList.Columns[9].HeaderText = HRResource.GetResource("审批结果", "009020033803");                       
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
			PrepareResources(typeof(UnToInInfoList));

            if(!this.IsPostBack)
            {
                InitialGrid();
            }
        }

        /// <summary>
        /// Each Show helper passes a field caption to the base class's ShowValue and returns its
        /// text for the row.
        /// </summary>
        protected string ShowPosition(DataRow dr)
        {
            return this.ShowValue(dr, "不在职转在职后的职位");
        }

        protected string ShowPlanDate(DataRow dr)
        {
            return this.ShowValue(dr, "拟生效日期");
        }

        protected string ShowReason(DataRow dr)
        {
            return this.ShowValue(dr, "不在职转在职原因");
        }

        protected string ShowName(DataRow dr)
        {
            return this.ShowValue(dr, "不在职转在职对象");
        }

        protected string ShowType(DataRow dr)
        {
            return this.ShowValue(dr, "不在职转在职类型");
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
