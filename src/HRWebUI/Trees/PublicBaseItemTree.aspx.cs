/*
 * Builds a two-branch tree of warning projects in the page's KDTreeView. Page_Load first reads the
 * optional FItemClassID query value, then on the first request only calls InitTree, which needs
 * that value already set. The first root lists system projects from PreviseProject in table order.
 * The second root lists custom rule types for the item class and the current user's employee:
 * level-1 rows go directly under the root, and deeper rows hang under their parents through the
 * recursive AddSubItemNodes. Each node carries a list-page URL in Target and a kind-prefixed key
 * in NodeData.
 */
namespace HRWebUI.Trees
{
    using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
    using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;
    using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
    using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
    using Kingdee.ERP.HRMS.Common;
    using Kingdee.ERP.HRMS.WebUI;
    using Kingdee.HR.Base;
    using Kingdee.Web.UI.WebControls;
    using System;
    using System.Data;
    using System.Web;
    using System.Web.UI.WebControls;

    public class PublicBaseItemTree : KDBasePage
    {
        protected KDTreeView kdtreeview;

        /// <summary>
        /// Stays Guid.Empty when the query value is absent or empty; InitTree passes it to
        /// GetRuleTypeList as the item-class filter.
        /// </summary>
        protected System.Guid FItemClassID;

        private void Page_Load(object sender, EventArgs e)
        {
            base.PrepareResources(typeof(PublicBaseItemTree));

            if (this.Page.Request["FItemClassID"] != null && this.Page.Request["FItemClassID"].ToString() != String.Empty)
            {
                // A non-empty value that is not a GUID makes the Guid constructor throw
                // FormatException, so the page fails rather than falling back to Guid.Empty.
                FItemClassID = new Guid(this.Page.Request["FItemClassID"].ToString());
            }

            // Nodes are created only on the first request; postbacks do not rebuild the tree here.
            if (!IsPostBack)
            {
                InitTree();
            }
        }


        private void InitTree()
        {
            KDTreeNode rootNode1 = new KDTreeNode();
            rootNode1.Text = HRResource.GetResource("内置预警", "009020034168");
            rootNode1.ID = "root1";
            // Root nodes use their own ID as NodeData, while child nodes use a kind prefix joined
            // by '~', e.g. "SystemPreviseProject~" followed by the row ID.
            rootNode1.NodeData = "root1";
            rootNode1.ImageUrl = "../images/tree-root.gif";
            // The root link passes an empty ProjectID, whereas each child below appends its own
            // ID.
            rootNode1.Target = "../MessageCenter/PreviseRuleList.aspx?ProjectID=";
            kdtreeview.Nodes.Add(rootNode1);

            DataTable systemPreViseDataTable = PreviseProject.GetSystemPreviseProjectList();
            if (systemPreViseDataTable != null && systemPreViseDataTable.Rows.Count > 0)
            {
                for (int i = 0; i < systemPreViseDataTable.Rows.Count; i++)
                {
                    KDTreeNode systemPreViseProjectNode = new KDTreeNode();

                    systemPreViseProjectNode.Text = systemPreViseDataTable.Rows[i]["Name"].ToString();
                    systemPreViseProjectNode.ID = systemPreViseDataTable.Rows[i]["ID"].ToString();
                    systemPreViseProjectNode.NodeData = "SystemPreviseProject~" + systemPreViseDataTable.Rows[i]["ID"].ToString();
                    systemPreViseProjectNode.ImageUrl = "../images/folder.gif";
                    systemPreViseProjectNode.Target = "../MessageCenter/PreviseRuleList.aspx?ProjectID=" + systemPreViseDataTable.Rows[i]["ID"].ToString();
                    rootNode1.Nodes.Add(systemPreViseProjectNode);
                }
            }

            KDTreeNode rootNode2 = new KDTreeNode();
            rootNode2.Text = HRResource.GetResource("自定义预警管理", "009020034163");
            rootNode2.ID = "root2";
            rootNode2.NodeData = "root2";
            rootNode2.ImageUrl = "../images/tree-root.gif";
            rootNode2.Target = "../MessageCenter/PreviseCustomRuleList.aspx?FNumber=";
            kdtreeview.Nodes.Add(rootNode2);

            User curUser = WebUtils.CurrentUser;
            // Stays Guid.Empty when the current user has no Owner employee, and that empty value
            // is still passed to GetRuleTypeList.
            Guid empID = Guid.Empty;
            if (curUser.Owner != null)
            {
                empID = curUser.Owner.ID;
            }

            DataTable customPreViseDataTable = PresiveCustomRuleType.GetRuleTypeList(this.FItemClassID, empID);
            if (customPreViseDataTable != null && customPreViseDataTable.Rows.Count > 0)
            {
                // Only FLevel = 1 rows become children of the second root, sorted by FNumber;
                // every other row appears only if AddSubItemNodes reaches it through its FParentID
                // chain.
                DataRow[] toprows = customPreViseDataTable.Select("FLevel = 1", "FNumber ASC");
                if (toprows.Length > 0)
                {
                    for (int i = 0; i < toprows.Length; i++)
                    {
                        KDTreeNode customPreViseProjectNode = new KDTreeNode();

                        // The caption joins name and number, e.g. FName "Leave" and FNumber "02"
                        // give "Leave[02]". Custom nodes are keyed by FNumber in NodeData and the
                        // URL, but by FItemID in ID.
                        customPreViseProjectNode.Text = toprows[i]["FName"].ToString() + "[" + toprows[i]["FNumber"].ToString() + "]";
                        customPreViseProjectNode.ID = toprows[i]["FItemID"].ToString();
                        customPreViseProjectNode.NodeData = "CustomPreviseProject~" + toprows[i]["FNumber"].ToString();
                        customPreViseProjectNode.ImageUrl = "../images/folder.gif";
                        customPreViseProjectNode.Target = "../MessageCenter/PreviseCustomRuleList.aspx?FNumber=" + toprows[i]["FNumber"].ToString();
                        // Children are attached before the node is added to the root. FItemID must
                        // parse as a GUID or the Guid constructor throws.
                        AddSubItemNodes(customPreViseProjectNode, new Guid(toprows[i]["FItemID"].ToString()), customPreViseDataTable);
                        rootNode2.Nodes.Add(customPreViseProjectNode);
                    }
                }
            }
            kdtreeview.ExpandLevel = 3;
        }

        /// <summary>
        /// Adds every row whose FParentID equals parentID under treeNode, ordered by FNumber, then
        /// recurses into each new node depth-first; recursion ends at rows that have no children.
        /// Each call runs a fresh Select over the whole table.
        /// </summary>
        private void AddSubItemNodes(KDTreeNode treeNode, Guid parentID, DataTable items)
        {
            // The filter embeds the Guid in its default hyphenated text form inside single quotes.
            DataRow[] subrows = items.Select("FParentID = '" + parentID + "'", "FNumber ASC");
            foreach (DataRow row in subrows)
            {
                KDTreeNode customPreViseProjectNode = new KDTreeNode();
                customPreViseProjectNode.Text = row["FName"].ToString() + "[" + row["FNumber"].ToString() + "]";
                customPreViseProjectNode.ID = row["FItemID"].ToString();
                customPreViseProjectNode.NodeData = "CustomPreviseProject~" + row["FNumber"].ToString();
                customPreViseProjectNode.ImageUrl = "../images/folder.gif";
                customPreViseProjectNode.Target = "../MessageCenter/PreviseCustomRuleList.aspx?FNumber=" + row["FNumber"].ToString();
                treeNode.Nodes.Add(customPreViseProjectNode);
                AddSubItemNodes(customPreViseProjectNode, new Guid(row["FItemID"].ToString()), items);//递归增加子节点
            }
        }

        /// <summary>
        /// Handlers are wired in InitializeComponent before base.OnInit runs, so Page_Load is
        /// subscribed before the Load event fires.
        /// </summary>
        protected override void OnInit(System.EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
