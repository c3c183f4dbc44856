/*
 * Lists process instances in a grid, optionally filtered by a process, a starting employee and a
 * checking employee, each named by a GUID in the query string. Page_Load sets the headers and
 * binds only on the first request. The grid's GetDataSource handler serves the binding by calling
 * GetDatasource and keys rows by ID.
 */
namespace HRWebUI.WorkflowExcute
{
    using System;
    using Kingdee.ERP.HRMS.Base.Workflow;
    using Kingdee.ERP.HRMS.Common;
    using Kingdee.ERP.HRMS.BusinessFacade;
    using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
    using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
    using Kingdee.Web.UI.WebControls;

    public class ProcessInstanceSearchList : Kingdee.HR.Base.KDBasePage
    {
        protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;

        private void InitialGrid()
        {
            this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("所属流程", "009020033948");//所属流程
            this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("发起人", "009020033899");//发起人
            this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("状态", "009020033886");//状态
            this.dgItemList.Columns[4].HeaderText = HRResource.GetResource("创建时间", "009020033885");//创建时间
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(ProcessInstanceSearchList));
            if (!IsPostBack)
            {
                InitialGrid();
                this.dgItemList.DataBind();
            }
        }

        /// <summary>
        /// Resolves the CategoryId query value to a category and returns its processes; new Guid
        /// throws if the value is missing or malformed.
        /// </summary>
        private ProcessCollection GetCategoryProcessList()
        {
            Guid categoryId = new Guid(Request.QueryString["CategoryId"]);
            ProcessCategory category = ProcessCategoryFactory.Instance.GetProcessCategory(categoryId);

            return ProcessFactory.Instance.GetProcessList(category);
        }

        /// <summary>
        /// Resolves the PackageId query value to a package and asks that package for its process
        /// list.
        /// </summary>
        private ProcessCollection GetPackageProcessList()
        {
            Guid packageId = new Guid(Request.QueryString["PackageId"]);
            Package package = PackageFactory.Instance.GetPackage(packageId);

            return package.GetProcessList();
        }

        /// <summary>
        /// Each filter stays null when its query parameter is absent and is passed as null, e.g.
        /// only ProcessId gives (process, null, null). Actor IDs are employee IDs, turned into the
        /// employee's user account.
        /// </summary>
        protected object GetDatasource()
        {
            Process process_temp = null;
            User checkUser = null;
            User startUser = null;
            if (Request.QueryString["ProcessId"] != null)
            {
                process_temp = ProcessFactory.Instance.GetProcess(new Guid(Request.QueryString["ProcessId"]));
            }
            if (Request.QueryString["StartActorId"] != null)
            {
                startUser = Employee.GetEmployee(new Guid(Request.QueryString["StartActorId"])).User;
            }
            if (Request.QueryString["CheckActorId"] != null)
            {
                checkUser = Employee.GetEmployee(new Guid(Request.QueryString["CheckActorId"])).User;
            }
            return ProcessInstanceFactory.Instance.GetProcessInstanceList(process_temp, startUser, checkUser).Data;
        }

        private void dgItemList_GetDataSource(object sender, System.EventArgs e)
        {
            KDGrid dg = (KDGrid)sender;
            dg.DataSource = GetDatasource();
            dg.DataKeyField = "ID";
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the Load and GetDataSource handlers are
        /// attached before base initialization continues.
        /// </summary>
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
            this.dgItemList.GetDataSource += new System.EventHandler(this.dgItemList_GetDataSource);
        }

        #endregion
    }
}
