/*
 * Lists retirement workflow instances on top of WorkflowInfoList. It supplies the service ID and
 * business table name through overrides and sets ten localized column headers on first load. Its
 * GetData override turns the process-instance list for this service, filtered by the base class's
 * hidden hdFilter value, into a flat table for the grid. Only rows inside the current page window
 * get their field values and actors looked up; every other row carries just its ID.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.Human;
using Kingdee.ERP.HRMS.WebUI;

namespace HrWebUIV92.WorkflowExcute
{
    /// <summary>
    /// 离退休人员流程显示页面
    /// </summary>
    public class RetireInfoList : WorkflowInfoList
    {
        /// <summary>
        /// 离退休服务类型GUID
        /// </summary>
        private Guid serviceID = new Guid("01BE7EE3-81FA-4542-BB1C-82C2477F428C");

        /// <summary>
        /// 服务类型GUID
        /// </summary>
        protected override Guid ServiceID
        {
            // Returns the same field that GetData passes directly to GetProcessInstanceList.
            get { return this.serviceID; }
        }

        /// <summary>
        /// 业务表名称
        /// </summary>
        protected override string BizTable
        {
            // Passed as the business table name when querying process instances.
            get { return "Wf_biz_RetireInfo"; }
        }

        /// <summary>
        /// 是否为个人用户
        /// </summary>
        protected bool IsEmployeesUser
        {
            // True exactly when WebUtils.CurrentEmployee is non-null.
            get
            {

                if (WebUtils.CurrentEmployee != null)
                {
                    return true;
                }
                else
                {

                    return false;
                }
            }
        }



        #region "GridView初始化"
        private void InitialGrid()
        {
            // Indexes 1 to 10 must exist in the grid markup, or the Columns indexer throws.
            this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("离退休人员", "009020034017");
            this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("所属部门", "009020033798");
            this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("职位", "009020033765");
            this.dgItemList.Columns[4].HeaderText = HRResource.GetResource("离退类别", "009020034018");
            this.dgItemList.Columns[5].HeaderText = HRResource.GetResource("离退日期", "009020034019");
            this.dgItemList.Columns[6].HeaderText = HRResource.GetResource("离退原因", "009020034020");
            this.dgItemList.Columns[7].HeaderText = HRResource.GetResource("申请日期", "009020033807");
            this.dgItemList.Columns[8].HeaderText = HRResource.GetResource("同步工资生效日期", "009019052346");
            this.dgItemList.Columns[9].HeaderText = HRResource.GetResource("流程参与人", "009020033802");
            this.dgItemList.Columns[10].HeaderText = HRResource.GetResource("审批结果", "009020033803");
        }
        #endregion

        // 数据加载
        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(RetireInfoList));
            if (!IsPostBack)
            {
                this.InitialGrid();
            }
        }


        /// <summary>
        /// 根据条件从数据库取得数据源
        /// </summary>
        /// <returns>数据源</returns>
        protected override DataTable GetData()
        {
            // The filter text from the hidden field is passed on unchanged.
            string filter = this.hdFilter.Value;

            DataTable table = Kingdee.ERP.HRMS.Base.Workflow.ProcessInstanceFactory.Instance.GetProcessInstanceList(this.serviceID, this.BizTable, filter);
            // A null result yields a new empty DataTable with no columns.
            if (table != null)
            {
                DataTable resultTable = new DataTable();
                resultTable.Columns.Add("ID", typeof(string));
                resultTable.Columns.Add("emplyeename", typeof(string));
                resultTable.Columns.Add("unit", typeof(string));
                resultTable.Columns.Add("position", typeof(string));
                resultTable.Columns.Add("RetireType", typeof(string));
                resultTable.Columns.Add("retiredate", typeof(string));
                resultTable.Columns.Add("Reason", typeof(string));
                resultTable.Columns.Add("CreationTime", typeof(string));
                resultTable.Columns.Add("SynPaDate", typeof(string));
                resultTable.Columns.Add("Actors", typeof(string));
                resultTable.Columns.Add("Status", typeof(string));
                // Despite its name this is a row offset, not a page index: with CurrentPageIndex 2
                // and PageSize 10 it is 20.
                int iCurPageIndex = dgItemList.CurrentPageIndex * dgItemList.PageSize;
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    System.Data.DataRow row = table.Rows[i];
                    // DataRow lookup by column name ignores case when the name is unambiguous, so
                    // "Id" matches an ID column.
                    string strID = row["Id"].ToString();
                    // Only rows from the offset onward within the page span get the costly
                    // ShowValue and ShowActors lookups.
                    if (i >= iCurPageIndex && i <= iCurPageIndex + dgItemList.PageSize)
                    {
                        // Values must follow the order in which the columns were added above,
                        // because the row is built from a positional array.
                        resultTable.Rows.Add(new object[]{
                             strID,
                             this.ShowValue(row, "离退休人员"),
                             this.ShowValue(row, "部门"),
                             this.ShowValue(row, "职位"),
                             this.ShowValue(row, "离退类别"),
                             ShowValue(row,"离退日期"),
                             this.ShowValue(row, "离退原因"),
                             row["CreationTime"].ToString(),
                                this.ShowValue(row, "同步工资生效日期"),
                             this.ShowActors(strID),
                             row["Status"].ToString()
                        });
                    }
                    else
                    {
                        // Rows outside the window keep only their ID, so resultTable holds exactly
                        // one row per source row.
                        resultTable.Rows.Add(new object[]{
                           strID,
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
                return resultTable;
            }
            // Reached only when the query returned null.
            return new DataTable();


        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
    }
}
