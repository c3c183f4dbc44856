/*
 * Shows the instances of one workflow process in a KDGrid. The process comes from the ProcessId
 * query value. On the first request Page_Load relabels the grid headers and calls DataBind. The
 * grid's GetDataSource event, wired in InitializeComponent, is answered by
 * dgItemList_GetDataSource, which loads the process's Instances and keys rows by their ID.
 */
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;
using Kingdee.Web.UI.WebControls;
using System;
using System.Collections;
using System.Web.UI.WebControls;

namespace HRWebUI.WorkflowExcute
{
    public class ProcessInstanceList : KDBasePage
    {
        protected KDGrid dgItemList;

        /// <summary>
        /// Column 0 keeps its markup header; only columns 1 to 3 get localized captions.
        /// </summary>
        private void InitialGrid()
        {
            this.dgItemList.Columns[1].HeaderText = HRResource.GetResource("发起人", "009020033899");
            this.dgItemList.Columns[2].HeaderText = HRResource.GetResource("状态", "009020033886");
            this.dgItemList.Columns[3].HeaderText = HRResource.GetResource("创建时间", "009020033885");
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(ProcessInstanceList));
            if (!this.IsPostBack)
            {
                InitialGrid();
                this.dgItemList.DataBind();
            }
        }

        protected ICollection GetDatasource()
        {
            // A missing or malformed ProcessId makes the Guid constructor throw, so the grid
            // cannot bind.
            Guid processId = new Guid(Request.QueryString["ProcessId"]);

            Process process = ProcessFactory.Instance.GetProcess(processId);

            return process.Instances;
        }

        private void dgItemList_GetDataSource(object sender, System.EventArgs e)
        {
            KDGrid realSender = (KDGrid)sender;
            realSender.DataSource = GetDatasource();
            realSender.DataKeyField = "ID";
        }

        /// <summary>
        /// Looks up a category from the CategoryId query value and returns its processes; a missing
        /// or malformed id throws in the same way.
        /// </summary>
        private ProcessCollection GetCategoryProcessList()
        {
            Guid categoryId = new Guid(Request.QueryString["CategoryId"]);

            ProcessCategory category = ProcessCategoryFactory.Instance.GetProcessCategory(categoryId);

            return ProcessFactory.Instance.GetProcessList(category);
        }

        /// <summary>
        /// Same pattern for PackageId, returning the package's own process list.
        /// </summary>
        private ProcessCollection GetPackageProcessList()
        {
            Guid packageId = new Guid(Request.QueryString["PackageId"]);

            Package package = PackageFactory.Instance.GetPackage(packageId);

            return package.GetProcessList();
        }

        protected override void OnInit(System.EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.dgItemList.GetDataSource += new System.EventHandler(this.dgItemList_GetDataSource);
        }
    }
}
