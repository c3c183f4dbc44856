/*
 * Lists vacation-confirmation workflow instances. It supplies the service ID and business table to
 * the WorkflowInfoList base, which calls GetData to fill the grid. GetData fetches the instances
 * matching hdFilter and reshapes them into a nine-column table. Only rows inside the current page
 * window carry full details; the rest are placeholders so the total row count is preserved. Column
 * headers are localized only on the first request.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Data;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Common;

namespace HrWebUIV92.WorkflowExcute
{
    public class ConfirmVacationInfoList : WorkflowInfoList
    {
        /// <summary>
        /// Returned by ServiceID and also passed directly to GetProcessInstanceList, so both uses
        /// refer to the same workflow service.
        /// </summary>
        private Guid serviceID = new Guid("E868EBFA-3527-46DD-90E3-1B19B05F4BEA");
        /// <summary>
        /// Grid column indexes 1 to 8 must match the grid's column layout; column 0 keeps its own
        /// header.
        /// </summary>
        private void InitialGrid()
        {
            dgItemList.Columns[1].HeaderText = HRResource.GetResource("员工姓名", "009020033797");
            
            dgItemList.Columns[2].HeaderText = HRResource.GetResource("所属部门", "009020033798");

            dgItemList.Columns[3].HeaderText = HRResource.GetResource("职位", "009020033765");

            dgItemList.Columns[4].HeaderText = HRResource.GetResource("请假类型", "009020033799");

            dgItemList.Columns[5].HeaderText = HRResource.GetResource("请假开始时间", "009020033800");

            dgItemList.Columns[6].HeaderText = HRResource.GetResource("请假结束时间", "009020033801");

            dgItemList.Columns[7].HeaderText = HRResource.GetResource("流程参与人", "009020033802");

            dgItemList.Columns[8].HeaderText = HRResource.GetResource("审批结果", "009020033803");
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
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(ConfirmVacationInfoList));
            if (!IsPostBack)
            {
                InitialGrid();
            }

        }

        /// <summary>
        /// Identifies this page's workflow service to the base class.
        /// </summary>
        protected override Guid ServiceID
        {
            get { return serviceID; }
        }


        /// <summary>
        /// Business table name used for the instance query in GetData.
        /// </summary>
        protected override string BizTable
        {
            get { return "Wf_biz_ConfirmVacationInfo"; }
        }

        /// <summary>
        /// True whenever a current employee record exists for the logged-in user.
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
        /// <summary>
        /// 获取数据并绑定
        /// </summary>
        protected override System.Data.DataTable GetData()
        {
            // Instances are filtered by the client-supplied hdFilter value; a null result makes
            // GetData return an empty table with no columns.
            DataTable dt = ProcessInstanceFactory.Instance.GetProcessInstanceList(serviceID, BizTable, hdFilter.Value);

            if (dt != null)
            {
                DataTable dt2 = new DataTable();
                dt2.Columns.Add("ID", typeof(string));
                dt2.Columns.Add("emplyeename", typeof(string));
                dt2.Columns.Add("orgunitname", typeof(string));
                dt2.Columns.Add("positionname", typeof(string));
                dt2.Columns.Add("VacationType", typeof(string));
                dt2.Columns.Add("BeginTime", typeof(DateTime));
                dt2.Columns.Add("EndTime", typeof(DateTime));
                dt2.Columns.Add("Actors", typeof(string));
                dt2.Columns.Add("Status", typeof(string));
                // Example: page index 2 with page size 10 gives startIndex 20, and the test below
                // fills details for rows 20 through 30 inclusive.
                int startIndex = dgItemList.CurrentPageIndex * dgItemList.PageSize;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr = dt.Rows[i];
                    string id = dr["Id"].ToString();
                    if (i >= startIndex && i <= startIndex + dgItemList.PageSize)
                    {
                        dt2.Rows.Add(
                        id, ShowName(dr), ShowOrgUnit(dr), ShowPosition(dr), ShowType(dr), ShowBeginDate(dr), ShowInterval(dr), ShowActors(id), dr["Status"].ToString()
                        );
                    }
                    else
                    {
                        // Rows outside the page window still get their ID, with empty text and
                        // DateTime.MinValue dates, so the table's row count equals the instance
                        // count.
                        dt2.Rows.Add(
                            id, string.Empty, string.Empty, string.Empty, string.Empty, DateTime.MinValue, DateTime.MinValue, string.Empty, string.Empty
                            );
                    }
                }

                return dt2;
            }
            return new DataTable();
        }
        /// <summary>
        /// Each Show helper reads one field through the inherited ShowValue, keyed by its Chinese
        /// label.
        /// </summary>
        protected string ShowOrgUnit(DataRow dr)
        {
            return ShowValue(dr, "部门");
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
        /// Despite the name, it returns the vacation end-time field, which fills the EndTime
        /// column.
        /// </summary>
        protected string ShowInterval(DataRow dr)
        {
            return ShowValue(dr, "请假结束时间");
        }
        /// <summary>
        /// Supplies the emplyeename column from the name field.
        /// </summary>
        protected string ShowName(DataRow dr)
        {
            return ShowValue(dr, "姓名");
        }
    }
}
