/*
 * Lists the job systems as flat tree nodes for picking one, leaving out the job system that
 * belongs to the unit given by the optional unitId query value. Nodes are built only on the first
 * request. Each node's ID is the job system's unit id and its text is the job system name. The two
 * button captions are localized in InitializeComponent.
 */
namespace HrWebUIV92.Trees
{
    using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
    using Kingdee.ERP.HRMS.Common;
    using Kingdee.ERP.HRMS.WebUI;
    using Kingdee.ERP.Web.UI.WebControls;
    using Kingdee.HR.Base;
    using Kingdee.Web.UI.WebControls;
    using System;
    using System.Collections;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class JobSystemTree : KDBasePage
    {
        protected KDErpButton imgBtn1;
        protected KDErpButton imgBtn2;
        protected KDTreeView kdtreeview;

        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(JobSystemTree));
            // Expires = 0 marks the response as already expired, so the browser requests the list
            // again rather than reusing a cached copy.
            base.Response.Expires = 0;

            if (!this.IsPostBack)
            {
                System.Collections.ArrayList jsList = JobSystem.GetJobSystemList();
                if (jsList == null)
                {
                    // A null list aborts the page with an exception; an empty list just yields an
                    // empty tree.
                    throw new Exception(HRResource.GetResource("职务体系不存在！", "009020034107"));
                }
                JobSystem sysjs = null;
                if (base.Request["unitId"] != null)
                {
                    sysjs = JobSystem.GetJobSystemByUnit(new Guid(base.Request["unitId"]));
                }
                foreach (JobSystem js in jsList)
                {
                    // The comparison is by JobSystemID; without unitId, every job system is
                    // listed.
                    if (sysjs == null || js.JobSystemID != sysjs.JobSystemID)
                    {
                        KDTreeNode node = new KDTreeNode();
                        node.Text = js.JobSystemName;
                        node.ID = js.UnitID.ToString();
                        this.kdtreeview.Nodes.Add(node);
                    }
                }
                this.kdtreeview.ExpandLevel = 3;
            }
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
            this.imgBtn1.Text = HRResource.GetResource("确定", "009020033598");
            this.imgBtn2.Text = HRResource.GetResource("取消", "009020033877");
        }
    }
}
