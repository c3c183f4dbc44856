/*
 * Builds an organization tree on the first request. A fixed, checked root node comes first. Org
 * units are then nested under it by their Code strings, and each unit's employees are added as
 * leaf nodes. Two queries load their tables into fields, and the recursive builders filter those
 * tables with DataTable.Select. Depth is limited by _showLevel, which the SQL turns into a maximum
 * code length of five characters per level.
 */
namespace HrWebUIV92.TestCenter
{
    using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
    using Kingdee.Web.UI.WebControls;
    using System;
    using System.Data;
    using System.Text;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class TreeView : Page
    {
        protected KDTreeView TreeView1;
        protected TextBox txtSelectedNode;
        protected TextBox txtMultiSelectedNodes;
        protected HtmlInputText bb;
        protected DataTable _initOrgUnitData;
        protected DataTable _initEmployeeData;
        /// <summary>
        /// Each level adds five characters to a unit Code, so the default 9 admits only codes
        /// shorter than 45 characters.
        /// </summary>
        protected int _showLevel = 9;

        /// <summary>
        /// Adds one leaf per employee row whose fieldName column equals orgUnitId, with NodeData
        /// "Employee~" plus EM_ID. _initEmployeeData must already be loaded.
        /// </summary>
        private void AddEmployeeNodes(KDTreeNode treeNode, string fieldName, Guid orgUnitId)
        {
            DataRow[] rowArray = this._initEmployeeData.Select(fieldName + " = '" + orgUnitId.ToString() + "'");
            foreach (DataRow row in rowArray)
            {
                KDTreeNode node = new KDTreeNode();
                node.ID = row["EM_ID"].ToString();
                node.Text = (string) row["Name"];
                node.ImageUrl = "../images/icon-contact-dl.gif";
                node.NodeData = "Employee~" + row["EM_ID"].ToString();
                treeNode.Nodes.Add(node);
            }
        }

        /// <summary>
        /// NodeData is "orgunit" followed directly by CategoryID with no separator, then name, ID
        /// and code joined by "~". ID must hold a Guid and Name and Code must hold strings, or the
        /// casts throw.
        /// </summary>
        private KDTreeNode MakeTreeNode(DataRow dataRow)
        {
            KDTreeNode node = new KDTreeNode();
            Guid guid = (Guid) dataRow["ID"];
            string text = (string) dataRow["Name"];
            string code = (string) dataRow["Code"];
            node = new KDTreeNode();
            node.ID = guid.ToString();
            node.Text = text;
            StringBuilder builder = new StringBuilder("orgunit");
            builder.Append(dataRow["CategoryID"]);
            builder.Append("~");
            builder.Append(text);
            builder.Append("~");
            builder.Append(guid.ToString());
            builder.Append("~");
            builder.Append(code);
            node.NodeData = builder.ToString();
            return node;
        }

        private DataTable GetTreeViewInitEmployeeData()
        {
            // Example: _showLevel 9 gives 45, so only employees in primary positions whose unit
            // has LEN(Code) < 45 are returned.
            int num = this._showLevel * 5;
            string selectSqlString = "\r\n\t\t\t\t\tSELECT A.*, C.UnitID, B.PositionID FROM HM_Employees A \r\n\t\t\t\t\t\t\tINNER JOIN ORG_Position_Employee B ON A.EM_ID = B.EMID\r\n\t\t\t\t\t\t\tINNER JOIN org_position C ON b.positionid = c.id \r\n\t\t\t\t\t\tWHERE (b.IsPrimary=1)\r\n\t\t\t\t\t\t\tAND (Status <> 2)\r\n\t\t\t\t\t\t\tAND (c.UnitID IN(\r\n\t\t\t\t\t\t\t\t\tSELECT ID\r\n\t\t\t\t\t\t\t\t\t\tFROM ORG_Unit\r\n\t\t\t\t\t\t\t\t\t\t\tWHERE \r\n\t\t\t\t\t\t\t\t\t\t\t\t(FrameworkID = 'efd9de08-df92-48c9-9ad4-adfdbf66af2b')\r\n\t\t\t\t\t\t\t\t\t\t\t\tAND (LEN(Code) < @CodeLength)\r\n\t\t\t\t\t\t\t\t\t\t\t\tAND (StatusID = 1) \r\n\t\t\t\t\t\t\t\t\t\t\t\t\r\n\t\t\t\t\t\t\t\t\t)\r\n\t\t\t\t\t\t\t\t)\r\n\t\t\t\t\t\t";
            // The length is inserted by text replacement, not bound as a parameter.
            selectSqlString = selectSqlString.Replace("@CodeLength", num.ToString());
            return DataEngineUtils.RunSelectCommand(selectSqlString);
        }

        private DataTable GetTreeViewInitOrgData()
        {
            int num = this._showLevel * 5;
            string selectSqlString = "\r\n\t\t\t\t\tSELECT *\r\n\t\t\t\t\t\tFROM ORG_Unit\r\n\t\t\t\t\t\t\tWHERE (LEN(Code) < @CodeLength) AND (StatusID = 1) AND (FrameworkID = 'efd9de08-df92-48c9-9ad4-adfdbf66af2b')\t\t\t\t\t\t\t\r\n\t\t\t\t\t\t\t\tORDER BY OrderCode\r\n\t\t\t\t";
            selectSqlString = selectSqlString.Replace("@CodeLength", num.ToString());
            try
            {
                return DataEngineUtils.RunSelectCommand(selectSqlString);
            }
            catch
            {
                // On any failure, the original exception is replaced by one whose message is the
                // SQL text.
                throw new Exception(selectSqlString);
            }
        }

        private void InitializeComponent()
        {
            base.Load += new EventHandler(this.Page_Load);
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // The queries and tree building run only on the first request; postbacks skip them.
            if (!base.IsPostBack)
            {
                this.Init_TreeView();
            }
        }

        private void Init_TreeView()
        {
            this.TreeView1.ImagesPath = "../images/";
            this.TreeView1.BehaviorPath = "../BehaviorLibrary/";
            KDTreeNode treeNode = new KDTreeNode();
            treeNode.Text = "示例集团";
            treeNode.ID = "KD01";
            treeNode.NodeData = "示例集团~KD01";
            treeNode.CheckBox = true;
            treeNode.Checked = true;
            this.TreeView1.Nodes.Add(treeNode);
            // Both tables must be loaded into the fields before MakeRootTreeNode, because the
            // builders read them from there rather than taking them as arguments.
            this._initOrgUnitData = this.GetTreeViewInitOrgData();
            this._initEmployeeData = this.GetTreeViewInitEmployeeData();
            this.MakeRootTreeNode(treeNode, "KD01");
        }

        /// <summary>
        /// A row is a child of code when its Code minus the last five characters equals code; e.g.
        /// "KD0100001" is a child of "KD01". The recursion then continues with that child's code.
        /// Codes of five characters or fewer are skipped. Each call scans the whole table.
        /// </summary>
        private void InitTreeViewSubNode(KDTreeNode treenode, DataTable datatable, string code, int currentLevel)
        {
            KDTreeNode treeNode = null;
            foreach (DataRow row in datatable.Rows)
            {
                string str = (string) row["Code"];
                if (str.Length > 5)
                {
                    string str2 = str.Remove(str.Length - 5, 5);
                    if (str2 == code)
                    {
                        treeNode = this.MakeTreeNode(row);
                        treenode.Nodes.Add(treeNode);
                        this.AddEmployeeNodes(treeNode, "UnitID", (Guid) row["ID"]);
                        this.InitTreeViewSubNode(treeNode, datatable, str, currentLevel + 1);
                    }
                }
            }
        }

        private void MakeRootTreeNode(KDTreeNode treeNode, string rootItemCode)
        {
            // A unit with Code KD01 must be in the loaded table, or indexing the empty result
            // throws. Its employees attach directly under the fixed root node, and its child units
            // are found by code prefix.
            DataRow[] rowArray = this._initOrgUnitData.Select("Code = '" + rootItemCode + "'");
            this.AddEmployeeNodes(treeNode, "UnitID", (Guid) rowArray[0]["ID"]);
            this.InitTreeViewSubNode(treeNode, this._initOrgUnitData, rootItemCode, 1);
        }
    }
}
