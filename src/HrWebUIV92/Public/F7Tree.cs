/*
 * Builds the tree shown in a selection popup page, choosing the kind of tree from the SelectType
 * query value. Page_Load first runs Init_Page, which reads the query string and the posted root
 * list into fields and rootItemCodes. ClassifyTree then calls one builder for the selection type,
 * and afterwards fills the search-field drop-down from an XML node kept in session. For
 * organisation, employee and position trees, initTree loads three DataTables limited by code
 * length and root prefix, and recursive methods then nest units, principal positions, subordinate
 * positions and employees, stopping at the show level with placeholder nodes. On a postdata=true
 * request the finished tree is written to the response as XML instead of the page.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Specialized;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.BusinessFacade.RCSystem;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.Common;
using System.Data;
using System.Text;
using Kingdee.ERP.HRMS.BusinessFacade.F7Search;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.WebControls;
using Kingdee.HR.Base;

namespace HrWebUIV92.Public
{
    /// <summary>
    /// F7TREE 的摘要说明。
    /// </summary>
    public class F7Tree : KDBasePage
    {
        /// <summary>
        /// 缺省的树组织体系,默认为组织体系。
        /// </summary>
        protected System.Guid _frameworkId = new System.Guid("efd9de08-df92-48c9-9ad4-adfdbf66af2b");
        /// <summary>
        /// When true, the roots come from the posted list in rootItemCodes and every data query is
        /// limited by those prefixes. When false, one root with code KD01 is used and the queries
        /// are limited by code length alone.
        /// </summary>
        protected bool _customRootItem = true;  //允许自定义根结点，默认为是
        /// <summary>
        /// Shared by initTree and TreeViewToXml. TreeViewToXml creates every element and attribute
        /// from this instance, because XmlNode.AppendChild only accepts nodes owned by the same
        /// document.
        /// </summary>
        private XmlDocument _xmlDoc = new XmlDocument();

        #region 定义窗体内部常量

        /// <summary>
        /// Replaced in Init_Page by the ShowLevel query value, or by "2" when that value does not
        /// parse as an integer.
        /// </summary>
        protected string pramShowLevel = "3";
        protected string pramCustomRootItem = "true";	//缺省为允许自定义根结点
        /// <summary>
        /// Decides how pramCustomRootItemData is read. With "UniqueId", each comma-separated entry
        /// is an ORG_Unit ID that is looked up to get its Code. With any other value, including
        /// this default, the entries are used as codes directly.
        /// </summary>
        protected string pramCustomRootItemDataType = "Code";	//自定义根节点数据缺省为Code

        /// <summary>
        /// ShowType query value. The organisation builders test it with case-sensitive IndexOf for
        /// "Employee" and "Position", while GetEmployLevel lower-cases it before testing for
        /// "position".
        /// </summary>
        protected string pramShowType;
        /// <summary>
        /// SelectType query value. ClassifyTree lower-cases it to pick a builder, and several node
        /// builders compare it to decide checkboxes, so the page expects it to be present.
        /// </summary>
        protected string pramSelectType;
        /// <summary>
        /// Comma-separated root list. It comes from the hdParam form field or, when that field is
        /// absent, from the root element text of an XML request body. The org tree, plan, job,
        /// objective and training builders each split and read it differently.
        /// </summary>
        protected string pramCustomRootItemData;
        /// <summary>
        /// Set to the empty string when InParam is absent, so the builders that split or parse it
        /// receive a non-null string.
        /// </summary>
        protected string pramInParam;	//该参数用于传递。可以传递获取根节点权限的条件

        #endregion

        #region 定义窗体内部变量

        /// <summary>
        /// 显示级级数。
        /// </summary>
        private int _showLevel = 0;
        /// <summary>
        /// Combined with pramSelectType to decide which kind of node gets a checkbox. Only nodes
        /// whose kind matches the selection type become checkable, and only when this is true.
        /// </summary>
        protected bool _allowMultiSelect = false;	//是否允许多选
        /// <summary>
        /// Set in initTree only when multi-select is on and the selection type contains "orgunit".
        /// MakeTreeNode copies it onto every organisation node it creates.
        /// </summary>
        protected bool _orgUnitTreeNodeCheckBox = false;	//组织节点是否显示复选框		
        /// <summary>
        /// Filled by initTree before treeView_DataBind runs. The node-adding methods filter these
        /// tables in memory with DataTable.Select, so no query is issued per node.
        /// </summary>
        private DataTable _initEmployeeData;  	//员工节点数据，算法需要权限控制
        /// <summary>
        /// Loaded only when ShowType contains "Position". AddPositionNodes and AddPositionSubNodes
        /// read it under the same ShowType test, so the load condition and the use condition must
        /// stay in step.
        /// </summary>
        private DataTable _initPositionData;	//职位节点数据
        /// <summary>
        /// Loaded first in initTree, because treeView_DataBind, MakeRootTreeNode and
        /// InitTreeViewSubNode all look up unit rows in it by Code.
        /// </summary>
        private DataTable _initOrgUnitData;   	//组织节点数据，需要权限控制

        /// <summary>
        /// Root codes built in Init_Page, with empty entries from the split left out. Each entry
        /// adds one prefix filter to the three data loaders, and becomes one top-level node if a
        /// matching unit row was loaded.
        /// </summary>
        protected StringCollection rootItemCodes;
        #endregion

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Target of every builder. Nodes added here are rendered with the page or, on a postdata
        /// request, serialised by TreeViewToXml.
        /// </summary>
        protected KDTreeView kdtreeview;
        protected System.Web.UI.WebControls.DropDownList ddlField;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgBtnAdv;
        protected Kingdee.ERP.Web.UI.WebControls.KDErpButton imgsure;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdSchemeID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden constr;
        protected System.Web.UI.HtmlControls.HtmlInputHidden sqlstr;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdSelect;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdSort;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdWhere;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdAdvance;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdStatMode;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdQueryName;
        protected System.Web.UI.HtmlControls.HtmlInputHidden schemename;
        protected System.Web.UI.WebControls.TextBox txtValue;
        protected System.Web.UI.WebControls.CheckBox chkIsSelectedShortCutMode;
        protected System.Web.UI.WebControls.DropDownList ddlLogicalField;
        protected System.Web.UI.WebControls.Label lblInfo;

        /// <summary>
        /// 存放只有默认用户组时，具有的权限。
        /// </summary>
        protected string OnlyDefault
        {
            get
            {
                // Returns an empty string rather than null when nothing has been stored, so
                // callers can compare the value without a null check.
                if (ViewState["OnlyDefault"] != null)
                    return ViewState["OnlyDefault"].ToString();
                else
                    return "";
            }
            set
            {
                // Kept in view state so the value survives postbacks of this page.
                ViewState["OnlyDefault"] = value;
            }
        }
        /// <summary>
        /// 用户的ID值
        /// </summary>
        protected Guid UserId
        {
            get
            {
                // Caches the current user's ID in view state on the first read. Later reads
                // rebuild the Guid from the stored value's string form, which gives back the same
                // ID.
                if (ViewState["UserId"] != null)
                    return new Guid(ViewState["UserId"].ToString());

                Guid id = Kingdee.ERP.HRMS.WebUI.WebUtils.CurrentUser.ID;
                ViewState["UserId"] = id;
                return id;
            }
        }
        #endregion

        #region Page_Load
        /// <summary>
        /// Init_Page must run before ClassifyTree, because every builder reads the parameters and
        /// the rootItemCodes collection that Init_Page fills.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(F7Tree));
            chkIsSelectedShortCutMode.Text = HRResource.GetResource("使用快捷查询模式", "009020035700");
            lblInfo.Text = HRResource.GetResource("使用精确搜索/模糊搜索时，输入值之间用','或';'分隔", "009020035699");
            Init_Page();
            ClassifyTree();
        }
        #endregion

        #region Init

        /// <summary>
        /// 初始化树结构的根结点
        /// </summary>
        private void Init_Page()
        {
            // Created before any parsing, so treeView_DataBind and the data loaders can iterate it
            // even when no custom roots are posted.
            rootItemCodes = new StringCollection();

            //初始化查询参数。
            pramShowType = Request.QueryString["ShowType"];
            pramShowLevel = Request.QueryString["ShowLevel"];
            pramSelectType = Request.QueryString["SelectType"];
            // int.Parse throws on a missing value (null) or a non-numeric value, and the catch
            // then falls back to "2". After this block, pramShowLevel always holds a string that
            // parses as an integer.
            try
            {
                int.Parse(pramShowLevel);
            }
            catch
            {
                pramShowLevel = "2";
            }
            if (pramShowLevel != null && pramShowLevel.Length > 0)
            {
                _showLevel = int.Parse(pramShowLevel);
                // Parsed levels of 3 or less become 2, so ShowLevel=5 keeps 5 while ShowLevel=1
                // and ShowLevel=3 both give 2.
                if (_showLevel <= 3)
                {
                    _showLevel = 2;
                }
            }

            // Without an hdParam form field, the root list is read from the request body as an XML
            // document and taken from its root element's text. Clearing XmlResolver stops the load
            // from fetching external DTDs or entities.
            if (Request.Form["hdParam"] == null)
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(Request.InputStream);
                pramCustomRootItemData = doc.DocumentElement.InnerText;
            }
            else
            {
                pramCustomRootItemData = Request.Form["hdParam"];
            }

            if (Request.QueryString["InParam"] != null)
            {
                pramInParam = Request.QueryString["InParam"];
            }
            else
            {
                pramInParam = string.Empty;
            }


            
            // Only a non-empty list is turned into root codes. With an empty list rootItemCodes
            // stays empty, so the data loaders add no prefix filter and treeView_DataBind adds no
            // roots.
            if (pramCustomRootItemData != null && pramCustomRootItemData.Length > 0 && _customRootItem)	//自定义根结点
            {
                // The literal KD01, matched in any case, is normalised to upper case. Any other
                // list goes through GetCodeByOrderCode, which keeps only the active units of this
                // framework and reorders them by OrderCode.
                if (pramCustomRootItemData.ToUpper() == "KD01")
                {
                    pramCustomRootItemData = "KD01";
                }
                else
                {
                    pramCustomRootItemData = GetCodeByOrderCode(pramCustomRootItemData, _frameworkId);
                }
                // In UniqueId mode, each non-empty ID is turned into a unit code by its own scalar
                // query in GetRootItemCode(string).
                if (pramCustomRootItemDataType == "UniqueId")
                {
                    string[] custumRootItemIdArr = pramCustomRootItemData.Split(',');
                    for (int i = 0; i < custumRootItemIdArr.Length; i++)
                    {
                        if (custumRootItemIdArr[i].Length > 0)
                        {
                            rootItemCodes.Add(GetRootItemCode(custumRootItemIdArr[i]));
                        }
                    }
                }
                else
                {
                    // Otherwise the entries are used as codes directly. For example, "A,,B" yields
                    // the two roots A and B, and the empty middle entry is skipped.
                    string[] custumRootItemCodeArr = pramCustomRootItemData.Split(',');
                    for (int i = 0; i < custumRootItemCodeArr.Length; i++)
                    {
                        if (custumRootItemCodeArr[i].Length > 0)
                        {
                            rootItemCodes.Add(custumRootItemCodeArr[i]);
                        }
                    }
                }
            }
        }

        private string GetRootItemCode(string rootItemId)
        {
            // Looks up the Code of one active ORG_Unit (StatusID 1) by its ID. The ID is written
            // into the SQL text with single quotes doubled, and the scalar result is cast to
            // string.
            string sqlStr;
            sqlStr = @"
						SELECT Code
							FROM ORG_Unit
								WHERE ID = '@UnitID' AND (StatusID = 1) 
				";
            sqlStr = sqlStr.Replace("@UnitID", rootItemId.Replace("'", "''"));
            return (string)DbUtils.RunScalarCommand(sqlStr);
        }

        /// <summary>
        /// 获取指定树形结构的根结点编码。
        /// 没有指定根结点，默认为系统根结点
        /// </summary>
        /// <returns></returns>
        private string GetRootItemCode()
        {
            // Only treeView_DataBind calls this, and only in the branch where custom roots are
            // off, so in the shown flow it returns KD01 from this first test.
            if (!_customRootItem)
                return "KD01";	//系统缺省的根节点编码

            if (pramCustomRootItemDataType == "UniqueId")
            {
                // In UniqueId mode the org table is searched by ID and the first row's Code is
                // returned. The ID must be present in _initOrgUnitData, because rows[0] is read
                // without a count check.
                DataRow[] rows = _initOrgUnitData.Select("ID = '" + pramCustomRootItemData + "'");
                return (string)rows[0]["Code"];
            }
            else
            {
                return pramCustomRootItemData;
            }
        }

        /// <summary>
        /// 获取根节点所在的级数，主要用于算法的行政组织节点
        /// </summary>
        /// <param name="rootItemId"></param>
        /// <returns></returns>
        private int GetPositionLevel(string rootItemId)
        {
            // Works out a tree depth for a position. The base is the number of '.'-separated
            // segments in its unit code plus one. A principal position returns that base at once.
            // A non-principal position adds how many more segments its own code has than the first
            // position code of its unit, ordered by Code.
            string sqlStr, code;
            string isPrincipal;
            int positionLevel = 0;
            sqlStr = @"
						SELECT B.Code,A.IsPrincipal FROM org_position A 
							INNER JOIN ORG_Unit B ON A.UnitID = B.ID
							WHERE A.ID = '@PostionID' 									
								AND (A.IsDelete = 0) 
								AND (B.StatusID = 1)
								AND (B.FrameworkID = '@FrameWorkID')		
				";
            sqlStr = sqlStr.Replace("@PostionID", rootItemId.Replace("'", "''"));
            sqlStr = sqlStr.Replace("@FrameWorkID", _frameworkId.ToString());

            DataTable table;
            DbUtils.RunSelectCommand(sqlStr, out table);
            // When the position's unit is inactive or belongs to another framework, the first
            // query returns no rows and positionLevel stays 0, so only the code difference
            // computed below counts.
            if (table.Rows.Count > 0)
            {
                code = table.Rows[0]["Code"].ToString();
                isPrincipal = table.Rows[0]["IsPrincipal"].ToString(); ;
                // IsPrincipal is compared through the column's string form. A value other than "1"
                // or "0" leaves positionLevel at 0.
                if (code != null && code != string.Empty && isPrincipal == "1")
                {
                    string[] tempCode = code.Split('.');
                    positionLevel = tempCode.Length + 1;
                    return positionLevel;
                }
                else if (code != null && code != string.Empty && isPrincipal == "0")
                {
                    string[] tempCode = code.Split('.');
                    positionLevel = tempCode.Length + 1;
                }

            }

            // The second query lists every non-deleted position of the same unit, ordered by Code,
            // and its first row supplies the reference depth. This query does not filter by
            // framework or unit status.
            sqlStr = @"
						SELECT ID,Code
							FROM ORG_Position 
							WHERE  IsDelete = 0 
								AND  UnitID = (SELECT UnitID
												FROM Org_Position
												WHERE ID = '@PostionID')
							Order By Code
				";
            sqlStr = sqlStr.Replace("@PostionID", rootItemId.Replace("'", "''"));
            DbUtils.RunSelectCommand(sqlStr, out table);
            string rootCode = string.Empty;
            if (table.Rows.Count > 0)
            {
                rootCode = (string)table.Rows[0]["Code"];
            }

            code = string.Empty;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                // IDs are compared as lower-cased strings, so a match does not depend on the
                // letter case of the Guid text passed in.
                if (table.Rows[i]["ID"].ToString().ToLower() == rootItemId.ToLower())
                {
                    code = table.Rows[i]["Code"].ToString();
                    break;
                }
            }
            // Example: base 3, reference code X.Y (2 segments) and own code X.Y.Z (3 segments)
            // give 3 + 3 − 2 = 4. A result of zero or less falls through to return 0.
            if (rootCode != string.Empty && code != string.Empty)
            {
                string[] tempCode = rootCode.Split('.');
                int length1 = tempCode.Length;
                tempCode = code.Split('.');
                int length2 = tempCode.Length;
                positionLevel = positionLevel + length2 - length1;
                if (positionLevel > 0)
                {
                    return positionLevel;
                }
            }
            return 0;
        }

        private int GetEmployLevel(string rootItemId)
        {
            string sqlStr, employeeCode, positionId;
            int positionLevel;
            // Returns a depth for the employee's primary position. Without "position" in ShowType
            // it is the segment count of the primary unit's code plus one, so unit code A.B.C
            // gives 4. With "position", it is GetPositionLevel of the primary position plus one.
            if (pramShowType.ToLower().IndexOf("position") < 0)
            {
                sqlStr = @"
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
                sqlStr = sqlStr.Replace("@EMID", rootItemId.Replace("'", "''"));
                sqlStr = sqlStr.Replace("@FrameWorkID", _frameworkId.ToString());

                // The scalar result is cast to string and split straight away, so the employee
                // needs an active primary unit in this framework for this line to succeed.
                employeeCode = (string)DbUtils.RunScalarCommand(sqlStr);
                string[] tempCode = employeeCode.Split('.');
                if (tempCode != null)
                {
                    return tempCode.Length + 1;
                }
            }
            else
            {
                sqlStr = @"
				SELECT C.ID FROM HM_Employees A 
					INNER JOIN ORG_Position_Employee B ON A.EM_ID = B.EMID
					INNER JOIN org_position C ON b.positionid = c.id 					
					WHERE (b.IsPrimary=1) AND (A.EM_ID='@EMID')
						AND (Status <> 2)
						AND (C.IsDelete = 0)						
					";
                sqlStr = sqlStr.Replace("@EMID", rootItemId.Replace("'", "''"));
                // The scalar is converted through DbUtils.GetGuidValue, and its string form is
                // passed to GetPositionLevel. The extra one returned below places the employee one
                // level beneath its position.
                positionId = DbUtils.GetGuidValue(DbUtils.RunScalarCommand(sqlStr)).ToString();
                if (positionId == null || positionId == string.Empty)
                    return 0;

                positionLevel = GetPositionLevel(positionId);
                return positionLevel + 1;
            }
            return 0;
        }

        private void treeView_DataBind()
        {
            // Adds one expanded top-level node per root and hands each to MakeRootTreeNode to
            // fill. It depends on initTree having loaded _initOrgUnitData first.
            KDTreeNode node;

            if (!_customRootItem)		//没有指定根结点
            {
                string rootItemCode = GetRootItemCode();
                // Without custom roots, the KD01 row must be among the loaded units, because
                // rows[0] is read without a count check.
                DataRow[] rows = _initOrgUnitData.Select("Code = '" + rootItemCode + "'");
                node = MakeTreeNode(rows[0]);
                node.Expanded = true;
                kdtreeview.Nodes.Add(node);
                MakeRootTreeNode(node, rootItemCode);
            }
            else
            {
                for (int i = 0; i < rootItemCodes.Count; i++)
                {
                    // Root codes with no loaded unit row are skipped, so a code that is inactive
                    // or outside the framework produces no node and no error.
                    DataRow[] rows = _initOrgUnitData.Select("Code = '" + rootItemCodes[i] + "'");
                    if (rows.Length > 0)
                    {
                        node = MakeTreeNode(rows[0]);
                        node.Expanded = true;
                        kdtreeview.Nodes.Add(node);
                        MakeRootTreeNode(node, rootItemCodes[i]);
                    }
                }
            }
        }

        /// <summary>
        /// 获取行政组织节点数据，需要权限控制
        /// </summary>
        /// <returns></returns>
        private DataTable GetTreeViewInitOrgData()
        {
            // Builds the unit query with 5 code characters counted per level. The length limit is
            // the root length + 1 + show level × 5, so a 4-character root with show level 3 gives
            // LEN(Code) < 20. Without custom roots the limit is show level × 5, counted from the
            // top.
            int treeNodeFieldLength;
            string sqlStr;

            if (!_customRootItem)	//未指定根结点
            {
                treeNodeFieldLength = _showLevel * 5;
                sqlStr = @"
					SELECT *
						FROM ORG_Unit
							WHERE (LEN(Code) < @CodeLength) AND (StatusID = 1) AND (FrameworkID = ?)
								ORDER BY OrderCode
				";
                sqlStr = sqlStr.Replace("@CodeLength", treeNodeFieldLength.ToString());
            }
            else
            {
                sqlStr = @"
						SELECT *
							FROM ORG_Unit
								WHERE (StatusID = 1) 
									AND (FrameworkID = ?)
					";
                // Each root adds a length limit and a prefix match, and the roots are OR-ed inside
                // one AND ( ... ) group. With roots R1 and R2 the text becomes AND ( (LEN(Code) <
                // n1 AND Code LIKE 'R1%') OR (LEN(Code) < n2 AND Code LIKE 'R2%') ). With no
                // roots, no group is added and every active unit of the framework is loaded.
                for (int i = 0; i < rootItemCodes.Count; i++)
                {
                    treeNodeFieldLength = rootItemCodes[i].Length + 1 + _showLevel * 5;
                    if (i == 0)
                    {
                        sqlStr += " AND (";
                    }
                    if (i != 0)
                    {
                        sqlStr += " OR ";
                    }
                    sqlStr += @"
									((LEN(Code) < @CodeLength) 
										AND (Code LIKE '@CutomRootItemCode%')
									)
					";
                    // The placeholders are replaced right after each fragment is appended. Earlier
                    // fragments already hold their own numbers and codes, so each iteration fills
                    // only the fragment it has just added.
                    sqlStr = sqlStr.Replace("@CodeLength", treeNodeFieldLength.ToString());
                    sqlStr = sqlStr.Replace("@CutomRootItemCode", rootItemCodes[i].Replace("'", "''"));
                    // The group is closed after the last root, so the opening " AND (" and the
                    // closing " )" are added exactly once when at least one root exists.
                    if (i == rootItemCodes.Count - 1)
                    {
                        sqlStr += " )";
                    }
                }
                sqlStr += @"
										ORDER BY OrderCode
					";
            }
            // _frameworkId is passed with the text and fills the single FrameworkID = ?
            // placeholder.
            return Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.DataEngineUtils.RunSelectCommand(sqlStr, _frameworkId);
        }

        /// <summary>
        /// 获取员工节点数据
        /// </summary>
        /// <returns></returns>
        private DataTable GetTreeViewInitEmployeeData()
        {
            // Loads employees with Status = 1, together with their primary position's UnitID and
            // PositionID. The units are chosen by the same length and prefix rules as
            // GetTreeViewInitOrgData, so employees appear only under units the org tree can
            // contain.
            int treeNodeFieldLength;			//树节点字段长度
            string sqlStr;

            if (!_customRootItem)	//未指定根结点
            {

                treeNodeFieldLength = _showLevel * 5;

                // Rows are ordered by position code, so each unit's or position's employees come
                // back from DataTable.Select in that order.
                sqlStr = @"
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
                sqlStr = sqlStr.Replace("@CodeLength", treeNodeFieldLength.ToString());
            }
            else
            {
                sqlStr = @"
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
                // The root group is appended inside the still-open IN subquery. The text appended
                // after the loop adds the framework condition and closes both the subquery and the
                // IN.
                for (int i = 0; i < rootItemCodes.Count; i++)
                {
                    treeNodeFieldLength = rootItemCodes[i].Length + 1 + _showLevel * 5;
                    if (i == 0)
                    {
                        sqlStr += " AND (";
                    }
                    if (i != 0)
                    {
                        sqlStr += " OR ";
                    }
                    sqlStr += @"
									((LEN(Code) < @CodeLength) 
										AND (Code LIKE '@CutomRootItemCode%')
									)
					";
                    sqlStr = sqlStr.Replace("@CodeLength", treeNodeFieldLength.ToString());
                    sqlStr = sqlStr.Replace("@CutomRootItemCode", rootItemCodes[i].Replace("'", "''"));
                    if (i == rootItemCodes.Count - 1)
                    {
                        sqlStr += " )";
                    }
                }

                sqlStr += @"
													AND (FrameworkID = ?)
										)
								)
					Order by C.Code
				";
            }
            return Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.DataEngineUtils.RunSelectCommand(sqlStr, _frameworkId);
        }

        /// <summary>
        /// 获取职位节点数据
        /// </summary>
        /// <returns></returns>
        private DataTable GetTreeViewInitPositionData()
        {
            // Loads the non-deleted positions of the same unit set. Principal and non-principal
            // positions both come back, and AddPositionNodes and AddPositionSubNodes separate them
            // later through IsPrincipal.
            int treeNodeFieldLength;				//树节点字段长度
            string sqlStr;

            if (!_customRootItem)	//未指定根结点
            {
                treeNodeFieldLength = _showLevel * 5;

                sqlStr = @"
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
                sqlStr = sqlStr.Replace("@CodeLength", treeNodeFieldLength.ToString());
            }
            else
            {
                sqlStr = @"
							SELECT * FROM org_position 
								WHERE (IsDelete = 0) AND UnitID IN
									(
										SELECT ID
											FROM ORG_Unit
												WHERE (StatusID = 1) 
														AND (FrameworkID = ?) 
					";
                // Here FrameworkID = ? comes before the root group, so the group's closing bracket
                // ends the AND group and the text appended after the loop closes the IN subquery.
                for (int i = 0; i < rootItemCodes.Count; i++)
                {
                    treeNodeFieldLength = rootItemCodes[i].Length + 1 + _showLevel * 5;
                    if (i == 0)
                    {
                        sqlStr += " AND (";
                    }
                    if (i != 0)
                    {
                        sqlStr += " OR ";
                    }
                    sqlStr += @"
									((LEN(Code) < @CodeLength) 
										AND (Code LIKE '@CutomRootItemCode%')
									)
					";
                    sqlStr = sqlStr.Replace("@CodeLength", treeNodeFieldLength.ToString());
                    sqlStr = sqlStr.Replace("@CutomRootItemCode", rootItemCodes[i].Replace("'", "''"));
                    if (i == rootItemCodes.Count - 1)
                    {
                        sqlStr += " )";
                    }
                }
                sqlStr += @"
										) 
						Order by Code
						";
            }
            return Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.DataEngineUtils.RunSelectCommand(sqlStr, _frameworkId);
        }


        /// <summary>
        /// 根据根节点编码，初始化行政组织树结构
        /// </summary>
        /// <param name="rootItemCode">根节点编码</param>
        private void MakeRootTreeNode(KDTreeNode treeNode, string rootItemCode)
        {
            #region 树形结构的根结点
            // The root's unit row is found again to get its ID for the position and employee
            // children. Both callers have already found this row, so rows[0] exists.
            DataRow[] rows = _initOrgUnitData.Select("Code = '" + rootItemCode + "'");

            // A show level of 1 gives the root only a placeholder child. Otherwise the root first
            // gets its position or employee children, then its sub-units through
            // InitTreeViewSubNode.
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
                // The outofposition selection adds no positions or employees, because initTree
                // does not load those tables for it.
                if (pramSelectType != "outofposition")	//范围外离职人员也必须单独处理
                {
                    // When ShowType has both Employee and Position, employees are nested under
                    // positions. With Employee alone, a unit's employees are listed directly. With
                    // Position alone, positions are listed without employees. All three tests are
                    // case-sensitive.
                    if (pramShowType.IndexOf("Employee") >= 0 && pramShowType.IndexOf("Position") >= 0)
                    {
                        AddPositionNodes(treeNode, (Guid)rows[0]["ID"], true, 1);	//把岗位呈现展开
                    }
                    else if (pramShowType.IndexOf("Employee") >= 0)
                    {
                        AddEmployeeNodes(treeNode, "UnitID", (Guid)rows[0]["ID"]);
                    }
                    else if (pramShowType.IndexOf("Position") >= 0)
                    {
                        AddPositionNodes(treeNode, (Guid)rows[0]["ID"], false, 1);
                    }
                }
                // Sub-units start at level 1, counted below the root.
                InitTreeViewSubNode(treeNode, _initOrgUnitData, rootItemCode, 1);
            }
            #endregion
        }

        /// <summary>
        /// 初始化树形菜单子节点
        /// </summary>
        /// <param name="treenode">树形菜单节点</param>
        /// <param name="datatable">树形菜单初始化数据</param>
        /// <param name="code">树形菜单编码</param>
        /// <param name="currentLevel">当前级数</param>
        private void InitTreeViewSubNode(KDTreeNode treenode, DataTable datatable, string code, int currentLevel)
        {
            // Scans every loaded unit row for direct children of code. A row is a child when its
            // code with the last 5 characters removed equals code exactly, so for a parent X a
            // code of X plus 5 more characters matches, while one 10 characters longer does not.
            // Each match becomes a node and is recursed into with currentLevel + 1.
            KDTreeNode newTreenode;
            string unitCode, parentCode;
            foreach (DataRow row in datatable.Rows)
            {
                unitCode = (string)row["Code"];
                // Codes of 5 characters or fewer have no parent part, so they are never attached
                // here.
                if (unitCode.Length > 5)
                {
                    parentCode = unitCode.Remove(unitCode.Length - 5, 5);
                    if (parentCode == code)
                    {
                        newTreenode = MakeTreeNode(row);
                        treenode.Nodes.Add(newTreenode);

                        // At the last visible level the node gets only the placeholder child and
                        // stays collapsed. For example, with show level 3, children made at
                        // currentLevel 2 stop here.
                        if (_showLevel == currentLevel + 1)
                        {
                            newTreenode.Nodes.Add(MakeVoidTreeNode());
                            newTreenode.Expanded = false;
                        }
                        else
                        {
                            if (pramSelectType != "outofposition")	//范围外离职人员也必须单独处理
                            {
                                if (pramShowType.IndexOf("Employee") >= 0 && pramShowType.IndexOf("Position") >= 0)
                                {
                                    AddPositionNodes(newTreenode, (Guid)row["ID"], true, currentLevel + 1);
                                }
                                else if (pramShowType.IndexOf("Employee") >= 0)
                                {
                                    AddEmployeeNodes(newTreenode, "UnitID", (Guid)row["ID"]);
                                }
                                else if (pramShowType.IndexOf("Position") >= 0)
                                {
                                    AddPositionNodes(newTreenode, (Guid)row["ID"], false, currentLevel + 1);
                                }

                            }
                            InitTreeViewSubNode(newTreenode, datatable, unitCode, currentLevel + 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 根据DataRow初始化树形菜单的节点
        /// </summary>
        /// <param name="dataRow">树形菜单的节点初始化数据</param>
        /// <returns></returns>
        private KDTreeNode MakeTreeNode(DataRow dataRow)
        {
            // NodeData is a '~'-separated record: the fixed prefix ORG_Unit.Code, then CategoryID,
            // name, ID and code. ID, Name and Code are cast directly, so a null in any of those
            // columns throws InvalidCastException.
            KDTreeNode newTreeNode = new KDTreeNode();
            Guid id = (Guid)dataRow["ID"];
            string name = (string)dataRow["Name"];
            string unitCode = (string)dataRow["Code"];

            newTreeNode = new KDTreeNode();
            newTreeNode.ID = id.ToString();
            newTreeNode.Text = name;
            StringBuilder sb = new StringBuilder("ORG_Unit.Code");
            sb.Append("~");
            // CategoryID goes through StringBuilder.Append(object), so a DBNull becomes an empty
            // field rather than an exception.
            sb.Append(dataRow["CategoryID"]);
            sb.Append("~");
            sb.Append(name);
            sb.Append("~");
            sb.Append(id.ToString());
            sb.Append("~");
            sb.Append(unitCode);
            newTreeNode.NodeData = sb.ToString();
            newTreeNode.CheckBox = _orgUnitTreeNodeCheckBox;
            return newTreeNode;
        }

        /// <summary>
        /// 在树形菜单中添加员工节点
        /// </summary>
        /// <param name="treeNode">树形菜单的父节点</param>
        /// <param name="fieldName">数据表中作为筛选的字段名</param>
        /// <param name="orgUnitId">数据表中作为筛选的字段值</param>
        private void AddEmployeeNodes(KDTreeNode treeNode, string fieldName, Guid orgUnitId)
        {
            KDTreeNode newTreeNode;
            DataRow[] rows;
            // Employee nodes get checkboxes only in multi-select mode with SelectType "employee",
            // in any letter case.
            bool isCheckbox = _allowMultiSelect && pramSelectType.ToLower() == "employee";
            // fieldName names the column matched against the ID. UnitID is used for employees
            // placed directly under a unit, and PositionID for employees placed under a position.
            rows = _initEmployeeData.Select(fieldName + " = '" + orgUnitId.ToString() + "'");
            foreach (DataRow row in rows)
            {
                newTreeNode = new KDTreeNode();
                newTreeNode.ID = row["EM_ID"].ToString();
                newTreeNode.Text = (string)row["Name"];
                newTreeNode.ImageUrl = "../images/icon-contact-dl.gif";
                // NodeData is "HM_Employees.EM_ID~" followed by the employee ID. The node icon
                // path is relative to the page.
                newTreeNode.NodeData = "HM_Employees.EM_ID~" + row["EM_ID"].ToString();
                newTreeNode.CheckBox = isCheckbox;
                treeNode.Nodes.Add(newTreeNode);
            }
        }

        /// <summary>
        /// 在树形菜单中添加职位节点
        /// </summary>
        /// <param name="treeNode">树形菜单的父节点</param>
        /// <param name="orgUnitId">组织单位ID</param>
        /// <param name="addSubEmployee">是否添加子员工</param>
        /// <param name="currentLevel">当前级数</param>
        private void AddPositionNodes(KDTreeNode treeNode, Guid orgUnitId, bool addSubEmployee, int currentLevel)
        {
            KDTreeNode newTreeNode;
            DataRow[] rows;
            // Adds the unit's principal positions (IsPrincipal = 1) as children. Each one then
            // gets its employees when addSubEmployee is set, and its non-principal subordinates
            // through AddPositionSubNodes, unless the show level stops it with a placeholder.
            bool isCheckbox = _allowMultiSelect && pramSelectType.ToLower() == "position";

            rows = _initPositionData.Select("UnitID = '" + orgUnitId.ToString() + "' AND IsPrincipal = 1");
            foreach (DataRow row in rows)
            {
                newTreeNode = new KDTreeNode();
                newTreeNode.ID = row["ID"].ToString();
                newTreeNode.Text = (string)row["Name"];
                newTreeNode.ImageUrl = "../images/tree-task.gif";
                // Position NodeData is "ORG_Position.ID~name~id", a different layout from
                // organisation and employee nodes.
                newTreeNode.NodeData = "ORG_Position.ID~" + (string)row["Name"] + "~" + row["ID"].ToString();
                newTreeNode.CheckBox = isCheckbox;
                treeNode.Nodes.Add(newTreeNode);

                // currentLevel is the parent's level. A position whose next level equals the show
                // level gets the placeholder instead of children.
                if (_showLevel == currentLevel + 1)
                {
                    newTreeNode.Nodes.Add(MakeVoidTreeNode());
                    newTreeNode.Expanded = false;
                }
                else
                {
                    if (addSubEmployee)
                    {
                        AddEmployeeNodes(newTreeNode, "PositionID", (Guid)row["ID"]);
                    }
                    // row["Code"] is cast straight to string here, so a principal position with a
                    // null Code throws. AddPositionSubNodes checks for DBNull before reading the
                    // code.
                    AddPositionSubNodes(newTreeNode, orgUnitId, (string)row["Code"], addSubEmployee, currentLevel + 1);
                }
            }
        }

        /// <summary>
        /// 在树形菜单中添加职位子节点
        /// </summary>
        /// <param name="treeNode">树形菜单的父节点</param>
        /// <param name="orgUnitId">组织单位ID</param>
        /// <param name="code">职位编码</param>
        /// <param name="addSubEmployee">是否添加员工</param>
        /// <param name="currentLevel">当前级数</param>
        private void AddPositionSubNodes(KDTreeNode treeNode, Guid orgUnitId, string code, bool addSubEmployee, int currentLevel)
        {
            // The level is raised once on entry, so positions added here count one level deeper
            // than the argument. The recursive call passes the raised value, and it rises again in
            // the next call.
            currentLevel++;

            DataRow[] rows;
            bool isCheckbox = _allowMultiSelect && pramSelectType.ToLower() == "position";
            // Each call rescans all non-principal positions of the unit and keeps those whose
            // code, minus its last 5 characters, equals code. The position hierarchy is therefore
            // built from codes alone.
            rows = _initPositionData.Select("UnitID = '" + orgUnitId.ToString() + "' AND IsPrincipal = 0 ");
            KDTreeNode newChildTreeNode;
            string tempCode, parentCode;
            foreach (DataRow row in rows)
            {
                tempCode = "";
                // Rows with a null Code are skipped and never appear in the tree.
                if (row["Code"] != System.DBNull.Value)
                {
                    tempCode = (string)row["Code"];
                    if (tempCode.Length > 5)
                    {
                        parentCode = tempCode.Remove(tempCode.Length - 5, 5);
                        if (parentCode == code)
                        {
                            newChildTreeNode = new KDTreeNode();
                            newChildTreeNode.ID = row["ID"].ToString();
                            newChildTreeNode.Text = (string)row["Name"];
                            newChildTreeNode.ImageUrl = "../images/tree-task.gif";
                            newChildTreeNode.NodeData = "ORG_Position.ID~" + (string)row["Name"] + "~" + row["ID"].ToString();
                            newChildTreeNode.CheckBox = isCheckbox;
                            treeNode.Nodes.Add(newChildTreeNode);

                            // The show-level cut-off compares against the level already raised at
                            // entry, so in this method the placeholder appears one step earlier
                            // than the argument suggests.
                            if (_showLevel == currentLevel + 1)
                            {
                                newChildTreeNode.Nodes.Add(MakeVoidTreeNode());
                                newChildTreeNode.Expanded = false;
                            }
                            else
                            {
                                if (addSubEmployee)
                                {
                                    AddEmployeeNodes(newChildTreeNode, "PositionID", (Guid)row["ID"]);
                                }
                                AddPositionSubNodes(newChildTreeNode, orgUnitId, (string)row["Code"], addSubEmployee, currentLevel);
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// 创建空节点，实现树形结构的展开功能
        /// </summary>
        /// <returns></returns>
        public KDTreeNode MakeVoidTreeNode()
        {
            // The ID "voidId", the text " ... " and the NodeData "@Void" mark a placeholder child.
            // A node holding only this child still shows as expandable even though its real
            // children have not been built.
            KDTreeNode newTreeNode = new KDTreeNode();
            newTreeNode.ID = "voidId";
            newTreeNode.Text = " ... ";
            newTreeNode.NodeData = "@Void";
            return newTreeNode;
        }
        #endregion

        #region 初始化树


        /// <summary>
        /// 初始化组织、员工、职位树
        /// 添加"showlevel"的流程
        /// </summary>
        public void initTree()
        {
            // Builds the org tree only for a postdata=true request or a show level above 2;
            // otherwise the view stays empty. The unit table must be loaded before
            // treeView_DataBind. The employee and position tables are loaded only when ShowType
            // asks for them, matching the reads in the node methods.
            if( ( Request["postdata"] != null && Request["postdata"].ToLower() == "true" ) || _showLevel > 2 )
            {
                _initOrgUnitData = GetTreeViewInitOrgData();
                // For outofposition, the employee and position tables and the organisation
                // checkbox setting are left untouched.
                if (pramSelectType != "outofposition")	//考虑范围外离职人员选择操作
                {
                    if (pramShowType != null && pramShowType.IndexOf("Employee") >= 0)	//员工节点
                    {
                        _initEmployeeData = GetTreeViewInitEmployeeData();
                    }
                    if (pramShowType != null && pramShowType.IndexOf("Position") >= 0)	//职位节点
                    {
                        _initPositionData = GetTreeViewInitPositionData();
                    }
                    // Unit checkboxes need multi-select mode and a SelectType containing
                    // "orgunit".
                    _orgUnitTreeNodeCheckBox = _allowMultiSelect && pramSelectType.ToLower().IndexOf("orgunit") >= 0;			//组织节点只含有行政组织单位
                }
                treeView_DataBind();

                // On a postdata request the tree is serialised under a TreeViewData root element
                // and written as the whole response body. Response.End stops further page
                // processing, so no page markup follows the XML.
                if (Request["postdata"] != null && Request["postdata"].ToLower() == "true")
                {
                    //增加根节点
                    XmlElement treeView = _xmlDoc.CreateElement("TreeViewData");
                    _xmlDoc.AppendChild(treeView);
                    TreeViewToXml(_xmlDoc.DocumentElement, kdtreeview);
                    string xmlString = _xmlDoc.OuterXml;

                    string result = xmlString;
                    Response.Clear();
                    Response.Write(result);
                    Response.End();


                }

            }
        }
        /// <summary>
        /// 递归方格把TreeView转成XML格式返回
        /// </summary>
        /// <param name="parentNodeXml"></param>
        /// <param name="oChildNode"></param>
        private void TreeViewToXml(XmlElement parentNodeXml, object oChildNode)
        {
            // Walks the view recursively. The KDTreeView itself, recognised by its lower-cased
            // type name, adds no element and only supplies its top-level nodes. Each KDTreeNode
            // becomes a TreeNode element with ID, Text, NodeData and Expend attributes, and that
            // element becomes the parent of its own children. A root with two children gives
            // TreeViewData, then one TreeNode holding two TreeNode elements.
            KDTreeNodeCollection nodes;
            if (oChildNode.GetType().Name.ToLower() == "kdtreeview")
            {
                KDTreeView childNode = (KDTreeView)oChildNode;
                nodes = childNode.Nodes;
            }
            else
            {
                KDTreeNode childNode = (KDTreeNode)oChildNode;
                XmlElement xmlNode = _xmlDoc.CreateElement("TreeNode");
                XmlAttribute xmlAttri = _xmlDoc.CreateAttribute("ID");
                xmlAttri.Value = childNode.ID;
                xmlNode.Attributes.Append(xmlAttri);
                xmlAttri = _xmlDoc.CreateAttribute("Text");
                xmlAttri.Value = childNode.Text;
                xmlNode.Attributes.Append(xmlAttri);
                xmlAttri = _xmlDoc.CreateAttribute("NodeData");
                xmlAttri.Value = childNode.NodeData;
                xmlNode.Attributes.Append(xmlAttri);
                xmlAttri = _xmlDoc.CreateAttribute("Expend");
                // Expanded is written through bool.ToString, which gives "True" or "False".
                xmlAttri.Value = childNode.Expanded.ToString();
                xmlNode.Attributes.Append(xmlAttri);
                parentNodeXml.AppendChild(xmlNode);
                // Replacing the parent here makes the loop below attach children under this node's
                // element instead of under the caller's element.
                parentNodeXml = xmlNode;
                nodes = childNode.Nodes;
            }
            for (int i = 0; i < nodes.Count; i++)
            {
                KDTreeNode childNode = nodes[i];
                TreeViewToXml(parentNodeXml, childNode);
            }

        }
        private void ClassifyTree()
        {
            string xmlType = "";
            // Maps the lower-cased SelectType to one builder. Values not listed fall to
            // InitItemTree, which treats the value as a base-data table name.
            switch (pramSelectType.ToLower())
            {
                        
                case "employee":
                    xmlType = "F7EmployeeDictionaryXML";
                    initTree();
                    break;
                case "orgunit":
                    xmlType = "F7PositionDictionaryXML";
                    initTree();
                    break;
                case "position":
                    xmlType = "F7OrgUnitDictionaryXML";
                    initTree();
                    break;
                case "planposition":
                    InitPlanTree();
                    break;
                case "job":
                    InitJobTree();
                    break;
                case "jobcategory":
                    InitJobCategoryTree();
                    break;
                case "grade":
                    InitGradeTree();
                    break;
                case "speciality":
                    InitSpecialityTree();
                    break;
                case "emptype":
                    // These branches show a single localized header node with ID -1.1 and blank
                    // NodeData, built by MakeSingleNode.
                    MakeSingleNode(HRResource.GetResource("员工类别", "009020035554"));
                    break;
                case "specialitycategory":
                    MakeSingleNode(HRResource.GetResource("职称类别", "009020035552"));
                    break;
                case "specialitylevel":
                    MakeSingleNode(HRResource.GetResource("职称等级", "009020035669"));
                    break;
                case "dimissionreason":
                    InitDimissionReasonTree();
                    break;
                case "retiretype":
                    InitRetireTypeTree();
                    break;
                case "reengage":
                    xmlType = "F7EmployeeDictionaryXML";
                    initTree();
                    break;
                case "outofpostype":
                    InitOutOfPosTypeTree();
                    break;
                case "unitobjective":
                    InitUnitObjectiveTree();
                    break;
                case "employeeobjective":
                    InitEmployeeObjectiveTree();
                    break;
                case "appraisalsolution":
                    InitAppraisalSolutionTree();
                    break;
                case "gatherperiod":
                    MakeSingleNode(HRResource.GetResource("考核周期", "009020035680"));
                    break;
                case "trainactivityclass":
                    InitTrainActivityTree();
                    break;
                case "salary_item":	//树形类别	(薪点项目)
                    S_InitUnitObjectiveTree();
                    break;
                case "salary_dot_data":	//树形类别	(数据表的单点数据)
                    S_Salary_Dot_DataTree();
                    break;
                case "gz_salary_item":
                    Gz_Salary_ItemTree();
                    break;
                case "salary_point_item":
                    Salary_Point_ItemTree();
                    break;
                #region 数据大全
                case "hrbaseitem":
                    InitHRBaseItemTree();
                    break;
                case "pubcode":
                    InitPubCodeTree();
                    break;
                #endregion
                case "outofposition":
                    // outofposition shares initTree, which then skips loading positions and
                    // employees.
                    initTree();
                    break;
                #region 培训与发展追加按钮2005-12-23
                case "myplanperiod":	//我的培训计划:期间
                    InitMyPlanPeriodTree();
                    break;
                case "classtype":	//课程类别
                    InitClassTypeTree();
                    break;
                case "traintype":	//培训类别
                    InitTrainTypeTree();
                    break;
                case "teacherlevel":	//讲师级别
                    InitTeacherLevelTree();
                    break;
                #endregion
                #region 数据大全2005-12-25
                case "table":	//数据字典表
                    InitTableTree();
                    break;
                #endregion
                #region 用户自定义指标的查询类型
                case "customprevisetype":
                    InitCustomPreviseType();
                    break;
                #endregion
                case "appraisalhistorysolution":
                    MakeSingleNode(HRResource.GetResource("绩效考核结果方案", "009020035618"));
                    break;
                case "activitysolution":
                    MakeSingleNode(HRResource.GetResource("绩效考核方案", "009020035620"));
                    break;
                case "historyperiodsolution":
                    InitHistoryPeriodSolutionTree();
                    break;
                case "notedirectlyperiod":
                    InitHistoryPeriodSolutionTree();
                    break;
                case "outerlinkman":
                    InitOuterLinkman();
                    break;
                case "workcontract":
                    InitWorkContract();
                    break;
                default:	// 系统官方字典
                    InitItemTree();
                    break;
            }
            // Runs after every branch, so each selection type needs the session node in place.
            init_FieldDropDownlist(xmlType);

        }
        /**
         * 初始化合同类型
         **/
        private void InitWorkContract()
        {
            // Contract categories are read for a fixed framework ID and the current employee, or
            // Guid.Empty when there is none. They hang under a header node. Every category whose
            // number matches a computed root code is shown with its descendants.
            string FrameworkID = "14BA6361-D49E-48DB-9468-996922AC36CB";
            Employee employee = WebUtils.CurrentEmployee;
            Guid EmployeeID = Guid.Empty;
            if (employee != null)
            {
                EmployeeID = employee.ID;
            }
            DataTable dt = ContractCategory.GetContractCategoryList(new Guid(FrameworkID), EmployeeID);
            KDTreeNode treeNode;
            treeNode = new KDTreeNode();
            treeNode.Text = HRResource.GetResource("合同类别", "009020035701");
            treeNode.NodeData = " ";
            treeNode.ID = "-1.1";
            kdtreeview.Nodes.Add(treeNode);
            KDTreeNode rootItem;
            // Select("1=1") returns every row of the category table.
            DataRow[] rows = dt.Select("1=1");
            if (pramInParam != null && pramInParam.Length != 0)
            {
                // A non-empty InParam narrows the rows used for finding roots to the single
                // category with that FItemID.
                rows = dt.Select("FItemID = '" + pramInParam + "'");
            }
            if (rows != null && rows.Length > 0)
            {
                DataRow[] childrens;
                // The root codes are the top-most numbers among the selected rows, so selected
                // rows nested under another selected row collapse into their ancestor.
                StringCollection rootCodes = GetRootItemCode(rows);
                if (rootCodes.Count > 0)
                {
                    for (int i = 0; i < rootCodes.Count; i++)
                    {
                        // A root code may match several rows. Each match becomes a node, sorted by
                        // FNumber, with its sub-tree from AddContractSubItemNodes.
                        childrens = dt.Select("FNumber = '" + rootCodes[i] + "'", "FNumber ASC");
                        for (int j = 0; j < childrens.Length; j++)
                        {
                            rootItem = new KDTreeNode();
                            rootItem.Text = childrens[j]["ContractCategoryName"].ToString();
                            // Node IDs hold the upper-cased FNumber, and NodeData names hi.FNumber
                            // as the key.
                            rootItem.ID = childrens[j]["FNumber"].ToString().ToUpper();
                            rootItem.NodeData = "hi.FNumber";
                            AddContractSubItemNodes(rootItem, new Guid(childrens[j]["FItemID"].ToString()), dt);
                            treeNode.Nodes.Add(rootItem);
                        }
                    }

                }

            }

            kdtreeview.ExpandLevel = 1;
        }
        /**
         * 添加合同类型子节点
         * */
        private void AddContractSubItemNodes(KDTreeNode treeNode, Guid parentID, DataTable items)
        {
            KDTreeNode newTreeNode;
            DataRow[] rows;
            // Children are the rows whose FParentID equals the parent's FItemID, in FNumber order.
            // Each child recurses with its own FItemID, so the walk is depth-first and stops at
            // rows with no children.
            rows = items.Select("FParentID = '" + parentID + "'", "FNumber ASC");
            foreach (DataRow row in rows)
            {
                newTreeNode = new KDTreeNode();
                newTreeNode.Text = row["ContractCategoryName"].ToString();
                newTreeNode.ID = row["FNumber"].ToString().ToUpper();
                newTreeNode.NodeData = "hi.FNumber";
                treeNode.Nodes.Add(newTreeNode);
                AddContractSubItemNodes(newTreeNode, new Guid(row["FItemID"].ToString()), items);
            }
        }

        /// <summary>
        /// 获取树节点根结点编码，即层级最高的结点编码集合。
        /// 比如根节点编码"01,00101"，则返回编码集合为"01"
        /// </summary>
        /// <param name="rows"></param>
        /// <returns></returns>
        private StringCollection GetRootItemCode(DataRow[] rows)
        {
            // Keeps only the top-most codes, using '.' as the level separator. Adding '.' to both
            // codes before the prefix test stops partial matches, so 01 counts as an ancestor of
            // 01.02 but not of 012.
            StringCollection rootCodes = new StringCollection();
            string itemCode = "";
            for (int i = 0; i < rows.Length; i++)
            {
                itemCode = rows[i]["FNumber"].ToString();
                // Rows with an empty number are skipped.
                if (itemCode == "") continue;
                if (rootCodes.Count == 0)
                {
                    rootCodes.Add(itemCode);
                }
                else
                {
                    bool isNewCode = false;
                    for (int j = 0; j < rootCodes.Count; j++)
                    {
                        // A new code that is an ancestor replaces the stored code, and a new code
                        // that is a descendant is absorbed. Rows 01.02, then 01, then 03.04 give
                        // [01.02], then [01], then [01, 03.04]. Every stored code the new one is
                        // an ancestor of is replaced, so the collection can then hold the same
                        // code more than once.
                        if ((rootCodes[j] + ".").IndexOf(itemCode + ".") == 0)
                        {
                            rootCodes[j] = itemCode;
                            isNewCode = true;
                        }
                        else if ((itemCode + ".").IndexOf(rootCodes[j] + ".") == 0)
                        {
                            isNewCode = true;
                        }
                    }
                    if (!isNewCode) rootCodes.Add(itemCode);
                }
            }
            return rootCodes;
        }

        /// <summary>
        /// 初始化计划职位树
        /// </summary>
        private void InitPlanTree()
        {
            // The root list holds head-count plan IDs. Each plan returned by
            // RecruitPlan.GetPassedList becomes a top node with its recruitment items beneath it.
            // When no plan is returned, a single header node is shown instead.
            String[] headCountPlanIds = this.pramCustomRootItemData.Split(',');
            DataTable unitTable = RecruitPlan.GetPassedList(headCountPlanIds
                            , string.Empty, string.Empty);
            if (unitTable == null || unitTable.Rows.Count <= 0)
            {
                KDTreeNode treeNode = new KDTreeNode();
                treeNode.Text = HRResource.GetResource("计划招聘职位列表", "009020035691");
                treeNode.NodeData = "ra.RecruitPlanID";
                treeNode.ID = "00000000-0000-0000-0000-000000000000";
                kdtreeview.Nodes.Add(treeNode);
            }
            // The null test is repeated in the loop condition, so a null table skips the loop once
            // the header has been added.
            for (int i = 0; unitTable != null && i < unitTable.Rows.Count; i++)
            {
                KDTreeNode unitNode = new KDTreeNode();
                unitNode.Text = unitTable.Rows[i]["Name"].ToString();
                unitNode.NodeData = "ra.RecruitPlanID";
                unitNode.ID = unitTable.Rows[i]["ID"].ToString();
                kdtreeview.Nodes.Add(unitNode);

                // The ID column is cast to Guid, so GetPassedList must return it as a Guid-typed
                // column.
                Guid recruitPlanID = (Guid)unitTable.Rows[i]["ID"];
                DataTable itemTable = RecruitActivity.GetItemList(recruitPlanID);
                for (int j = 0; j < itemTable.Rows.Count; j++)
                {
                    KDTreeNode itemNode = new KDTreeNode();
                    itemNode.Text = itemTable.Rows[j]["Name"].ToString();
                    itemNode.NodeData = "ra.ID";
                    itemNode.ID = itemTable.Rows[j]["ID"].ToString();
                    unitNode.Nodes.Add(itemNode);
                }
            }
            kdtreeview.ExpandLevel = 0;
        }

        /// <summary>
        /// 获取权限控制后的职位体系列表
        /// </summary>
        /// <returns></returns>
        private ArrayList GetJobSystemList()
        {
            // In personal management mode, with a root list longer than one character, the units
            // in that range are mapped to the codes of their principal positions' companies. Job
            // systems are then fetched for that comma-joined list. In every other case, or when no
            // company code results, all job systems are returned.
            ArrayList jsArr = null;
            String rangeCodes = this.pramCustomRootItemData;//权限范围的singlecompanycode数组
            if (rangeCodes.Length > 1 && JobSystem.ManageModel == JobSystemType.PersonalModel)
            {
                DataTable unitTable = OrganizationalUnit.GetUnitByRangeCodes(rangeCodes);
                String controlCode = string.Empty;
                foreach (DataRow row in unitTable.Rows)
                {
                    Guid orgId = (Guid)row["id"];
                    OrganizationalUnit orgUnit = OrganizationalUnit.GetOrganizationalUnit(orgId);
                    Position principalPosition = orgUnit.PrincipalPosition;
                    if (principalPosition != null && principalPosition.Company != null)
                    {
                        // Codes are gathered as ",a,b" and the leading comma is removed below, so
                        // ",A,B" becomes "A,B".
                        controlCode += "," + ((OrganizationalUnit)principalPosition.Company).Code.ToString();
                    }
                }
                if (controlCode.StartsWith(","))
                {
                    controlCode = controlCode.Remove(0, 1);
                }
                if (controlCode.Length > 1)
                {
                    jsArr = JobSystem.GetJobSystemListByCompanyCode(controlCode);
                }
                else
                {
                    jsArr = JobSystem.GetJobSystemList();
                }

            }
            else
            {
                jsArr = JobSystem.GetJobSystemList();
            }
            return jsArr;
        }

        /// <summary>
        /// 初始化职位树
        /// </summary>
        private void InitJobTree()
        {
            // Builds three levels: job system, then its job categories, then each category's jobs.
            // A null list throws a localized exception, while an empty list leaves the tree empty.
            ArrayList jsArr = GetJobSystemList();
            if (jsArr == null)
            {
                throw new Exception(HRResource.GetResource("职务体系不存在！", "009020034107"));
            }
            foreach (JobSystem js in jsArr)
            {
                KDTreeNode jsNode = new KDTreeNode();
                jsNode.Text = js.JobSystemName;
                jsNode.NodeData = "JobSystem.JobSystemID";
                jsNode.ID = js.JobSystemID.ToString();
                kdtreeview.Nodes.Add(jsNode);

                Guid jsId = js.JobSystemID;
                JobCategoryCollection jcc = JobCategory.List(jsId);
                foreach (JobCategory jc in jcc)
                {
                    KDTreeNode jcNode = new KDTreeNode();
                    string jcName = jc.Name;

                    jcNode.Text = jcName;
                    jcNode.NodeData = "ORG_Jobcategory.ID";
                    jcNode.ID = jc.ID.ToString();

                    foreach (Job job in jc.Jobs)
                    {
                        KDTreeNode jobNode = new KDTreeNode();
                        jobNode.Text = job.Name;
                        jobNode.ID = job.ID.ToString();
                        jobNode.NodeData = "ORG_Job.ID";
                        jcNode.Nodes.Add(jobNode);
                    }
                    jsNode.Nodes.Add(jcNode);
                }
            }
            kdtreeview.ExpandLevel = 0;
        }

        /// <summary>
        /// 初始化职位等级树
        /// </summary>
        private void InitGradeTree()
        {
            // Builds two levels: job system, then the grades that Grade.GetListByPositionSystemKey
            // returns for it with true as its first argument. A null list throws.
            ArrayList jsArr = GetJobSystemList();
            if (jsArr == null)
            {
                throw new Exception(HRResource.GetResource("按下", "009020035534"));
            }
            foreach (JobSystem js in jsArr)
            {
                KDTreeNode jsNode = new KDTreeNode();
                jsNode.Text = js.JobSystemName;
                jsNode.NodeData = "JobSystem.JobSystemID";
                jsNode.ID = js.JobSystemID.ToString();
                kdtreeview.Nodes.Add(jsNode);
                ArrayList gradeArr;

                Guid jsId = js.JobSystemID;
                gradeArr = Grade.GetListByPositionSystemKey(true, jsId);
                foreach (Grade grade in gradeArr)
                {
                    KDTreeNode gradeNode = new KDTreeNode();
                    gradeNode.Text = grade.Name;
                    gradeNode.NodeData = " ORG_JobGrade.ID";
                    gradeNode.ID = grade.ID.ToString();
                    jsNode.Nodes.Add(gradeNode);
                }
            }
            kdtreeview.ExpandLevel = 0;
        }

        /// <summary>
        /// 初始化职称树
        /// </summary>
        private void InitSpecialityTree()
        {
            // Builds two levels: each speciality category, then its specialities. Unlike the job
            // trees, it has no job-system or range filtering.
            ArrayList categories = SpecialCategory.GetAllCategories();
            foreach (SpecialCategory category in categories)
            {
                KDTreeNode categoryNode = new KDTreeNode();
                categoryNode.Text = category.Name;
                categoryNode.ID = category.ID.ToString();
                categoryNode.NodeData = "HM_EM_Speciality_Category.ID";

                foreach (Speciality spec in category.GetSpecialities())
                {
                    KDTreeNode specNode = new KDTreeNode();
                    specNode.Text = spec.Name;
                    specNode.ID = spec.ID.ToString();
                    specNode.NodeData = "HM_EM_Speciality.ID";
                    categoryNode.Nodes.Add(specNode);
                }
                kdtreeview.Nodes.Add(categoryNode);
                kdtreeview.ExpandLevel = 0;
            }
        }

        /// <summary>
        /// 初始化职务类别树
        /// </summary>
        private void InitJobCategoryTree()
        {
            // Uses the same job-system source and null check as InitJobTree, but stops at the
            // category level, so no job nodes are added.
            ArrayList jsArr = GetJobSystemList();
            if (jsArr == null)
            {
                throw new Exception(HRResource.GetResource("职务体系不存在！", "009020034107"));
            }
            foreach (JobSystem js in jsArr)
            {
                KDTreeNode jsNode = new KDTreeNode();
                jsNode.Text = js.JobSystemName;
                jsNode.NodeData = "JobSystem.JobSystemID";
                jsNode.ID = js.JobSystemID.ToString();
                kdtreeview.Nodes.Add(jsNode);

                Guid jsId = js.JobSystemID;
                JobCategoryCollection jcc = JobCategory.List(jsId);
                foreach (JobCategory jc in jcc)
                {
                    KDTreeNode jcNode = new KDTreeNode();
                    string jcName = jc.Name;

                    jcNode.Text = jcName;
                    jcNode.NodeData = "ORG_JobCategory.id";
                    jcNode.ID = jc.ID.ToString();
                    jsNode.Nodes.Add(jcNode);
                }
            }
            kdtreeview.ExpandLevel = 0;
        }




        /// <summary>
        /// 初始化离职原因树
        /// </summary>
        private void InitDimissionReasonTree()
        {
            // Adds a header node with ID -1.1 and blank NodeData. The FLevel 1 reason types go
            // beneath it in FNumber order, each with its descendants from
            // AddSubDimissionReasonNodes.
            KDTreeNode treeNode;
            treeNode = new KDTreeNode();
            treeNode.NodeData = " ";
            treeNode.ID = "-1.1";
            treeNode.Expanded = true;
            treeNode.ImageUrl = "../images/tree-folder.gif";
            treeNode.Text = HRResource.GetResource("离职原因类别", "009020035559");

            kdtreeview.Nodes.Add(treeNode);

            DataTable dimissionReasonTypes = Kingdee.ERP.HRMS.Base.Workflow.DimissionReason.DimissionReasonTypes();
            if (dimissionReasonTypes != null && dimissionReasonTypes.Rows.Count > 0)
            {
                DataRow[] rows = dimissionReasonTypes.Select("FLevel = 1", "FNumber ASC");	//一级根结点
                if (rows.Length > 0)
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        KDTreeNode rootItem = new KDTreeNode();
                        rootItem.Text = rows[i]["FName"].ToString();
                        // Top-level reason nodes use FNumber as their ID with NodeData
                        // HR_Base_Item.FNumber. Their descendants use FItemID with
                        // HR_Base_Item.FItemID, so NodeData tells which key a node's ID holds.
                        rootItem.ID = rows[i]["FNumber"].ToString();
                        rootItem.NodeData = "HR_Base_Item.FNumber";
                        AddSubDimissionReasonNodes(rootItem, new Guid(rows[i]["FItemID"].ToString()), dimissionReasonTypes);
                        treeNode.Nodes.Add(rootItem);
                    }
                }
                kdtreeview.ExpandLevel = rows.Length;
            }
        }

        /// <summary>
        /// 构造离职原因树的节点
        /// </summary>
        /// <param name="treeNode">父节点</param>
        /// <param name="parentID">父节点ID</param>
        /// <param name="dimissionReasonTypes">树节点数据</param>
        private void AddSubDimissionReasonNodes(KDTreeNode treeNode, Guid parentID, DataTable dimissionReasonTypes)
        {
            KDTreeNode newTreeNode;
            DataRow[] rows;
            // Children are the rows whose FParentID equals parentID, in FNumber order, recursed
            // into depth-first.
            rows = dimissionReasonTypes.Select("FParentID = '" + parentID + "'", "FNumber ASC");
            foreach (DataRow row in rows)
            {
                newTreeNode = new KDTreeNode();
                newTreeNode.Text = row["FName"].ToString();
                newTreeNode.ID = row["FItemID"].ToString();
                newTreeNode.NodeData = "HR_Base_Item.FItemID";
                treeNode.Nodes.Add(newTreeNode);
                AddSubDimissionReasonNodes(newTreeNode, new Guid(row["FItemID"].ToString()), dimissionReasonTypes);
            }
        }

        /// <summary>
        /// 初始化项目树
        /// </summary>
        private void InitItemTree()
        {
            // Fallback builder that treats SelectType as a base-data table name. TableFactory
            // supplies the header text. When the show level is above 1, F7Item loads the table's
            // items, whose FLevel 1 rows become roots with descendants from AddSubItemNodes.
            KDTreeNode treeNode = new KDTreeNode();
            treeNode.NodeData = " ";
            treeNode.ID = "-1.1";
            treeNode.Expanded = true;
            treeNode.ImageUrl = "../images/tree-folder.gif";
            TableFactory tableFactory = new TableFactory();
            treeNode.Text = tableFactory.GetTableName(pramSelectType);
            kdtreeview.Nodes.Add(treeNode);
            if (_showLevel > 1)
            {
                F7Item f7Item = new F7Item();
                f7Item.TableName = pramSelectType;
                DataTable tableFormat = null;
                tableFormat = f7Item.GetItemListByTableName(pramSelectType);
                if (tableFormat != null && tableFormat.Rows.Count > 0)
                {
                    DataRow[] rows = tableFormat.Select("FLevel = 1", "FNumber ASC");	//一级根结点
                    if (rows.Length > 0)
                    {
                        for (int i = 0; i < rows.Length; i++)
                        {
                            KDTreeNode rootItem = new KDTreeNode();
                            // The label depends on the culture name. zh-cht uses FName_CHT, en
                            // uses FName_EN and any other culture uses FName, each followed by the
                            // number in brackets, as in Name[01].
                            switch (base.ConnectionInfo.CurrentCultureInfo.Name.ToLower())
                            {
                                case "zh-cht":
                                    rootItem.Text = rows[i]["FName_CHT"].ToString() + "[" + rows[i]["FNumber"].ToString() + "]";
                                    break;
                                case "en":
                                    rootItem.Text = rows[i]["FName_EN"].ToString() + "[" + rows[i]["FNumber"].ToString() + "]";
                                    break;
                                default:
                                    rootItem.Text = rows[i]["FName"].ToString() + "[" + rows[i]["FNumber"].ToString() + "]";
                                    break;

                            }

                            // The node ID is the item number, not its FItemID. FItemID is used
                            // only to find the children.
                            rootItem.ID = rows[i]["FNumber"].ToString();
                            rootItem.NodeData = "HR_Base_Item.FNumber";
                            AddSubItemNodes(rootItem, new Guid(rows[i]["FItemID"].ToString()), tableFormat);
                            treeNode.Nodes.Add(rootItem);
                        }
                    }
                }
                kdtreeview.ExpandLevel = _showLevel;
            }
        }
        /// <summary>
        /// 初始化数据大全基础数据树
        /// </summary>
        private void InitHRBaseItemTree()
        {
            // InParam must be a Guid naming a base-data item class. That class's name labels the
            // header, with a localized fallback when the name is empty.
            KDTreeNode treeNode = new KDTreeNode();
            treeNode.NodeData = " ";
            treeNode.ID = "-1.1";
            treeNode.Expanded = true;
            treeNode.ImageUrl = "../images/tree-folder.gif";
            HRBaseItemClass currentHRBaseItemClass = new HRBaseItemClass(new Guid(pramInParam));
            if (currentHRBaseItemClass.FName != "")
            {
                treeNode.Text = currentHRBaseItemClass.FName;
            }
            else
            {
                treeNode.Text = HRResource.GetResource("类别", "009020035679");
            }

            kdtreeview.Nodes.Add(treeNode);

            F7HRBaseItem f7HRBaseItem = new F7HRBaseItem();
            DataTable tableFormat = null;

            // One class ID, compared in upper case, is served from the current user's custom rule
            // types, keyed by the user's owning employee or by Guid.Empty when there is none.
            // Every other class is served by F7HRBaseItem.
            string type = pramInParam.ToUpper();

            if (type == "C4C847A4-E239-40DD-AA8E-0424BFE64CE8")
            {

                User oUser = WebUtils.CurrentUser;
                Guid employeeID = Guid.Empty;

                if (oUser.Owner != null)
                    employeeID = oUser.Owner.ID;

                // 获得当前用户的个性规则类型
                tableFormat = Kingdee.ERP.HRMS.BusinessFacade.MessageSystem.PresiveCustomRuleType.GetRuleTypeList(new Guid(pramInParam), employeeID);
            }
            else
                tableFormat = f7HRBaseItem.GetItemListByBusinessTypeID(new Guid(pramInParam));

            if (tableFormat != null && tableFormat.Rows.Count > 0)
            {
                // Only FLevel 1 rows become roots. Deeper rows appear only through their FParentID
                // chain in AddSubItemNodes, so a row whose parent is missing is not shown.
                DataRow[] rows = tableFormat.Select("FLevel = 1", "FNumber ASC");	//一级根结点
                if (rows.Length > 0)
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        KDTreeNode rootItem = new KDTreeNode();
                        switch (base.ConnectionInfo.CurrentCultureInfo.Name.ToLower())
                        {
                            case "zh-cht":
                                rootItem.Text = rows[i]["FName_CHT"].ToString() + "[" + rows[i]["FNumber"].ToString() + "]";
                                break;
                            case "en":
                                rootItem.Text = rows[i]["FName_EN"].ToString() + "[" + rows[i]["FNumber"].ToString() + "]";
                                break;
                            default:
                                rootItem.Text = rows[i]["FName"].ToString() + "[" + rows[i]["FNumber"].ToString() + "]";
                                break;
                        }

                        rootItem.ID = rows[i]["FNumber"].ToString();
                        rootItem.NodeData = "HR_Base_Item.FNumber";
                        AddSubItemNodes(rootItem, new Guid(rows[i]["FItemID"].ToString()), tableFormat);
                        treeNode.Nodes.Add(rootItem);
                    }
                }
            }
            kdtreeview.ExpandLevel = 3;
        }



        /// <summary>
        /// 初始化离职方式树
        /// </summary>
        private void InitRetireTypeTree()
        {
        }
        /// <summary>
        /// 初始化用工性质树
        /// </summary>
        private void InitOutOfPosTypeTree()
        {
        }

        /// <summary>
        /// 初始化入职类别树
        /// </summary>
        private void InitPubCodeTree()
        {
            // Same layout as InitHRBaseItemTree, but the items come from F7PublicCode. The
            // header's class is built from InParam as a string, and the item query needs InParam
            // to parse as a Guid.
            KDTreeNode treeNode = new KDTreeNode();
            treeNode.NodeData = " ";
            treeNode.ID = "-1.1";
            treeNode.Expanded = true;
            treeNode.ImageUrl = "../images/tree-folder.gif";
            string name = "";
            //以下部分为为了解决员工信息维护界面选择项目列的配置的树类型为入职方式类别或入职形式类别无法根据用户权限过滤问题
            HRBaseItemClass currentHRBaseItemClass = new HRBaseItemClass(pramInParam);
            if (currentHRBaseItemClass != null && currentHRBaseItemClass.FName != "")
            {
                name = currentHRBaseItemClass.FName;
            }
            if (name == "")
            {
                name = HRResource.GetResource("类别", "009020035679");
            }
            treeNode.Text = name;
            kdtreeview.Nodes.Add(treeNode);

            F7PublicCode f7PublicCode = new F7PublicCode();
            DataTable tableFormat = null;
            tableFormat = f7PublicCode.GetItemListByBusinessTypeID(new Guid(pramInParam));

            if (tableFormat != null && tableFormat.Rows.Count > 0)
            {

                DataRow[] rows = tableFormat.Select("FLevel = 1", "FNumber ASC");	//一级根结点
                if (rows.Length > 0)
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        KDTreeNode rootItem = new KDTreeNode();
                        switch (base.ConnectionInfo.CurrentCultureInfo.Name.ToLower())
                        {
                            case "zh-cht":
                                rootItem.Text = rows[i]["FName_CHT"].ToString() + "[" + rows[i]["FNumber"].ToString() + "]";
                                break;
                            case "en":
                                rootItem.Text = rows[i]["FName_EN"].ToString() + "[" + rows[i]["FNumber"].ToString() + "]";
                                break;
                            default:
                                rootItem.Text = rows[i]["FName"].ToString() + "[" + rows[i]["FNumber"].ToString() + "]";
                                break;
                        }
                        rootItem.ID = rows[i]["FNumber"].ToString();
                        rootItem.NodeData = "HR_Base_Item.FNumber";
                        AddSubItemNodes(rootItem, new Guid(rows[i]["FItemID"].ToString()), tableFormat);
                        treeNode.Nodes.Add(rootItem);
                    }
                }
            }
            kdtreeview.ExpandLevel = 3;
        }
        /// <summary>
        /// 构造树形菜单的下级子节点
        /// </summary>
        /// <param name="treeNode">父节点</param>
        /// <param name="parentID">树形菜单父节点ID</param>
        /// <param name="items">子节点数据</param>
        private void AddSubItemNodes(KDTreeNode treeNode, Guid parentID, DataTable items)
        {
            KDTreeNode newTreeNode;
            DataRow[] rows;
            // Shared by the base-data builders. Children are the rows whose FParentID equals
            // parentID, in FNumber order, labelled with the culture's name plus [FNumber]. Every
            // level keeps FNumber as its ID and HR_Base_Item.FNumber as its NodeData.
            rows = items.Select("FParentID = '" + parentID + "'", "FNumber ASC");
            foreach (DataRow row in rows)
            {
                newTreeNode = new KDTreeNode();
                switch (base.ConnectionInfo.CurrentCultureInfo.Name.ToLower())
                {
                    case "zh-cht":
                        newTreeNode.Text = row["FName_CHT"].ToString() + "[" + row["FNumber"].ToString() + "]";
                        break;
                    case "en":
                        newTreeNode.Text = row["FName_EN"].ToString() + "[" + row["FNumber"].ToString() + "]";
                        break;
                    default:
                        newTreeNode.Text = row["FName"].ToString() + "[" + row["FNumber"].ToString() + "]";
                        break;
                }

                newTreeNode.ID = row["FNumber"].ToString();
                newTreeNode.NodeData = "HR_Base_Item.FNumber";
                treeNode.Nodes.Add(newTreeNode);
                AddSubItemNodes(newTreeNode, new Guid(row["FItemID"].ToString()), items);
            }
        }

        /// <summary>
        /// 初始化单位目标树
        /// </summary>
        private void InitUnitObjectiveTree()
        {
            //目标管理中，单位目标的树形类别参数，多加了一个参数，用于传递，当前条件，即为岗位还是组织
            String[] pv = this.pramCustomRootItemData.Split(',');
            // InParam carries performerId and examType as its first two comma-separated parts, so
            // fewer than two parts throw IndexOutOfRangeException.
            String[] p = this.pramInParam.Split(',');
            String performerId = p[0];
            String examType = p[1];

            DataTable dataTable;
            GetUnitNodeData(examType, performerId, out dataTable);

            //筛选出第一级树结点
            DataRow[] rows = dataTable.Select("IsUpUnit=1");

            foreach (DataRow row in rows)
            {
                //建立树节点
                KDTreeNode treeNode = new KDTreeNode();
                treeNode.Text = row["FULLNAME"].ToString();
                treeNode.NodeData = "AP_Objective.PerformerID";
                treeNode.ID = row["ID"].ToString();

                kdtreeview.Nodes.Add(treeNode);

                string code = row["ACode"].ToString();
                InitUnitObjectiveSubTree(treeNode, dataTable, code);
            }
        }

        /// <summary>
        /// 获取树节点数据
        /// </summary>
        /// <param name="examtype">考核类型</param>
        /// <param name="performerId">执行者ID</param>
        /// <param name="dt">数据集</param>
        private void GetUnitNodeData(string examtype, string performerId, out DataTable dt)
        {
            string sql;
            // performerId is written into the SQL text with single quotes doubled. A null value
            // passes through unchanged.
            if (performerId != null)
            {
                performerId = performerId.Replace("'", "''");
            }
            // With examType "0", performerId is an employee ID. The query unions the units of the
            // employee's positions (IsUpUnit 0), the parents of those units found by dropping 5
            // code characters (IsUpUnit 1), and same-length units sharing the primary unit's
            // parent prefix (IsUpUnit 0).
            if (examtype == "0")//员工
            {
                #region 员工树
                //为什么会写得这么复杂呢，是为了性能考虑，只取个人有权限的节点
                sql = @"select A.ID,A.NAME,A.FULLNAME,A.K3UNITCODE,A.SELFCODE, A.Code as ACode,V.IsUpUnit
						from org_unit A,
						(
							select b.code,0 as IsUpUnit
							from org_position a 
							inner join org_unit b on a.unitid=b.id 
							where a.id in
							(
								select positionid from org_position_employee where emid='{0}' 
							)
							
							union
							
							select left(b.code,len(b.code)-5) as code,1 as IsUpUnit
							from org_position a 
							inner join org_unit b on a.unitid=b.id and len(b.code)>4
							where a.id in
							(
								select positionid from org_position_employee where emid='{1}'
							) 
							
							union					

							select org_unit.code,0 as IsUpUnit
							from org_unit 
							left join 
							(
								select b.code
								from org_position a 
								inner join org_unit b on a.unitid=b.id 
								where a.id in
								(
									select positionid from org_position_employee where emid='{2}' and IsPrimary=1
								)	
							) as v on 1=1 
							where org_unit.code like '%' + left(v.code,len(v.code)-5) + '%' and len(org_unit.code)=len(v.code)
							and org_unit.code <> v.code and len(v.code)>4

						) as V
						where A.StatusID=1 and A.code =v.code
						order by a.name
					";
                // All three slots take the same employee ID.
                sql = string.Format(sql, performerId, performerId, performerId);
                #endregion
            }
            else//岗位
            {
                #region 岗位树
                //注意。这里必须先查为1的，再查为0的，不可以反过来
                //主要是保证主职岗位的紧挨着，如果其他的在中间，那么就不会出现往下空格的树
                sql = @"select A.ID,A.NAME,A.FULLNAME,A.K3UNITCODE,A.SELFCODE, A.Code as ACode,
						case 
							when len(code) = len(v.upUnitCode) then 1
							else 0
						end as IsUpUnit 
						from org_unit A,
						(
							select code as selfCode,left(code,(len(code)-5)) as upUnitCode from org_unit where id='{0}' and len(code)>4
						) as v
						where A.Code like + v.upUnitCode + '%' and A.StatusID=1
						and len(a.code) <=len(v.selfCode) 
						and a.code <> v.selfCode 
						order by len(A.code) 
					";
                sql = string.Format(sql, performerId);
                #endregion
            }
            Kingdee.ERP.HRMS.Data.DbUtils.RunSelectCommand(sql, out dt);
        }

        /// <summary>
        /// 初始化单位目标树的子节点
        /// </summary>
        /// <param name="treenode">树节点</param>
        /// <param name="datatable">数据表</param>
        /// <param name="code">树节点编码</param>
        private void InitUnitObjectiveSubTree(KDTreeNode treenode, DataTable datatable, string code)
        {
            // LIKE with code + ".%" matches descendants at any depth, not only direct children.
            // Each match becomes a child here and is then recursed into, so a deeper row can
            // appear under its parent and again under an ancestor.
            DataRow[] rows = datatable.Select("ACode like '" + code + ".%'", "ACode");

            foreach (DataRow row in rows)
            {
                //建立树节点
                KDTreeNode newTreenode = new KDTreeNode();
                newTreenode.Text = row["NAME"].ToString();
                newTreenode.NodeData = "AP_Objective.PerformerID";
                newTreenode.ID = row["ID"].ToString();

                treenode.Nodes.Add(newTreenode);

                code = row["ACode"].ToString();
                InitUnitObjectiveSubTree(newTreenode, datatable, code);
            }
        }

        /// <summary>
        /// 初始化个人目标树
        /// </summary>
        private void InitEmployeeObjectiveTree()
        {

            // A non-empty first part of InParam is parsed as the parent Guid, and a second part
            // must exist. The tree is a header with ID doNotFireClickEvent and one node per
            // employee returned for that parent and the current EmployeeID, each keyed by EM_ID.
            String[] rootItemId = this.pramCustomRootItemData.Split(',');
            String[] para = this.pramInParam.Split(',');
            Guid ParentId = Guid.Empty;
            if (para[0] != "")
            {
                ParentId = new Guid(para[0]);
            }
            String PositionId = para[1];

            KDTreeNode treeNode = new KDTreeNode();
            treeNode.Text = HRResource.GetResource("职员树", "009020035689"); ;
            treeNode.NodeData = " ";
            treeNode.ID = "doNotFireClickEvent";

            kdtreeview.Nodes.Add(treeNode);
            DataTable EmployeeTable = F7EmployeeObjective.GetEmployeeList(ParentId, base.EmployeeID);
            for (int i = 0; i < EmployeeTable.Rows.Count; i++)
            {
                KDTreeNode EmployeeNode = new KDTreeNode();
                EmployeeNode.Text = EmployeeTable.Rows[i]["NAME"].ToString();
                EmployeeNode.NodeData = "AP_Objective.PerformerID";
                EmployeeNode.ID = EmployeeTable.Rows[i]["EM_ID"].ToString();
                treeNode.Nodes.Add(EmployeeNode);
            }
        }
        /// <summary>
        /// 初始化薪点项目的单位目标树
        /// </summary>
        private void S_InitUnitObjectiveTree()
        {
            // Loads all pay item categories ordered by FCode. FLevel 1 rows become top nodes, and
            // each recurses into S_InitUnitObjectiveSubTree with its code.
            String[] rootItemId = this.pramCustomRootItemData.Split(',');
            //创建数据库连接对象
            DataTable DT;
            string s = "select FID,FCode,FName,FLevel from HR_PL_PayItemCategory order by FCode ";
            DbUtils.RunSelectCommand(s, out DT);
            //筛选出第一级树结点
            DataRow[] rows = DT.Select("FLevel=1");
            string code = "";
            foreach (DataRow row in rows)
            {
                //建立树节点
                KDTreeNode treeNode = new KDTreeNode();
                treeNode.Text = row["FName"].ToString();
                treeNode.NodeData = "HR_PL_PayItemCategory.FID";
                treeNode.ID = row["FID"].ToString();
                kdtreeview.Nodes.Add(treeNode);
                code = row["FCode"].ToString();
                // FLevel is parsed through its string form, so the column must hold a non-null
                // integer.
                int FLevel = int.Parse(row["FLevel"].ToString());
                S_InitUnitObjectiveSubTree(treeNode, DT, code, FLevel);
            }
        }
        /// <summary>
        /// 初始化薪点项目的单位目标树的子节点并且展开
        /// </summary>
        /// <param name="treenode">树节点</param>
        /// <param name="datatable">数据表</param>
        /// <param name="code">树节点编码</param>
        private void S_InitUnitObjectiveSubTree(KDTreeNode treenode, DataTable datatable, string code, int FLevel)
        {
            // The FLevel argument is recomputed from the code as its number of '.'-separated
            // segments plus one, so only direct children match. Code 01.02 has 2 segments, which
            // selects FLevel 3 rows whose FCode starts with "01.02.".
            string temp = code;
            string[] tempCode = temp.Split(new char[] { '.' });
            FLevel = tempCode.Length + 1;

            DataRow[] rows = datatable.Select("\tFLevel = " + FLevel + "and FCode like '" + code + ".%'", "FCode");
            foreach (DataRow row in rows)
            {
                //建立树节点
                KDTreeNode newTreenode = new KDTreeNode();
                newTreenode.Text = row["FName"].ToString();
                newTreenode.NodeData = "HR_PL_PayItemCategory.FID";
                newTreenode.ID = row["FID"].ToString();

                treenode.Nodes.Add(newTreenode);

                code = row["FCode"].ToString();

                S_InitUnitObjectiveSubTree(newTreenode, datatable, code, FLevel);
            }
        }
        /// <summary>
        /// 初始化项目的树1
        /// </summary>
        private void S_Salary_Dot_DataTree()
        {
            // Builds one flat level: every salary point item in FCode order, tagged
            // HR_PL_SPointItemData.FSPItemID.
            String[] rootItemId = this.pramCustomRootItemData.Split(',');
            //创建数据库连接对象
            DataTable DT;
            string s = "select FID,FCode,FName from HR_PL_SalaryPointItem order by FCode ";
            DbUtils.RunSelectCommand(s, out DT);
            //筛选出第一级树结点
            DataRow[] rows = DT.Select("1=1");
            foreach (DataRow row in rows)
            {
                //建立树节点
                KDTreeNode treeNode = new KDTreeNode();
                treeNode.Text = row["FName"].ToString();
                treeNode.NodeData = "HR_PL_SPointItemData.FSPItemID";
                treeNode.ID = row["FID"].ToString();
                kdtreeview.Nodes.Add(treeNode);
            }
        }
        /// <summary>
        /// 初始化工资的树1
        /// </summary>
        private void Gz_Salary_ItemTree()
        {
            // The whole tree is a single localized node with ID "1".
            KDTreeNode rootItem = new KDTreeNode();
            rootItem.Text = HRResource.GetResource("工资项目", "009020035681");
            rootItem.NodeData = "1 ";
            rootItem.ID = "1";
            kdtreeview.Nodes.Add(rootItem);
        }
        /// <summary>
        /// 初始化薪点的树1
        /// </summary>
        private void Salary_Point_ItemTree()
        {
            // The whole tree is a single localized node with ID "1" and NodeData "1".
            KDTreeNode rootItem = new KDTreeNode();
            rootItem.Text = HRResource.GetResource("薪点项目", "009020035682");
            rootItem.NodeData = "1";
            rootItem.ID = "1";
            kdtreeview.Nodes.Add(rootItem);
        }
        /// <summary>
        /// 初始化考核周期树
        /// </summary>
        private void InitAppraisalSolutionTree()
        {

            // Adds a header node, then every gather period as a flat child sorted by FCode and
            // then FEndDate, both descending, with NodeData T3.FID.
            KDTreeNode treeNode = new KDTreeNode();
            treeNode.NodeData = " ";
            treeNode.ID = "-1.1";
            treeNode.Text = HRResource.GetResource("考核周期", "009020035680");

            kdtreeview.Nodes.Add(treeNode);

            String[] rootItemId = pramCustomRootItemData.Split(',');
            //创建数据库连接对象
            DataTable DT;
            string s = "select FID,FName from AP_GatherPeriods order by FCode desc,FEndDate desc";
            DbUtils.RunSelectCommand(s, out DT);
            //筛选出第一级树结点
            DataRow[] rows = DT.Select();
            foreach (DataRow row in rows)
            {
                //建立树节点
                KDTreeNode newTreeNode;
                newTreeNode = new KDTreeNode();
                newTreeNode.Text = row["FName"].ToString();
                newTreeNode.ID = row["FID"].ToString();
                newTreeNode.NodeData = "T3.FID";
                treeNode.Nodes.Add(newTreeNode);
            }
        }

        /// <summary>
        /// 初始化历史考核历史周期树
        /// </summary>
        private void InitHistoryPeriodSolutionTree()
        {
            // Reads the same period list as InitAppraisalSolutionTree but tags the nodes
            // HistoryPeriodSolution.FGatherPeriodId. ClassifyTree uses it for both
            // historyperiodsolution and notedirectlyperiod.
            KDTreeNode treeNode = new KDTreeNode();
            treeNode.NodeData = " ";
            treeNode.ID = "-1.1";
            treeNode.Text = HRResource.GetResource("考核周期", "009020035680");

            kdtreeview.Nodes.Add(treeNode);

            DataTable DT = new DataTable();
            string s = "select FID,FName from AP_GatherPeriods order by FCode desc,FEndDate desc";
            DbUtils.RunSelectCommand(s, out DT);

            DataRow[] rows = DT.Select();

            foreach (DataRow row in rows)
            {
                KDTreeNode newTreeNode;
                newTreeNode = new KDTreeNode();
                newTreeNode.Text = row["FName"].ToString();
                newTreeNode.ID = row["FID"].ToString();
                newTreeNode.NodeData = "HistoryPeriodSolution.FGatherPeriodId";
                treeNode.Nodes.Add(newTreeNode);
            }
        }

        /// <summary>
        /// 初始化活动树
        /// </summary>
        private void InitTrainActivityTree()
        {

            KDTreeNode treeNode = new KDTreeNode();
            treeNode.NodeData = " ";
            treeNode.ID = "-1.1";
            treeNode.Text = HRResource.GetResource("培训活动", "009020035688");

            kdtreeview.Nodes.Add(treeNode);

            String[] rootItemId = pramCustomRootItemData.Split(',');
            //创建数据库连接对象
            DataTable DT = new DataTable();
            // Lists training activities whose unit code starts with one of the root codes, newest
            // CreateDate first, as flat children of a header node.
            string s = @"select HR_TR_TrainActivity.[ID] as ActivityID,HR_TR_TrainActivity.[Name] as ActivityName 
						from HR_TR_TrainActivity inner JOIN ORG_Unit ON HR_TR_TrainActivity.UnitID = ORG_Unit.ID
						WHERE {0} 
						ORDER BY {1}";

            //权限范围
            string unitConditions = "1=2";

            foreach (string unitCode in rootItemId)
            {
                unitConditions = unitConditions + " OR ORG_Unit.Code LIKE '" + unitCode.Replace("'", "''") + "%'";
            }
            //按创建时间降序排列
            string sortCondition = @" HR_TR_TrainActivity.CreateDate desc";

            s = string.Format(s, unitConditions, sortCondition);
            DbUtils.RunSelectCommand(s, out DT);

            //筛选出第一级树结点
            DataRow[] rows = DT.Select();
            foreach (DataRow row in rows)
            {
                //建立树节点
                KDTreeNode newTreeNode;
                newTreeNode = new KDTreeNode();
                newTreeNode.Text = row["ActivityName"].ToString();
                newTreeNode.ID = row["ActivityID"].ToString();
                newTreeNode.NodeData = "HR_TR_TrainActivityClass.ActivityID";
                treeNode.Nodes.Add(newTreeNode);
            }
        }

        /// <summary>
        /// 初始化【我的培训计划】的期间树
        /// </summary>
        private void InitMyPlanPeriodTree()
        {
            // Builds a flat list of interval codes in FSequence order, labelled by culture like
            // the base-data trees but without a bracketed number.
            String[] rootItemId = this.pramCustomRootItemData.Split(',');
            //创建数据库连接对象
            DataTable DT;
            string s = "select FID,FName,FName_CHT,FName_EN from hm_em_manageintervalcode order by FSequence";
            DbUtils.RunSelectCommand(s, out DT);
            //筛选出第一级树结点
            DataRow[] rows = DT.Select();
            foreach (DataRow row in rows)
            {
                //建立树节点
                KDTreeNode treeNode = new KDTreeNode();
                switch (base.ConnectionInfo.CurrentCultureInfo.Name.ToLower())
                {
                    case "zh-cht":
                        treeNode.Text = row["FName_CHT"].ToString();
                        break;
                    case "en":
                        treeNode.Text = row["FName_EN"].ToString();
                        break;
                    default:
                        treeNode.Text = row["FName"].ToString();
                        break;
                }

                treeNode.ID = row["FID"].ToString();
                treeNode.NodeData = "T2.FID";
                kdtreeview.Nodes.Add(treeNode);
            }
        }


        /// <summary>
        /// 初始化课程性质树
        /// </summary>
        private void InitClassTypeTree()
        {
            // A single node whose ID is a fixed item class ID and whose NodeData is
            // T2.FItemclassID makes up the whole tree.
            KDTreeNode treeNode = new KDTreeNode();
            treeNode.Text = HRResource.GetResource("课程性质", "009020035692");
            treeNode.ID = "D2EE548F-2598-4007-BB8C-17F1BADCF344";
            treeNode.NodeData = "T2.FItemclassID";
            kdtreeview.Nodes.Add(treeNode);
        }

        /// <summary>
        /// 初始化培训类型树
        /// </summary>
        private void InitTrainTypeTree()
        {
            // Same single-node pattern as InitClassTypeTree, with its own fixed class ID.
            KDTreeNode treeNode = new KDTreeNode();
            treeNode.Text = HRResource.GetResource("培训类别", "009020035693");
            treeNode.ID = "6CAFD403-E4FF-4369-B6B2-88151C509438";
            treeNode.NodeData = "T2.FItemclassID";
            kdtreeview.Nodes.Add(treeNode);
        }

        /// <summary>
        /// 初始化讲师级别树
        /// </summary>
        private void InitTeacherLevelTree()
        {
            // Same single-node pattern as InitClassTypeTree, with its own fixed class ID.
            KDTreeNode treeNode = new KDTreeNode();
            treeNode.Text = HRResource.GetResource("讲师级别", "009020035694");
            treeNode.ID = "972C96C5-830D-4145-BFB2-A926C83DAB23";
            treeNode.NodeData = "T2.FItemclassID";
            kdtreeview.Nodes.Add(treeNode);
        }

        /// <summary>
        /// 初始化【培训与发展】的【外部联系人】树
        /// </summary>
        private void InitOuterLinkman()
        {
            // A single node with ID "-" and NodeData "ID" makes up the whole tree.
            KDTreeNode treeNode = new KDTreeNode();
            treeNode.Text = HRResource.GetResource("外部联系人", "009020035695");
            treeNode.NodeData = "ID";
            treeNode.ID = "-";
            kdtreeview.Nodes.Add(treeNode);
        }

        /// <summary>
        /// 初始化数据字典表树
        /// </summary>
        private void InitTableTree()
        {
            // Adds an expanded header node, then four fixed table categories, each with its own
            // fixed ID and NodeData hrms_tablecategories.id.
            KDTreeNode treeNode;
            treeNode = new KDTreeNode();
            treeNode.NodeData = " ";
            treeNode.ID = "-1.1";
            treeNode.Expanded = true;
            treeNode.ImageUrl = "../images/tree-folder.gif";
            treeNode.Text = HRResource.GetResource("数据字典表", "009020035683");

            kdtreeview.Nodes.Add(treeNode);

            KDTreeNode rootItem = new KDTreeNode();
            rootItem.Text = HRResource.GetResource("人事信息表", "009020035684");
            rootItem.ID = "6E1D1B8A-127D-4F92-AD56-3646A8CF0215";
            rootItem.NodeData = "hrms_tablecategories.id";
            treeNode.Nodes.Add(rootItem);

            rootItem = new KDTreeNode();
            rootItem.Text = HRResource.GetResource("绩效信息表", "009020035685");
            rootItem.ID = "73FD4620-B77C-4BF3-8279-BEBC9BEDB6A1";
            rootItem.NodeData = "hrms_tablecategories.id";
            treeNode.Nodes.Add(rootItem);

            rootItem = new KDTreeNode();
            rootItem.Text = HRResource.GetResource("招聘选拔信息表", "009020035686");
            rootItem.ID = "63895CCE-C7FF-4C6C-9529-52240B8F428E";
            rootItem.NodeData = "hrms_tablecategories.id";
            treeNode.Nodes.Add(rootItem);

            rootItem = new KDTreeNode();
            rootItem.Text = HRResource.GetResource("培训发展信息表", "009020035687");
            rootItem.ID = "F4D496E7-EB2F-4E01-AA3A-84C4C3D48853";
            rootItem.NodeData = "hrms_tablecategories.id";
            treeNode.Nodes.Add(rootItem);

            kdtreeview.ExpandLevel = 0;
        }


        private void MakeSingleNode(string name)
        {
            // Header-only tree: the given text, blank NodeData and ID -1.1, the same header
            // identity that several other builders give their top node.
            KDTreeNode treeNode = new KDTreeNode();
            treeNode.Text = name;
            treeNode.NodeData = " ";
            treeNode.ID = "-1.1";
            kdtreeview.Nodes.Add(treeNode);
        }
        /// <summary>
        /// 初始化灵活查询的用户自定义指标的类别树
        /// </summary>
        private void InitCustomPreviseType()
        {
            // Adds a header, then the custom indicator categories for the InParam business type
            // and the current user's owning employee, or Guid.Empty when the user has none. The
            // items are nested by FNumber and FParentID through AddSubItemNodes like the base-data
            // trees.
            KDTreeNode treeNode = new KDTreeNode();
            treeNode.NodeData = " ";
            treeNode.ID = "-1.1";
            treeNode.Expanded = true;
            treeNode.ImageUrl = "../images/tree-folder.gif";
            treeNode.Text = HRResource.GetResource("类别", "009020035679");

            kdtreeview.Nodes.Add(treeNode);

            F7CustomPreviseType f7CustomRuleType = new F7CustomPreviseType();
            DataTable tableFormat = null;

            User oUser = WebUtils.CurrentUser;	// 当前用户
            Guid employeeID = Guid.Empty;
            if (oUser.Owner != null)
                employeeID = oUser.Owner.ID;

            tableFormat = f7CustomRuleType.GetItemListByBusinessTypeIDAndEmID(new Guid(pramInParam), employeeID);

            if (tableFormat != null && tableFormat.Rows.Count > 0)
            {
                DataRow[] rows = tableFormat.Select("FLevel = 1", "FNumber ASC");	//一级根结点
                if (rows.Length > 0)
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        KDTreeNode rootItem = new KDTreeNode();
                        switch (base.ConnectionInfo.CurrentCultureInfo.Name.ToLower())
                        {
                            case "zh-cht":
                                rootItem.Text = rows[i]["FName_CHT"].ToString() + "[" + rows[i]["FNumber"].ToString() + "]";
                                break;
                            case "en":
                                rootItem.Text = rows[i]["FName_EN"].ToString() + "[" + rows[i]["FNumber"].ToString() + "]";
                                break;
                            default:
                                rootItem.Text = rows[i]["FName"].ToString() + "[" + rows[i]["FNumber"].ToString() + "]";
                                break;
                        }
                        rootItem.ID = rows[i]["FNumber"].ToString();
                        rootItem.NodeData = "HR_Base_Item.FNumber";
                        AddSubItemNodes(rootItem, new Guid(rows[i]["FItemID"].ToString()), tableFormat);
                        treeNode.Nodes.Add(rootItem);
                    }
                }
            }
            kdtreeview.ExpandLevel = 3;

        }

        #endregion
        private void init_FieldDropDownlist(String xmlType)
        {
            XmlNode dict = null;
            // The session value F7ProjectDoc is cast to XmlNode and passed on. Init_Conditions
            // then calls SelectNodes on it, so the node must be stored in session before this page
            // loads.
            dict = (XmlNode)Session["F7ProjectDoc"];
            Init_Conditions(dict);
        }
        //初始化查询用到的字段的下拉框
        private void Init_Conditions(XmlNode xmlNode)
        {
            // Each Condition/Variable element adds one field option, with the showName attribute
            // as its text and "table.field" as its value, so table T with field F gives T.F. The
            // table, field, fieldName and showName attributes must all exist, because each is read
            // through .Value.
            XmlNodeList xnl = xmlNode.SelectNodes("Condition/Variable");
            //繁体是检索罗列的字段翻译+行数
            for (int i = 0; i < xnl.Count; i++)
            {
                string xmlKey;
                xmlKey = xnl[i].Attributes["table"].Value.Trim();
                System.Web.UI.WebControls.ListItem item;
                string FieldName = xnl[i].Attributes["field"].Value.Trim();
                xnl[i].Attributes["fieldName"].Value.Trim();
                string text = xnl[i].Attributes["showName"].Value.Trim();
                item = new System.Web.UI.WebControls.ListItem(text, xmlKey + "." + FieldName);
                ddlField.Items.Add(item);
            }
        }
        private string GetCodeByOrderCode(string code, Guid frameWorkId)
        {

            // Turns a comma list into a quoted IN list by doubling quotes and replacing each comma
            // with ',', so A,B becomes 'A','B' inside the brackets.
            String strCode = code.Replace("'", "''").Replace(",", "','");
            string sql = "select code From Org_Unit where code in ('" + strCode + "') And FrameworkID = ? And StatusID = 1 order by ordercode asc";
            DataTable table;
            // The framework ID is bound as a parameter. The matching active units come back in
            // OrderCode order and are comma-joined below, and input codes with no match are
            // dropped.
            DbUtils.RunSelectCommand(sql, out table, DbUtils.MakeGuidInParam("", frameWorkId));
            string strValue = string.Empty;
            if (table != null && table.Rows.Count > 0)
            {
                int count = table.Rows.Count;
                for (int i = 0; i < count; i++)
                {
                    if (strValue != string.Empty)
                    {
                        strValue = strValue + "," + table.Rows[i]["Code"].ToString();
                    }
                    else
                    {
                        strValue = table.Rows[i]["Code"].ToString();
                    }
                }
            }
            // When no code matches, the input is returned unchanged, so the caller still gets the
            // original list.
            if (strValue.Length == 0)
            {
                strValue = code;
            }
            return strValue;
        }
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit, so the Load handler and the button
            // captions are set before the page raises its Load event.
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.imgBtnAdv.Text = HRResource.GetResource("高级", "009020035690");
            this.imgsure.Text = HRResource.GetResource("确定", "009020033598");
        }
    }
}
