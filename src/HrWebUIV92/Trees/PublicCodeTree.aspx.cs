/*
 * Shows one of several code lists as a tree, chosen by the type query value, and sets the page
 * title to match. Page_Load reads multi on every request. On the first request it dispatches on
 * the lowercased type to an Init_ method that loads the list and adds nodes to kdtreeview. Most
 * lists are flat, but training class types nest by parentId and recruitment channels sit under
 * their channel type.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.BusinessFacade.RCSystem;
using Kingdee.ERP.HRMS.BusinessFacade.TRSystem;
using System.Collections;
using Kingdee.ERP.HRMS.BusinessFacade.CompetencySystem;

namespace HrWebUIV92.Trees
{
    /// <summary>
    /// PublicCodeTree 的摘要说明。
    /// </summary>
    public class PublicCodeTree : KDBasePage
    {
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn1;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn2;
        protected System.Web.UI.WebControls.Literal ltTitle;
        protected Kingdee.Web.UI.WebControls.KDTreeView kdtreeview;
        /// <summary>
        /// True only when the multi value is exactly "true"; every Init_ method uses it to give
        /// nodes a checkbox.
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
            base.PrepareResources(typeof(PublicCodeTree));
            multi = Request["multi"] == "true";
            Response.Expires = 0;
            if (!IsPostBack)
            {
                string strType = this.Request["type"];

                // Matching ignores case. A type not listed leaves the title unset and the tree
                // empty.
                switch (strType.ToLower())
                {
                    case "competencymatch":
                        ltTitle.Text = HRResource.GetResource("素质指标符合程度树", "009020034169");
                        this.Init_CompetencyMatch();
                        break;
                    case "competencylevel":
                        ltTitle.Text = HRResource.GetResource("素质指标级别树", "009020034170");
                        this.Init_CompetencyLevel();
                        break;
                    case "classtype":
                        ltTitle.Text = HRResource.GetResource("课程性质树", "009020034171");
                        this.Init_ClassType();
                        break;
                    case "traintype"://培训类别
                        ltTitle.Text = HRResource.GetResource("培训类别树", "009020034172");
                        this.Init_TrainType();
                        break;
                    case "trainclasstype"://培训课程类别
                        ltTitle.Text = HRResource.GetResource("培训课程类别树", "009020034173");
                        this.Init_TrainClassType();
                        break;
                    case "recchanneltype"://招聘渠道类型
                        ltTitle.Text = HRResource.GetResource("招聘渠道树", "009020034174");
                        this.Init_RecChannelType();
                        break;

                }

                // ExpandLevel is set to 3 for whichever list was built.
                this.kdtreeview.ExpandLevel = 3;
            }
        }

        #region 素质指标符合程度树
        /// <summary>
        /// Builds a flat list of competency match degrees: ID from FIndex, NodeData from Code, text
        /// from Name.
        /// </summary>
        private void Init_CompetencyMatch()
        {
            ArrayList arrMath = CompetencyMatch.List();

            foreach (CompetencyMatch math in arrMath)
            {
                KDTreeNode pNode = new KDTreeNode();
                pNode.Text = math.Name;
                pNode.ID = math.FIndex.ToString();
                pNode.NodeData = math.Code;
                pNode.CheckBox = this.multi;//节点是否有checkbox

                this.kdtreeview.Nodes.Add(pNode);
            }
        }
        #endregion

        #region 素质指标级别树
        /// <summary>
        /// Builds the same flat shape as Init_CompetencyMatch, for competency levels.
        /// </summary>
        private void Init_CompetencyLevel()
        {
            ArrayList arrLevel = CompetencyLevel.List();

            foreach (CompetencyLevel level in arrLevel)
            {
                KDTreeNode pNode = new KDTreeNode();
                pNode.Text = level.Name;
                pNode.ID = level.FIndex.ToString();
                pNode.NodeData = level.Code;
                pNode.CheckBox = this.multi;//节点是否有checkbox

                this.kdtreeview.Nodes.Add(pNode);
            }
        }
        #endregion

        #region 课程性质树
        /// <summary>
        /// 建立课程性质树
        /// </summary>
        private void Init_ClassType()
        {
            // Each row becomes one top-level node: text from Description, ID from Code and
            // NodeData from _index.
            DataTable dt = GetClassTypeData();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                KDTreeNode pNode = new KDTreeNode();
                pNode.Text = dt.Rows[i]["Description"].ToString();
                pNode.ID = dt.Rows[i]["Code"].ToString();
                pNode.NodeData = dt.Rows[i]["_index"].ToString();
                pNode.CheckBox = this.multi;//节点是否有checkbox

                this.kdtreeview.Nodes.Add(pNode);
            }
        }

        /// <summary>
        /// 取得课程性质定义数据
        /// </summary>
        /// <returns></returns>
        private DataTable GetClassTypeData()
        {
            DataTable dt;
            string strSql = "Select * From HR_TR_Code_ClassType";
            // DbUtils returns every row of the table through the out parameter.
            DbUtils.RunSelectCommand(strSql, out dt);

            return dt;
        }
        #endregion

        #region 培训类别树
        /// <summary>
        /// 建立培训类别树
        /// </summary>
        private void Init_TrainType()
        {
            // Uses the same layout as Init_ClassType, over training-type rows.
            DataTable dt = GetTrainTypeData();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                KDTreeNode pNode = new KDTreeNode();
                pNode.Text = dt.Rows[i]["Description"].ToString();
                pNode.ID = dt.Rows[i]["Code"].ToString();
                pNode.NodeData = dt.Rows[i]["_index"].ToString();
                pNode.CheckBox = this.multi;//节点是否有checkbox

                this.kdtreeview.Nodes.Add(pNode);
            }
        }

        /// <summary>
        /// 取得培训类别定义数据
        /// </summary>
        /// <returns></returns>
        private DataTable GetTrainTypeData()
        {
            DataTable dt;
            string strSql = "Select * From HR_TR_Code_TrainType";
            // DbUtils returns every row of the table through the out parameter.
            DbUtils.RunSelectCommand(strSql, out dt);

            return dt;
        }
        #endregion

        #region 建立培训课程类别

        private void Init_TrainClassType()
        {
            System.Data.DataTable dt = Kingdee.ERP.HRMS.BusinessFacade.TRSystem.TrainClassType.GetList();

            // Top-level nodes are the rows whose parentId equals this fixed value; each one then
            // gets its descendants from AddSubNode.
            string strParentId = "3CA034F3-B99A-4A4D-99E9-9B9B352B6CD7";
            // The Select filter compares parentId with the fixed value as text.
            System.Data.DataRow[] rows = dt.Select(" parentId = '" + strParentId + "'");
            for (int i = 0; i < rows.Length; i++)
            {
                Kingdee.Web.UI.WebControls.KDTreeNode vKDTreeNode = new Kingdee.Web.UI.WebControls.KDTreeNode();
                vKDTreeNode.ID = rows[i]["id"].ToString();
                vKDTreeNode.Text = rows[i]["name"].ToString();
                vKDTreeNode.CheckBox = this.multi;//节点是否有checkbox
                this.kdtreeview.Nodes.Add(vKDTreeNode);

                AddSubNode(dt, vKDTreeNode, rows[i]["id"].ToString());
            }
        }

        /// <summary>
        /// 添加培训课程类别子节点
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="parentNode">上级节点</param>
        /// <param name="parentId">上级id</param>
        private void AddSubNode(System.Data.DataTable dt, Kingdee.Web.UI.WebControls.KDTreeNode parentNode, string parentId)
        {

            // Takes the rows whose parentId equals parentId, adds each as a child, and recurses
            // with its id, so any depth is shown. Every call filters the whole table again.
            System.Data.DataRow[] rows = dt.Select(" parentId = '" + parentId + "'");
            for (int i = 0; i < rows.Length; i++)
            {
                Kingdee.Web.UI.WebControls.KDTreeNode vKDTreeNode = new Kingdee.Web.UI.WebControls.KDTreeNode();
                vKDTreeNode.ID = rows[i]["id"].ToString();
                vKDTreeNode.Text = rows[i]["name"].ToString();
                vKDTreeNode.CheckBox = this.multi;//节点是否有checkbox
                parentNode.Nodes.Add(vKDTreeNode);
                AddSubNode(dt, vKDTreeNode, rows[i]["id"].ToString());
            }
        }
        #endregion

        #region 招聘渠道
        /// <summary>
        /// 建立招聘渠道树
        /// </summary>
        private void Init_RecChannelType()
        {
            // Builds two levels: a folder node per channel-type row with NodeData "false", and
            // under it one child per channel returned for that type's ID.
            DataTable dt = GetRecChannelTypeData();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                KDTreeNode pNode = new KDTreeNode();
                pNode.Text = dt.Rows[i]["Name"].ToString();
                pNode.ID = dt.Rows[i]["ID"].ToString();
                pNode.NodeData = "false";
                pNode.ImageUrl = "../images/tree-folder.gif";//这个节点是文件夹类型
                pNode.CheckBox = this.multi;
                this.kdtreeview.Nodes.Add(pNode);

                // The type's ID column must hold a GUID string, because it is parsed here to list
                // the channels. Channel nodes get no NodeData.
                ArrayList arrChannel = RecruitChannel.GetListByType(new Guid(dt.Rows[i]["ID"].ToString()));
                foreach (RecruitChannel ch in arrChannel)
                {
                    KDTreeNode chNode = new KDTreeNode();
                    chNode.ID = ch.ID.ToString();
                    chNode.Text = ch.Name.ToString();
                    chNode.CheckBox = this.multi;
                    pNode.Nodes.Add(chNode);
                }
            }
        }

        /// <summary>
        /// 取得招聘渠道类型数据
        /// </summary>
        /// <returns></returns>
        private DataTable GetRecChannelTypeData()
        {
            DataTable dt;
            // Returns every channel-type row, with no ordering.
            string strSql = "Select * From REC_ChannelType";
            DbUtils.RunSelectCommand(strSql, out dt);

            return dt;
        }

        #endregion


    }
}
