/*
 * Lists recruitment approval process instances in the dgItemList grid. ServiceID and BizTable name
 * the workflow service and business table. GetData fetches matching instances filtered by hdFilter
 * and reshapes them into the columns built by CreateTable. InitialGrid sets localized headings on
 * the first load. Only rows on the current grid page get details; the rest keep just their id, so
 * the row count still equals the total.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;

#region 招聘流程-已毕业审批列表
namespace HrWebUIV92.WorkflowExcute
{
    public class RecruitEmploymentInfoList : WorkflowInfoList
    {
        /// <summary>
        /// Fixed service id returned through ServiceID.
        /// </summary>
        private Guid serviceID = new Guid("4B472EDB-8AB3-4bfa-BA16-5CED7FAD41DA");//招聘-已毕业审批

        /// <summary>
        /// 页面初始化时事件处理方法。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                InitialGrid();
            }
        }
        #region 启动webform设计器生成的代码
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

        private void InitialGrid()
        {
            // Headings are set for columns 1 to 8; column 0 is left unchanged here.
            this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("申请人","009020033806");
            this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("职位","009020033765");
            this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("应聘人","009039047182");
            this.dgItemList.Columns[4].HeaderText = HRResource.GetResource("应聘部门","009039046707");
            this.dgItemList.Columns[5].HeaderText = HRResource.GetResource("应聘职位","009020035495");
            this.dgItemList.Columns[6].HeaderText = HRResource.GetResource("申请日期","009020033807");
            this.dgItemList.Columns[7].HeaderText = HRResource.GetResource("流程参与人","009020033802");
            this.dgItemList.Columns[8].HeaderText = HRResource.GetResource("审批结果","009020033803");
        }

        /// <summary>
        /// 绑定数据到DataGrid上
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GetDataSource(object sender, System.EventArgs e)
        {
            // The sender is cast to KDGrid, so any other event source throws.
            Kingdee.Web.UI.WebControls.KDGrid dg = (Kingdee.Web.UI.WebControls.KDGrid)sender;
            dg.DataSource = dgItemList_GetDatasource();
            // ID matches the first column created by CreateTable.
            dg.DataKeyField = "ID";
        }

        /// <summary>
        /// 基类中的GetData()方法是返回一个<see cref="DataTable"/>格式的类型，供数据绑定之用。
        /// </summary>
        /// <returns></returns>
        protected override DataTable GetData()
        {
            // A null result gives an empty DataTable with no columns.
            DataTable processInstances = ProcessInstanceFactory.Instance.GetProcessInstanceList(ServiceID, BizTable, this.hdFilter.Value);
            if (processInstances != null)
            {
                DataTable dt = this.CreateTable();

                //整理业务数据
                int fromRowIndex = this.dgItemList.CurrentPageIndex * (this.dgItemList.PageSize);//起始条数

                int count = processInstances.Rows.Count;
                for (int i = 0; i < count; i++)
                {
                    DataRow dr = processInstances.Rows[i];
                    string id = dr["Id"].ToString();//申请ID

                    // fromRowIndex is CurrentPageIndex × PageSize. With page index 2 and PageSize
                    // 10, rows 20 to 29 are filled and every other row gets only its id and empty
                    // strings.
                    if (i >= fromRowIndex && i < fromRowIndex + this.dgItemList.PageSize)
                    {//取得起始条数到结束条数对应的数据
                        string proposer, proposerPosition;
                        GetProposerInfo(dr, out proposer, out proposerPosition);
                        // Values follow CreateTable's column order: id, proposer, position,
                        // applicant, department, applied position, creation date, actors, status.
                        dt.Rows.Add(new object[] { id, 
                                                   proposer, 
                                                   proposerPosition,
                                                   ShowValue(dr, "应聘人姓名"),
                                                   ShowValue(dr, "应聘部门"),
                                                   ShowValue(dr, "应聘职位"),
                                                   DbUtils.GetDateTimeValue(dr["CreationTime"]).ToShortDateString(),
                                                   this.ShowActors(id),
                                                   dr["Status"].ToString()  });
                    }
                    else
                    {//记录不是当前页面需要显示的记录，因为址得列表分页使用的是DataGrid的分页,分页时页面重载了,
                        //这意味着各个页面第一次绑定的数据是一样的.现需要把本页需要显示的记录存入数据集(dt),
                        //对于不需在本页显示的列,数据集仅仅存入显为空的记录作为没记录,但分页信息需要正确,这样便能显示正确的页面
                        dt.Rows.Add(new object[] { id, "", "", "", "", "", "", "", "" });//此时与Nothing其实是一样的，仅是各个数据列有数据而已
                    }
                }

                return dt;
            }
            else
            {
                return new DataTable();
            }
        }
        /// <summary>
        /// 初始化一个数据集表
        /// </summary>
        /// <returns></returns>
        private DataTable CreateTable()
        {
            // Nine string columns that GetData fills by position, so adding or reordering one here
            // needs the same change in both row arrays.
            DataTable dt = new DataTable("ShowProcessInsStatus");
            dt.Columns.Add("ID", typeof(string)); //业务ID
            dt.Columns.Add("Proposer", typeof(string)); //申请人
            dt.Columns.Add("ProposerPosition", typeof(string)); //职位
            dt.Columns.Add("Applicant", typeof(string)); //应聘人
            dt.Columns.Add("AppliedDept", typeof(string)); //应聘部门
            dt.Columns.Add("AppliedPosition", typeof(string)); //应聘职位
            dt.Columns.Add("AppliedDate", typeof(string));//申请时间
            dt.Columns.Add("Actors", typeof(String)); //流程参与者
            dt.Columns.Add("Status", typeof(string)); //审批结果

            return dt;
        }

        protected override Guid ServiceID
        {
            get { return this.serviceID; }
        }

        /// <summary>
        /// Business table name passed to the process instance query.
        /// </summary>
        protected override string BizTable
        {
            get { return "HR_WF_Biz_RECEmploymentInfo"; }
        }

        /// <summary>
        /// Fills the proposer's name and primary position name from the employee in InitiatorEmId,
        /// using empty strings when they are unavailable.
        /// </summary>
        private void GetProposerInfo(DataRow dr, out string proposer, out string proposerPosition)
        {
            //申请人，及所属部门和职位。
            Employee emp = new Employee(DbUtils.GetGuidValue(dr["InitiatorEmId"]));
            if (emp == null)
            {
                proposer = string.Empty;
                proposerPosition = string.Empty;
                return;
            }
            proposer = emp.Name;
            // An employee without a primary position keeps the name but gets an empty position
            // text.
            if (emp.PrimaryPosition == null)
            {
                proposerPosition = string.Empty;
                return;
            }
            proposerPosition = emp.PrimaryPosition.Name;
        }
    }
}
#endregion
