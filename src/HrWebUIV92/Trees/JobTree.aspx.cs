/*
 * Shows a three-level tree of job systems, their job categories and the jobs in each category.
 * Nodes are added only on the first request. Only job nodes carry NodeData "true" and an ID;
 * system and category nodes carry "false" and no ID. multi, read from the query string on every
 * request, gives nodes at all three levels a checkbox.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.Web.UI.WebControls;

using Kingdee.ERP.HRMS.Common;

using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.HR.Base;

namespace HrWebUIV92.Trees
{
    /// <summary>
    /// JobTree 的摘要说明。
    /// </summary>
    public class JobTree : KDBasePage
    {
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn1;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn2;
        protected Kingdee.Web.UI.WebControls.KDTreeView kdtreeview;
        /// <summary>
        /// True only when the multi value is exactly "1".
        /// </summary>
        protected bool multi;
        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // 设计器需要该调用。
            //
            InitializeComponent();
            base.OnInit(e);
        }
        #endregion

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

            this.imgBtn1.Text = HRResource.GetResource("确定", "009020033598");
            this.imgBtn2.Text = HRResource.GetResource("取消", "009020033877");
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(JobTree));
            multi = Request["multi"] == "1";
            // Expires = 0 makes the response expire at once, so the browser fetches a fresh tree.
            Response.Expires = 0;

            if (!IsPostBack)
            {
                System.Collections.ArrayList jobSystemList = JobSystem.GetJobSystemList();
                // A null list stops the page with a localized exception; an empty list just gives
                // an empty tree.
                if (jobSystemList == null)
                {
                    throw new Exception(HRResource.GetResource("职务体系不存在！", "009020034107"));
                }

                foreach (JobSystem js in jobSystemList)
                {
                    KDTreeNode jobSystemNode = new KDTreeNode();

                    jobSystemNode.Text = js.JobSystemName;

                    jobSystemNode.NodeData = "false";
                    jobSystemNode.CheckBox = this.multi;
                    this.kdtreeview.Nodes.Add(jobSystemNode);

                    Guid jobSystemId = js.JobSystemID;
                    // Categories are listed per system ID, and each category's Jobs become its
                    // leaf nodes.
                    JobCategoryCollection jcc = JobCategory.List(jobSystemId);
                    for (int i = 0; i < jcc.Count; i++)
                    {
                        JobCategory jc = jcc[i];
                        KDTreeNode jobCategoryNode = new KDTreeNode();
                        string name = jc.Name;

                        //由于有中英文区别，因此不必添加代码
                        jobCategoryNode.Text = name;

                        // Category nodes are marked "false" like system nodes, and they get no ID.
                        jobCategoryNode.NodeData = "false";
                        foreach (Job jb in jc.Jobs)
                        {
                            KDTreeNode jobNode = new KDTreeNode();
                            jobNode.Text = jb.Name;
                            jobNode.ID = jb.ID.ToString();
                            // "true" marks job nodes, the only nodes that carry an ID.
                            jobNode.NodeData = "true";
                            jobNode.CheckBox = this.multi;
                            jobCategoryNode.Nodes.Add(jobNode);
                        }
                        jobCategoryNode.CheckBox = this.multi;
                        jobSystemNode.Nodes.Add(jobCategoryNode);
                    }
                }
                // ExpandLevel is set to 3, matching the three levels built here.
                this.kdtreeview.ExpandLevel = 3;
            }
        }
    }
}
