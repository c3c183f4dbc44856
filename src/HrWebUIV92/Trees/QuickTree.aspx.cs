/*
 * Builds a server-side tree of organisation units for one framework, optionally with each unit's
 * positions and their employees, for a page where the user picks units, positions or employees.
 * Page_Load reads the query string into the pram fields, works out the root codes, depth and
 * selection mode, then loads three flat DataTables once. The tree is then built from those tables
 * in memory. InitTreeViewSubNode, AddPositionNodes and AddPositionSubNodes recurse by matching a
 * child code, minus its last five characters, to its parent code. A node at the depth limit gets a
 * placeholder child instead of its real children.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.Common;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.Data;

namespace HrWebUIV92.Trees
{
    public class QuickTree : Kingdee.HR.Base.KDBasePage
    {   
        protected Guid _frameworkId;
        protected Kingdee.Web.UI.WebControls.KDTreeView kdtreeview;
        protected System.Web.UI.WebControls.DropDownList drdFrameworkList;
        /// <summary>
        /// Number of levels to load and render. It is set in Page_Load before any data is loaded,
        /// because every load query turns it into a code-length limit.
        /// </summary>
        private int _showLevel;
        protected bool _allowMultiSelect;
        protected bool _orgUnitTreeNodeCheckBox;
        protected bool _positionTreeNodeCheckBox;
        protected bool _employeeTreeNodeCheckBox;
        /// <summary>
        /// True only when CustomRootItem is "true" and CustomRootItemData is non-empty; then the
        /// tree starts at the codes in rootItemCodes instead of the default root.
        /// </summary>
        protected Boolean _customRootItem;
        private TreeSelectType _treeSelectType;
        /// <summary>
        /// Flat result sets loaded once per request. The tree builders filter these with
        /// DataTable.Select instead of querying per node. The employee and position tables stay
        /// null unless ShowType names them.
        /// </summary>
        private DataTable _initEmployeeData;
        private DataTable _initPositionData;
        private DataTable _initOrgUnitData;
        protected String m_treeid = string.Empty;
        protected string pramShowType;
        protected string pramFrameworkId;
        protected string pramAllowMultiSelect;
        protected string pramShowLevel;
        protected string pramSelectType;
        protected string pramCustomRootItem;
        protected string pramCustomRootItemDataType;
        protected string pramCustomRootItemData;
        protected string pramSelectedID;
        protected string pramCheckedIdList;
        /// <summary>
        /// Org unit codes, one per custom root. Page_Load fills it and the load queries and
        /// treeView_DataBind read it.
        /// </summary>
        protected StringCollection rootItemCodes;
        private void Page_Load(object sender, System.EventArgs e)
        {
            this.PrepareResources(typeof(QuickTree));

            // Every option comes from the query string, so each request builds the whole tree from
            // scratch.
            pramCheckedIdList = Request.QueryString["CheckedIdList"];
            rootItemCodes = new StringCollection();
            pramShowType = Request.QueryString["ShowType"];
            pramFrameworkId = Request.QueryString["FrameworkId"];
            pramAllowMultiSelect = Request.QueryString["AllowMultiSelect"];
            pramShowLevel = Request.QueryString["ShowLevel"];
            pramSelectType = Request.QueryString["SelectType"];
            pramCustomRootItem = Request.QueryString["CustomRootItem"];
            pramCustomRootItemDataType = Request.QueryString["CustomRootItemDataType"];
            // CustomRootItemData is taken from the query string when present, else from the posted
            // hdParam form field.
            if (Request.QueryString["CustomRootItemData"] == null)
            {
                pramCustomRootItemData = Request.Form["hdParam"];
            }
            else
            {
                pramCustomRootItemData = Request.QueryString["CustomRootItemData"];
            }
            pramSelectedID = Request.QueryString["SelectedID"];

            if (pramCustomRootItem != null && pramCustomRootItem.Length > 0
                && pramCustomRootItemData != null && pramCustomRootItemData.Length > 0)
            {
                // _customRootItem must be set before calling GetRootItemCode(), because that
                // method returns the fixed default root while the flag is false.
                _customRootItem = pramCustomRootItem.ToLower() == "true";
                if (_customRootItem)
                {
                    // With UniqueId data, GetRootItemCode() runs before _initOrgUnitData is
                    // loaded, so it returns the raw comma-separated IDs; each ID is then turned
                    // into its unit code by a database lookup.
                    if (pramCustomRootItemDataType == "UniqueId")
                    {
                        string[] rootItemIds = GetRootItemCode().Split(',');
                        for (int i = 0; i < rootItemIds.Length; i++)
                        {
                            if (rootItemIds.Length > 0)
                            {
                                rootItemCodes.Add(GetRootItemCode(rootItemIds[i]));
                            }
                        }
                    }
                    else
                    {
                        // Otherwise the data already holds codes, and GetRootItemCode() has
                        // removed entries nested under another entry.
                        string[] rootItemIds = GetRootItemCode().Split(',');
                        for (int i = 0; i < rootItemIds.Length; i++)
                        {
                            if (rootItemIds.Length > 0)
                            {
                                rootItemCodes.Add(rootItemIds[i]);					
                            }
                        }
                    }
                }
            }
            else
            {
                _customRootItem = false;
            }

            if (pramAllowMultiSelect != null && pramAllowMultiSelect.Length > 0)
            {
                // Only "true", in any letter case, turns multi-select on; any other value or no
                // value leaves it off.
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

            if (pramFrameworkId != null && pramFrameworkId.Length > 0)
            {
                _frameworkId = new Guid(pramFrameworkId);
                string allowSelectFramework = Request.QueryString["AllowSelectFramework"];
                // The framework dropdown appears only when AllowSelectFramework is exactly "true".
                // The item whose value equals the given FrameworkId is then preselected.
                if (allowSelectFramework == "true")
                {
                    this.drdFrameworkList_DataBind();
                    this.drdFrameworkList.Attributes.Add("onchange", "drdFrameworkList_onchange();");
                    foreach (ListItem li in this.drdFrameworkList.Items)
                    {
                        if (li.Value == pramFrameworkId)
                        {
                            this.drdFrameworkList.ClearSelection();
                            li.Selected = true;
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
                // Without a FrameworkId the dropdown is always shown, and its default selection
                // (the first row of drdFrameworkList_DataBind) picks the framework.
                this.drdFrameworkList_DataBind();
                this.drdFrameworkList.Attributes.Add("onchange", "drdFrameworkList_onchange();");
                _frameworkId = new Guid(this.drdFrameworkList.SelectedItem.Value);
            }

            // When a node is preselected, its depth is worked out so that _showLevel can be raised
            // to at least that depth and the node gets loaded. Later matches win: a SelectType
            // containing both "orgunit" and "employee" uses the employee depth.
            if (pramSelectedID != null && pramSelectedID != "")
            {
                int selectedNodelevel = 0;
                if (pramSelectType.ToLower().IndexOf("orgunit") >= 0)
                {
                    string orgUnitCode = GetRootItemCode(pramSelectedID);
                    if ( orgUnitCode != null )
                    {
                        // A unit's depth is its number of dot-separated code segments, e.g.
                        // "KD01.0001.0002" gives 3.
                        string[] levelCode = orgUnitCode.Split('.');
                        selectedNodelevel = levelCode.Length;
                    }	
                }
                if (pramSelectType.ToLower().IndexOf("position") >= 0)
                {
                    selectedNodelevel = GetPositionLevel(pramSelectedID);
                }
                if (pramSelectType.ToLower().IndexOf("employee") >= 0)
                {
                    selectedNodelevel = GetEmployLevel(pramSelectedID);
                }
                if (pramShowLevel != null && pramShowLevel.Length > 0)
                {
                    
                    // The larger of ShowLevel and the selected depth is used, then raised to at
                    // least 1. With ShowLevel "2" and an employee at depth 4, _showLevel becomes
                    // 4.
                    if (selectedNodelevel > int.Parse(pramShowLevel))
                    {
                        _showLevel = selectedNodelevel;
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
                    // With no ShowLevel the default is 2, even when a selected node lies deeper.
                    _showLevel = 2;
                }
            }
            else if (pramShowLevel != null && pramShowLevel.Length > 0)
            {   
                // Here a non-numeric ShowLevel falls back to 2 instead of throwing.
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

            // The loads must follow the _showLevel and rootItemCodes setup above, since both are
            // baked into the generated SQL. The org data is always loaded; the other two tables
            // load only when ShowType contains the exact-case "Employee" or "Position".
            _initOrgUnitData = GetTreeViewInitOrgData();
            if (pramShowType != null && pramShowType.IndexOf("Employee") >= 0)
            {
                _initEmployeeData = GetTreeViewInitEmployeeData();
            }
            if (pramShowType != null && pramShowType.IndexOf("Position") >= 0)
            {
                _initPositionData = GetTreeViewInitPositionData();
            }

            // Order matters: "orgunit1,orgunit2" is tested before "orgunit4". So
            // "OrgUnit1,OrgUnit2,OrgUnit4" maps to OrgUnit1_OrgUnit2, and any other value falls to
            // OrgUnit.
            if (pramSelectType.ToLower() == "position")
            {
                _treeSelectType = TreeSelectType.Position;
            }
            else if (pramSelectType.ToLower() == "employee")
            {
                _treeSelectType = TreeSelectType.Employee;
            }
            else if (pramSelectType.ToLower().IndexOf("orgunit1,orgunit2") >= 0)
            {
                _treeSelectType = TreeSelectType.OrgUnit1_OrgUnit2;
            }
            else if (pramSelectType.ToLower().IndexOf("orgunit4") >= 0)
            {
                _treeSelectType = TreeSelectType.OrgUnit4;
            }
            else
            {
                _treeSelectType = TreeSelectType.OrgUnit;
            }

            // These flags decide whether a node may start checked from CheckedIdList. For units
            // the test is a plain "orgunit" substring, while MakeTreeNode decides from
            // _treeSelectType whether a unit shows a checkbox at all.
            _orgUnitTreeNodeCheckBox = (_allowMultiSelect && pramSelectType.ToLower().IndexOf("orgunit") >= 0);
            _positionTreeNodeCheckBox = ( _allowMultiSelect&& _treeSelectType == TreeSelectType.Position );
            _employeeTreeNodeCheckBox = ( _allowMultiSelect&& _treeSelectType == TreeSelectType.Employee );

            this.treeView_DataBind();
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal. A null input is
        /// returned as null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            if (value == null)
            {
                return null;
            }
            return value.Replace("'", "''");
        }
        
        /// <summary>
        /// 根据机构ID，得到机构编码
        /// </summary>
        private string GetRootItemCode(string rootItemId)
        {
            // The '@UnitID' token is swapped by text replacement, not bound as a parameter. A
            // missing or inactive unit makes the scalar result null, so the method returns null.
            string sql = 
                @"
						SELECT Code
							FROM ORG_Unit
								WHERE ID = '@UnitID' AND (StatusID = 1) 
				";
            sql = sql.Replace("@UnitID", EscapeSqlValue(rootItemId));
            return (string) DbUtils.RunScalarCommand(sql);
        }

        /// <summary>
        /// Returns a comma-separated list of root codes: the fixed default when no custom root is
        /// set, the raw ID list or one code when the data type is UniqueId, otherwise a
        /// prefix-deduplicated code list.
        /// </summary>
        private string GetRootItemCode()
        {
            if (!_customRootItem)
            {
                return "KD01";
            }

			if (pramCustomRootItemDataType == "UniqueId")
			{
				// When _initOrgUnitData is null (the Page_Load call), the unconverted ID string is
				// returned. Once the table is loaded, only the first ID's code is returned.
				if (_initOrgUnitData == null)
				{
					return pramCustomRootItemData;
				}
				DataRow[] dataRow = _initOrgUnitData.Select("ID = '" + pramCustomRootItemData + "'");
				return (string)dataRow[0]["Code"];
			}
			else
			{
				string rootItemCode = string.Empty;
				StringCollection rootItems = new StringCollection();
				string[] eles = pramCustomRootItemData.Split(',');
				for (int i = 0; i < eles.Length; i++)
				{
					if (eles[i] == "")
					{
						continue;
					}
					if (rootItems.Count == 0)
					{
						rootItems.Add(eles[i]);
					}
					else
					{
						// 判断有没有重复的
						bool isRepeat = false;
						for (int j = 0; j < rootItems.Count; j++)
						{
							// Removes nesting: an existing entry that starts with the new code is
							// replaced by the shorter code, and a new code that starts with an
							// existing entry is dropped. For "KD01.0001,KD01.0001.0002,KD01.0003"
							// the result is "KD01.0001,KD01.0003". Empty items from doubled commas
							// are skipped.
							if (rootItems[j].IndexOf(eles[i]) == 0)
							{
								rootItems[j] = eles[i];		// 有重复的
								isRepeat = true;
							}
							else if (eles[i].IndexOf(rootItems[j]) == 0)
							{
								isRepeat = true;
							}
						}
						if (isRepeat == false)
						{
							rootItems.Add(eles[i]);
						}
					}
				}

				for (int i = 0; i < rootItems.Count; i++)
				{
					if (i != 0)
					{
						rootItemCode += ",";
					}
					rootItemCode += rootItems[i];
				}
				return rootItemCode;
			}
        }

        /// <summary>
        /// Gives the tree depth of a position: its unit's depth plus one for the position layer.
        /// For non-principal positions it also adds how far the position code sits below the first
        /// code in the same unit.
        /// </summary>
        private int GetPositionLevel(string rootItemId)
        {
            string sql =
                                            @"
						SELECT B.Code,A.IsPrincipal FROM org_position A 
							INNER JOIN ORG_Unit B ON A.UnitID = B.ID
							WHERE A.ID = '@PostionID' 								
								AND (A.IsDelete = 0) 
								AND (B.StatusID = 1)
								AND (B.FrameworkID = '@FrameWorkID')		
				";
            sql = sql.Replace("@PostionID", EscapeSqlValue(rootItemId));
            sql = sql.Replace("@FrameWorkID", _frameworkId.ToString());
            DataTable dataRow;
            DbUtils.RunSelectCommand(sql, out dataRow);
            int result = 0;
            if (dataRow.Rows.Count > 0)
            {
                string code = dataRow.Rows[0]["Code"].ToString();
                string isPrincipal = dataRow.Rows[0]["IsPrincipal"].ToString();
                // A principal position is returned at once. For a unit "KD01.0001" (2 segments)
                // the result is 3.
                if (code != null && code != string.Empty && isPrincipal == "1")
                {
                    string[] codes = code.Split('.');
                    result = codes.Length + 1;
                    return result;
                }
                else if (code != null && code != string.Empty && isPrincipal == "0")
                {
                    // 兼岗需要增加一层
                    string[] codes = code.Split('.');
                    result = codes.Length + 1;
                }
            }

            //取得同一个机构的所有岗位
            sql = 
				@"
						SELECT ID,Code
							FROM ORG_Position 
							WHERE  IsDelete = 0 
								AND  UnitID = (SELECT UnitID
													FROM Org_Position
														WHERE ID = '@PostionID')
							Order By Code
				";
            sql = sql.Replace("@PostionID", EscapeSqlValue(rootItemId));
            DbUtils.RunSelectCommand(sql, out dataRow);
            string rootCode = string.Empty;
            if (dataRow.Rows.Count > 0)
            {
                // The query is ordered by Code, so rootCode is the lowest code in the unit and
                // serves as its depth baseline.
                rootCode = (string) dataRow.Rows[0]["Code"];
            }
            string positionCode = string.Empty;
            for( int i = 0; i < dataRow.Rows.Count ; i++ )
            {
                if (dataRow.Rows[i]["ID"].ToString().ToLower() == rootItemId.ToLower())
                {
                    positionCode = dataRow.Rows[i]["Code"].ToString();
                    break;
                }
            }
            if (rootCode != string.Empty && positionCode != string.Empty)
            {
                string[] rootCodes = rootCode.Split('.');
                int rootCodesLength = rootCodes.Length;
                string[] poistionCodeLevels = positionCode.Split('.');
                int poistionCodesLength = poistionCodeLevels.Length;
                // Example: unit depth 2 gives result 3. A first code with 1 segment and a selected
                // code with 2 segments give 3 + 2 - 1 = 4. A total of 0 or less returns 0.
                result = result + poistionCodesLength - rootCodesLength;
                if (result > 0) 
                {
                    return result;
                }
            }

            return 0;
        }

        /// <summary>
        /// Gives the depth of an employee's node, based on their primary position only. Employees
        /// with Status 2 and deleted positions are excluded. The query and the depth rule depend on
        /// whether positions are shown.
        /// </summary>
        private int GetEmployLevel(string rootItemId)
        {
            string sql;
            if (pramShowType.ToLower().IndexOf("position") < 0)
            {//只看人员
                sql = 
				@"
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
                sql = sql.Replace("@EMID", EscapeSqlValue(rootItemId));
                sql = sql.Replace("@FrameWorkID", _frameworkId.ToString());
                string code = (string) DbUtils.RunScalarCommand(sql);
                if (code == null)
                {
                    return 0;
                }
                string[] codeLevel = code.Split('.');
                if (codeLevel != null)
                {
                    // Without position nodes, employees hang directly under their unit, so the
                    // depth is unit depth + 1. A unit code "KD01.0001" gives 3.
                    return codeLevel.Length + 1;
                }
            }//兼看岗位和人员
            else
            {
                sql = 
				@"
				SELECT C.ID FROM HM_Employees A 
					INNER JOIN ORG_Position_Employee B ON A.EM_ID = B.EMID
					INNER JOIN org_position C ON b.positionid = c.id 					
					WHERE (b.IsPrimary=1) AND (A.EM_ID='@EMID')
						AND (Status <> 2)
						AND (C.IsDelete = 0)						
					";
                sql = sql.Replace("@EMID", EscapeSqlValue(rootItemId));
                Guid postionID = DbUtils.GetGuidValue(DbUtils.RunScalarCommand(sql));
                string id = postionID.ToString();
                if (id == null || id == string.Empty)
                {
                    return 0;
                }
                // With position nodes, employees hang under their position, so the depth is the
                // position's depth plus one.
                int level = GetPositionLevel(id);
                return level + 1;
            }

            return 0;
        }
		
		/// <summary>
		/// Fills the framework dropdown with non-deleted frameworks, built-in ones first and then
		/// names in descending order. The value is the framework ID, which Page_Load parses as a
		/// Guid.
		/// </summary>
		private void drdFrameworkList_DataBind()
		{
			string sql = 
				@"
						SELECT ID, Name
							FROM ORG_Framework
								WHERE (IsDelete = 0)
									ORDER BY Built_In DESC, Name DESC
				";
			DataTable dataTable
				= Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.DataEngineUtils.RunSelectCommand(sql);
			this.drdFrameworkList.DataTextField = "Name";
			this.drdFrameworkList.DataValueField = "ID";
			this.drdFrameworkList.DataSource = dataTable;
			this.drdFrameworkList.DataBind();
		}
		
		/// <summary>
		/// Adds one expanded top node per root code and fills its subtree. A missing default root
		/// row makes dr[0] throw. Custom codes without a loaded row are skipped.
		/// </summary>
		private void treeView_DataBind()
		{            
            KDTreeNode kdtreenode;
            if (!_customRootItem)
            {
                string rootItemCode = GetRootItemCode();
                DataRow[] dr = _initOrgUnitData.Select("Code = '" + rootItemCode + "'");
                kdtreenode = MakeTreeNode(dr[0]);
                kdtreenode.Expanded = true;
                kdtreeview.Nodes.Add(kdtreenode);                
                MakeRootTreeNode(kdtreenode, rootItemCode);
                return;
            }

            for (int i = 0; i < rootItemCodes.Count; i++)
            {
                DataRow[] dr = _initOrgUnitData.Select("Code = '" + rootItemCodes[i] + "'");
                if (dr.Length > 0)
                {
                    kdtreenode = MakeTreeNode(dr[0]);
                    kdtreenode.Expanded = true;
                    kdtreeview.Nodes.Add(kdtreenode);                
                    MakeRootTreeNode(kdtreenode, rootItemCodes[i]);
                }
            }
		}

		/// <summary>
		/// Loads every active unit of the framework that the tree may show. ShowType entries such
		/// as "OrgUnit1,OrgUnit4" limit the categories to "CategoryID IN(1,4)". A plain "OrgUnit"
		/// entry, or no entry with a number, applies no category filter.
		/// </summary>
		private DataTable GetTreeViewInitOrgData()
		{
			bool allCategories = false;
			string[] result = pramShowType.Split(',');
			ArrayList list = new ArrayList();
			for (int i = 0; i < result.Length; i++)
			{
				string oneType = result[i].ToLower();
				if (oneType.IndexOf("orgunit") >= 0)
				{
					if (oneType != "orgunit")
					{
						int categoryNumber;
						// Suffixes that are not integers are dropped, so only digits reach the IN
						// list.
						if (int.TryParse(oneType.Replace("orgunit", ""), out categoryNumber))
						{
							list.Add(categoryNumber.ToString());
						}
					}
					else
					{
						allCategories = true;
						break;
					}
				}
			}
			string oneCategory = string.Empty;
			if (! allCategories)
			{
				foreach (string i in list)
				{
					if (oneCategory != string.Empty)
					{
						oneCategory += ",";
					}
					oneCategory += i;
				}
				if (oneCategory != string.Empty)
				{
					oneCategory = " AND (CategoryID IN(" + oneCategory + ")) ";
				}
			}
			string sql;
			int radix;
            if (!_customRootItem)
            {
                // The tree relies on each level adding five characters to a code. A level-n code
                // is then 5n-1 long, so LEN < showLevel*5 keeps levels 1 to showLevel. With
                // _showLevel 2 the limit is 10, which keeps "KD01" (4) and "KD01.0001" (9).
                radix = (_showLevel) * 5;
    			sql = 
    				@"
    					SELECT *
    						FROM ORG_Unit
    							WHERE (LEN(Code) < @CodeLength) AND (StatusID = 1) AND (FrameworkID = ?)
    								@CategoryConditionStatement
    								ORDER BY OrderCode
    				";
    			sql = sql.Replace("@CodeLength", radix.ToString());
            }
            else
            {
                sql = 
				@"
						SELECT *
							FROM ORG_Unit
								WHERE (StatusID = 1) 
									@CategoryConditionStatement
									AND (FrameworkID = ?)
				";

                    
                for ( int i = 0; i < rootItemCodes.Count; i ++)
                {
                    // Below a custom root of length L, a unit d levels down has length L+5d. L+5d
                    // < L+1+5*showLevel holds exactly when d <= showLevel. A root "KD01.0001" with
                    // _showLevel 2 gives a limit of 20, admitting codes up to 19 characters.
                    radix = rootItemCodes[i].Length + 1 + (_showLevel) * 5;

                    if (i == 0 )
                    {
                        sql += " AND (";
                    }

                    if (i != 0)
                    {
                        sql += " OR ";
                    }
                    sql += @"
									((LEN(Code) < @CodeLength) 
										AND (Code LIKE '@CutomRootItemCode%')
									)
						";

                    // The placeholders are replaced straight after each clause is appended, so
                    // every clause keeps its own limit and code. With no root codes no clause is
                    // added, and every active unit of the framework is selected.
                    sql = sql.Replace("@CodeLength", radix.ToString());
                    sql = sql.Replace("@CutomRootItemCode", EscapeSqlValue(rootItemCodes[i]));
                    if ( i == rootItemCodes.Count - 1 )
                    {
                        sql += " )";
                    }

                
                }

                sql += @"
										ORDER BY OrderCode
					";

            }
            // The category filter is inserted last, as an empty string when no filter applies. The
            // single '?' is bound to _frameworkId by RunSelectCommand.
            sql = sql.Replace("@CategoryConditionStatement", oneCategory);
			DataTable table;
			try
			{
				table
					= Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.DataEngineUtils.RunSelectCommand(sql,_frameworkId);
			}
			catch
			{
                // A failure is rethrown as a new Exception whose message is the generated SQL, and
                // the original exception is not kept.
                throw new Exception(sql);
			}
			
			return table;
		}
		
		/// <summary>
		/// Loads employees with Status 1 and their primary position, together with the position's
		/// UnitID and PositionID. Only units inside the same code window as the org query are
		/// included. AddEmployeeNodes later filters rows by either key column.
		/// </summary>
		private DataTable GetTreeViewInitEmployeeData()
		{
			
			string sql;
            if (!_customRootItem)
            {           
			    int radix = (_showLevel) * 5;
			    sql = 
				@"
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
			    sql = sql.Replace("@CodeLength", radix.ToString());
            }
            else
            {
                sql = 
				@"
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
                for ( int i = 0; i < rootItemCodes.Count; i ++)
                {
                    int radix = rootItemCodes[i].Length + 1 + (_showLevel) * 5;

                    if (i == 0 )
                    {
                        sql += " AND (";
                    }

                    if (i != 0)
                    {
                        sql += " OR ";
                    }
                    sql += @"
									((LEN(Code) < @CodeLength) 
										AND (Code LIKE '@CutomRootItemCode%')
									)
						";

                    sql = sql.Replace("@CodeLength", radix.ToString());
                    sql = sql.Replace("@CutomRootItemCode", EscapeSqlValue(rootItemCodes[i]));
                    if ( i == rootItemCodes.Count - 1 )
                    {
                        sql += " )";
                    }

                
                }
                 
                // The framework condition goes last here, so the single '?' still lines up with
                // the one parameter passed.
                sql += @"
														AND (FrameworkID = ?)
										)
								)
					Order by C.Code
				";
            }		
			return Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.DataEngineUtils.RunSelectCommand(sql, _frameworkId);
		}

		/// <summary>
		/// Loads non-deleted positions of the units in the same code window. Rows are ordered by
		/// position Code, so sibling positions come out in code order.
		/// </summary>
		private DataTable GetTreeViewInitPositionData()
		{
			string sql;
            if (!_customRootItem)
            {
			    int radix = (_showLevel) * 5;
			    sql = 
				@"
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
			    sql = sql.Replace("@CodeLength", radix.ToString());
            }
            else
            {
                sql = 
				@"
							SELECT * FROM org_position 
									WHERE (IsDelete = 0) AND UnitID IN
										(
											SELECT ID
												FROM ORG_Unit
													WHERE (StatusID = 1) 
														AND (FrameworkID = ?)
				";
                for ( int i = 0; i < rootItemCodes.Count; i ++)
                {
                    int radix = rootItemCodes[i].Length + 1 + (_showLevel) * 5;

                    if (i == 0 )
                    {
                        sql += " AND (";
                    }

                    if (i != 0)
                    {
                        sql += " OR ";
                    }
                    sql += @"
									((LEN(Code) < @CodeLength) 
										AND (Code LIKE '@CutomRootItemCode%')
									)
						";

                    sql = sql.Replace("@CodeLength", radix.ToString());
                    sql = sql.Replace("@CutomRootItemCode", EscapeSqlValue(rootItemCodes[i]));
                    if ( i == rootItemCodes.Count - 1 )
                    {
                        sql += " )";
                    }

                
                }

                sql += @"
										)
						Order by Code
						";
            }
            return Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.DataEngineUtils.RunSelectCommand(sql, _frameworkId);
        }
        
		/// <summary>
		/// Fills the subtree of one root node. Positions or employees of the root unit come first,
		/// then its child units from level 1.
		/// </summary>
		private void MakeRootTreeNode(KDTreeNode treeNode, string rootItemCode)
		{
		    DataRow[] dr = _initOrgUnitData.Select("Code = '" + rootItemCode + "'");

            if (_showLevel == 1)
            {
                // At depth 1 only a placeholder child is added. The node stays expanded unless
                // ShowLevel was literally "1"; a ShowLevel of "0" clamped to 1 stays expanded.
                treeNode.Nodes.Add(MakeVoidTreeNode());
                if ( pramShowLevel == "1" )
                {
                    treeNode.Expanded = false;
                }
                return;
            }

            // The ShowType tests are case-sensitive. "Employee" and "Position" together nest
            // employees under positions, while "Employee" alone hangs them straight under units.
            if (pramShowType.IndexOf("Employee") >= 0 && pramShowType.IndexOf("Position") >= 0)
            {
                this.AddPositionNodes(treeNode, (Guid)dr[0]["ID"], true ,1);
            }
            else if (pramShowType.IndexOf("Employee") >= 0)
            {
                this.AddEmployeeNodes(treeNode, "UnitID",(Guid) dr[0]["ID"]);
            }
            else if (pramShowType.IndexOf("Position") >= 0)
            {
                this.AddPositionNodes(treeNode, (Guid)dr[0]["ID"], false, 1);
            }
            this.InitTreeViewSubNode(treeNode, _initOrgUnitData, rootItemCode,1);
        }
        
		/// <summary>
		/// Each call scans every row, so the cost grows with the square of the unit count. A row is
		/// a child when its code minus the last five characters equals the parent code, e.g.
		/// "KD01.0001" is a child of "KD01". Rows come in OrderCode order, which sets the sibling
		/// order.
		/// </summary>
		private void InitTreeViewSubNode(KDTreeNode treenode, DataTable datatable, string code, int currentLevel)
		{			
			foreach(DataRow row in datatable.Rows)
			{
				string editcode = (string)row["Code"];
				string code2 = (string)row["Code"];
				if (code2.Length > 5)
				{
					string code3 = code2.Remove(code2.Length - 5, 5);
					if (code3 == code)
					{
						KDTreeNode kdtreenode = MakeTreeNode(row);
						treenode.Nodes.Add(kdtreenode);
                        // A child at the last shown level gets a collapsed placeholder and neither
                        // positions, employees nor grandchildren.
                        if (_showLevel == currentLevel + 1)
                        {
                            kdtreenode.Nodes.Add(MakeVoidTreeNode());
                            kdtreenode.Expanded = false;
                            continue;
                        }

                        if (pramShowType.IndexOf("Employee") >= 0 && pramShowType.IndexOf("Position") >= 0)
                        {
                            this.AddPositionNodes(kdtreenode, (Guid)row["ID"], true, currentLevel + 1);
                        }
                        else if (pramShowType.IndexOf("Employee") >= 0)
                        {
                            this.AddEmployeeNodes(kdtreenode, "UnitID", (Guid) row["ID"]);
                        }
                        else if (pramShowType.IndexOf("Position") >= 0)
                        {
                            this.AddPositionNodes(kdtreenode, (Guid) row["ID"], false, currentLevel + 1);
                        }
						this.InitTreeViewSubNode(kdtreenode, datatable, editcode, currentLevel + 1);
					}					
				}
			}
		}
		
        /// <summary>
        /// Turns a unit row into a node. NodeData holds "orgunit", then CategoryID, name, ID and
        /// code joined by "~", e.g. "orgunit1~Sales~&lt;id&gt;~KD01.0001".
        /// </summary>
        private KDTreeNode MakeTreeNode(DataRow dataRow)
        {
            KDTreeNode kdtreenode  = new KDTreeNode();
            Guid id = (Guid) dataRow["ID"];
            string name = (string) dataRow["Name"];
            string code = (string)dataRow["Code"];
            string code2 = (string)dataRow["Code"];
            int categoryID = int.Parse(dataRow["CategoryID"].ToString());
            kdtreenode = new KDTreeNode();
            kdtreenode.ID = id.ToString();
            kdtreenode.Text = name;
            StringBuilder nodedata_content = new StringBuilder("orgunit");            
            nodedata_content.Append(dataRow["CategoryID"]);
            nodedata_content.Append("~");
            nodedata_content.Append(name);
            nodedata_content.Append("~");
            nodedata_content.Append(id.ToString());
            nodedata_content.Append("~");
            nodedata_content.Append(code);
            kdtreenode.NodeData = nodedata_content.ToString();

            // Checkboxes appear only with multi-select. OrgUnit and OrgUnit1_OrgUnit2 give every
            // unit one, and OrgUnit4 gives one only to category 4 units.
            if (_allowMultiSelect)
            {
                if (_treeSelectType == TreeSelectType.OrgUnit)
                {
                    kdtreenode.CheckBox = true;
                }
                else if (_treeSelectType == TreeSelectType.OrgUnit1_OrgUnit2)
                {
                    kdtreenode.CheckBox = true;
                }
                else if (_treeSelectType == TreeSelectType.OrgUnit4 && categoryID == 4)
                {
                    kdtreenode.CheckBox = true;
                }
            }

            // Pre-checking is a substring match of the ID against CheckedIdList; the list is not
            // split.
            if (_orgUnitTreeNodeCheckBox && pramCheckedIdList != null && pramCheckedIdList.IndexOf(id.ToString())>= 0)
            {
                kdtreenode.Checked = true;
            }
            return kdtreenode;
        }

        /// <summary>
        /// Adds a leaf for each employee whose fieldName column equals the given ID. UnitID is used
        /// when employees hang under units and PositionID when they hang under positions.
        /// </summary>
        private void AddEmployeeNodes(KDTreeNode treeNode, string fieldName, Guid orgUnitId)
        {
            DataRow[] dr = _initEmployeeData.Select(fieldName + " = '" + orgUnitId.ToString() + "'");
            foreach (DataRow row in dr)
            {
                KDTreeNode kdtreenode = new KDTreeNode();
                kdtreenode.ID = row["EM_ID"].ToString();
                kdtreenode.Text = (string) row["Name"];
                kdtreenode.ImageUrl = "../images/icon-contact-dl.gif";
                kdtreenode.NodeData = "Employee~" + row["EM_ID"].ToString();
                kdtreenode.CheckBox = _employeeTreeNodeCheckBox;
                if (_employeeTreeNodeCheckBox
                    && pramCheckedIdList != null && pramCheckedIdList.IndexOf(row["EM_ID"].ToString())>= 0)
                {
                    kdtreenode.Checked = true;
                }
                treeNode.Nodes.Add(kdtreenode);
            }
        }

        /// <summary>
        /// Adds the principal positions of a unit as the top position nodes. Their non-principal
        /// descendants follow through AddPositionSubNodes, keyed by position code.
        /// </summary>
        private void AddPositionNodes(KDTreeNode treeNode, Guid orgUnitId, bool addSubEmployee,int currentLevel)
        {
            string s = treeNode.NodeData;
            string[] c = s.Split(new char[] { '~' });

            // Only positions with IsPrincipal = 1 start a position branch here; positions without
            // a principal ancestor in the unit never appear.
            DataRow[] dr = _initPositionData.Select("UnitID = '" + orgUnitId.ToString() + "' AND IsPrincipal = 1");

            foreach (DataRow row in dr)
            {
                KDTreeNode kdtreenode = new KDTreeNode();
                kdtreenode.ID = row["ID"].ToString();
                kdtreenode.Text = (string) row["Name"];
                kdtreenode.ImageUrl = "../images/tree-task.gif";
                kdtreenode.NodeData = "Position~" + (string) row["Name"] + "~" + row["ID"].ToString();
                kdtreenode.CheckBox = _positionTreeNodeCheckBox;
                if (_positionTreeNodeCheckBox
                    && pramCheckedIdList != null && pramCheckedIdList.IndexOf(row["ID"].ToString())>= 0)
                {
                    kdtreenode.Checked = true;
                }
                treeNode.Nodes.Add(kdtreenode);
                // Called with currentLevel 1 from the root, so a principal position gets a
                // placeholder when _showLevel is 2.
                if (_showLevel == currentLevel + 1)
                {
                    kdtreenode.Nodes.Add(MakeVoidTreeNode());
                    kdtreenode.Expanded = false;
                    continue;
                }

                if (addSubEmployee)
                {
                    this.AddEmployeeNodes(kdtreenode, "PositionID", (Guid) row["ID"]);
                }
                this.AddPositionSubNodes(kdtreenode, orgUnitId, (string) row["Code"], addSubEmployee,currentLevel+1);
            }
        }
		
		/// <summary>
		/// Adds the non-principal positions of the unit whose code, minus its last five characters,
		/// equals code, and recurses into each match. Employees are attached first when requested.
		/// </summary>
		private void AddPositionSubNodes(KDTreeNode treeNode, Guid orgUnitId, string code, bool addSubEmployee,int currentLevel)
		{
            // The level rises on entry and is passed on unchanged when recursing. From
            // AddPositionNodes at level 1 this call enters with 2 and becomes 3, so a child gets a
            // placeholder only when _showLevel is 4.
            currentLevel++;
			DataRow[] dr = _initPositionData.Select("UnitID = '" + orgUnitId.ToString() + "' AND IsPrincipal = 0 ");
			foreach (DataRow row in dr)
			{
				string s2 = (string) row["Code"];
				if (s2.Length > 5)
				{
					string s3 = s2.Remove(s2.Length - 5, 5);
					if (s3 == code)
					{
						KDTreeNode kdtreenode = new KDTreeNode();
						kdtreenode.ID = row["ID"].ToString();
						kdtreenode.Text = (string) row["Name"];
						kdtreenode.ImageUrl = "../images/tree-task.gif";
						kdtreenode.NodeData = "Position~" + (string) row["Name"] + "~" + row["ID"].ToString();
						kdtreenode.CheckBox = _positionTreeNodeCheckBox;
						if (_positionTreeNodeCheckBox
							&& pramCheckedIdList != null && pramCheckedIdList.IndexOf(row["ID"].ToString())>= 0)
						{
							kdtreenode.Checked = true;
						}
						treeNode.Nodes.Add(kdtreenode);
                        if (_showLevel == currentLevel + 1)
                        {
                            kdtreenode.Nodes.Add(MakeVoidTreeNode());
                            kdtreenode.Expanded = false;
                            continue;
                        }

                        if (addSubEmployee)
                        {
                            this.AddEmployeeNodes(kdtreenode, "PositionID", (Guid)row["ID"]);
                        }
						this.AddPositionSubNodes(kdtreenode, orgUnitId, (string) row["Code"], addSubEmployee,currentLevel);
					}
				}
			}
		}

        public KDTreeNode MakeVoidTreeNode()
        {
            KDTreeNode kdtreenode2 = new KDTreeNode();
            kdtreenode2.ID = "voidId";
            kdtreenode2.Text = " ... ";
            kdtreenode2.NodeData = "@Void";
			return kdtreenode2;
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the Page_Load handler and the button
        /// captions are in place before the page lifecycle goes on.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
            this.cancel.Text = HRResource.GetResource("取消", "009020033877");
            this.imgsure.Text = HRResource.GetResource("确定", "009020033598");
        }
        #endregion

        /// <summary>
        /// The cancel and confirm buttons, whose captions come from localized resources in
        /// InitializeComponent.
        /// </summary>
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton cancel;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgsure;
    }
}
