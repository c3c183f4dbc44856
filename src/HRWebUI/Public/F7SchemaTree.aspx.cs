/*
 * Builds a tree of saved query folders for the current user. On the first request, Page_Load
 * copies the type, ShowType, GroupType and IsShowDetail query parameters into view state, joins
 * Type and GroupType into FItemClassKey, and calls InitTree. InitTree loads the folder rows and,
 * if details are requested, the saved schema rows for that key and owner. It hangs the top-level
 * folders under one root node. AddSubItemNodes follows FParentID links down recursively, and
 * AddDetailNodes adds schema leaves under each folder, or under the root for schemas in no folder.
 * NodeData holds a tilde-separated tag that marks each node as root, folder or detail.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.WebControls;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.F7Search;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.Web.UI.WebControls;
using System.CodeDom;
using System.CodeDom.Compiler;
using Kingdee.ERP.HRMS.WebUI;

namespace HRWebUI.Public
{
    /// <summary>
    /// 高级查询条件模板树
    /// </summary>
    public partial class F7SchemaTree : KDBasePage
    {
        #region 属性
        /// <summary>
        /// 获取或设置显示类型
        /// </summary>
        public string ShowType
        {
            get
            {
                // Kept in view state so it survives postbacks; returns an empty string until a
                // ShowType parameter has been stored.
                return this.ViewState["ShowType"] != null ? this.ViewState["ShowType"].ToString() : string.Empty;
            }
            set
            {
                this.ViewState["ShowType"] = value;
            }
        }
        public string Type
        {
            get
            {
                // Falls back to "F7" when no type parameter was given, and supplies the first part
                // of FItemClassKey.
                return this.ViewState["Type"] != null ? this.ViewState["Type"].ToString() : "F7";
            }
            set
            {
                this.ViewState["Type"] = value;
            }
        }
        public string GroupType
        {
            get
            {
                // Falls back to "Schema". The root caption is chosen in GetSchemaGroupName from
                // the raw request value, not from this property.
                return this.ViewState["GroupType"] != null ? this.ViewState["GroupType"].ToString() : "Schema";
            }
            set
            {
                this.ViewState["GroupType"] = value;
            }
        }
        /// <summary>
        /// 分类节点键
        /// </summary>
        public string FItemClassKey
        {
            get
            {
                // Page_Load rebuilds this as Type + "_F7_" + GroupType, so the defaults give
                // "F7_F7_Schema"; the "F7" fallback only applies before that assignment.
                return this.ViewState["FItemClassKey"] != null ? this.ViewState["FItemClassKey"].ToString() : "F7";
            }
            set
            {
                this.ViewState["FItemClassKey"] = value;
            }
        }


        protected bool IsShowDetail
        {
            // False when nothing is stored. A stored value other than True or False makes
            // bool.Parse throw.
            get { return this.ViewState["IsShowDetail"] != null && bool.Parse(this.ViewState["IsShowDetail"].ToString()); }
            set { this.ViewState["IsShowDetail"] = value; }
        }
        #endregion

        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit, so the Load handler is already attached
            // when the page raises Load.
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            //
            this.imgBtn1.Text = HRResource.GetResource("确定", "009020033598");
            this.imgBtn2.Text = HRResource.GetResource("取消", "009020033877");
        }
        #endregion

        #region 加载数据
        private void Page_Load(object sender, System.EventArgs e)
        {
            this.PrepareResources(typeof(F7SchemaTree));
            // Reading the query string and building the tree happen only on the first request;
            // postbacks skip both.
            if (!IsPostBack)
            {
                if (Request["type"] != null && Request["type"] != string.Empty)
                {
                    this.Type = Request["type"];
                }
                if (Request["ShowType"] != null && Request["ShowType"] != string.Empty)
                {
                    this.ShowType = Request["ShowType"];
                }
                if (Request["GroupType"] != null && Request["GroupType"] != string.Empty)
                {
                    this.GroupType = Request["GroupType"];
                }
                if (Request["IsShowDetail"] != null && Request["IsShowDetail"] != string.Empty)
                {
                    // bool.Parse accepts "true" or "false" in any letter case and throws on
                    // anything else, such as "1".
                    this.IsShowDetail = bool.Parse(Request["IsShowDetail"]);
                }

                // Must come after the reads above so the key reflects this request, e.g. type=Emp
                // and GroupType=Group give "Emp_F7_Group".
                this.FItemClassKey = this.Type + "_F7_" + this.GroupType;

                InitTree();
            }
        }

        /// <summary>
        /// 初始化树
        /// </summary>
        private void InitTree()
        {
            // The current user's ID limits both the folder query and the schema query to that
            // owner.
            Guid ownerID = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(WebUtils.GetCurrentUserName()).ID;
            KDTreeNode root = new KDTreeNode();
            root.Text = this.GetSchemaGroupName();
            root.ID = "root";
            root.NodeData = "~root";
            root.ImageUrl = "../images/tree-root.gif";

            this.kdtreeview.Nodes.Add(root);

            //获取类型list
            DataTable items = F7SchemaManager.GetSchemaTypeList(this.FItemClassKey, ownerID);
            // This empty placeholder is replaced only when details are shown, and every
            // AddDetailNodes call below sits under the same IsShowDetail check.
            DataTable details = new DataTable();

            //是否加载子节点
            if (this.IsShowDetail == true)
            {
                details = F7SchemaManager.GetSchemaList(this.FItemClassKey, ownerID);
            }

            if (items != null && items.Rows.Count > 0)
            {
                // Only level-1 folders attach directly to the root, sorted by FNumber. Deeper
                // folders are reached through FParentID in AddSubItemNodes.
                DataRow[] rows = items.Select("FLevel = 1", "FNumber ASC");
                if (rows.Length > 0)
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        KDTreeNode node = new KDTreeNode();
                        // The caption is the name with the code in brackets, e.g. "Finance[01]".
                        node.Text = rows[i]["FName"].ToString() + "[" + rows[i]["FNumber"].ToString() + "]";
                        node.ID = rows[i]["FItemID"].ToString();
                        // NodeData is FRemark + "~Folder~" + FNumber, e.g. "note~Folder~01"; the
                        // root uses "~root" and schema leaves end in "~Detail".
                        node.NodeData = rows[i]["FRemark"].ToString() + "~Folder~" + rows[i]["FNumber"].ToString();
                        node.ImageUrl = "../images/folder.gif";

                        if (this.IsShowDetail)
                        {
                            // Schemas are added before subfolders, so inside a folder its schemas
                            // come ahead of its child folders.
                            AddDetailNodes(node, rows[i]["FItemID"].ToString(), details);
                        }

                        // FItemID must be in Guid form; any other text throws FormatException
                        // here.
                        AddSubItemNodes(node, new Guid(rows[i]["FItemID"].ToString()), items, details);
                        root.Nodes.Add(node);
                    }
                }
            }

            //加载明细节点
            if (this.IsShowDetail)
            {
                // The "null" marker makes AddDetailNodes select schemas whose FItemID is null,
                // i.e. schemas in no folder. They are placed after the folders under the root.
                AddDetailNodes(root, "null", details);
            }

            // Expands three levels at load: the root, the top-level folders and their direct
            // children.
            this.kdtreeview.ExpandLevel = 3;
        }

        /// <summary>
        /// 添加子分类节点
        /// </summary>
        /// <param name="treeNode"></param>
        /// <param name="parentID"></param>
        /// <param name="items"></param>
        private void AddSubItemNodes(KDTreeNode treeNode, Guid parentID, DataTable items, DataTable details)
        {
            // The parent Guid is written into the filter text, and sorting by FNumber keeps
            // siblings in code order. Recursion stops at folders with no children, so FParentID
            // links must form a tree.
            DataRow[] rows = items.Select("FParentID = '" + parentID + "'", "FNumber ASC");
            foreach (DataRow row in rows)
            {
                KDTreeNode node = new KDTreeNode();
                node.Text = row["FName"].ToString() + "[" + row["FNumber"].ToString() + "]";
                node.ID = row["FItemID"].ToString();
                node.NodeData = row["FRemark"].ToString() + "~Folder~" + row["FNumber"].ToString();
                node.ImageUrl = "../images/folder.gif";

                if (this.IsShowDetail == true)
                {
                    // As in InitTree, schema leaves go in before the recursive call adds
                    // subfolders, which keeps schemas first within each folder.
                    AddDetailNodes(node, row["FItemID"].ToString(), details);
                }

                treeNode.Nodes.Add(node);

                AddSubItemNodes(node, new Guid(row["FItemID"].ToString()), items, details);
            }
        }

        /// <summary>
        /// 添加明细节点
        /// </summary>
        /// <param name="treeNode"></param>
        /// <param name="fItemID"></param>
        private void AddDetailNodes(KDTreeNode treeNode, string fItemID, DataTable details)
        {
            DataRow[] rows;
            // A null or "null" fItemID selects the schemas in no folder. Any other value is quoted
            // into the filter to match schemas stored in that folder.
            if (fItemID != null && fItemID != "null")
            {
                rows = details.Select("FItemID = '" + fItemID + "'");
            }
            else
            {
                rows = details.Select("FItemID is null");
            }

            foreach (DataRow row in rows)
            {
                KDTreeNode node = new KDTreeNode();
                node.Text = row["SchemaName"].ToString();
                node.ID = row["ID"].ToString();
                // The search type plus "~Detail" marks the node as a schema leaf rather than a
                // folder.
                node.NodeData = row["searchType"].ToString() + "~Detail";
                node.ImageUrl = "../images/tree-detailnode.gif";
                treeNode.Nodes.Add(node);
            }
        }
        #endregion

        /// <summary>
        /// Picks the root caption: a missing GroupType or "Schema" gives the favorites text, and
        /// any other non-empty value gives the groups text.
        /// </summary>
        private string GetSchemaGroupName()
        {
            if (Request["GroupType"] != null && Request["GroupType"] != string.Empty)
            {
                if (Request["GroupType"] == "Schema")
                {
                    return HRResource.GetResource("我的收藏夹", "009020034923");
                }
                else
                {
                    return HRResource.GetResource("我的群组", "009020035581");
                }
            }
            else
            {
                return HRResource.GetResource("我的收藏夹", "009020034923");
            }
        }
    }
}
