/*
 * Builds an organisation picker page and copies the units or positions picked in it under a target
 * unit or position. On load it reads query-string options, resolves the target named by UnitID,
 * picks the framework and display depth, and loads units (and, if asked, positions and employees)
 * into DataTables; the KDTreeView is then assembled from those tables in memory rather than by
 * further queries. Tree depth comes from dotted unit codes, where each level adds five characters,
 * and nodes at the depth limit get a placeholder child instead of real children. Each node's
 * NodeData holds a '~'-separated string that the copy handlers read back from hdSelectedItems.
 * Clicking lkbCopy runs doCopyOrgnization or doCopyPosition through RunInTransaction and writes a
 * script into ltscript that sets pageReturnValue; it relies on Page_Load having already filled
 * pramUnitID, unit, parentPosition and pramSelectType in the same request.
 */
namespace HrWebUIV92.Trees
{
    using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
    using Kingdee.ERP.HRMS.BusinessFacade.HistorySystem;
    using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
    using Kingdee.ERP.HRMS.Common;
    using Kingdee.ERP.HRMS.Data;
    using Kingdee.ERP.HRMS.SystemFrameworks;
    using Kingdee.ERP.HRMS.WebUI;
    using Kingdee.ERP.Web.UI.WebControls;
    using Kingdee.HR.Base;
    using Kingdee.Web.UI.WebControls;
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Data;
    using System.Text;
    using System.Web;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    /// <summary>
    /// SelectTree 的摘要说明。
    /// </summary>
    public class SelectTree : KDBasePage
    {
        protected string strReturn = "";

        /// <summary>树形组织根节点组织结构图框架ID</summary>
        protected Guid _frameworkId = Guid.Empty;
        //树形组织表
        protected KDTreeView kdtreeview;
        /// <summary>
        /// Starts as the UnitID from the query string; when UnitID names a position, Page_Load
        /// replaces it with that position's OrgUnitID.
        /// </summary>
        protected System.Guid parentUnitID = System.Guid.Empty;
        protected string m_treeid = string.Empty;
        protected StringBuilder sb = new StringBuilder();
        //返回
        protected Literal ltscript;
        //导入组织
        protected LinkButton lkbCopy;

        //传入的组织结构图显示的级数
        private int _showLevel;
        //弹出的人员选择器是否允许多选
        protected bool _allowMultiSelect;
        //弹出的树形结构组织选择器 组织结构图的树节点是否可选
        protected bool _orgUnitTreeNodeCheckBox;
        //弹出的树形结构组织选择器 岗位的树节点是否可选
        protected bool _positionTreeNodeCheckBox;
        //弹出的树形结构组织选择器 人员的树节点是否可选
        protected bool _employeeTreeNodeCheckBox;
        //自定义的根节点是否选中
        protected bool _customRootItem;
        //对树带出的只能是人的选择 以及组织只能选择岗位的判断
        private TreeType _treeSelectType;
        //框架ID
        protected DropDownList drdFrameworkList;

        //塞节点用的组织结构图信息数据集
        private DataTable _initEmployeeData;
        /// <summary>
        /// Filled only when ShowType contains "Position"; AddPositionNodes and AddPositionSubNodes
        /// filter it by UnitID, IsPrincipal and Code.
        /// </summary>
        private DataTable _initPositionData;
        /// <summary>
        /// Always filled in Page_Load; holds every unit row the tree may show, and
        /// treeView_DataBind and InitTreeViewSubNode look rows up in it by Code.
        /// </summary>
        private DataTable _initOrgUnitData;
        /// <summary>
        /// Built by initCopyOrgTable for each organisation import; maps each source unit's tree
        /// code to the new unit's ID and code so getParentUnitID can find where a child should be
        /// attached.
        /// </summary>
        private DataTable _copyOrgTable;
        /// <summary>
        /// Holds the parsed entries of hdSelectedItems during an organisation import, one row per
        /// selected node, so they can be sorted by code.
        /// </summary>
        private DataTable _selectTable;

        /// <summary>
        /// Raw query-string values, read fresh on every request; null when the parameter is absent.
        /// </summary>
        protected string pramShowType;
        protected string pramFrameworkId;
        protected string pramAllowMultiSelect;
        protected string pramShowLevel;
        protected string pramSelectType;
        protected string pramCustomRootItem;
        protected string pramCustomRootItemDataType;
        protected string pramCustomRootItemData;
        protected string pramSelectedID;
        protected string pramUnitType;//岗位复制组织时标记用
        /// <summary>
        /// Parsed from the UnitID parameter in every request, so Page_Load fails on any request
        /// without a Guid-formatted UnitID.
        /// </summary>
        protected System.Guid pramUnitID;
        protected string pramUnitName;
        /// <summary>
        /// Set in Page_Load to one of two fixed strings depending on SelectType; when it holds
        /// either one, GetTreeViewInitOrgData switches to permission-based root codes read with
        /// that value as a Guid.
        /// </summary>
        protected string pramFrameBaseName;
        /// <summary>
        /// Resolved in Page_Load from UnitID; doCopyPosition uses it when UnitType contains
        /// "orgunit".
        /// </summary>
        OrganizationalUnit unit;
        /// <summary>
        /// Resolved in Page_Load when UnitType contains "position"; doCopyPosition reassigns it in
        /// the orgunit case.
        /// </summary>
        Position parentPosition;

        /// <summary>
        /// Matched by substring search against node IDs, so any ID that appears anywhere in this
        /// string makes that node checked.
        /// </summary>
        protected string pramCheckedIdList;

        //用于展开指定节点
        protected StringCollection rootItemCodes;
        /// <summary>
        /// Holds a comma-separated list of node strings in the NodeData format, e.g.
        /// "orgunit4~Name~id~code" for units or "Position~Name~id" for positions; both copy
        /// handlers split it on ',' and then '~'.
        /// </summary>
        protected HtmlInputHidden hdSelectedItems;
        /// <summary>
        /// When checked, CopyPosition copies every position of each source unit; otherwise only its
        /// principal positions.
        /// </summary>
        protected HtmlInputCheckBox ckbCopyAll;
        protected HtmlInputHidden hdWarnInfo;
        protected HtmlInputHidden hdErroInfo;

        /// <summary>
        /// Both buttons get localized captions from HRResource in InitializeComponent.
        /// </summary>
        protected KDErpButton cancel;
        protected KDErpButton imgsure;

        #region page event
        //页面加载 
        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(SelectTree));
            // Kept as the raw string; MakeTreeNode, AddEmployeeNodes and the position builders
            // test it with IndexOf rather than splitting it.
            this.pramCheckedIdList = Request.QueryString["CheckedIdList"];

            // Created fresh each request before anything adds to it; Page_Load and later
            // GetTreeViewInitOrgData both append to this same collection.
            this.rootItemCodes = new StringCollection();
            //获取查询字符串
            pramShowType = Request.QueryString["ShowType"];
            pramFrameworkId = Request.QueryString["FrameworkId"];
            pramAllowMultiSelect = Request.QueryString["AllowMultiSelect"];
            pramShowLevel = Request.QueryString["ShowLevel"];
            pramSelectType = Request.QueryString["SelectType"];
            pramCustomRootItem = Request.QueryString["CustomRootItem"];
            pramCustomRootItemDataType = Request.QueryString["CustomRootItemDataType"];
            pramCustomRootItemData = Request.QueryString["CustomRootItemData"];
            pramSelectedID = Request.QueryString["SelectedID"];
            this.pramUnitType = Request.QueryString["UnitType"];
            // ToString on a missing parameter throws, so UnitID is required even when only
            // browsing the tree.
            this.pramUnitID = new Guid(Request.QueryString["UnitID"].ToString());
            this.parentUnitID = this.pramUnitID;

            //添加onCheck事件
            kdtreeview.Attributes.Add("oncheck", "return f_OnTreeViewCheck(this);");

            // Compared exactly and case-sensitively here, unlike the lower-cased substring checks
            // further down; any other spelling leaves unit, pramUnitName and pramFrameBaseName
            // unset.
            if (pramSelectType == "OrgUnit")
            {
                this.unit = OrganizationalUnit.GetOrganizationalUnit(this.pramUnitID);
                this.pramUnitName = this.unit.Name;
                // Having pramFrameBaseName set is what later makes GetTreeViewInitOrgData force
                // custom roots from the user's permission ranges.
                this.pramFrameBaseName = "203D5E11-F06B-4EA2-8835-1638C341E534";
            }
            else if (pramSelectType == "Position")
            {
                this.pramFrameBaseName = "CE990C5C-0939-4C44-9942-1BC7BFBC6F70";
                // UnitType must be present in this branch because ToLower is called on it
                // directly.
                if (this.pramUnitType.ToLower().IndexOf("position") >= 0)
                {
                    this.parentPosition = Position.GetPosition(this.pramUnitID);
                    this.pramUnitName = this.parentPosition.Name;
                    // A position target moves the parent unit to the unit that owns the position,
                    // while pramUnitID still holds the position's own ID.
                    this.parentUnitID = this.parentPosition.OrgUnitID;
                    this.unit = this.parentPosition.OrganizationalUnit;
                }
                else if (this.pramUnitType.ToLower().IndexOf("orgunit") >= 0)
                {
                    this.unit = OrganizationalUnit.GetOrganizationalUnit(this.pramUnitID);
                    this.pramUnitName = this.unit.Name;
                }
            }

            // Custom roots only apply when both CustomRootItem and CustomRootItemData are
            // non-empty; otherwise the tree starts at the fixed default root code.
            if (pramCustomRootItem != null && pramCustomRootItem.Length != 0 && pramCustomRootItemData != null && pramCustomRootItemData.Length != 0)
            {
                // Only the text "true", in any case, turns custom roots on; any other value leaves
                // rootItemCodes empty here.
                _customRootItem = (pramCustomRootItem.ToLower() == "true");
                if (_customRootItem)
                {
                    string[] tmpCustomRootList;
                    if (pramCustomRootItemDataType == "UniqueId")
                    {
                        // In UniqueId mode GetRootItemCode() returns the data unchanged, so each
                        // comma-separated entry is a unit ID and is turned into that unit's code,
                        // or null if no active unit has that ID.
                        tmpCustomRootList = this.GetRootItemCode().Split(',');
                        for (int i = 0; i < tmpCustomRootList.Length; i++)
                        {
                            if (tmpCustomRootList.Length <= 0) continue;
                            this.rootItemCodes.Add(this.GetRootItemCode(tmpCustomRootList[i]));
                        }
                    }
                    else
                    {
                        // Here the entries are already codes; GetRootItemCode() first drops any
                        // code nested under another, e.g. "KD01.0001,KD01.0001.0002,KD01.0003"
                        // arrives as "KD01.0001,KD01.0003".
                        tmpCustomRootList = this.GetRootItemCode().Split(',');
                        for (int i = 0; i < tmpCustomRootList.Length; i++)
                        {
                            if (tmpCustomRootList.Length <= 0) continue;
                            this.rootItemCodes.Add(tmpCustomRootList[i]);
                        }
                    }

                }
            }
            else
            {
                _customRootItem = false;
            }

            // Multi-select is on only when AllowMultiSelect equals "true" in any case; absent or
            // any other text means single selection.
            if (pramAllowMultiSelect != null && pramAllowMultiSelect.Length != 0)
            {
                if (pramAllowMultiSelect.ToLower() == "true")
                {
                    _allowMultiSelect = true;
                }
                else
                {
                    _allowMultiSelect = false;
                }
            }
            else
            {
                _allowMultiSelect = false;
            }

            // An explicit framework is used as given; the dropdown is shown only when
            // AllowSelectFramework is exactly "true", and is hidden otherwise.
            if (pramFrameworkId != null && pramFrameworkId.Length != 0)
            {
                _frameworkId = new Guid(pramFrameworkId);
                // When shown, the list item whose value text equals FrameworkId exactly is
                // selected; if none matches, the bound default selection stays.
                string tmpIsAllowSelectFramework = Request.QueryString["AllowSelectFramework"];
                if (tmpIsAllowSelectFramework == "true")
                {
                    this.drdFrameworkList_DataBind();
                    this.drdFrameworkList.Attributes.Add("onchange", "drdFrameworkList_onchange();");
                    foreach (ListItem item in this.drdFrameworkList.Items)
                    {
                        if (item.Value == pramFrameworkId)
                        {
                            this.drdFrameworkList.ClearSelection();
                            item.Selected = true;
                            break;
                        }
                    }
                }
                else
                {
                    this.drdFrameworkList.Visible = false;
                }
            }
            else
            {
                // Without FrameworkId the first bound framework is used, which by the query's
                // ordering is a built-in one when any exist; the list needs at least one row or
                // SelectedItem is null.
                this.drdFrameworkList_DataBind();
                this.drdFrameworkList.Attributes.Add("onchange", "drdFrameworkList_onchange();");
                _frameworkId = new Guid(this.drdFrameworkList.SelectedItem.Value);
            }

            //获取选择项对应的级数
            int tmpLevel = 0;
            // When a selected ID is given, its depth is computed so the tree opens at least deep
            // enough to reach it.
            if (pramSelectedID != null && pramSelectedID != "")
            {
                // A unit's level is its number of dot-separated segments, e.g. code
                // "KD01.0001.0002" gives 3.
                if (pramSelectType.ToLower().IndexOf("orgunit") >= 0)
                {
                    //根据 pramSelectedID 的计算LEVEL
                    string tmpResultCode = GetRootItemCode(pramSelectedID);
                    if (tmpResultCode != null)
                    {
                        string[] tmpCodeStrings = tmpResultCode.Split('.');
                        tmpLevel = tmpCodeStrings.Length;
                    }
                }
                if (pramSelectType.ToLower().IndexOf("position") >= 0)
                {
                    //根据 pramSelectedID 的计算LEVEL
                    tmpLevel = GetPositionLevel(pramSelectedID);
                }
                if (pramSelectType.ToLower().IndexOf("employee") >= 0)
                {
                    //根据 pramSelectedID 的计算LEVEL
                    tmpLevel = GetEmployLevel(pramSelectedID);
                }
                // The display level becomes the larger of the selection's level and ShowLevel, at
                // least 1; e.g. ShowLevel 2 with a selected unit at level 3 gives 3. Without
                // ShowLevel the level is 2 even if the selection is deeper.
                if (pramShowLevel != null && pramShowLevel.Length != 0)
                {
                    if (tmpLevel > int.Parse(pramShowLevel))
                    {
                        _showLevel = tmpLevel;
                    }
                    else
                    {
                        _showLevel = int.Parse(pramShowLevel);
                    }
                    if (_showLevel < 1)
                    {
                        _showLevel = 1;
                    }
                }
                else
                {
                    _showLevel = 2;
                }
            }
            else if (pramShowLevel != null && pramShowLevel.Length != 0)
            {
                // With no selection, a non-numeric ShowLevel falls back to 2 and values below 1
                // become 1.
                try
                {
                    _showLevel = int.Parse(pramShowLevel);
                }
                catch
                {
                    _showLevel = 2;
                }
                if (_showLevel < 1)
                {
                    _showLevel = 1;
                }
            }
            else
            {
                _showLevel = 2;
            }
            //给3个全局变量赋数据
            _initOrgUnitData = GetTreeViewInitOrgData();
            // ShowType is tested case-sensitively for "Employee" and "Position"; the same tests
            // decide later which node kinds MakeRootTreeNode and InitTreeViewSubNode add.
            if (pramShowType != null && pramShowType.IndexOf("Employee") >= 0)
            {
                _initEmployeeData = GetTreeViewInitEmployeeData();
            }
            if (pramShowType != null && pramShowType.IndexOf("Position") >= 0)
            {
                _initPositionData = GetTreeViewInitPositionData();
            }

            // Maps SelectType to a TreeType: exact "position" or "employee", else substring
            // matches for "orgunit1,orgunit2" then "orgunit4", with every other value falling back
            // to OrgUnit.
            if (pramSelectType.ToLower() == "position")
            {
                _treeSelectType = TreeType.Position;
            }
            else if (pramSelectType.ToLower() == "employee")
            {
                _treeSelectType = TreeType.Employee;
            }
            else if (pramSelectType.ToLower().IndexOf("orgunit1,orgunit2") >= 0)
            {
                _treeSelectType = TreeType.OrgUnit1_OrgUnit2;
            }
            else if (pramSelectType.ToLower().IndexOf("orgunit4") >= 0)
            {
                _treeSelectType = TreeType.OrgUnit4;
            }
            else
            {
                _treeSelectType = TreeType.OrgUnit;
            }
            // Unit checkboxes are pre-checked from CheckedIdList only under multi-select with an
            // orgunit select type; position and employee flags need the matching TreeType.
            _orgUnitTreeNodeCheckBox = (_allowMultiSelect && pramSelectType.ToLower().IndexOf("orgunit") >= 0);
            _positionTreeNodeCheckBox = (_allowMultiSelect && (this._treeSelectType == TreeType.Position));
            _employeeTreeNodeCheckBox = (_allowMultiSelect && (this._treeSelectType == TreeType.Employee));

            // The tree is rebuilt on every request, including postbacks, and this runs before
            // lkbCopy_Click because Load fires before postback events.
            treeView_DataBind();
        }

        //根据组织ID获取组织编码
        private string GetRootItemCode(string rootItemId)
        {
            // Returns the code of one active unit (StatusID = 1); Page_Load splits the result on
            // '.' to get the unit's level.
            string strSQL = @"
						SELECT Code
							FROM ORG_Unit
								WHERE ID = '@UnitID' AND (StatusID = 1) 
				";
            // Single quotes in the ID are doubled so the value stays inside the quoted literal
            // that the placeholder sits in.
            strSQL = strSQL.Replace("@UnitID", rootItemId.Replace("'", "''"));
            return (string)DbUtils.RunScalarCommand(strSQL);
        }

        //处理自定义根节点问题
        private string GetRootItemCode()
        {
            // "KD01" is the fixed root code used whenever custom roots are off; treeView_DataBind
            // looks this code up in the loaded unit data.
            if (!_customRootItem)
            {
                return "KD01";
            }
            // In UniqueId mode the caller converts the IDs, so the raw list is returned untouched.
            if (pramCustomRootItemDataType == "UniqueId")
            {
                return pramCustomRootItemData;
            }
            else
            {
                // Reduces the code list to its outermost codes, keeping first-seen order and
                // skipping empty entries.
                string tmpRootItemCode = string.Empty;
                StringCollection strTemp = new StringCollection();
                string[] tmpRootList = pramCustomRootItemData.Split(',');
                for (int i = 0; i < tmpRootList.Length; i++)
                {
                    if (tmpRootList[i] == "")
                    {
                        continue;
                    }
                    // The first non-empty code is always kept; later codes are checked against
                    // every code kept so far.
                    if (strTemp.Count == 0)
                    {
                        strTemp.Add(tmpRootList[i]);
                    }
                    else
                    {
                        bool boolSubList = false;
                        for (int j = 0; j < strTemp.Count; j++)
                        {
                            // A kept code that starts with the new one lies under it, so it is
                            // replaced by the shorter code; e.g. kept "KD01.0001.0002" becomes
                            // "KD01.0001".
                            if (strTemp[j].IndexOf(tmpRootList[i]) == 0)
                            {
                                strTemp[j] = tmpRootList[i];
                                boolSubList = true;
                                continue;
                            }
                            // A new code that starts with a kept one lies under it and is not
                            // added.
                            if (tmpRootList[i].IndexOf(strTemp[j]) == 0)
                            {
                                boolSubList = true;
                                continue;
                            }
                        }
                        if (!boolSubList)
                        {
                            strTemp.Add(tmpRootList[i]);
                        }
                    }
                }
                // Rejoins the surviving codes with commas; an input of only empty entries returns
                // an empty string.
                for (int i = 0; i < strTemp.Count; i++)
                {
                    if (i != 0)
                    {
                        tmpRootItemCode += ",";
                    }
                    tmpRootItemCode += strTemp[i];
                }
                return tmpRootItemCode;
            }
        }

        //根据岗位ID计算岗位所在的级数
        private int GetPositionLevel(string rootItemId)
        {
            // Computes a position's tree level as its unit's level plus one, plus how much deeper
            // its code is than the first position code of the same unit.
            string strSQL, tmpRootItemCode;
            int level = 0;
            //先获取当前岗位的信息
            strSQL = @"
						SELECT B.Code,A.IsPrincipal FROM org_position A 
							INNER JOIN ORG_Unit B ON A.UnitID = B.ID
							WHERE A.ID = '@PostionID' 								
								AND (A.IsDelete = 0) 
								AND (B.StatusID = 1)
								AND (B.FrameworkID = '@FrameWorkID')		
				";
            // Both placeholders sit inside quoted literals; the position ID has quotes doubled and
            // the framework ID is a Guid string.
            strSQL = strSQL.Replace("@PostionID", rootItemId.Replace("'", "''"));
            strSQL = strSQL.Replace("@FrameWorkID", _frameworkId.ToString());

            //返回的岗位信息的数据表
            System.Data.DataTable rootDataTheSame;
            ///执行查询
            DbUtils.RunSelectCommand(strSQL, out rootDataTheSame);
            //如果当前岗位是负责人岗位 直接返回组织级数加一
            if (rootDataTheSame.Rows.Count > 0)
            {
                // The first query is limited to the current framework, non-deleted positions and
                // active units; with no row, level stays 0 and only the code-depth difference
                // counts.
                tmpRootItemCode = rootDataTheSame.Rows[0]["Code"].ToString();
                string isPrincipalPosition = rootDataTheSame.Rows[0]["IsPrincipal"].ToString();
                // A principal position returns straight away at unit level plus one, e.g. unit
                // "KD01.0001" gives 3.
                if (tmpRootItemCode != null && tmpRootItemCode != string.Empty && isPrincipalPosition == "1")
                {
                    string[] tmpCodeStrings = tmpRootItemCode.Split('.');
                    level = tmpCodeStrings.Length + 1;
                    return level;
                }
                else if (tmpRootItemCode != null && tmpRootItemCode != string.Empty && isPrincipalPosition == "0")
                {
                    // A non-principal position starts from the same base and then adds its depth
                    // within the unit below.
                    string[] tmpCodeStrings = tmpRootItemCode.Split('.');
                    level = tmpCodeStrings.Length + 1;
                }
            }

            //获取用于返回的岗位信息的数据表
            strSQL = @"
						SELECT ID,Code
							FROM ORG_Position 
							WHERE  IsDelete = 0 
								AND  UnitID = (SELECT UnitID
											FROM Org_Position
												WHERE ID = '@PostionID')
							Order By Code
				";
            // The second query lists all non-deleted positions of the same unit in Code order, so
            // row 0 is the lowest code.
            strSQL = strSQL.Replace("@PostionID", rootItemId.Replace("'", "''"));
            DbUtils.RunSelectCommand(strSQL, out rootDataTheSame);

            string tmpRootCode, tmpMyCode;
            tmpRootCode = string.Empty;
            // Depth is measured against the first position code in that order, not against the
            // principal position as such.
            if (rootDataTheSame.Rows.Count > 0)
            {
                tmpRootCode = (string)rootDataTheSame.Rows[0]["Code"];
            }
            tmpMyCode = string.Empty;
            // IDs are compared lower-cased as strings to find this position's own code among the
            // unit's positions.
            for (int i = 0; i < rootDataTheSame.Rows.Count; i++)
            {
                if (rootDataTheSame.Rows[i]["ID"].ToString().ToLower() == rootItemId.ToLower())
                {
                    tmpMyCode = rootDataTheSame.Rows[i]["Code"].ToString();
                    break;
                }
            }
            // Example: base 3, first code with 2 segments, own code with 4 gives 3 + 4 - 2 = 5; a
            // total of 0 or less, or a missing code, returns 0.
            if (tmpRootCode != string.Empty && tmpMyCode != string.Empty)
            {
                string[] tmpCodeStrings = tmpRootCode.Split('.');
                int intRootLength = tmpCodeStrings.Length;
                tmpCodeStrings = tmpMyCode.Split('.');
                int intMyCodeLength = tmpCodeStrings.Length;
                level = level + intMyCodeLength - intRootLength;
                if (level > 0)
                {
                    return level;
                }
            }
            return 0;
        }


        //根据人员ID计算人员所在的级数
        private int GetEmployLevel(string rootItemId)
        {
            // Computes an employee's level from the primary position assignment, matching the
            // depth at which employee nodes are added under units or positions.
            string strSQL;
            int level = 0;
            // ShowType must be present here; without positions in the tree, employees hang
            // directly under their unit, one level below it.
            if (pramShowType.ToLower().IndexOf("position") < 0)
            {
                strSQL = @"
				SELECT D.Code FROM HM_Employees A 
					INNER JOIN ORG_Position_Employee B ON A.EM_ID = B.EMID
					INNER JOIN org_position C ON b.positionid = c.id 
					INNER JOIN org_unit D ON C.UnitID = D.ID
					WHERE (b.IsPrimary=1) AND (A.EM_ID='@EMID')
						AND (Status <> 2)
						AND (C.IsDelete = 0)
						AND (D.FrameworkID = '@FrameWorkID')								
						AND (D.StatusID = 1) 
					";
                strSQL = strSQL.Replace("@EMID", rootItemId.Replace("'", "''"));
                strSQL = strSQL.Replace("@FrameWorkID", _frameworkId.ToString());
                // A null result means no primary assignment in an active unit of this framework,
                // and the level is 0.
                string tmpRootItemCode = (string)DbUtils.RunScalarCommand(strSQL);
                if (tmpRootItemCode == null)
                {
                    return 0;
                }
                // Unit code segments plus one, e.g. an employee of unit "KD01.0001" is at level 3.
                string[] tmpCodeStrings = tmpRootItemCode.Split('.');
                if (tmpCodeStrings != null)
                {
                    return tmpCodeStrings.Length + 1;
                }
            }
            else
            {
                // With positions in the tree, employees hang under their position, so the level is
                // that position's level plus one.
                strSQL = @"
				SELECT C.ID FROM HM_Employees A 
					INNER JOIN ORG_Position_Employee B ON A.EM_ID = B.EMID
					INNER JOIN org_position C ON b.positionid = c.id 					
					WHERE (b.IsPrimary=1) AND (A.EM_ID='@EMID')
						AND (Status <> 2)
						AND (C.IsDelete = 0)						
					";
                strSQL = strSQL.Replace("@EMID", rootItemId.Replace("'", "''"));
                // The scalar is read as a Guid through DbUtils.GetGuidValue and then passed back
                // as a string to GetPositionLevel.
                Guid tmpRootItemCode = DbUtils.GetGuidValue(DbUtils.RunScalarCommand(strSQL));
                string tmpString = tmpRootItemCode.ToString();
                if (tmpString == null || tmpString == string.Empty)
                {
                    return 0;
                }
                else
                {
                    level = GetPositionLevel(tmpString);
                    return level + 1;
                }
            }
            return 0;
        }
        # endregion

        //填充框架下拉菜单
        private void drdFrameworkList_DataBind()
        {
            //框架id
            string strSQL = @"
						SELECT ID, Name
							FROM ORG_Framework
								WHERE (IsDelete = 0)
									ORDER BY Built_In DESC, Name DESC
				";
            // Lists non-deleted frameworks, built-in ones first, then by name descending; Name is
            // shown and ID is the value.
            System.Data.DataTable frameDataTable = DataEngineUtils.RunSelectCommand(strSQL);
            drdFrameworkList.DataTextField = "Name";
            drdFrameworkList.DataValueField = "ID";
            drdFrameworkList.DataSource = frameDataTable;
            drdFrameworkList.DataBind();
        }

        #region 树节点操作 增删
        //加载树
        private void treeView_DataBind()
        {
            // Adds one expanded top node per root and then fills each root's subtree from the
            // in-memory tables.
            KDTreeNode treeNode;
            // _customRootItem may have been turned on by GetTreeViewInitOrgData after Page_Load
            // set it, so the branch taken here follows that later value.
            if (!_customRootItem)
            {
                //添加公司节点
                string strRootItemCode = this.GetRootItemCode();
                // The default root code must be present in the loaded unit rows, since row 0 is
                // read without a count check.
                DataRow[] datarows = _initOrgUnitData.Select("Code = '" + strRootItemCode + "'");
                //获取公司节点数据
                treeNode = MakeTreeNode(datarows[0]);
                treeNode.Expanded = true;
                kdtreeview.Nodes.Add(treeNode);
                this.MakeRootTreeNode(treeNode, strRootItemCode);
            }
            else
            {
                // Each custom root code missing from the loaded data, including an empty code, is
                // skipped and adds no node.
                for (int i = 0; i < rootItemCodes.Count; i++)
                {
                    DataRow[] datarows = _initOrgUnitData.Select("Code = '" + rootItemCodes[i] + "'");
                    if (datarows.Length > 0)
                    {
                        treeNode = MakeTreeNode(datarows[0]);
                        treeNode.Expanded = true;
                        kdtreeview.Nodes.Add(treeNode);
                        this.MakeRootTreeNode(treeNode, rootItemCodes[i]);
                    }
                }
            }
        }
        // 业务处理 组织结构图树数据
        private DataTable GetTreeViewInitOrgData()
        {
            // Reads unit categories from ShowType: entries like "OrgUnit1" or "OrgUnit2" add
            // numeric category IDs, and a bare "OrgUnit" means all categories.
            string[] strShowTypes = this.pramShowType.Split(',');
            System.Collections.ArrayList arrList = new System.Collections.ArrayList();
            //是否显示全部组织类型
            bool allOrgUnitCategory = false;
            // Non-orgunit entries such as "Employee" or "Position" are ignored, and a suffix that
            // is not an integer is dropped.
            foreach (string tmpShowType in strShowTypes)
            {
                string typeStr = tmpShowType.ToLower();
                if (typeStr.IndexOf("orgunit") >= 0)
                {
                    if (typeStr != "orgunit")
                    {
                        string categoryId = typeStr.Replace("orgunit", "");
                        int categoryValue;
                        if (int.TryParse(categoryId, out categoryValue))
                        {
                            arrList.Add(categoryId);
                        }
                    }
                    else
                    {
                        // A bare "orgunit" stops the scan and drops any category filter, even for
                        // categories collected before it.
                        allOrgUnitCategory = true;
                        break;
                    }
                }
            }
            // Example: ShowType "OrgUnit1,OrgUnit2,Position" yields " AND (CategoryID IN(1,2)) ";
            // no numeric entries yields no filter.
            string CategoryConditionStatement = string.Empty;
            //处理根节点
            if (pramFrameBaseName == "203D5E11-F06B-4EA2-8835-1638C341E534" || pramFrameBaseName == "CE990C5C-0939-4C44-9942-1BC7BFBC6F70")
            {
                //记录自定义根节点范围
                _customRootItem = true;
                // The user's permission ranges for the fixed key become the custom root codes,
                // joined with commas into pramCustomRootItemData.
                string[] customTreeRootItem = WebUtils.GetUserPermissionRanges(new Guid(pramFrameBaseName.Trim()));
                string tmpPramCustomRootItemData = string.Empty;
                // With no ranges the data becomes an empty string, which splits into a single
                // empty code and adds one empty entry to rootItemCodes.
                if (customTreeRootItem.Length > 0)
                {
                    foreach (string oneItem in customTreeRootItem)
                    {
                        if (tmpPramCustomRootItemData != string.Empty)
                        {
                            tmpPramCustomRootItemData += ",";
                        }
                        tmpPramCustomRootItemData += oneItem;
                    }
                    pramCustomRootItemData = tmpPramCustomRootItemData;
                }
                else
                {
                    pramCustomRootItemData = "";
                }
                //处理自定义根节点范围问题

                string[] tmpCustomRootList = pramCustomRootItemData.Split(',');
                // These codes are appended after any codes Page_Load already added from
                // CustomRootItemData.
                for (int i = 0; i < tmpCustomRootList.Length; i++)
                {
                    if (tmpCustomRootList.Length <= 0) continue;
                    this.rootItemCodes.Add(tmpCustomRootList[i]);
                }
            }
            // The category list is built only when a bare "orgunit" entry is absent.
            if (!allOrgUnitCategory)
            {
                foreach (string tmpStr in arrList)
                {
                    if (CategoryConditionStatement != string.Empty)
                    {
                        CategoryConditionStatement += ",";
                    }
                    CategoryConditionStatement += tmpStr;
                }
                if (CategoryConditionStatement != string.Empty)
                {
                    CategoryConditionStatement = " AND (CategoryID IN(" + CategoryConditionStatement + ")) ";
                }
            }

            string strSQL;
            // Without custom roots, levels are counted from the default root: a level-n code has
            // 5n - 1 characters, so LEN(Code) < _showLevel * 5 keeps levels 1 to _showLevel, e.g.
            // 2 gives 10, keeping lengths 4 and 9.
            if (!_customRootItem)
            {
                int length = _showLevel * 5;
                strSQL = @"
					SELECT *
						FROM ORG_Unit
							WHERE (LEN(Code) < @CodeLength) AND (StatusID = 1) AND (FrameworkID = ?)
								@CategoryConditionStatement
								ORDER BY OrderCode
				";
                strSQL = strSQL.Replace("@CodeLength", length.ToString());
            }
            else
            {
                // The "?" marks a positional parameter bound to _frameworkId when the query runs.
                strSQL = @"
						SELECT *
							FROM ORG_Unit
								WHERE (StatusID = 1) 
									@CategoryConditionStatement
									AND (FrameworkID = ?)
					";
                // With custom roots the clauses are ORed together; if rootItemCodes is empty no
                // clause is added, and every active unit of the framework is loaded without a
                // length limit.
                for (int i = 0; i < rootItemCodes.Count; i++)
                {
                    // Example: root "KD01.0001" (9 characters) with _showLevel 2 gives 9 + 1 + 10
                    // = 20, keeping codes of 9, 14 and 19 characters under that root.
                    int length = rootItemCodes[i].Length + 1 + _showLevel * 5;
                    if (i == 0)
                    {
                        strSQL += " AND (";
                    }
                    if (i != 0)
                    {
                        strSQL += " OR ";
                    }
                    strSQL += @"
									((LEN(Code) < @CodeLength) 
										AND (Code LIKE '@CutomRootItemCode%')
									)
					";
                    // Replacing right after each append only touches the new clause, because
                    // earlier clauses already had their placeholders substituted.
                    strSQL = strSQL.Replace("@CodeLength", length.ToString());
                    strSQL = strSQL.Replace("@CutomRootItemCode", rootItemCodes[i].Replace("'", "''"));
                    if (i == rootItemCodes.Count - 1)
                    {
                        strSQL += " )";
                    }
                }
                // Rows come back in OrderCode order, and InitTreeViewSubNode adds children in row
                // order, so this sets sibling order in the tree.
                strSQL += @"
										ORDER BY OrderCode
					";
            }
            // The category filter is substituted last, in whichever of the two query shapes was
            // built.
            strSQL = strSQL.Replace("@CategoryConditionStatement", CategoryConditionStatement);
            try
            {
                // The framework Guid fills the single "?" parameter.
                return DataEngineUtils.RunSelectCommand(strSQL, _frameworkId);
            }
            catch
            {
                // Any failure is rethrown as a new Exception whose message is the SQL text; the
                // original exception is not attached.
                throw new Exception(strSQL);
            }
        }
        // 业务处理 人员树数据
        private DataTable GetTreeViewInitEmployeeData()
        {
            // Loads one row per employee with Status = 1 on a primary position, adding the
            // position's UnitID and the PositionID so AddEmployeeNodes can filter by either.
            string strSQL;
            if (!_customRootItem)
            {
                // Uses the same unit range as the unit query: LEN(Code) < _showLevel * 5 from the
                // default root.
                int length = _showLevel * 5;
                strSQL = @"
					SELECT A.*, C.UnitID, B.PositionID FROM HM_Employees A 
							INNER JOIN ORG_Position_Employee B ON A.EM_ID = B.EMID
							INNER JOIN org_position C ON b.positionid = c.id 
						WHERE (b.IsPrimary=1)
							AND (Status = 1)
							AND (c.UnitID IN(
									SELECT ID
										FROM ORG_Unit
											WHERE 
												(FrameworkID = ?)
												AND (LEN(Code) < @CodeLength)
												AND (StatusID = 1) 
												
									)
								)
						Order by C.Code
						";
                strSQL = strSQL.Replace("@CodeLength", length.ToString());
            }
            else
            {

                // The custom-root version repeats the per-root ORed clauses of the unit query
                // inside the unit subquery.
                strSQL = @"
					SELECT A.*, C.UnitID, B.PositionID FROM HM_Employees A 
							INNER JOIN ORG_Position_Employee B ON A.EM_ID = B.EMID
							INNER JOIN org_position C ON b.positionid = c.id 
						WHERE (b.IsPrimary=1)
							AND (Status = 1)
							AND (c.UnitID IN
										(
											SELECT ID
												FROM ORG_Unit
													WHERE (StatusID = 1) 
					";
                // With _showLevel 3, a root "KD01.0001" allows codes shorter than 9 + 1 + 15 = 25
                // characters.
                for (int i = 0; i < rootItemCodes.Count; i++)
                {
                    int length = rootItemCodes[i].Length + 1 + _showLevel * 5;
                    if (i == 0)
                    {
                        strSQL += " AND (";
                    }
                    if (i != 0)
                    {
                        strSQL += " OR ";
                    }
                    strSQL += @"
									((LEN(Code) < @CodeLength) 
										AND (Code LIKE '@CutomRootItemCode%')
									)
					";
                    strSQL = strSQL.Replace("@CodeLength", length.ToString());
                    strSQL = strSQL.Replace("@CutomRootItemCode", rootItemCodes[i].Replace("'", "''"));
                    if (i == rootItemCodes.Count - 1)
                    {
                        strSQL += " )";
                    }
                }
                // The framework parameter comes after the root clauses here, and the rows are
                // ordered by position code.
                strSQL += @"
														AND (FrameworkID = ?)
											)
								)
					Order by C.Code
				";
            }
            // Only one "?" appears in either shape, so the single framework argument covers it.
            return DataEngineUtils.RunSelectCommand(strSQL, _frameworkId);
        }
        // 业务处理 岗位树数据
        private DataTable GetTreeViewInitPositionData()
        {
            // Loads every non-deleted position in units within the same code range as the unit
            // data, ordered by position code.
            string strSQL;
            if (!_customRootItem)
            {
                int length = _showLevel * 5;
                strSQL = @"
					SELECT * FROM org_position 
							WHERE (IsDelete = 0) AND UnitID IN
								(
									SELECT ID
										FROM ORG_Unit
											WHERE (LEN(Code) < @CodeLength)
												AND (StatusID = 1) 
												AND (FrameworkID = ?)
								)
								Order by Code
				";
                strSQL = strSQL.Replace("@CodeLength", length.ToString());
            }
            else
            {
                // Same per-root ORed clauses as the unit query, placed in the unit subquery after
                // the framework test.
                strSQL = @"
							SELECT * FROM org_position 
									WHERE (IsDelete = 0) AND UnitID IN
										(
											SELECT ID
												FROM ORG_Unit
													WHERE (StatusID = 1) 
															AND (FrameworkID = ?)
					";
                for (int i = 0; i < rootItemCodes.Count; i++)
                {
                    int length = rootItemCodes[i].Length + 1 + _showLevel * 5;
                    if (i == 0)
                    {
                        strSQL += " AND (";
                    }
                    if (i != 0)
                    {
                        strSQL += " OR ";
                    }
                    strSQL += @"
									((LEN(Code) < @CodeLength) 
										AND (Code LIKE '@CutomRootItemCode%')
									)
					";
                    strSQL = strSQL.Replace("@CodeLength", length.ToString());
                    strSQL = strSQL.Replace("@CutomRootItemCode", rootItemCodes[i].Replace("'", "''"));
                    if (i == rootItemCodes.Count - 1)
                    {
                        strSQL += " )";
                    }
                }
                strSQL += @"
														)
										Order by Code
						";
            }
            // AddPositionSubNodes finds child positions by position code, so this ordering also
            // sets sibling order under each position.
            return DataEngineUtils.RunSelectCommand(strSQL, _frameworkId);
        }
        //把组织结构图节点 组织结构图分支下机构 人员 岗位全部加载出来  权限处理
        #region 根节点下的树数据加载 权限处理
        private void MakeRootTreeNode(KDTreeNode treeNode, string rootItemCode)
        {
            //获取根节点于tableUnit数据集里面 以便对应
            ///两个思路：1为节省内存 直接数据库查询一个根节点然后作为根节点 塞子节点 直到大于等于树显示级别
            ///2为提高速度 不多次访问数据库 一次把所有tableUnit里面的数据都查询出来  内存合并
            ///增加当前节点的子节点

            DataRow[] datarows = _initOrgUnitData.Select("Code = '" + rootItemCode + "'");

            // At level 1 the root gets only a placeholder child, and it starts collapsed only when
            // ShowLevel was literally "1", not when the level was raised to 1 from a lower value.
            if (_showLevel == 1)
            {
                treeNode.Nodes.Add(MakeVoidTreeNode());
                if (pramShowLevel == "1")
                {
                    treeNode.Expanded = false;
                }
            }
            else
            {
                // With both employees and positions, employees are nested under their positions
                // rather than listed under the unit.
                if (pramShowType.IndexOf("Employee") >= 0 && pramShowType.IndexOf("Position") >= 0)
                {
                    AddPositionNodes(treeNode, (Guid)datarows[0]["ID"], true, 1);
                }
                else if (pramShowType.IndexOf("Employee") >= 0)
                {
                    AddEmployeeNodes(treeNode, "UnitID", (Guid)datarows[0]["ID"]);
                }
                else if (pramShowType.IndexOf("Position") >= 0)
                {
                    AddPositionNodes(treeNode, (Guid)datarows[0]["ID"], false, 1);
                }
                // Position or employee nodes are added before child units, so they appear first
                // under the root; child units start at currentLevel 1.
                InitTreeViewSubNode(treeNode, _initOrgUnitData, rootItemCode, 1);
            }
        }

        ///塞节点的核心
        private void InitTreeViewSubNode(KDTreeNode treenode, DataTable datatable, string code, int currentLevel)
        {
            // Scans the whole unit table once for each parent node, so the time grows with rows
            // times nodes.
            KDTreeNode treeNodeChild;
            foreach (DataRow row in datatable.Rows)
            {
                // A row is a child when its code minus the last five characters equals the parent
                // code, e.g. "KD01.0001.0002" is a child of "KD01.0001"; codes of five characters
                // or fewer are never children.
                string tmpCode = (string)row["Code"];
                if (tmpCode.Length > 5)
                {
                    string tmpCodeCurrent = tmpCode.Remove(tmpCode.Length - 5, 5);
                    if (tmpCodeCurrent == code)
                    {
                        treeNodeChild = MakeTreeNode(row);
                        treenode.Nodes.Add(treeNodeChild);
                        //下面两行代码起效果是优化树
                        if (_showLevel == currentLevel + 1)
                        {
                            // Children at the last shown level get a placeholder and are
                            // collapsed, so their own units, positions and employees are not
                            // loaded.
                            treeNodeChild.Nodes.Add(MakeVoidTreeNode());
                            treeNodeChild.Expanded = false;
                        }
                        else
                        {
                            //增加组织下的人员或岗位
                            if (pramShowType.IndexOf("Employee") >= 0 && pramShowType.IndexOf("Position") >= 0)
                            {
                                AddPositionNodes(treeNodeChild, (Guid)row["ID"], true, currentLevel + 1);
                            }
                            else if (pramShowType.IndexOf("Employee") >= 0)
                            {
                                AddEmployeeNodes(treeNodeChild, "UnitID", (Guid)row["ID"]);
                            }
                            else if (pramShowType.IndexOf("Position") >= 0)
                            {
                                AddPositionNodes(treeNodeChild, (Guid)row["ID"], false, currentLevel + 1);
                            }
                            // Recursion passes the child's full code and the next level, stopping
                            // at the last level or when no loaded rows sit below.
                            InitTreeViewSubNode(treeNodeChild, datatable, tmpCode, currentLevel + 1);
                        }
                    }
                }
            }
        }

        //将dataRow转换为treeNode的时候 于此时 设置treeNode的复选框的可选择性
        private KDTreeNode MakeTreeNode(DataRow dataRow)
        {
            // Turns a unit row into a tree node; the row must hold ID, Name, Code and a numeric
            // CategoryID.
            KDTreeNode treeNode = new KDTreeNode();
            Guid rootItemId = (Guid)dataRow["ID"];
            string rootItemName = (string)dataRow["Name"];
            string rootItemCode = (string)dataRow["Code"];
            int rootItemType;
            rootItemType = int.Parse(dataRow["CategoryID"].ToString());
            treeNode.ID = rootItemId.ToString();
            treeNode.Text = rootItemName;
            // NodeData is "orgunit" + CategoryID + "~Name~ID~Code", e.g.
            // "orgunit4~Dept~<id>~KD01.0002"; doCopyOrgnization reads these four parts back, and
            // its first part decides Department or Company creation.
            StringBuilder idStringBuilder = new StringBuilder("orgunit");
            idStringBuilder.Append(dataRow["CategoryID"]);
            idStringBuilder.Append("~");
            idStringBuilder.Append(rootItemName);
            idStringBuilder.Append("~");
            idStringBuilder.Append(rootItemId.ToString());
            idStringBuilder.Append("~");
            idStringBuilder.Append(rootItemCode);
            treeNode.NodeData = idStringBuilder.ToString();

            // Checkboxes appear only under multi-select: on every unit for OrgUnit and
            // OrgUnit1_OrgUnit2, on Department-category units only for OrgUnit4, and on none for
            // Position or Employee selection.
            if (_allowMultiSelect)
            {
                if (_treeSelectType == TreeType.OrgUnit || _treeSelectType == TreeType.OrgUnit1_OrgUnit2)
                {
                    treeNode.CheckBox = true;
                }
                else if (this._treeSelectType == TreeType.OrgUnit4 && rootItemType == (int)Kingdee.ERP.HRMS.SystemFrameworks.OrganizationalUnitCategory.Department)
                {
                    treeNode.CheckBox = true;
                }
            }

            // The ID is searched for as a substring of CheckedIdList; Checked can be set here even
            // on nodes that show no checkbox.
            if (this._orgUnitTreeNodeCheckBox && this.pramCheckedIdList != null && this.pramCheckedIdList.IndexOf(rootItemId.ToString()) >= 0)
            {
                treeNode.Checked = true;
            }
            // Category 1 units never show a checkbox, overriding the settings above.
            if (rootItemType == 1)
            {
                treeNode.CheckBox = false;
            }
            return treeNode;
        }
        /// <summary>
        /// 组织下添加 人员 在Employee表
        /// </summary>
        /// <param name="treeNode">树节点</param>
        /// <param name="orgUnitId">组织ID</param>
        private void AddEmployeeNodes(KDTreeNode treeNode, string fieldName, Guid orgUnitId)
        {
            // fieldName is "UnitID" when employees hang under a unit and "PositionID" when they
            // hang under a position; _initEmployeeData must be loaded, which happens only when
            // ShowType contains "Employee".
            DataRow[] empDataRows = _initEmployeeData.Select(fieldName + " = '" + orgUnitId.ToString() + "'");
            foreach (DataRow employeeRow in empDataRows)
            {
                KDTreeNode treeChild = new KDTreeNode();
                treeChild.ID = employeeRow["EM_ID"].ToString();
                treeChild.Text = (string)employeeRow["Name"];

                treeChild.ImageUrl = "../images/icon-contact-dl.gif";
                // Employee NodeData has only two '~' parts, the type and the EM_ID.
                treeChild.NodeData = "Employee~" + employeeRow["EM_ID"].ToString();

                // Employee checkboxes follow _employeeTreeNodeCheckBox, so they show only under
                // multi-select with SelectType "employee".
                treeChild.CheckBox = this._employeeTreeNodeCheckBox;
                //定位已选择的节点
                if (this._employeeTreeNodeCheckBox && this.pramCheckedIdList != null && this.pramCheckedIdList.IndexOf(employeeRow["EM_ID"].ToString()) >= 0)
                {
                    treeChild.Checked = true;
                }

                treeNode.Nodes.Add(treeChild);
            }
        }
        /// <summary>
        /// 组织下添加 岗位 在Position表  当前参数代表组织ID
        /// </summary>
        /// <param name="treeNode">树节点</param>
        /// <param name="orgUnitId">组织ID</param>
        private void AddPositionNodes(KDTreeNode treeNode, Guid orgUnitId, bool addSubEmployee, int currentLevel)
        {
            // Only principal positions (IsPrincipal = 1) of the unit are placed directly under it;
            // other positions are attached below them by code in AddPositionSubNodes.
            DataRow[] posDataRows = _initPositionData.Select("UnitID = '" + orgUnitId.ToString() + "' AND IsPrincipal = 1");
            foreach (DataRow posRow in posDataRows)
            {
                KDTreeNode treeChild = new KDTreeNode();
                treeChild.ID = posRow["ID"].ToString();
                treeChild.Text = (string)posRow["Name"];
                treeChild.ImageUrl = "../images/tree-task.gif";

                // Position NodeData is "Position~Name~ID"; doCopyPosition reads the ID as the
                // third part.
                treeChild.NodeData = "Position~" + (string)posRow["Name"] + "~" + posRow["ID"].ToString();

                // Position checkboxes are always shown, but pre-checking from CheckedIdList needs
                // _positionTreeNodeCheckBox.
                treeChild.CheckBox = true;


                if (_positionTreeNodeCheckBox && this.pramCheckedIdList != null && pramCheckedIdList.IndexOf(posRow["ID"].ToString()) >= 0)
                {
                    treeChild.Checked = true;
                }
                // These nodes sit at currentLevel + 1; at the last shown level they get a
                // placeholder, as units do in InitTreeViewSubNode.
                treeNode.Nodes.Add(treeChild);
                //下面两行代码起效果是优化树
                if (_showLevel == currentLevel + 1)
                {
                    treeChild.Nodes.Add(MakeVoidTreeNode());
                    treeChild.Expanded = false;
                }
                else
                {
                    // Employees are listed before the subordinate positions under each principal
                    // position.
                    if (addSubEmployee)
                    {
                        AddEmployeeNodes(treeChild, "PositionID", (Guid)posRow["ID"]);
                    }
                    ///这该处增加岗位下级岗位
                    AddPositionSubNodes(treeChild, orgUnitId, (string)posRow["Code"], addSubEmployee, currentLevel + 1);
                }
            }
        }
        /// <summary>
        /// 组织下添加 岗位 在Position表  当前参数代表隶属组织对应的岗位编码 有权限处理将其带下级组织的做
        /// </summary>
        /// <param name="treeNode">树节点</param>
        /// <param name="orgUnitId">岗位ID</param>
        /// <param name="code">岗位编码</param>
        private void AddPositionSubNodes(KDTreeNode treeNode, Guid orgUnitId, string code, bool addSubEmployee, int currentLevel)
        {
            // The level is raised on entry; with the principal position built at currentLevel 1,
            // this method starts at 3, so its direct children get the placeholder when _showLevel
            // is 4.
            currentLevel++;
            // Only non-principal positions of the same unit are candidates for nesting below a
            // position.
            DataRow[] posDataRows = _initPositionData.Select("UnitID = '" + orgUnitId.ToString() + "' AND IsPrincipal = 0 ");
            foreach (DataRow posRow in posDataRows)
            {
                // A position is a child when its code minus the last five characters equals the
                // parent position's code, the same rule used for units.
                string tmpCode = (string)posRow["Code"];
                if (tmpCode.Length > 5)
                {
                    string tmpCodeCurrent = tmpCode.Remove(tmpCode.Length - 5, 5);
                    if (tmpCodeCurrent == code)
                    {
                        KDTreeNode treeChild = new KDTreeNode();
                        treeChild.ID = posRow["ID"].ToString();
                        treeChild.Text = (string)posRow["Name"];
                        treeChild.ImageUrl = "../images/tree-task.gif";
                        treeChild.NodeData = "Position~" + (string)posRow["Name"] + "~" + posRow["ID"].ToString();
                        treeChild.CheckBox = true;
                        // Pre-checking here tests only CheckedIdList, not
                        // _positionTreeNodeCheckBox.
                        if (this.pramCheckedIdList != null && pramCheckedIdList.IndexOf(posRow["ID"].ToString()) >= 0)
                        {
                            treeChild.Checked = true;
                        }
                        treeNode.Nodes.Add(treeChild);
                        //下面两行代码起效果是优化树
                        if (_showLevel == currentLevel + 1)
                        {
                            treeChild.Nodes.Add(MakeVoidTreeNode());
                            treeChild.Expanded = false;
                        }
                        else
                        {
                            if (addSubEmployee)
                            {
                                AddEmployeeNodes(treeChild, "PositionID", (Guid)posRow["ID"]);
                            }
                            // The already raised level is passed on and raised again on entry, so
                            // each nesting adds one level.
                            AddPositionSubNodes(treeChild, orgUnitId, (string)posRow["Code"], addSubEmployee, currentLevel);
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// 增加空节点 用来优化树的
        /// </summary>
        public KDTreeNode MakeVoidTreeNode()
        {
            // Gives a node at the depth limit a child without loading its real children; all
            // placeholders share the ID "voidId".
            KDTreeNode treeChild = new KDTreeNode();
            treeChild.ID = "voidId";
            treeChild.Text = " ... ";
            // "@Void" marks the placeholder in NodeData, the field that real nodes use to carry
            // their type and ID.
            treeChild.NodeData = "@Void";
            return treeChild;
        }
        #endregion

        #region 帮助方法
        /// <summary>
        ///  导入组织按钮事件
        //  业务处理  组织结构信息复制  将所选择节点的下级节点分别根据类型存储到针对的PositionCollection 和OrganizationalUnitCollection中 
        ///以用于岗位和组织的不同的导入方式
        /// </summary>
        private void lkbCopy_Click(object sender, System.EventArgs e)
        {
            // The select type chosen in Page_Load on this same request decides which import runs;
            // a type containing "orgunit" is tested first.
            RunInTransaction inTransaction = new RunInTransaction();
            if (this.pramSelectType.ToLower().IndexOf("orgunit") >= 0)
            {
                // Organisation import failures are caught here and only reported to the page
                // through pageReturnValue=false.
                RunInTransactionDelegate del = new RunInTransactionDelegate(doCopyOrgnization);
                try
                {
                    inTransaction.Run(del);
                }
                catch
                {
                    ltscript.Text = "pageReturnValue=false;";
                }
            }
            else if (this.pramSelectType.ToLower().IndexOf("position") >= 0)
            {
                // Exceptions from the position import are not caught here and propagate out of the
                // click handler.
                RunInTransactionDelegate del = new RunInTransactionDelegate(doCopyPosition);
                inTransaction.Run(del);
            }
        }
        /// <summary>
        /// 组织导入
        /// </summary>
        private void doCopyOrgnization()
        {
            //从隐藏域拿到要导入的组织信息
            string selectedItemStr = this.hdSelectedItems.Value;

            //选择的组织拼接字符串
            string[] selectedItemArr;
            // Each entry in hdSelectedItems must have at least four '~' parts, as unit NodeData
            // does; fewer parts throw when index 3 is read.
            string[] selectedItem;

            //获取两种转换编码方式中的一种 是否复制岗位的开关
            bool bCopyAll = this.ckbCopyAll.Checked;

            //用来存储下级到数据库各项辅助信息
            string currUnitName = "";
            //父组织ID
            Guid parentUnitId = Guid.Empty;
            //当前组织对应的K3组织编码
            string K3UnitCode = "";
            //导入的目标组织ID
            Guid pUnitID;

            //原来上级 上上级组织编码
            string preUnitCode = "";

            /////定义组织附加扩展信息 形成方式
            ///以'.' 为分隔符  字符串包含父子关系
            string preUnitTempCode = "";
            string parentUnitCode = "";
            //上级组织的组织编码
            string parentUnitTempCode = "";
            //上一个导入组织的原组织编码
            string lastUnitCode = "";
            Guid ParentPositionID = Guid.Empty;
            // Set from each row's first NodeData part; "orgunit4" creates a Department, anything
            // else a Company.
            string vUnitType = "orgunit2";

            // Every created unit uses today's date as start, and DateTime.MinValue's date as end.
            DateTime dateto = System.DateTime.Now.Date;
            DateTime dateBegin = System.DateTime.Now.Date;
            DateTime dateEnd = System.DateTime.MinValue.Date;
            Guid pCompanyID = Guid.Empty;

            ///标志位 用于辅助信息
            bool bNewRoot = false;
            /////全局DataTable 保存用于证实父子关系的名称表
            DataTable dtUnitName = new DataTable();
            // dtUnitName starts as the target unit's direct children and is used to keep the names
            // of new top-level imports unique among them.
            pUnitID = this.pramUnitID;
            dtUnitName = OrganizationalUnit.GetOrgUnitNextUnit(pUnitID);

            OrganizationalUnit tmpOrganizationalUnit, parentUnit;
            Position tmpPosition, parentPrincipalPosition;
            //岗位体系
            Guid positionSystemKey = Guid.NewGuid();
            // Any failure in the loop sets pageReturnValue=false and is rethrown, so the caller's
            // transaction run sees it.
            try
            {
                //切割选择节点明文字符串
                selectedItemArr = selectedItemStr.Split(',');

                //初始化选择项表 用以变事务
                this.initSelectTable();
                //填充选择项表
                for (int i = 0; i < selectedItemArr.Length; i++)
                {
                    // Fields by position: 0 type, 1 name, 2 ID, 3 tree code.
                    selectedItem = selectedItemArr[i].Split('~');
                    DataRow row = this._selectTable.NewRow();
                    //TreeType
                    row["UnitType"] = selectedItem[0];
                    //UnitName
                    row["UnitName"] = selectedItem[1];
                    //UnitID
                    row["UnitID"] = selectedItem[2];
                    //UnitCode
                    row["UnitCode"] = selectedItem[3];
                    this._selectTable.Rows.Add(row);
                }
                //初始化排序DataView
                DataView dv = new DataView(this._selectTable);
                // Sorting by code puts each parent before its children, since a code sorts before
                // any longer code it starts.
                dv.Sort = "UnitCode";
                //循环数据
                int ROWCOUNT = dv.Count;
                //初始化转换编码table
                this.initCopyOrgTable();

                // Example with selected codes "KD01.0001", "KD01.0001.0002",
                // "KD01.0001.0002.0001", "KD01.0001.0003": the first becomes a new root, the next
                // two each attach to the unit created just before, and the last is found through
                // _copyOrgTable under the new copy of "KD01.0001".
                for (int i = 0; i < ROWCOUNT; i++)
                {
                    //取出当前组织辅助信息 用于参考
                    vUnitType = dv[i]["UnitType"].ToString();
                    // preUnitTempCode is the source tree code; preUnitCode remembers the tree code
                    // of the most recent new root.
                    preUnitTempCode = dv[i]["UnitCode"].ToString();
                    currUnitName = dv[i]["UnitName"].ToString().Trim();
                    // The UnitID from the node is used to read the source unit's own details,
                    // including its principal position.
                    Guid currUnitID = new Guid(dv[i]["UnitID"].ToString());

                    tmpOrganizationalUnit = OrganizationalUnit.GetOrganizationalUnit(currUnitID);
                    //保存当前组织对应的K3的UnitCode
                    K3UnitCode = tmpOrganizationalUnit.K3UnitCode;

                    //当前组织负责人岗位 用于新建组织的负责人岗位
                    tmpPosition = tmpOrganizationalUnit.PrincipalPosition;


                    //此处处理组织之间的上下级关系问题
                    //如果属于第一个 或者 不是上级的直接下级
                    if (i == 0 || preUnitTempCode.IndexOf(preUnitCode) == -1)
                    {
                        // A first row, or one whose code does not contain the latest root's code,
                        // starts a new top-level unit under the target unit.
                        preUnitCode = preUnitTempCode;
                        parentUnitId = pramUnitID;
                        bNewRoot = true;
                    }
                    else if (preUnitTempCode.StartsWith(lastUnitCode) && preUnitTempCode.Length == lastUnitCode.Length + 5)
                    {
                        // A code exactly one level below the previous row's code attaches to the
                        // unit created in the previous iteration.
                        parentUnitId = pCompanyID;
                        bNewRoot = false;
                    }
                    else
                    {
                        // Otherwise the parent is found by stripping the last code segment and
                        // looking it up in _copyOrgTable; an unselected parent returns Guid.Empty
                        // and the row becomes a new root.
                        parentUnitId = getParentUnitID(preUnitTempCode);
                        bNewRoot = false;
                        if (parentUnitId == Guid.Empty)
                        {
                            parentUnitId = pramUnitID;
                            bNewRoot = true;
                        }
                    }

                    //获取上级组织部门的对象 用于赋予上级组织部门的K3单位编码
                    parentUnit = OrganizationalUnit.GetOrganizationalUnit(parentUnitId);
                    //上级组织的K3组织编码
                    parentUnitCode = parentUnit.K3UnitCode;
                    //获取上级组织的组织编码
                    parentUnitTempCode = parentUnit.Code;

                    //获取其负责人对象 主要用于新建岗位时赋予上级岗位作为参数
                    parentPrincipalPosition = parentUnit.PrincipalPosition;
                    // New units' principal positions report to this position.
                    ParentPositionID = parentPrincipalPosition.ID;

                    //处理导入组织后组织结构图二次导入时编码重复
                    #region 自动设置编码
                    //判断是父子关系导入还是同一组织下续导入
                    if (bNewRoot)
                    {
                        // New roots get a name unused among dtUnitName rows, built from the source
                        // unit's name with 1, 2, ... appended as needed.
                        CheckNextUnitName(dtUnitName, parentUnitTempCode, tmpOrganizationalUnit.Name, ref currUnitName);
                        // New roots get the next free auxiliary code under the parent: the largest
                        // existing child code plus one, or the parent's code + ".0001" when there
                        // is none.
                        string maxCode = OrganizationalUnit.GetMaxSubLevelUnitCodeByUnitCode(parentUnitCode);
                        K3UnitCode = getNexUnitCodeByMax(maxCode, parentUnitCode);
                    }
                    else
                    {
                        // Nested units keep their source's last auxiliary code segment under the
                        // new parent, e.g. parent "KD01.0005" and source "KD01.0001.0002" give
                        // "KD01.0005.0002".
                        K3UnitCode = parentUnitCode + K3UnitCode.Substring(K3UnitCode.LastIndexOf("."));
                    }
                    #endregion

                    //用以获取岗位体系信息的变量 用于岗位复制
                    if (parentUnit.Category == OrganizationalUnitCategory.BusinessGroup)
                    {
                        // The position system key comes from a BusinessGroup or Company parent;
                        // under any other parent the value from an earlier iteration, or the
                        // initial new Guid, is kept.
                        positionSystemKey = ((BusinessGroup)parentUnit).PositionSystemKey;
                    }
                    else if (parentUnit.Category == OrganizationalUnitCategory.Company)
                    {
                        positionSystemKey = ((Company)parentUnit).PositionSystemKey;
                    }

                    // The source principal position's PositionTypeID becomes the job type of the
                    // new unit's principal position; when empty, Guid.Empty is passed.
                    Guid tmpJobID = Guid.Empty;
                    if (!string.IsNullOrEmpty(tmpPosition.PositionTypeID))
                    {
                        tmpJobID = new Guid(tmpPosition.PositionTypeID);
                    }
                    // Both creators name the new principal position after the source one and pass
                    // ParentPositionID as its superior; their result is the new unit's ID.
                    if (vUnitType == "orgunit4")
                    {
                        pCompanyID = Department.Create(parentUnitId, currUnitName, dateto,
                        System.Guid.Empty, string.Empty, string.Empty, string.Empty,
                        System.Guid.Empty, string.Empty, string.Empty, string.Empty,
                        tmpPosition.Name, Guid.Empty,
                        dateBegin, dateEnd, ParentPositionID, tmpJobID, string.Empty, 1);
                    }
                    else
                    {
                        pCompanyID = Company.Create(parentUnitId, currUnitName, dateto,
                        string.Empty, Guid.Empty, Guid.Empty, string.Empty, string.Empty,
                        string.Empty, Guid.Empty, Guid.Empty, string.Empty, string.Empty,
                        string.Empty, string.Empty, string.Empty, string.Empty, positionSystemKey,
                        tmpPosition.Name, Guid.Empty,
                        dateBegin, dateEnd, ParentPositionID, tmpJobID, string.Empty, 1);

                    }

                    //及时保存新组织的K3组织编码
                    OrganizationalUnit.CreateK3UnitCode(pCompanyID, K3UnitCode);

                    //写map
                    lastUnitCode = preUnitTempCode;
                    // Records the source code against the new unit so later rows can find their
                    // parent in getParentUnitID.
                    DataRow row;
                    row = this._copyOrgTable.NewRow();
                    row["NewUnitID"] = pCompanyID;
                    row["OldUnitCode"] = preUnitTempCode;
                    row["NewUnitCode"] = K3UnitCode;
                    this._copyOrgTable.Rows.Add(row);

                    // Only new roots are added to dtUnitName, so later roots avoid names given
                    // earlier in this import.
                    if (bNewRoot)
                    {
                        row = dtUnitName.NewRow();
                        row["Name"] = currUnitName;
                        dtUnitName.Rows.Add(row);
                    }

                    //记录组织结构的历史数据
                    OrgUnitRecoder recoder = new OrgUnitRecoder();
                    // The history record is made with the unit reloaded as the Department or
                    // Company that was just created.
                    recoder.OperatorID = WebUtils.CurrentUser.ID;
                    if (vUnitType == "orgunit4")
                    {
                        recoder.Add(Department.GetDepartment(pCompanyID));
                    }
                    else
                    {
                        recoder.Add(Company.GetCompany(pCompanyID));
                    }
                    // Records unit history, then logs the creation through HistoryControl as a new
                    // unit.
                    recoder.Record();

                    HistoryControl _tmpHistoryControl = new HistoryControl();
                    _tmpHistoryControl.RecordOrgunit(pCompanyID, Kingdee.ERP.HRMS.BusinessFacade.HistorySystem.HistoryControl.NewOrgUnitType, WebUtils.CurrentUser.ID);
                    //组织历史变化记录结束

                    CopyPosition(tmpOrganizationalUnit, pCompanyID, ParentPositionID, bCopyAll);
                }
                // Positions are copied per unit after it is created, and the success script is
                // written only after every row is done.
                ltscript.Text = "pageReturnValue=true;window.close();";
            }
            catch
            {
                // The page is told the import failed, and the rethrow lets lkbCopy_Click's catch
                // and the transaction see the error.
                ltscript.Text = "pageReturnValue=false;";
                throw;
            }
            finally
            {
                // Runs whether or not the import succeeded.
                tmpOrganizationalUnit = null;
                tmpPosition = null;
            }
        }

        /// <summary>
        /// 复制岗位信息 带下级组织及岗位编码的岗位
        /// </summary>
        /// <param name="OldUnit">老的父组织</param>
        /// <param name="NewUnitID">新的父ID</param>
        /// <param name="UpPositionID">父岗位ID</param>
        /// <param name="bCopyAll">true的话复制全部岗位 否则只复制负责人岗位</param>
        private void CopyPosition(OrganizationalUnit OldUnit, Guid NewUnitID, Guid UpPositionID, bool bCopyAll)
        {
            // Copies the source unit's positions into the new unit, which already has its
            // principal position from Department.Create or Company.Create.
            Guid newPosition = Guid.Empty;
            DateTime dateBegin = System.DateTime.Now.Date;
            DateTime dateEnd = System.DateTime.MinValue.Date;

            // The new unit is reloaded to get the principal position its creation made.
            OrganizationalUnit tmpNewunit = OrganizationalUnit.GetOrganizationalUnit(NewUnitID);
            Position principalPosition = tmpNewunit.PrincipalPosition;

            int principalpostype = 0;
            Guid upperPositionId = Guid.Empty;
            #region 复制岗位过程中对层次关系的处理进行分析说明
            //此方法取出需要复制岗位的负责人  并去除负责人岗位和下级所有岗位 塞入一个岗位集合
            //然后分两种情况讨论
            //情况1  如果是不复制下级组织的话在遍历时岗位集合的数量为1 需要判断是不是负责人岗位
            //情况2  如果需要复制下级组织 则遍历时包括老组织的所有岗位编码
            //情况1： 直接新建 因为上级组织负责人岗位已经新建成功了
            //情况2：遍历所有岗位
            //     1 如果是负责人岗位那么修改新节点下的负责岗位 因为新建组织时 该岗位的名称都是和组织一样的
            //     2 否则 (非负责岗位从上级负责岗位为最顶层挨着新建岗位)
            #endregion
            PositionCollection tmpPositionCollection;
            //判断是复制下级岗位还是负责岗位
            if (bCopyAll)
            {
                // With bCopyAll the full position list is copied; otherwise only principal
                // positions, matching ckbCopyAll.
                tmpPositionCollection = OldUnit.Positions;
            }
            else
            {
                tmpPositionCollection = OldUnit.PrincipalPositions;
            }
            #region 处理导入岗位编码和指定岗位层次的辅助变量
            // tmpMapPostion maps each source position ID to its new ID so later positions can find
            // their new superior.
            string tmpCode = "";
            Guid jobID = Guid.Empty;
            //在这创建一个hashtable存储从老岗位到新岗位的对应映射
            //实际中会是 Key(oldid) - Value(newid)
            System.Collections.Hashtable tmpMapPostion = new System.Collections.Hashtable();
            #endregion

            foreach (Position tmpPosition in tmpPositionCollection)
            {
                // The job is copied only when the source unit and the new unit share a job system;
                // otherwise the new position gets Guid.Empty.
                jobID = Guid.Empty;
                #region 复制岗位系列及岗位任职资格
                //赋值岗位
                if (tmpPosition.Job != null)
                {
                    //获取到老岗位的岗位系列
                    Guid jobId = tmpPosition.Job.ID;
                    //获取老组织对应的老的岗位系列
                    JobSystem curJobSystem = JobSystem.GetJobSystemByUnit(tmpPosition.OrgUnitID);
                    //如果同一岗位系列 复制岗位系列给新岗位
                    if (IsEqualJobSystem(curJobSystem, NewUnitID))
                    {
                        jobID = jobId;
                    }
                }
                #endregion

                // PositionTypeID is passed through unchanged as the type code.
                tmpCode = tmpPosition.PositionTypeID;


                // A source position with the same name as the new principal position is treated as
                // that principal and updated instead of duplicated.
                if (tmpPosition.Name != principalPosition.Name)
                {
                    //设置
                    if (tmpPosition.IsOrgUnitPrincipal)
                    {
                        // Other principal positions become principal in the new unit and report to
                        // the parent unit's principal position.
                        principalpostype = 1;
                        upperPositionId = UpPositionID;
                    }
                    else
                    {
                        principalpostype = 0;
                        // A superior resolves through the map only if it came earlier in the
                        // collection's order; otherwise the new unit's principal position is used.
                        if (tmpMapPostion[tmpPosition.HigherUp.ID.ToString()] != null)
                        {
                            upperPositionId = new Guid(tmpMapPostion[tmpPosition.HigherUp.ID.ToString()].ToString());
                        }
                        else
                        {
                            upperPositionId = principalPosition.ID;
                        }
                    }

                    // Copies name and number, with an empty description argument, today's start
                    // and the MinValue end date.
                    newPosition = Position.CreateWithDescription(tmpPosition.Name, NewUnitID, jobID, tmpPosition.Number, upperPositionId, "", dateBegin, dateEnd, principalpostype, tmpCode);
                    //复制岗位信息 岗位职责 任职要求
                    Position.CopyPositionDescription(tmpPosition, newPosition);

                    #region 添加岗位历史纪录begin
                    // Each new position gets a history entry dated today, made by the current
                    // user.
                    PositionRecorder recoder = new PositionRecorder();
                    recoder.OperatorID = Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser.ID;
                    Position tmpRecoderPosition = Position.GetPosition(newPosition);
                    recoder.CreatePosition(tmpRecoderPosition);
                    recoder.CreateDate = dateBegin;
                    recoder.Record();
                    #endregion 添加岗位历史纪录begin
                    //获取到老岗位ID 塞到hashtable里面 以便下一级岗位 获取到映射的关系
                    tmpMapPostion[tmpPosition.ID.ToString()] = newPosition.ToString();
                }
                else
                {
                    // Name, number and self code stay as created; only the job and the type code
                    // are replaced from the source.
                    principalPosition.Update(principalPosition.Name, principalPosition.Number, jobID, principalPosition.PositionSelfCode, tmpCode);
                    //复制岗位信息 岗位职责 任职要求
                    Position.CopyPositionDescription(tmpPosition, principalPosition.ID);
                    //将负责岗位映射
                    tmpMapPostion[tmpPosition.ID.ToString()] = principalPosition.ID.ToString();
                }
            }
        }
        /// <summary>
        /// 岗位导入  根据选择岗位ID 向下查找所有下级组织及其岗位
        /// </summary>
        private void doCopyPosition()
        {
            //选择的岗位拼接字符串
            string selectedItemStr = this.hdSelectedItems.Value;
            // Copies the selected positions, with their descriptions, into the target unit,
            // keeping parent links among the selected ones.
            string[] selectedItemArr;
            string[] selectedItem;
            string currPositionName;
            // Stays 0 when the target is a position, so every imported position is non-principal
            // there.
            int principalpostype = 0;
            DateTime dateBegin = System.DateTime.Now.Date;
            DateTime dateEnd = System.DateTime.MinValue.Date;
            Guid oldPositionID;
            Guid newPositionID;
            Guid upperPositionId = Guid.Empty;
            Guid parentPositionID = Guid.Empty;
            Guid targetUnitID = Guid.Empty;
            PositionCollection siblingPositions = null;

            //拼接所选岗位ID列表
            selectedItemArr = selectedItemStr.Split(',');
            int itemCount = selectedItemArr.Length;
            string positionIdList = "";
            // Builds a quoted, comma-separated list such as "'id1','id2'" from the third part of
            // each entry, with quotes doubled, for Position.getPostionList.
            for (int i = 0; i < itemCount; i++)
            {
                selectedItem = selectedItemArr[i].Split('~');
                if (i != itemCount - 1)
                {
                    positionIdList = positionIdList + "'" + selectedItem[2].Trim().Replace("'", "''") + "',";
                }
                else
                {
                    positionIdList = positionIdList + "'" + selectedItem[2].Trim().Replace("'", "''") + "'";
                }
            }
            // The returned rows must include ID, Name, Type, ParentID, IsPrincipal, JobID, UnitID
            // and Number_, all read below.
            DataTable positionTable = Position.getPostionList(positionIdList);

            //确定导入的目标组织和上级岗位
            if (this.pramUnitType.ToLower().IndexOf("position") >= 0)
            {
                // Under a position target, imports go into that position's unit, report to that
                // position, and must not clash in name with its direct subordinates.
                targetUnitID = this.parentPosition.OrgUnitID;
                siblingPositions = this.parentPosition.NextPositions;
            }
            else if (this.pramUnitType.ToLower().IndexOf("orgunit") >= 0)
            {
                // Under a unit target, imports become peers of its principal position: they report
                // to that principal's superior, and names must not clash with the unit's principal
                // positions.
                Position principalPosition = this.unit.PrincipalPosition;
                this.parentPosition = principalPosition.HigherUp;
                targetUnitID = this.unit.ID;
                siblingPositions = this.unit.PrincipalPositions;
            }
            // With no superior, top-level imports are created with Guid.Empty as their superior.
            if (this.parentPosition == null)
            {
                parentPositionID = Guid.Empty;
            }
            else
            {
                parentPositionID = this.parentPosition.ID;
            }

            //老岗位ID到新岗位ID的映射
            Hashtable tmpMapPostion = new Hashtable();
            Guid jobID = Guid.Empty;
            // Rows are handled in table order; a row whose parent is also selected needs that
            // parent handled earlier, or the map lookup returns null and ToString fails.
            foreach (DataRow posRow in positionTable.Rows)
            {
                currPositionName = posRow["Name"].ToString();
                jobID = Guid.Empty;
                oldPositionID = new Guid(posRow["ID"].ToString());
                string positionType = posRow["Type"].ToString();
                // Finds a free name among the sibling positions by appending 1, 2, ... to the
                // source name.
                CheckPositionName(siblingPositions, posRow["Name"].ToString(), ref currPositionName);

                //上级岗位也在导入范围内时 取其新岗位为上级
                DataRow[] parentRows = positionTable.Select("ID='" + posRow["ParentID"].ToString() + "'");
                // Selected parents are looked up by ID in the same table; a parent outside the
                // selection leaves the new position under the target superior.
                if (parentRows.Length > 0)
                {
                    upperPositionId = new Guid(tmpMapPostion[parentRows[0]["ID"].ToString()].ToString());
                }
                else
                {
                    upperPositionId = parentPositionID;
                }
                // Under a unit target, top-level imports become principal positions, while nested
                // ones keep their source IsPrincipal value.
                if (this.pramUnitType.ToLower().IndexOf("orgunit") >= 0)
                {
                    if (parentRows.Length > 0)
                    {
                        principalpostype = Convert.ToInt16(posRow["IsPrincipal"].ToString());
                    }
                    else
                    {
                        principalpostype = 1;
                    }
                }
                //同一岗位系列时 复制岗位系列给新岗位
                if (!string.IsNullOrEmpty(posRow["JobID"].ToString()))
                {
                    // The source job is kept only when the source unit's job system equals the
                    // target unit's; otherwise Guid.Empty is used.
                    Guid oldJobID = new Guid(posRow["JobID"].ToString());
                    JobSystem curJobSystem = JobSystem.GetJobSystemByUnit(new Guid(posRow["UnitID"].ToString()));
                    if (IsEqualJobSystem(curJobSystem, targetUnitID))
                    {
                        jobID = oldJobID;
                    }
                }

                // The source Type becomes the new position's type code, and Number_ is converted
                // to a 16-bit integer.
                newPositionID = Position.CreateWithDescription(currPositionName, targetUnitID, jobID, Convert.ToInt16(posRow["Number_"].ToString()), upperPositionId, "", dateBegin, dateEnd, principalpostype, positionType);
                //复制岗位信息 岗位职责 任职要求
                Position.CopyPositionDescription(new Position(oldPositionID), newPositionID);
                // Recorded after creation so children later in the table can point at the new ID.
                tmpMapPostion[posRow["ID"].ToString()] = newPositionID.ToString();

                //添加岗位历史纪录
                PositionRecorder recoder = new PositionRecorder();
                recoder.OperatorID = WebUtils.CurrentUser.ID;
                Position tmpRecoderPosition = Position.GetPosition(newPositionID);
                recoder.CreatePosition(tmpRecoderPosition);
                recoder.CreateDate = dateBegin;
                recoder.Record();
            }
            // Set only after every row has been created; an exception skips it and propagates out
            // of lkbCopy_Click.
            ltscript.Text = "pageReturnValue=true;window.close();";
        }
        /// <summary>
        /// 初始化记录导入成功的组织 列结构是 源UnitCode和新的UnitCode 加一个新的UnitID
        /// </summary>
        private void initCopyOrgTable()
        {
            // NewUnitID is Guid-typed; getParentUnitID reads it back through its string form.
            _copyOrgTable = new DataTable();
            _copyOrgTable.Columns.Add(new DataColumn("OldUnitCode", typeof(string)));
            _copyOrgTable.Columns.Add(new DataColumn("NewUnitID", typeof(Guid)));
            _copyOrgTable.Columns.Add(new DataColumn("NewUnitCode", typeof(string)));
        }

        /// <summary>
        /// 操作待对选择的组织进行的的缓存 列包括 选择的组织类型 组织名 组织ID 组织编码
        /// </summary>
        private void initSelectTable()
        {
            // UnitID is declared as Guid while the other three columns hold strings from the split
            // node data.
            _selectTable = new DataTable();
            _selectTable.Columns.Add(new DataColumn("UnitType", typeof(string)));
            _selectTable.Columns.Add(new DataColumn("UnitName", typeof(string)));
            _selectTable.Columns.Add(new DataColumn("UnitID", typeof(Guid)));
            _selectTable.Columns.Add(new DataColumn("UnitCode", typeof(string)));
        }

        /// <summary>
        /// 记录所需导入父组织
        ///如果 存储的信息 不为Empty则是上级组织 如果是Empty 则不存储
        ///由于是按照组织编码从小到大的排序过的 数据集的顺序是有规律的
        /// </summary>
        /// <param name="currUnitCode">需要查询的组织编码</param>
        private Guid getParentUnitID(string currUnitCode)
        {
            // Returns the new ID of the imported unit whose source code is this code minus its
            // last segment, or Guid.Empty when that parent was not imported.
            Guid tmpNewUnitID = Guid.Empty;
            string tmpOldUnitCode;
            int tmpLength = 0;
            // Example: "KD01.0001.0003" looks up "KD01.0001".
            tmpLength = currUnitCode.LastIndexOf(".");
            tmpOldUnitCode = currUnitCode.Substring(0, tmpLength);
            // The whole table is scanned and a later match overwrites an earlier one.
            for (int i = 0; i < this._copyOrgTable.Rows.Count; i++)
            {
                if (this._copyOrgTable.Rows[i]["OldUnitCode"].ToString() == tmpOldUnitCode)
                {
                    tmpNewUnitID = new Guid(this._copyOrgTable.Rows[i]["NewUnitID"].ToString());
                }
            }
            return tmpNewUnitID;
        }

        /// <summary>
        /// 检测要在parentUnit下建立的子节点中没有与该参数unitName相同的名称
        /// 如果没有则返回原始名称，如果有则在其后面加序列号
        /// </summary>
        /// <param name="pareUnit">需要查询到组织ID</param>
        /// <param name="initName">检查原始</param>
        /// <param name="unitName">和initname做区分</param>
        private bool CheckUnitName(OrganizationalUnit pareUnit, string initName, ref string unitName)
        {
            // Tries initName, then initName + "1", "2", ... until no next unit of pareUnit has
            // that name; it only returns once a free name is found, so the result is always true.
            bool isValse = false;
            int i = 1;
            while (!isValse)
            {
                isValse = true;
                // Each clash restarts the scan with the next candidate, e.g. "Sales" and "Sales1"
                // taken gives "Sales2".
                foreach (OrganizationalUnit checkUnit in pareUnit.NextUnits)
                {
                    if (checkUnit.Name == unitName)
                    {
                        unitName = initName + i.ToString();
                        i++;
                        isValse = false;
                        break;
                    }
                }
            }
            return isValse;
        }

        /// <summary>
        /// 检测要在parentUnit下建立的子节点中没有与该参数unitName相同的名称
        /// 如果没有则返回原始名称，如果有则在其后面加序列号
        /// </summary>
        /// <param name="orgUnit">需要查询的组织结构图</param>
        /// <param name="parentCode">需要查询的父组织的ID</param>
        /// <param name="initName">检查的原始名称</param>
        /// <param name="unitName">需要比较的名称 与原始相对应</param>
        private bool CheckNextUnitName(DataTable orgUnit, string parentCode, string initName, ref string unitName)
        {
            // Same numbering scheme as CheckUnitName but against the Name column of a DataTable;
            // parentCode plays no part in the check.
            bool isValse = false;
            int i = 1;
            // The row count is read once, so rows added during the call are not checked;
            // doCopyOrgnization adds names only between calls.
            int intLength = orgUnit.Rows.Count;
            while (!isValse)
            {
                isValse = true;
                for (int j = 0; j < intLength; j++)
                {
                    if (orgUnit.Rows[j]["Name"].ToString() == unitName)
                    {
                        unitName = initName + i.ToString();
                        i++;
                        isValse = false;
                        break;
                    }
                }
            }
            return isValse;
        }

        /// <summary>
        /// 检测要在parentUnit下建立的子节点中没有与该参数unitName相同的名称
        /// 如果没有则返回原始名称，如果有则在其后面加序列号
        /// PosItionName是一有效组织对象的负责人以及所有岗位的名称的集合
        /// 每次来名称都判断是否在该集合中 如果存在的话就返回另外一个名称 并将其添加到该集合中重新再运行该方法
        /// 直到返回的依原始名称产生的些名称并没有存在于该集合时方法终止 返回最终名称
        /// </summary>
        /// <param name="posColl">需要查询名称重复情节的岗位序列 集合</param>
        /// <param name="initName">检查的原始名称</param>
        /// <param name="currPositionName">需要比较的名称 与原始名称相对应</param>
        private bool CheckPositionName(PositionCollection posColl, string initName, ref string currPositionName)
        {
            // Same numbering scheme against a position collection; the loop ends only when the
            // current name matches no position in it.
            bool isValse = false;
            int i = 1;
            while (!isValse)
            {
                isValse = true;
                foreach (Position checkPosition in posColl)
                {
                    if (checkPosition.Name == currPositionName)
                    {
                        currPositionName = initName + i.ToString();
                        i++;
                        isValse = false;
                        break;
                    }
                }
            }
            return isValse;
        }

        /// <summary>
        /// 根据存进来的目前最大的下级组织 组织结构图的中的组织编码 称为 maxUnitCode
        /// 这里使用一个指定的字符串替换算法 最后一段编码加一 例: KD01.0000.0003 --> KD01.0000.0004
        /// </summary>
        /// <param name="maxUnitCode">当前组织的下级组织最大组织编码</param>
        /// <param name="parentUnitCode">父组织编码 当没有一个下级组织时候用的组织编码</param>
        private string getNexUnitCodeByMax(string maxUnitCode, string parentUnitCode)
        {
            // Returns the next code after maxUnitCode by adding one to its last segment and
            // keeping that segment's width.
            string nexUnitCode = "";

            string tmpMaxNumber = "";
            string tmpUnitCode = "";
            string tmpMaxCode = "";
            int tmpLastMaxNumber = 0;
            int tmpMaxNumber1 = 0;
            int tmpMaxNumber2 = 0;

            try
            {
                // An empty maximum means the parent has no children yet, so the first child code
                // is parent + ".0001".
                if (maxUnitCode.Length > 0)
                {
                    tmpLastMaxNumber = maxUnitCode.LastIndexOf(".");
                    // Example: "KD01.0000.0003" gives segment "0003", parsed to 3 and incremented
                    // to 4.
                    tmpMaxNumber1 = Convert.ToInt32(maxUnitCode.Substring(tmpLastMaxNumber + 1)) + 1;
                    tmpUnitCode = maxUnitCode.Substring(0, tmpLastMaxNumber);
                    tmpMaxNumber = tmpMaxNumber1.ToString();
                    // The width of the last segment, here 4, sets how far the new number is
                    // left-padded with zeros, so 4 becomes "0004".
                    tmpMaxNumber2 = maxUnitCode.Length - tmpLastMaxNumber - 1;
                    // Padding only adds digits, so "9999" becomes "10000" and the code grows by
                    // one character.
                    while (tmpMaxNumber.Length < tmpMaxNumber2)
                    {
                        tmpMaxNumber = "0" + tmpMaxNumber;
                    }
                    tmpMaxCode = tmpUnitCode + "." + tmpMaxNumber;
                    nexUnitCode = tmpMaxCode;
                }
                else
                {
                    nexUnitCode = parentUnitCode + ".0001";
                }
            }
            catch
            {
                // Any failure, such as a non-numeric last segment or a null maxUnitCode, falls
                // back to parent + ".0001".
                nexUnitCode = parentUnitCode + ".0001";
            }
            return nexUnitCode;
        }

        /// <summary>
        /// 判断相同的岗位系列
        /// </summary>
        /// <param name="jobSystem">岗位系列</param>
        /// <param name="unitId">组织ID</param>
        /// <returns></returns>
        private bool IsEqualJobSystem(JobSystem jobSystem, Guid unitId)
        {
            // True only when the unit has a job system and its JobSystemID equals the given one; a
            // unit without one gives false.
            JobSystem tmpJobSystem = JobSystem.GetJobSystemByUnit(unitId);
            if (tmpJobSystem != null && tmpJobSystem.JobSystemID == jobSystem.JobSystemID)
            {

                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs first so Page_Load and lkbCopy_Click are wired and the
            // button captions are set before the page's later events fire.
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lkbCopy.Click += new System.EventHandler(this.lkbCopy_Click);
            this.Load += new System.EventHandler(this.Page_Load);

            this.cancel.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("取消", "009020033877");
            this.imgsure.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("确定", "009020033598");
        }
    }
}
