/*
 * Builds a checkbox tree of organizational units for selection, filled only on the first request
 * and driven by query-string input. Page_Load chooses the root units in one of two ways. Either it
 * uses the unit named by CompanyCode in the base framework, or, when frameworkid is the base
 * framework, the units behind the current user's permission codes for the data type picked by
 * sourceType. Each root is passed to BuiltTreeNode or BuiltTreeNodeHaveCode, which add the root
 * node and then recurse through the unit's SubUnitsDT, linking rows to parents by code prefix. The
 * Type and Range fields, read in Page_Load, decide which rows are kept and which builder runs.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;


using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade;

using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Framework = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.Web.UI.WebControls;

using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.WebUI;

namespace HRWebUI.Trees
{
    /// <summary>
    /// OrganizationalUnitTree 的摘要说明。
    /// </summary>
    public class OrganizationalUnitTree : KDBasePage
    {
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn1;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtn2;
        protected Microsoft.Web.UI.WebControls.TreeView TreeView;

        /// <summary>
        /// Query-string Type. When it equals "company", InitTreeViewSubNode drops rows whose
        /// CategoryId is "4". It is set only on the first request, so on postbacks it keeps its
        /// initial empty value.
        /// </summary>
        private string __Type = "";

        /// <summary>
        /// Query-string Range. The value "all" selects BuiltTreeNode; any other value, or none,
        /// selects BuiltTreeNodeHaveCode, which leaves out category-2 rows.
        /// </summary>
        private string __Range = "";

        public OrganizationalUnitTree()
        {
            // Page_Init runs InitializeComponent, and that is what attaches Page_Load to Load.
            // Without this subscription the tree would never be built.
            this.Page.Init += new System.EventHandler(Page_Init);
        }

        /// <summary>
        /// Framework ID parsed from the frameworkid query value. Only the base framework ID leads
        /// to the permission-based tree.
        /// </summary>
        protected System.Guid m_fid;

        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(OrganizationalUnitTree));

            // Nodes are added only on the first request; nothing here rebuilds the tree on
            // postback.
            if (!IsPostBack)
            {
                // Expires = 0 makes the response expire at once, so the browser requests a fresh
                // tree instead of reusing a cached one.
                Response.Expires = 0;
                this.__Type = Request.QueryString["Type"];
                this.__Range = Request.QueryString["Range"];

                // A non-empty CompanyCode shows that unit's tree directly and skips the permission
                // lookup below.
                if (Request.QueryString["CompanyCode"] != null && Request.QueryString["CompanyCode"] != "")
                {
                    string CompanyCode = Request.QueryString["CompanyCode"];
                    // The code is looked up in the base framework, whatever frameworkid says.
                    OrganizationalUnit ou = OrganizationalUnit.GetOrganizationalUnit(Framework.BaseFramework.ID, CompanyCode);
                    if (__Range != null && __Range != "" && __Range == "all")
                    {
                        BuiltTreeNode(TreeView, ou);
                    }
                    else
                    {
                        BuiltTreeNodeHaveCode(TreeView, ou);
                    }
                }
                else
                {
                    // When CompanyCode is absent, frameworkid must parse as a GUID.
                    m_fid = new Guid(Request.QueryString["frameworkid"]);

                    string userName = HttpContext.Current.User.Identity.Name;
                    Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User user = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(userName);

                    // For any framework other than the base one, no nodes are added and the tree
                    // stays empty.
                    if (m_fid == Framework.BaseFramework.ID)
                    {
                        string[] arr;
                        Guid dataType = Guid.Empty;
                        // sourceType picks the data type whose permission codes are read. Any
                        // other value returns at once, which also skips the ExpandLevel setting
                        // below.
                        if (Request["sourceType"] == "question")
                        {
                            //如果从问题查看的组织范围树过来
                            dataType = new Guid("7D4A06F5-0E99-4FC1-87B0-F8CA88532238");
                        }
                        else if (Request["sourceType"] == "exampaper")
                        {
                            dataType = new Guid("2A316BE0-BF0A-4E92-A3CE-84CC6D0E5B27");
                        }
                        else
                        {
                            return;
                        }

                        // Each permission code is resolved to a unit in the same framework, and
                        // that unit's category decides which root is shown.
                        arr = WebUtils.GetPermissionCode(dataType);
                        // Holds companies already shown, so several permitted departments of one
                        // company produce that company only once as a root.
                        CompanyCollection cc = new CompanyCollection();
                        foreach (string pcode in arr)
                        {
                            OrganizationalUnit perou =
                                OrganizationalUnit.GetOrganizationalUnit(m_fid, pcode);
                            // A permitted department is shown through its whole company's tree,
                            // built with BuiltTreeNodeHaveCode whatever Range is.
                            if (perou.Category == OrganizationalUnitCategory.Department)
                            {
                                //如果是部门
                                Department de = (Department)perou;
                                Company c = de.Company;
                                if (cc.IndexOf(c) == -1)
                                {
                                    cc.Add(c);
                                    BuiltTreeNodeHaveCode(TreeView, c);
                                }
                            }
                            else
                            {
                                //公司和集团显示公司名称
                                if (perou.Category == OrganizationalUnitCategory.Company)
                                {
                                    // A permitted company gets the full tree and the loop stops,
                                    // so codes after it add no roots. Example: codes for a
                                    // department of A, then company B, then a department of C give
                                    // roots A and B only.
                                    BuiltTreeNode(TreeView, perou);
                                    break;
                                }
                                else
                                {
                                    // Units of any other category follow Range, the same way as
                                    // the CompanyCode branch.
                                    if (__Range != null && __Range != "" && __Range == "all")
                                    {
                                        BuiltTreeNode(TreeView, perou);
                                    }
                                    else
                                    {
                                        BuiltTreeNodeHaveCode(TreeView, perou);
                                    }
                                }
                            }
                        }
                    }
                }

                // Any exception from setting ExpandLevel is caught and ignored, so the page still
                // renders.
                try
                {
                    TreeView.ExpandLevel = 3;
                }
                catch { }
            }
        }

        /// <summary>
        /// Adds rootunit as a top-level checkbox node and fills its descendants from
        /// rootunit.SubUnitsDT. NodeData packs name, ID, code and the category's integer value
        /// joined by '~'. Example: for Name "Sales" and Code "00010", NodeData is "Sales~", then
        /// the ID, then "~00010~" and the category number.
        /// </summary>
        private void BuiltTreeNode(Microsoft.Web.UI.WebControls.TreeView tv, OrganizationalUnit rootunit)
        {
            string s = rootunit.Name;
            Guid id = rootunit.ID;
            Microsoft.Web.UI.WebControls.TreeNode rootNode = new Microsoft.Web.UI.WebControls.TreeNode()
            {
                CheckBox = true,
                ID = id.ToString(),
                Text = s,
                NodeData = s + "~" + id.ToString() + "~" + rootunit.Code + "~" + ((int)rootunit.Category).ToString()
            };
            tv.Nodes.Add(rootNode);
            // The root's own code is the prefix that its direct children must carry.
            InitTreeViewSubNode(rootNode, rootunit.SubUnitsDT, rootunit.Code);
        }

        /// <summary>
        /// Works like the overload above, but descendants come from the caller's datatable instead
        /// of rootunit.SubUnitsDT.
        /// </summary>
        private void BuiltTreeNode(Microsoft.Web.UI.WebControls.TreeView tv, DataTable datatable, OrganizationalUnit rootunit)
        {
            Guid id = rootunit.ID;
            string s = rootunit.Name;
            string code = rootunit.Code;

            Microsoft.Web.UI.WebControls.TreeNode rootNode = new Microsoft.Web.UI.WebControls.TreeNode() { CheckBox = true, ID = id.ToString(), Text = s, NodeData = s + "~" + id.ToString() + "~" + code + "~" + ((int)rootunit.Category).ToString() };
            tv.Nodes.Add(rootNode);
            InitTreeViewSubNode(rootNode, datatable, code);
        }

        /// <summary>
        /// Adds under treenode every row whose code is code plus exactly five more characters, then
        /// recurses with that row's code. The whole table is scanned again at each node, so the
        /// work grows with rows times nodes.
        /// </summary>
        private void InitTreeViewSubNode(Microsoft.Web.UI.WebControls.TreeNode treenode, DataTable datatable, string code)
        {
            foreach (DataRow dr in datatable.Rows)
            {
                Guid id = (Guid)dr["ID"];
                string name = (string)dr["Name"];
                string p_code = (string)dr["Code"];
                string code1 = (string)dr["Code"];
                string CategoryId = dr["CategoryId"].ToString();

                // Rows with CategoryId "4" are skipped only when Type is "company". A skipped
                // row's descendants are never reached either, because recursion starts only from
                // nodes that were added.
                if ((__Type == null || __Type == "" || __Type != "company") || CategoryId != "4")
                {
                    // Codes of five characters or fewer can never be children, because five
                    // characters are removed to get the parent code.
                    if (code1.Length > 5)
                    {
                        // Example: code1 "0001000002" loses its last five characters to give
                        // "00010", so it becomes a child of the node whose code is "00010".
                        string s2 = code1.Remove(code1.Length - 5, 5);
                        if (s2 == code)
                        {
                            Microsoft.Web.UI.WebControls.TreeNode tn = new Microsoft.Web.UI.WebControls.TreeNode()
                            {
                                CheckBox = true,
                                ID = id.ToString(),
                                Text = name,
                                NodeData = name + "~" + id.ToString() + "~" + p_code + "~" + CategoryId
                            };
                            treenode.Nodes.Add(tn);
                            this.InitTreeViewSubNode(tn, datatable, code1);
                        }
                    }
                }
            }
        }

        private void Page_Init(object sender, EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
        }

        #region Web 窗体设计器生成的代码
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
        #endregion




        /// <summary>
        /// Same root node and NodeData layout as BuiltTreeNode, but descendants are filtered by
        /// InitTreeViewSubNodeHaveCode.
        /// </summary>
        private void BuiltTreeNodeHaveCode(Microsoft.Web.UI.WebControls.TreeView tv, OrganizationalUnit rootunit)
        {
            string s = rootunit.Name;
            Guid id = rootunit.ID;
            Microsoft.Web.UI.WebControls.TreeNode rootNode = new Microsoft.Web.UI.WebControls.TreeNode()
            {
                CheckBox = true,
                ID = id.ToString(),
                Text = s,
                NodeData = s + "~" + id.ToString() + "~" + rootunit.Code + "~" + ((int)rootunit.Category).ToString()
            };
            tv.Nodes.Add(rootNode);
            InitTreeViewSubNodeHaveCode(rootNode, rootunit.SubUnitsDT, rootunit.Code);
        }


        /// <summary>
        /// Uses the same code-prefix recursion as InitTreeViewSubNode, but ignores Type and always
        /// drops category-2 rows together with everything below them.
        /// </summary>
        private void InitTreeViewSubNodeHaveCode(Microsoft.Web.UI.WebControls.TreeNode treenode, DataTable datatable, string code)
        {
            foreach (DataRow dr in datatable.Rows)
            {
                Guid id = (Guid)dr["ID"];
                string name = (string)dr["Name"];
                string p_code = (string)dr["Code"];
                string code1 = (string)dr["Code"];
                // Reads the "Categoryid" column by unboxing to byte, so the column must hold byte
                // values. The other builder converts the value with ToString instead.
                byte CategoryId = (byte)dr["Categoryid"];

                if (CategoryId != 2)
                {
                    if (code1.Length > 5)
                    {
                        string s2 = code1.Remove(code1.Length - 5, 5);
                        if (s2 == code)
                        {
                            Microsoft.Web.UI.WebControls.TreeNode tn = new Microsoft.Web.UI.WebControls.TreeNode()
                            {
                                CheckBox = true,
                                ID = id.ToString(),
                                Text = name,
                                NodeData = name + "~" + id.ToString() + "~" + p_code + "~" + CategoryId
                            };
                            treenode.Nodes.Add(tn);
                            this.InitTreeViewSubNodeHaveCode(tn, datatable, code1);
                        }
                    }
                }
            }
        }
    }
}
