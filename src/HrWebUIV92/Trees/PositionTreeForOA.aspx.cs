/*
 * Builds an organization tree for one framework in a KDTreeView: units, their principal and
 * subordinate positions and, optionally, employees. Page_Load sets fixed page parameters, resolves
 * the root unit codes and computes the number of levels to show. It then loads units, positions
 * and employees into in-memory DataTables before treeView_DataBind walks them. Parents are found
 * from codes: removing a code's last five characters gives its parent's code. Nodes at the depth
 * limit get a placeholder child instead of real children, and every child lookup uses
 * DataTable.Select rather than the database, so the tables must be loaded before binding.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.Web.UI.WebControls;

namespace HrWebUIV92.Trees
{
	/// <summary>
	/// 1.框架过滤
	///	2.自定义根节点
	///	3.显示单位、岗位、员工
	///	4.显示层数
	///	5.单选多选
	///	6.选中岗位、员工，向上展开相应的单位树
	///	*注意：
	///	*		自定义根项的取得方式有两种：
	///	Id方式，此方式速度慢，效率低，当需要查询的数据量大的时候有查询超时的可能
	///			Code方式，数据量大的时候也非常合算，这种方式允许多个根，只要是单位都放在字段里进行穿透查询，查询出来的数据量非常小，采用排序的方式生成树节点，不排序不正确
	/// 	7.需要根据单位Code的长度来确定单位树的层次性
	/// </summary>
	public class PositionTreeForOA : System.Web.UI.Page
	{
        protected string m_treeid = string.Empty;
        /// <summary>
        /// Connection string read from the "dsn" app setting in Page_Load; it is passed only to the
        /// three tree-loading queries, while the level and root lookups call DbUtils without it.
        /// </summary>
        protected string connectSql=string.Empty;
        #region Protected Member Variables

        /// <summary>
        /// Parsed from pramFrameworkId, or taken from the dropdown's selection when that parameter
        /// is empty; each unit, position and employee query filters on it.
        /// </summary>
        protected Guid _frameworkId; //框架代码，用于Filter采用不同的框架树
        protected KDTreeView kdtreeview;  //树控件
        protected System.Web.UI.WebControls.DropDownList drdFrameworkList;

        #endregion

        #region Private Member Variables

        /// <summary>
        /// Depth limit for the tree, never below 1 once Page_Load has run; the loading queries also
        /// turn it into a Code length bound of five characters per level.
        /// </summary>
        private int _showLevel;			//显示的层数

        protected bool _allowMultiSelect;//允许多选
        /// <summary>
        /// Read by MakeTreeNode, so it has to be set before treeView_DataBind builds any unit node.
        /// </summary>
        protected bool _orgUnitTreeNodeCheckBox; //单位树节点是否有选择框

        protected bool _customRootItem; //自定义根位置

        //初始化的员工数据集
        private DataTable _initEmployeeData;
        //初始化的岗位数据集
        private DataTable _initPositionData;
        //初始化的单位数据集
        private DataTable _initOrgUnitData;

        #endregion Private Member Variables

        #region Page Parameter Variables

        /// <summary>
        /// Comma-separated; substring checks on "Employee" and "Position" decide which node kinds
        /// are loaded and added, and entries such as "OrgUnit3" become category filters in
        /// GetTreeViewInitOrgData.
        /// </summary>
        protected string pramShowType;
        protected string pramFrameworkId;
        protected string pramAllowMultiSelect;
        protected string pramShowLevel;
        protected string pramSelectType;
        protected string pramCustomRootItem;
        protected string pramCustomRootItemDataType;
        protected string pramCustomRootItemData;

        /// <summary>
        /// When non-empty, the depth of this item is computed in Page_Load and can raise _showLevel
        /// so the selected item lies inside the built part of the tree.
        /// </summary>
        protected string pramSelectedID;
        /// <summary>
        /// Matched by substring against each node's ID string to pre-check checkboxes; an empty
        /// list pre-checks nothing.
        /// </summary>
        protected string pramCheckedIdList;

        #endregion Page Parameter Variables

        /// <summary>
        /// Filled only when custom roots are on; each entry becomes one root node and one OR branch
        /// in the three loading queries.
        /// </summary>
        protected StringCollection rootItemCodes;

        #region Page Events

        /// <summary>
        /// Order matters here: roots and _showLevel must be known before the data tables are
        /// loaded, because both bound the SQL, and the tables must be loaded before
        /// treeView_DataBind.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            pramCheckedIdList = "";
            //初始化根项参数集合
            rootItemCodes = new StringCollection();


            // With these values custom roots, multi-select and selected-item handling all stay
            // off, so the default single-root path and a depth of three are used.
            pramShowType = "OrgUnit,Position";
            pramFrameworkId = "efd9de08-df92-48c9-9ad4-adfdbf66af2b";
            pramAllowMultiSelect = "";
            pramShowLevel = "3";
            pramSelectType = "Position";
            pramCustomRootItem = "";
            pramCustomRootItemDataType = "";
            pramCustomRootItemData = "";
            pramSelectedID = "";

            connectSql=System.Configuration.ConfigurationSettings.AppSettings["dsn"];

            //分析自定义根目录
            if (
                (pramCustomRootItem != null && pramCustomRootItem.Length > 0) &&
                (pramCustomRootItemData != null && pramCustomRootItemData.Length > 0)
                )
            {
                //是否自定义根目录
                _customRootItem = (pramCustomRootItem.ToLower() == "true");

                // Custom roots need both parameters non-empty and the flag equal to "true"
                // ignoring case; any other flag value leaves _customRootItem false and
                // rootItemCodes empty.
                if (_customRootItem)
                {
                    //如果是UniqueId格式的代码，根据Id转换成CodeID
                    if (pramCustomRootItemDataType == "UniqueId")
                    {
                        //获取ID对应的Code
                        string[] items = GetRootItemCode().Split(',');
                        for (int i = 0; i < items.Length; i++)
                        {
                            if (items.Length > 0)
                            {
                                rootItemCodes.Add(GetRootItemCode(items[i]));
                            }
                        }
                    }
                    //  如果是Code格式的代码，则直接Split出来  
                    else
                    {
                        // Code mode: GetRootItemCode() first collapses overlapping prefixes, so
                        // each code that is added here is not covered by another root.
                        string[] items = GetRootItemCode().Split(',');
                        for (int i = 0; i < items.Length; i++)
                        {
                            if (items.Length > 0)
                            {
                                rootItemCodes.Add(items[i]);
                            }
                        }

                    }

                }
            }
            else
            {
                _customRootItem = false;

            }

            //是否允许多选
            if (pramAllowMultiSelect != null && pramAllowMultiSelect.Length > 0)
            {
                // Only "true", ignoring case, turns multi-select on; any other value, including an
                // empty string, gives single selection.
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
          

            //从页面中带过来的参数获取框架值
            if (pramFrameworkId != null && pramFrameworkId.Length > 0)
            {
                // new Guid throws a FormatException if the parameter is not a valid GUID string,
                // which ends the page load.
                _frameworkId = new Guid(pramFrameworkId);
                String s = "";
                if (s == "true")
                {
                    drdFrameworkList_DataBind();
                    drdFrameworkList.Attributes.Add("onchange", "drdFrameworkList_onchange();");
                    foreach (ListItem item in drdFrameworkList.Items)
                    {
                        if (item.Value == pramFrameworkId)
                        {
                            drdFrameworkList.ClearSelection();
                            item.Selected = true;
                            break;
                        }
                    }
                }
                else
                {
                    // Hides the framework selector, so the tree stays on the framework given by
                    // the parameter.
                    drdFrameworkList.Visible = false;
                }

            }
            else
            {
                //默认树框架
                drdFrameworkList_DataBind();
                drdFrameworkList.Attributes.Add("onchange", "drdFrameworkList_onchange();");
                // No framework parameter: the list was just bound without an explicit selection,
                // so SelectedItem is its first entry, which the query's ordering makes a built-in
                // framework if one exists.
                _frameworkId = new Guid(drdFrameworkList.SelectedItem.Value);
            }

            /*以下确定显示层数------------------------------------*/

            //如果显示层数为空，则默认为2
            //如果不为空，但小于1，则为1

            //计算应有的显示层数
            if (pramSelectedID != null && pramSelectedID != "")
            {                   
                // Each matching branch below overwrites level, so if the select type names several
                // kinds the last match wins, with employee taking precedence over position over
                // unit.
                int level = 0;
                //获取ID对应的Code
                if (pramSelectType.ToLower().IndexOf("orgunit") >= 0)
                {
                    string rootItemCode = GetRootItemCode(pramSelectedID);
                    if (rootItemCode != null)
                    {
                        // A unit's level is the count of dot-separated parts of its code, e.g.
                        // "A.B.C" gives 3; a unit not found leaves level at 0.
                        string[] codeLevels = rootItemCode.Split('.');
                        level = codeLevels.Length;
                    }
                }
                if (pramSelectType.ToLower().IndexOf("position") >= 0)
                {
                    level = GetPositionLevel(pramSelectedID);
                }
                if (pramSelectType.ToLower().IndexOf("employee") >= 0)
                {
                    level = GetEmployLevel(pramSelectedID);
                }

                // Worked cases: level 4 with "3" gives 4; level 0 with "3" gives 3; "0" or a
                // negative value is raised to 1; an empty parameter gives 2.
                if (pramShowLevel != null && pramShowLevel.Length > 0)
                {
                    //如果计算层数大于传入层数
                    if (level > int.Parse(pramShowLevel))
                    {
                        _showLevel = level;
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
            else
            {
                if (pramShowLevel != null && pramShowLevel.Length > 0)
                {
                    // Same clamping as above without a selected item: e.g. "-1" becomes 1, an
                    // empty parameter becomes 2.
                    _showLevel = int.Parse(pramShowLevel);

                    //显示层数最少为1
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

            /*以上确定显示层数------------------------------------*/

       
            //在所有数据绑定前需要获取初始化数据，否则导致后面无法正确的找到Node
            _initOrgUnitData = GetTreeViewInitOrgData();

            //只有显示人员时，才获取员工初始化数据集
            if ((pramShowType != null) && pramShowType.IndexOf("Employee") >= 0)
            {
                // When employees are not shown this table stays null; AddEmployeeNodes, its only
                // reader, is reached only under the same "Employee" check.
                _initEmployeeData = GetTreeViewInitEmployeeData();
            }

            //只有显示岗位时，才获取岗位初始化数据集
            if ((pramShowType != null) && pramShowType.IndexOf("Position") >= 0)
            {
                // Likewise left null unless positions are shown; AddPositionNodes and
                // AddPositionSubNodes are reached only when pramShowType contains "Position".
                _initPositionData = GetTreeViewInitPositionData();
            }

            //由是否为多选和选择类型来确定单位是否显示多选
            // 多选而且选择类型为单位
            _orgUnitTreeNodeCheckBox = _allowMultiSelect && pramSelectType.ToLower().IndexOf("orgunit") >= 0 ? true : false;

            // Builds the nodes from the tables loaded above; no further database access happens
            // for units during binding.
            treeView_DataBind();
        }

        #endregion Page Events

        /// <summary>
        /// Returns the code of an active unit (StatusID 1) with the given ID by substituting the ID
        /// into the query text.
        /// </summary>
        private string GetRootItemCode(string rootItemId)
        {
            string strSql = @"
						SELECT Code
							FROM ORG_Unit
								WHERE ID = '@UnitID' AND (StatusID = 1) 
				";
            strSql = strSql.Replace(@"@UnitID", rootItemId);
            return (string)DbUtils.RunScalarCommand(strSql);
        }

        /// <summary>
        /// Without custom roots this returns the fixed default root code; otherwise a
        /// comma-separated list of root codes, or a single code in UniqueId mode.
        /// </summary>
        private string GetRootItemCode()
        {
            //不采用自定义根
            if (!_customRootItem)
            {
                return "KD01";
            }

            DataRow[] rowsArray;
            if (pramCustomRootItemDataType == "UniqueId")
            {
                // UniqueId mode returns the Code of the first unit row whose ID matches, read from
                // the in-memory unit table.
                rowsArray = _initOrgUnitData.Select("ID = '" + pramCustomRootItemData + "'");
                return (string)rowsArray[0]["Code"];
            }
            string codes = string.Empty;
            // Keeps the shortest covering prefixes: a code that starts with a kept code is
            // dropped, and a kept code that starts with the new one is replaced by it.
            StringCollection _codes = new StringCollection(); //保存常被使用的Code
            string[] tmpItems = pramCustomRootItemData.Split(',');//tmpItems是传过来的所有根目录
            for (int i = 0; i < tmpItems.Length; i++)
            {
                if (tmpItems[i] != @"")
                {
                    if (_codes.Count == 0)
                    {
                        _codes.Add(tmpItems[i]);
                    }
                    else
                    {
                        bool singleRoot = false;
                        // Trace for "0100101,01001": the first is kept; "0100101" starts with
                        // "01001", so it is replaced, giving "01001". Input "01001,0100101" also
                        // ends as "01001", because the second is covered and dropped.
                        for (int j = 0; j < _codes.Count; j++)
                        {
                            // The kept code begins with the new one, so the new code is an
                            // ancestor or an equal; it takes the kept code's place.
                            if (_codes[j].IndexOf(tmpItems[i]) == 0)
                            {
                                _codes[j] = tmpItems[i];
                                singleRoot = true;

                            }
                            else if (tmpItems[i].IndexOf(_codes[j]) == 0)
                            {
                                singleRoot = true;
                            }
                        }
                        if (!singleRoot)
                        {
                            _codes.Add(tmpItems[i]);
                        }
                    }
                }
            }

            // Joins the kept codes with commas; Page_Load splits this string again on commas.
            for (int i = 0; i < _codes.Count; i++)
            {
                if (i != 0)
                {
                    codes += ",";
                }
                codes += _codes[i];
            }
            return codes;
        }

		/// <summary>
		/// 获取初始岗位的级数
		/// </summary>
		/// <param name="rootItemId"></param>
		/// <returns></returns>
		private int GetPositionLevel(string rootItemId)
		{
			// Depth of a position: the unit's dot-separated code parts plus one for the position,
			// adjusted below for non-principal positions; 0 is returned if nothing matches.
			int level 			= 0;

			//0表示非主岗位 1表示主岗位 找到不到返回0
			string posCode		= null;
			//先根据当前ID在所有主岗位里面获取对应单位的Code
			string sqlSelect	= @"
						SELECT B.Code,A.IsPrincipal FROM org_position A 
							INNER JOIN ORG_Unit B ON A.UnitID = B.ID
							WHERE A.ID = '@PostionID' 								
								AND (A.IsDelete = 0) 
								AND (B.StatusID = 1)
								AND (B.FrameworkID = '@FrameWorkID')		
			";
			sqlSelect			= sqlSelect.Replace("@PostionID", rootItemId);
            sqlSelect			= sqlSelect.Replace("@FrameWorkID", this._frameworkId.ToString());

			DataTable dtTemp;
			DbUtils.RunSelectCommand(sqlSelect, out dtTemp);
			// Only positions whose unit is active and belongs to the current framework are found;
			// otherwise level stays 0 and only the relative depth below is added.
			if (dtTemp.Rows.Count > 0)
			{
				posCode	= dtTemp.Rows[0]["Code"].ToString();
                string isPri = dtTemp.Rows[0]["IsPrincipal"].ToString();

                //判断当前ID对应
                if (posCode != null && posCode != string.Empty && isPri == "1")
                {
                    string[] posLevels = posCode.Split('.');
                    // Principal position: the answer is final, e.g. unit code "A.B" gives 3.
                    level = posLevels.Length + 1;
                    return level;
                }
                else if (posCode != null && posCode != string.Empty && isPri == "0")
                {
                    string[] posLevels = posCode.Split('.');
                    // Non-principal position: this base level is kept and the position's depth
                    // within its unit is added below.
                    level = posLevels.Length + 1;
                }
			}

			//找到该岗位所属的单位，然后找出该单位下的所有主岗位ID和Code
			sqlSelect		= @"
						SELECT ID,Code
							FROM ORG_Position 
							WHERE  IsDelete = 0 
								AND  UnitID = (SELECT UnitID
											FROM Org_Position
												WHERE ID = '@PostionID')
							Order By Code
			";
			sqlSelect			= sqlSelect.Replace(@"@PostionID", rootItemId);
            // All non-deleted positions of the same unit, sorted by Code; the first row's code is
            // taken as the unit's top position code.
            DbUtils.RunSelectCommand(sqlSelect, out dtTemp);

			//记录单位下的主岗位
			string rootPosCode	= string.Empty;
			if (dtTemp.Rows.Count > 0)
			{
				rootPosCode		= (string)dtTemp.Rows[0]["Code"];
			}
			//再在该单位下的所有主岗位里面找到当前ID对应的
			posCode				= string.Empty;
			for (int i=0; i<dtTemp.Rows.Count; i++)
			{
				// IDs are compared as lower-case strings so the DataTable value and the passed ID
				// match regardless of letter case.
				if (dtTemp.Rows[i]["ID"].ToString().ToLower() == rootItemId.ToLower())
				{
					posCode		= dtTemp.Rows[i]["Code"].ToString();
					break;
				}
			}
			
			//判断当前ID和找到的ID是否匹配
			if (rootPosCode != string.Empty && posCode != string.Empty)
			{
				string[] rootSubPosCode	= rootPosCode.Split('.');
				int rootSubPosLength	= rootSubPosCode.Length;
				string[] posSubCode		= posCode.Split('.');
				int posSubLength		= posSubCode.Length;
				// Trace: unit "A.B" gives a base of 3; top position "P.Q" (2 parts) and this
				// position "P.Q.R.S" (4 parts) give 3 + 4 - 2 = 5.
				level					= level + posSubLength - rootSubPosLength;
				// A result of zero or less falls through to return 0.
				if (level > 0)
				{
					return level;
				}
			}

			return 0;
		}
		
		/// <summary>
		/// 岗位下员工的级数
		/// </summary>
		/// <param name="rootItemId"></param>
		/// <returns></returns>
		private int GetEmployLevel(string rootItemId)
		{
			//该方法中，rootItemId表示的时员工ID
			string sqlSelect;

			//查询页面时不需要显示单位员工与岗位级别
			if (this.pramShowType.ToLower().IndexOf("position") < 0)
			{
				// Positions hidden: the employee hangs directly under the unit of its primary
				// position, so its level is that unit's parts plus one.
				sqlSelect		= @"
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
				sqlSelect		= sqlSelect.Replace(@"@EMID", rootItemId);
				sqlSelect		= sqlSelect.Replace(@"@FrameWorkID", this._frameworkId.ToString());
				string empCode	=  (string)DbUtils.RunScalarCommand(sqlSelect);
				
				if (empCode != null)
				{
					string[] empCodeLevels	= empCode.Split('.');
					// e.g. unit code "A.B" puts the employee at level 3.
					return empCodeLevels.Length + 1;
				}
			}
			else
			{
				// Positions shown: the employee hangs under its primary position, whose ID is
				// looked up here without a framework filter.
				sqlSelect		= @"
				SELECT C.ID FROM HM_Employees A 
					INNER JOIN ORG_Position_Employee B ON A.EM_ID = B.EMID
					INNER JOIN org_position C ON b.positionid = c.id 					
					WHERE (b.IsPrimary=1) AND (A.EM_ID='@EMID')
						AND (Status <> 2)
						AND (C.IsDelete = 0)						
					";
				sqlSelect		= sqlSelect.Replace(@"@EMID", rootItemId);
                
				Guid empPosId	=  DbUtils.GetGuidValue(DbUtils.RunScalarCommand(sqlSelect));
                string empPosIdStr = empPosId.ToString();
                if (empPosIdStr == null || empPosIdStr == string.Empty)
				{
					return 0;
				}

				//岗位的级数
				int posLevel	= GetPositionLevel(empPosIdStr);
				// One level below its primary position; a position depth of 0 still gives 1.
				return posLevel + 1;
			}
			// Reached when positions are hidden and no primary position's unit was found in the
			// current framework.
			return 0;
		}

        #region Tree Build Functions

        /// <summary>
        /// Lists non-deleted frameworks, built-in ones first and then by name in descending order;
        /// the value field is the ID so Page_Load can parse it as a Guid.
        /// </summary>
        private void drdFrameworkList_DataBind()
        {
            string sqlSelect = @"
						SELECT ID, Name
							FROM ORG_Framework
								WHERE (IsDelete = 0)
									ORDER BY Built_In DESC, Name DESC
				";

            DataTable dtFramework = DataEngineUtils.RunSelectCommand(sqlSelect);

            drdFrameworkList.DataTextField = "Name";
            drdFrameworkList.DataValueField = "ID";
            drdFrameworkList.DataSource = dtFramework;
            drdFrameworkList.DataBind();
        }

        /// <summary>
        /// 进行数据库访问，将组织机构，员工、岗位以树结构的方式绑定到TreeView控件上。
        /// </summary>
        private void treeView_DataBind()
        {
            KDTreeNode rootTreeNode;

            //不采用自定义根目录，则默认以单位的根目录为根目录
            if (!_customRootItem)
            {
                // Default path: a single root, taken from the fixed root code.
                string rootItemCode = GetRootItemCode();

                DataRow[] rowsArray = _initOrgUnitData.Select("Code = '" + rootItemCode + "'");

                // Indexes the first match directly, so an IndexOutOfRangeException is thrown if
                // the root unit is not in the loaded data.
                rootTreeNode = MakeTreeNode(rowsArray[0]);
                rootTreeNode.Expanded = true;

                kdtreeview.Nodes.Add(rootTreeNode);
                // Adds the root's positions or employees, then recursively its sub-units, down to
                // _showLevel.
                MakeRootTreeNode(rootTreeNode, rootItemCode);
                
            }
            else
            {
                for (int i = 0; i < this.rootItemCodes.Count; i++)
                {
                    // Custom path: each code becomes its own top-level node; codes with no loaded
                    // unit are skipped.
                    DataRow[] rowsArray = _initOrgUnitData.Select("Code = '" + rootItemCodes[i] + "'");

                    if (rowsArray.Length > 0)
                    {
                        rootTreeNode = MakeTreeNode(rowsArray[0]);
                        rootTreeNode.Expanded = true;

                        kdtreeview.Nodes.Add(rootTreeNode);
                        MakeRootTreeNode(rootTreeNode, rootItemCodes[i]);
                    }
                }
            }

        }

        /// <summary>
        /// 获取用于生成树的单位信息
        /// </summary>
        /// <returns></returns>
        private DataTable GetTreeViewInitOrgData()
		{
			int codeLength;
			string sqlSelect;

            // Plain "OrgUnit" means every category and stops the scan; entries like "OrgUnit3"
            // contribute "3" to a CategoryID filter.
            bool hasOrgUnit = false;
            string[] showTypes = this.pramShowType.Split(',');
            ArrayList showCategorys = new ArrayList();
            for (int i = 0; i < showTypes.Length; i++)
            {
                string typeTemp = showTypes[i].ToLower();
                if (typeTemp.IndexOf("orgunit") >= 0)
                {
                    if (typeTemp != "orgunit")
                    {
                        showCategorys.Add(typeTemp.Replace("orgunit",""));
                    }
                    else
                    {
                        hasOrgUnit = true;
                        break;
                    }
                }
            }

            string categorys = string.Empty;
            if (!hasOrgUnit)
            {
                foreach (string category in showCategorys)
                {
                    if (categorys != string.Empty)
                    {
                        categorys += ",";
                    }
                    categorys += category;
                }
                if (categorys != string.Empty)
                {
                    // e.g. "OrgUnit1,OrgUnit3,Position" gives " AND (CategoryID IN(1,3)) "; the
                    // current "OrgUnit,Position" gives no filter.
                    categorys = " AND (CategoryID IN(" + categorys + ")) ";
                }
            }

			//不采用自定义根目录
			if (!_customRootItem)
			{
				//需要查询的层数的*5
				codeLength		= _showLevel * 5;

				sqlSelect		= @"
					SELECT *
						FROM ORG_Unit
							WHERE (LEN(Code) < @CodeLength) AND (StatusID = 1) AND (FrameworkID = ?)
								@CategoryConditionStatement
								ORDER BY OrderCode
				";

				sqlSelect		= sqlSelect.Replace(@"@CodeLength", codeLength.ToString());
			}
			else
			{
				sqlSelect		= @"
						SELECT *
							FROM ORG_Unit
								WHERE (StatusID = 1) 
									@CategoryConditionStatement
									AND (FrameworkID = ?)
					";

				//添加自定义根
				for (int i = 0; i < rootItemCodes.Count; i++)
				{
                    // The bound is measured from each root: e.g. a 9-character root with
                    // _showLevel 3 gives LEN(Code) < 25.
                    codeLength = rootItemCodes[i].Length + 1 + _showLevel * 5;
					
					// The branches form " AND ( branch OR branch ... )"; the first opens the group
					// and the last closes it.
					if (i == 0)
					{
						sqlSelect	+=  @" AND (";
					}
					
					if (i != 0)
					{
						sqlSelect	+= @" OR ";
					}

					sqlSelect	+= @"
									((LEN(Code) < @CodeLength) 
										AND (Code LIKE '@CutomRootItemCode%')
									)
					";
					// Placeholders are replaced right after each branch is appended, so every
					// branch gets its own root's code and length; earlier branches are already
					// filled in.
					sqlSelect	= sqlSelect.Replace(@"@CodeLength", codeLength.ToString());
					sqlSelect	= sqlSelect.Replace(@"@CutomRootItemCode", rootItemCodes[i]);
					if (i == rootItemCodes.Count - 1)
					{
						sqlSelect	+=  @" )";
					}					
				}

				sqlSelect	+= @"
										ORDER BY OrderCode
					";

			}
            // The category filter is substituted in both variants; an empty string removes the
            // placeholder.
            sqlSelect = sqlSelect.Replace("@CategoryConditionStatement", categorys);

			DataTable dtOrgUnit			= null;
			try
			{
				// The query's single "?" is bound positionally to the framework ID.
				DbUtils.RunSelectCommand(sqlSelect,connectSql, out dtOrgUnit,new IDbDataParameter[]{DbUtils.MakeGuidInParam("",_frameworkId)});
			}
			catch
			{
				// Any failure is rethrown as a new Exception whose message is the SQL text.
				throw new Exception(sqlSelect);
			}

			return dtOrgUnit;
		}

		/// <summary>
		/// 获取用于生成树的员工信息
		/// </summary>
		/// <returns></returns>
		private DataTable GetTreeViewInitEmployeeData()
		{
			int codeLength;
			string sqlSelect;

            //不采用自定义根目录
            if (!_customRootItem)
            {
                //需要查询的层数的*5
                codeLength      = _showLevel * 5;

                // Employees with Status 1 on their primary assignment, whose position's unit is
                // active, in the framework and within the depth bound; rows carry UnitID and
                // PositionID for the Select lookups.
                sqlSelect       = @"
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
                sqlSelect       = sqlSelect.Replace(@"@CodeLength", codeLength.ToString());
            }
            else
            {
                sqlSelect       = @"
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
                //添加自定义根
                for (int i = 0; i < rootItemCodes.Count; i++)
                {
                    // Same per-root length bound as the unit query, so employees are loaded for
                    // the same units.
                    codeLength      = rootItemCodes[i].Length + 1 + _showLevel * 5;
                    if (i == 0)
                    {
                        sqlSelect   +=  @" AND (";
                    }
					
                    if (i != 0)
                    {
                        sqlSelect  += @" OR ";
                    }

                    sqlSelect  += @"
									((LEN(Code) < @CodeLength) 
										AND (Code LIKE '@CutomRootItemCode%')
									)
					";
                    sqlSelect   = sqlSelect.Replace(@"@CodeLength", codeLength.ToString());
                    sqlSelect   = sqlSelect.Replace(@"@CutomRootItemCode", rootItemCodes[i]);
                    if (i == rootItemCodes.Count - 1)
                    {
                        sqlSelect   +=  @" )";
                    }					
                }

                // Closes the subquery and IN clause opened above; the framework "?" comes after
                // the root branches here.
                sqlSelect   += @"
														AND (FrameworkID = ?)
										)
								)
					Order by C.Code
				";
            }

			DataTable dtEmployee		= null;
			// One framework parameter, matching the single "?" in either variant.
			DbUtils.RunSelectCommand(sqlSelect,connectSql, out dtEmployee,new IDbDataParameter[]{DbUtils.MakeGuidInParam("",_frameworkId)});

			return dtEmployee;
		}
		
		/// <summary>
		/// 获取用于生成树的岗位信息
		/// </summary>
		/// <returns></returns>
		private DataTable GetTreeViewInitPositionData()
		{
			int codeLength;
			string sqlSelect;

			//不采用自定义根目录
			if (!_customRootItem)
			{
				//需要查询的层数的*5
				codeLength      = _showLevel * 5;

				// Non-deleted positions of active units in the framework within the depth bound,
				// sorted by Code.
				sqlSelect       = @"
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

                sqlSelect   = sqlSelect.Replace(@"@CodeLength", codeLength.ToString());
            }
            else
            {
                sqlSelect       = @"
							SELECT * FROM org_position 
									WHERE (IsDelete = 0) AND UnitID IN
										(
											SELECT ID
												FROM ORG_Unit
													WHERE (StatusID = 1) 
														AND (FrameworkID = ?)
					";

                //添加自定义根
                for (int i = 0; i < rootItemCodes.Count; i++)
                {
                    // Per-root bound identical to the unit and employee queries, keeping the three
                    // tables aligned.
                    codeLength      = rootItemCodes[i].Length + 1 + _showLevel * 5;
                    if (i == 0)
                    {
                        sqlSelect   +=  @" AND (";
                    }
                    if (i != 0)
                    {
                        sqlSelect  += @" OR ";
                    }

                    sqlSelect  += @"
									((LEN(Code) < @CodeLength) 
										AND (Code LIKE '@CutomRootItemCode%')
									)
					";
                    sqlSelect   = sqlSelect.Replace(@"@CodeLength", codeLength.ToString());
                    sqlSelect   = sqlSelect.Replace(@"@CutomRootItemCode", rootItemCodes[i]);
                    if (i == rootItemCodes.Count - 1)
                    {
                        sqlSelect   +=  @" )";
                    }					
                }

                // Closes the IN subquery; the framework "?" sits before the root branches in this
                // variant.
                sqlSelect   += @"
										)
						Order by Code
						";
            }

			DataTable dtPosition		= null;
			DbUtils.RunSelectCommand(sqlSelect,connectSql, out dtPosition, new IDbDataParameter[]{DbUtils.MakeGuidInParam("",_frameworkId)});

			return dtPosition;
		}
		
		/// <summary>
		/// 初始化树控件的根节点
		/// </summary>
		private void MakeRootTreeNode(KDTreeNode treeNode, string rootItemCode)
		{
			// The root's unit row; its ID is used to find the root's own positions or employees.
			DataRow[] rowsArray			= this._initOrgUnitData.Select("Code = '" + rootItemCode + "'");
			// Depth 1: only a placeholder child. The root stays collapsed only when the parameter
			// is literally "1"; a clamped value such as "0" leaves it expanded.
			if (this._showLevel == 1)
			{
				treeNode.Nodes.Add(this.MakeVoidTreeNode());
				if (this.pramShowLevel == "1")
				{
					treeNode.Expanded	= false;
				}
			}
			else
			{
				//05为根查子节点之后，将单位对应的员工和岗位添加到单位节点中
                if (this.pramShowType.IndexOf("Employee") >= 0 && this.pramShowType.IndexOf("Position") >= 0)
				{
					// Employees and positions: principal positions are added with their employees
					// beneath them; employees are not attached to the unit node itself.
					AddPositionNodes(treeNode, (Guid)rowsArray[0]["ID"],true,1);
				}
                else if (this.pramShowType.IndexOf("Employee") >= 0)
				{
					// Employees only: they hang directly under the unit, matched on UnitID.
					AddEmployeeNodes(treeNode,"UnitID", (Guid)rowsArray[0]["ID"]);
				}
                else if (this.pramShowType.IndexOf("Position") >= 0)
				{
					// Positions only: principal positions of the unit, then their subordinate
					// positions, without employees.
					AddPositionNodes(treeNode,(Guid)rowsArray[0]["ID"],false,1);
				}
				
				//初始化所有的根节点
				InitTreeViewSubNode(treeNode, this._initOrgUnitData, rootItemCode,1);
			}
		}

		/// <summary>
		/// 将岗位数据表中的数据转换成树节点。形成由一间岗位为根的树结构
		/// 通过得到树节点表示的记录信息的Code去查找其Code下的所有记录，即它的根节点为当前节点。
		/// </summary>
		/// <param name="datatable">树节点对应的数据表</param>
		/// <param name="treenode">树节点</param>
		/// <param name="code">当前树节点的Code</param>
		private void InitTreeViewSubNode(KDTreeNode treenode, DataTable datatable, string code, int currentLevel)
		{
			KDTreeNode newTreenode;
			string orgunitTreenodeCode;
			string leftCode;

			// Each call scans every unit row and keeps those whose parent code equals code, so a
			// child is found regardless of row order.
			foreach (DataRow row in datatable.Rows)
			{
                orgunitTreenodeCode = (string)row["Code"];
                // Codes of five characters or fewer have no parent code and are never attached as
                // children.
                if (orgunitTreenodeCode.Length > 5)
				{
					//父Code
					leftCode = orgunitTreenodeCode.Remove(orgunitTreenodeCode.Length - 5, 5);
					// e.g. a 14-character code is a child of the unit whose code is its first 9
					// characters.
					if (leftCode == code)
					{
						newTreenode = this.MakeTreeNode(row);

						treenode.Nodes.Add(newTreenode);
						// Reached the depth limit: a placeholder child is added and the node is
						// collapsed instead of building its subtree.
						if (this._showLevel == currentLevel + 1)
						{
							newTreenode.Nodes.Add(this.MakeVoidTreeNode());
							newTreenode.Expanded	= false;
						}
						else
						{
							//05为根查子节点之后，将单位对应的员工和岗位添加到单位节点中
                            if (this.pramShowType.IndexOf("Employee") >= 0 && this.pramShowType.IndexOf("Position") >= 0)
							{
								AddPositionNodes(newTreenode, (Guid)row["ID"],true,currentLevel+1);
							}
                            else if (this.pramShowType.IndexOf("Employee") >= 0)
							{
								AddEmployeeNodes(newTreenode,"UnitID", (Guid)row["ID"]);
							}
								//02岗位树的情况，只有单位和岗位
                            else if (this.pramShowType.IndexOf("Position") >= 0)
							{
								AddPositionNodes(newTreenode, (Guid)row["ID"],false,currentLevel+1);
							}

							// Recurses with the child's code and one level deeper, after its
							// positions or employees have been added.
							InitTreeViewSubNode(newTreenode, datatable, orgunitTreenodeCode, currentLevel+1);
						}
					}
				}
			}
		}

		/// <summary>
		/// 生成组织机构的树节点
		/// </summary>
		/// <param name="dataRow">当前记录数据集</param>
		/// <returns>返回生成的一个树节点</returns>
		private KDTreeNode MakeTreeNode(DataRow dataRow)
		{
			// NodeData packs "orgunit" with the CategoryID appended, then name, ID and code
			// separated by "~".
			KDTreeNode newTreenode	= new KDTreeNode();

			Guid orgunitId			= (Guid)dataRow["ID"];
			string orgunitName		= (string)dataRow["Name"];
			string orgunitCode		= (string)dataRow["Code"];

			newTreenode = new KDTreeNode();
			newTreenode.ID = orgunitId.ToString();
			newTreenode.Text = orgunitName;
			StringBuilder sbNodeData	= new StringBuilder();
			sbNodeData.Append("orgunit");
			sbNodeData.Append(dataRow["CategoryID"]);
			sbNodeData.Append("~");
			sbNodeData.Append(orgunitName);
			sbNodeData.Append("~");
			sbNodeData.Append(orgunitId.ToString());
			sbNodeData.Append("~");
			sbNodeData.Append(orgunitCode);
			newTreenode.NodeData = sbNodeData.ToString();//标识orgunit~组织机构名称~组织机构ID~Code
			newTreenode.CheckBox = _orgUnitTreeNodeCheckBox;
			// Pre-checking uses a substring search of the ID list, and only when unit checkboxes
			// are on.
			if (_orgUnitTreeNodeCheckBox && pramCheckedIdList != null &&
				   pramCheckedIdList.IndexOf(orgunitId.ToString()) >= 0)
			{
				newTreenode.Checked = true;
			}
			return newTreenode;
		}

		/// <summary>
		/// 在当前树节点下，插入直属的员工树节点
		/// </summary>
		/// <param name="treeNode">当前树节点</param>
		/// <param name="fieldName">要查询的数据字段名</param>
		/// <param name="orgUnitId">当前树节点的ID</param>
		private void AddEmployeeNodes(KDTreeNode treeNode,string fieldName,Guid orgUnitId)
		{
			KDTreeNode newTreenode;
			DataRow[] rowsArray;
			bool addCheckBox = false;
			// Employee checkboxes need multi-select and a select type equal to "employee" ignoring
			// case, not merely containing it.
			if (this._allowMultiSelect && this.pramSelectType.ToLower() == "employee")
			{
				addCheckBox = true;
			}
			else
			{
				addCheckBox = false;
			}

			// fieldName is "UnitID" or "PositionID"; the match runs against the preloaded employee
			// table as the Guid's string form.
			rowsArray = _initEmployeeData.Select(fieldName + " = '" + orgUnitId.ToString() + "'");
			foreach (DataRow dr in rowsArray)
			{
				newTreenode = new KDTreeNode();
				newTreenode.ID = dr["EM_ID"].ToString();
				newTreenode.Text = (string)dr["Name"];
				newTreenode.ImageUrl = "../images/icon-contact-dl.gif";
				newTreenode.NodeData = "Employee~" + dr["EM_ID"].ToString();//标识Employee~员工ID
				newTreenode.CheckBox = addCheckBox;
				if (addCheckBox && pramCheckedIdList != null &&
				   pramCheckedIdList.IndexOf(dr["EM_ID"].ToString()) >= 0)
				{
					newTreenode.Checked = true;
				}
				treeNode.Nodes.Add(newTreenode);
			}
		}
		
		/// <summary>
		/// 添加子岗位节点
		/// </summary>
		/// <param name="treeNode"></param>
		/// <param name="orgUnitId"></param>
		private void AddPositionNodes(KDTreeNode treeNode, Guid orgUnitId, bool addSubEmployee, int currentLevel)
		{
			KDTreeNode newTreenode;
			DataRow[] rowsArray;
			bool addCheckBox		= false;

			if (this._allowMultiSelect && pramSelectType.ToLower() == "position")
			{
				addCheckBox		= true;
			}
			else
			{
				addCheckBox		= false;
			}

			// Only principal positions (IsPrincipal = 1) of the unit go directly under it;
			// non-principal ones are nested under them by AddPositionSubNodes.
			rowsArray	= _initPositionData.Select("UnitID = '" + orgUnitId.ToString() + "' AND IsPrincipal = 1");
			foreach (DataRow dr in rowsArray)
			{
				//创建新树节点
				newTreenode = new KDTreeNode();
				newTreenode.ID = dr["ID"].ToString();
				newTreenode.Text = (string)dr["Name"];
				newTreenode.ImageUrl = "../images/tree-task.gif";
				newTreenode.NodeData = "Position~" + (string)dr["Name"] + "~" + dr["ID"].ToString();//标识Position~岗位名称~岗位ID
				newTreenode.CheckBox = addCheckBox;
				if (addCheckBox && pramCheckedIdList != null &&
					pramCheckedIdList.IndexOf(dr["ID"].ToString()) >= 0)
				{
					newTreenode.Checked = true;
				}
				treeNode.Nodes.Add(newTreenode);

				//判断是否需要更新子节点
				if (this._showLevel == currentLevel + 1)
				{
					newTreenode.Nodes.Add(this.MakeVoidTreeNode());
					newTreenode.Expanded = false;
				}
				else
				{
					//生成主岗位的下属账户
					if (addSubEmployee)
					{
						AddEmployeeNodes(newTreenode, "PositionID",(Guid)dr["ID"]);
					}
					// Subordinate positions of the same unit are nested by code under this
					// principal position, starting one level deeper.
					AddPositionSubNodes(newTreenode,orgUnitId,(string)dr["Code"],addSubEmployee,currentLevel+1);
				}
			}
		}
		/// <summary>
		/// 添加子岗位节点
		/// </summary>
		/// <param name="treeNode"></param>
		/// <param name="orgUnitId"></param>
		private void AddPositionSubNodes(KDTreeNode treeNode, Guid orgUnitId,string code, bool addSubEmployee, int currentLevel)
		{
			// The level is raised on entry; e.g. a principal position at level 1 passes 2, and its
			// direct subordinates are checked against 3.
			currentLevel ++;
			DataRow[] rowsArray;
			bool addCheckBox		= false;

			if (this._allowMultiSelect && pramSelectType.ToLower() == "position")
			{
				addCheckBox		= true;
			}
			else
			{
				addCheckBox		= false;
			}
			// Non-principal positions of the unit; each is placed under the position whose code
			// equals its own code without the last five characters.
			rowsArray	= _initPositionData.Select("UnitID = '" + orgUnitId.ToString() + "' AND IsPrincipal = 0 ");
				
			foreach (DataRow dr in rowsArray)
			{
				string posCode			= (string)dr["Code"];
				// Codes of five characters or fewer have no parent code and are skipped.
				if (posCode.Length > 5)
				{
					string subCode			= posCode.Remove(posCode.Length - 5, 5);
					if (subCode == code)
					{
						KDTreeNode newTreenode;

						newTreenode					= new KDTreeNode();
						newTreenode.ID				= dr["ID"].ToString();
						newTreenode.Text			= (string)dr["Name"];
						newTreenode.ImageUrl		= "../images/tree-task.gif";
						newTreenode.NodeData		= "Position~" + (string)dr["Name"] + "~" + dr["ID"].ToString();//标识Position~岗位名称~岗位ID
						newTreenode.CheckBox		= addCheckBox;

						treeNode.Nodes.Add(newTreenode);

						// Depth-limit check uses the level raised on entry, matching the rule for
						// units and principal positions.
						if (this._showLevel == currentLevel + 1)
						{
							newTreenode.Nodes.Add(this.MakeVoidTreeNode());
							newTreenode.Expanded	= false;
						}
						else
						{
							//生成主岗位的下属账户
							if (addSubEmployee)
							{
								AddEmployeeNodes(newTreenode, "PositionID",(Guid)dr["ID"]);
							}
							// Passes the already-raised level, which is raised again on entry, so
							// each nesting adds one level.
							AddPositionSubNodes(newTreenode,orgUnitId,(string)dr["Code"],addSubEmployee,currentLevel);
						}
					}
				}
			}
		}
		#endregion Private Functions

		#region Public Functions

		public KDTreeNode MakeVoidTreeNode()
		{
			KDTreeNode treenode	= new KDTreeNode();
			treenode.ID			= "voidId";
			treenode.Text		= " ... ";
			treenode.NodeData	= "@Void";
			return treenode;
		}
		
		#endregion Public Functions

		#region Web 窗体设计器生成的代码

		/// <summary>
		/// InitializeComponent attaches Page_Load to the Load event before base.OnInit runs, so the
		/// handler is in place when the page raises Load.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

	}
}
