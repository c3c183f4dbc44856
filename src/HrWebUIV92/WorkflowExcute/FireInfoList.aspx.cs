/*
 * Lists workflow instances of one fixed service in a grid, building row values from the generic
 * process-instance query. It supplies the base list's ServiceID and BizTable, and its GetData
 * returns one row per instance. Only the rows of the current page carry values; every other row
 * holds just its ID. Page_Load prepares resources and, on the first request, sets the column
 * headers.
 */
namespace HrWebUIV92.WorkflowExcute
{
    using System;
    using System.Data;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Kingdee.Web.UI.WebControls;
    using Kingdee.ERP.HRMS.BusinessFacade;
    using Kingdee.ERP.HRMS.Base.Workflow;
    using Kingdee.ERP.HRMS.Common;
    using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;

    public class FireInfoList : WorkflowInfoList
    {
        /// <summary>
        /// Fixed service ID, returned by ServiceID and passed to the instance query in GetData.
        /// </summary>
        private Guid serviceID = new Guid("E0C8A753-D8E6-4224-AF80-9751D09A2120");

        protected override Guid ServiceID
        {
            get
            {
                return serviceID;
            }
        }

        /// <summary>
        /// Business table name, passed with the service ID and the filter to the instance query.
        /// </summary>
        protected override string BizTable
        {
            get { return "Wf_biz_FireInfo"; }
        }

        /// <summary>
        /// True when WebUtils.CurrentEmployee returns an employee for this request, false when it
        /// returns null.
        /// </summary>
        protected bool IsEmployeesUser
        {
            get
            {
                Employee employee = Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentEmployee;
                if (employee != null)
                {
                    return true;
                }
                return false;
            }
        }
        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(FireInfoList));
            if (!IsPostBack)
            {
                InitialGrid();
            }
        }

        private void InitialGrid()
        {
            this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("辞退对象", "009020033833");//辞退对象
            this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("所属部门", "009020033798");//所属部门
            this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("职位", "009020033765");//职位
            this.dgItemList.Columns[4].HeaderText = HRResource.GetResource("辞退类别", "009020033834");//辞退类别
            this.dgItemList.Columns[5].HeaderText = HRResource.GetResource("辞退日期", "009020033835");//辞退日期
            this.dgItemList.Columns[6].HeaderText = HRResource.GetResource("辞退原因", "009020033836");//辞退原因
            this.dgItemList.Columns[7].HeaderText = HRResource.GetResource("申请日期", "009020033807");//申请日期
            this.dgItemList.Columns[8].HeaderText = HRResource.GetResource("同步工资生效日期", "009019052346");
            this.dgItemList.Columns[9].HeaderText = HRResource.GetResource("流程参与人", "009020033802");//流程参与人
            this.dgItemList.Columns[10].HeaderText = HRResource.GetResource("审批结果", "009020033803");//审批结果
        }
        protected override DataTable GetData()
        {
            // The posted value of the inherited hdFilter field is passed unchanged as the query
            // filter.
            DataTable dt = ProcessInstanceFactory.Instance.GetProcessInstanceList(serviceID, BizTable, this.hdFilter.Value);
            if (dt != null)
            {
                DataTable table = new DataTable();
                table.Columns.Add("ID", typeof(string));
                table.Columns.Add("employeename", typeof(string));
                table.Columns.Add("unit", typeof(string));
                table.Columns.Add("position", typeof(string));
                table.Columns.Add("FireType", typeof(string));
                table.Columns.Add("Firedate", typeof(string));
                table.Columns.Add("Reason", typeof(string));
                table.Columns.Add("CreationTime", typeof(string));
                table.Columns.Add("SynPaDate", typeof(string));
                table.Columns.Add("Actors", typeof(string));
                table.Columns.Add("Status", typeof(string));
                // Absolute index of the first row of the grid's current page.
                int index = this.dgItemList.CurrentPageIndex * this.dgItemList.PageSize;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dataRow = dt.Rows[i];
                    string processInstanceId = dataRow["Id"].ToString();
                    // Rows from index through index + PageSize inclusive get full values; e.g.
                    // page index 2 with PageSize 10 fills rows 20 to 30. Other rows get only the
                    // instance ID and empty strings. The table keeps one row per instance while
                    // ShowValue and ShowActors run only inside that window.
                    if (i >= index && i <= index + dgItemList.PageSize) //当只显示其中一页的数据时,显示其条数即可.
                    {
                        // The values follow the order of the columns added above; ShowValue gets
                        // the source row and a field key, and ShowActors gets the instance ID.
                        table.Rows.Add(new object[11] {
					        processInstanceId,
					        ShowValue(dataRow, "辞退对象"),
					        ShowValue(dataRow, "部门"),
					        ShowValue(dataRow, "职位"),
					        ShowValue(dataRow, "辞退类别"),
					        ShowValue(dataRow, "辞退日期"),
					        ShowValue(dataRow, "辞退原因"),
					        dataRow["CreationTime"].ToString(),
					        ShowValue(dataRow, "同步工资生效日期"),
					        ShowActors(processInstanceId),
					        dataRow["Status"].ToString()
				        });
                    }
                    else
                    {
                        table.Rows.Add(new object[11] {
					        processInstanceId,
					        "",
					        "",
					        "",
					        "",
					        "",
					        "",
					        "",
					        "",
					        "",
					        ""
				        });
                    }

                }
                return table;
            }
            // When the query returns null, an empty table with no columns is returned.
            return new DataTable();
        }
        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
