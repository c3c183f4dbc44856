/*
 * Code-behind for a popup lookup page that searches one kind of record, chosen by the "type" query
 * value, and lists the matches in a grid for the user to pick. Page_Load works out the search mode
 * from the query string, a saved filter scheme or session values, and collects the range codes
 * posted in hdParam. InitGrid then builds the grid columns from the project XML held in session,
 * SetKDGridRequireGenerateAttribute registers extra per-type attributes, and the page binds the
 * grid. The grid's GetDataSource event routes to GetDataForAdv or GetDataForAva. Both ask the
 * F7Manager provider for the type and pass it the extra WHERE text that GetParamSql and
 * GetBusinessRuleFilter build.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Text.RegularExpressions;

using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.F7Search;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.WebUI;
using System.Resources;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;


namespace HrWebUIV92.Public
{
	/// <summary>
	/// F7Content 的摘要说明。
	/// F7弹出页面，完成需求级相关功能
	/// </summary>
    public class F7Content : KDBasePage
	{

        //F7弹出页面类型
        private enum Type
        {
            Org, //部门
			Pos, //岗位
			Emp, //员工
			Seach, //查询：高级查询常用查询
			Job, //职务
			JobCategory,//职务类别
			Grade,//职等
			Speciality, //专业
			EmpType,	//员工类型
			SpecialityCategory,//专业类别
			SpecialityLevel,//专业级别
			DimissionReason//离职原因
        }

		#region 定义
        protected System.Web.UI.WebControls.Literal ltgotopage;
        protected Guid m_fid = new Guid("efd9de08-df92-48c9-9ad4-adfdbf66af2b");
        protected System.Web.UI.WebControls.Image img;
        /// <summary>
        /// Lookup kind taken from the "type" query value. It picks the search provider through
        /// F7Manager and drives every per-type switch below. Some of those switches compare it
        /// case-sensitively and others after ToLower.
        /// </summary>
        protected string m_type;
        protected string m_Params;
        protected string m_pramDisplayField;
        /// <summary>
        /// Search mode: "adv" sends data loading to GetDataForAdv, "tree" turns on isShowEmpInfor,
        /// and any other value, including null, uses the simple field/value search.
        /// </summary>
        protected string m_searchtype;
        /// <summary>
        /// WHERE text for advanced mode, taken from a filter scheme or from session. Page_Load may
        /// append an " and ..." clause to it.
        /// </summary>
        protected string m_conditionSqlStr;
        /// <summary>
        /// Advanced condition fields as "~"-separated groups of comma-separated parts.
        /// GetAdvConditionFields turns them into lower-case table.field names.
        /// </summary>
        protected string m_conditionFields;
        /// <summary>
        /// Lower-cased, trimmed field name for the simple search. InitGrid also shows this column
        /// when no advanced condition fields are set.
        /// </summary>
        protected string m_field;
        /// <summary>
        /// Lower-cased search value for the simple search. In advanced mode it holds the raw
        /// FieldValue instead, which GetBusinessRuleFilter_EmployeeObjective parses as an employee
        /// Guid.
        /// </summary>
        protected string m_value;
        /// <summary>
        /// Non-empty comma-separated entries from the posted hdParam value, passed to every search
        /// call as the range filter.
        /// </summary>
        protected string[] _rangs; //过滤范围
        /// <summary>
        /// Lower-cased table.field names built from m_conditionFields. It stays null when there are
        /// none, and that null decides which column-selection branch InitGrid takes.
        /// </summary>
        protected string[] m_conditionFieldsArr;
        /// <summary>
        /// Project XML node taken from session in InitGrid and passed to the providers. It stays
        /// null when the session holds no project document.
        /// </summary>
        protected System.Xml.XmlNode m_xmlNode;
        protected HtmlInputHidden hdSchemeID;
        /// <summary>
        /// "1" when the tree mode or an external Field/FieldValue pair is in use. It makes the
        /// employee-objective filter look up the unit and position names for m_value.
        /// </summary>
        protected string isShowEmpInfor = "0";
        /// <summary>
        /// Unit name filled by GetBusinessRuleFilter_EmployeeObjective from the first
        /// comma-separated part returned for the employee.
        /// </summary>
        protected string m_UnitName;
        protected string m_PositionName;

        /// <summary>
        /// Result grid. Its columns are added in code by InitGrid, and its data comes through the
        /// GetDataSource handler.
        /// </summary>
        protected KDGrid dgItemList;//列表

        /// <summary>
        /// Range codes posted back in hdParam, kept in view state so they are still available on
        /// later postbacks.
        /// </summary>
        protected string CustomRootItemData
        {
            // Reads view state directly, so it needs a value to have been stored on this or an
            // earlier request.
            get { return ViewState["CustomRootItemData"].ToString(); }
            set
            {
                // A null assignment is ignored, so a request without hdParam keeps the value
                // stored earlier.
                if (value != null)
                {
                    ViewState["CustomRootItemData"] = value;
                }
            }
        }

        #endregion

        #region dataGrid Event
        //dataGrid赋值
        private void dgItemList_GetDataSource(object sender, System.EventArgs e)
        {
            // The sender is the grid asking for data. Advanced mode uses the prepared SQL text,
            // and every other mode uses the single field/value search.
            KDGrid grid = (KDGrid)sender;
            if (this.m_searchtype == "adv")
                GetDataForAdv(grid);
            else
                GetDataForAva(grid);
        }
        #endregion

        #region 构造列头栏
        /// <summary>
        /// 实现父子职务按父子树显示
        /// </summary>
        /// <param name="ctrl"></param>
        private void BuildTemplateTypeColumn(System.Web.UI.Control ctrl)
        {
            // Builds the image control for each row of the employee-objective marker column.
            // DataBind__imgtype sets its picture when the row binds.
            System.Web.UI.WebControls.Image image = new System.Web.UI.WebControls.Image();
            image.ID = "imgtype";
            image.DataBinding += new EventHandler(this.DataBind__imgtype);

            ((System.Web.UI.IParserAccessor)ctrl).AddParsedSubObject(image);
        }
        #endregion

        #region 构造列内容
        /// <summary>
        /// Runs as each row binds and reads the FLevel column of that row's DataRowView. Level "1"
        /// rows get a dot image and a light blue row background, while deeper rows hide the image,
        /// so parent objectives stand out above their children.
        /// </summary>
        public void DataBind__imgtype(object sender, EventArgs e)
        {
            System.Web.UI.WebControls.Image t = ((System.Web.UI.WebControls.Image)sender);
            DataGridItem container = ((System.Web.UI.WebControls.DataGridItem)(t.NamingContainer));
            DataRowView rowview;
            rowview = ((DataRowView)(container.DataItem));
            String FLevel = rowview["FLevel"].ToString();
            if( FLevel == "1")
            {
                t.ImageUrl = "../images/dot.gif";
                container.BackColor = Color.FromName("#DBFBFF");
            }
            else
            {
                t.Visible = false;
            }
        }
        #endregion

        #region 页面加载

        /// <summary>
        /// 页面加载，获取页面提交的参数 
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
		{
            // Loads page resources before any control text is used.
            this.PrepareResources(typeof(F7Content));
			m_type = Request.QueryString["type"];
			// Range codes posted by the caller. They are split into _rangs further down.
			CustomRootItemData = Request.Form["hdParam"];
            this.m_searchtype = Request.QueryString["searchType"];//查询类型：高级 常用
            this.m_Params = Request.QueryString["InParam"];

            // Optional comparison value, passed unchanged to the simple search providers as
            // strCompare.
            if (Request.QueryString["Compare"] != null)
            {
                this.strCompare = Request.QueryString["Compare"];
            }
            
				
			// An empty string stands in for a missing InParam so that GetParamSql can call ToLower
			// on it.
			if (m_Params == null)
			{
				m_Params="";
			}

            m_pramDisplayField = Request.QueryString["displayField"];
				
			if (m_searchtype == "tree")
			{
                isShowEmpInfor = "1";
			}


            //////////////////////////////根据综合查询方案查询/////////////////////////

            if (Request["schemaID"] != null && Request["schemaID"] != string.Empty)
            {
                this.hdSchemeID.Value = Request["schemaID"];
            }
            if (hdSchemeID.Value != "" && hdSchemeID.Value != null)
            {
                // Loads the saved scheme and reads the mode, InParam, field, value and WHERE text
                // from its Schema/Advance and Schema/Where nodes. These replace the values taken
                // from the query string.
                FilterSchema schema = new FilterSchema(new Guid(hdSchemeID.Value));
                // Cleared after use, so a later postback reloads a scheme only if schemaID is sent
                // again.
                hdSchemeID.Value = "";
                XmlDocument xmlDoc = schema.Content;
                XmlNode xmlSchema = xmlDoc.SelectSingleNode("//Schema/Advance");
                m_searchtype = xmlSchema.SelectSingleNode("searchType").InnerText;
                m_Params = xmlSchema.SelectSingleNode("conditionInParam").InnerText;
                string condField = xmlSchema.SelectSingleNode("conditionField").InnerText;
                string condValue = xmlSchema.SelectSingleNode("conditionFieldValue").InnerText;
                string sqlStr = xmlDoc.SelectSingleNode("//Schema/Where").InnerText;
                string condFields = schema.Conditions;

                // A scheme in advanced mode supplies its WHERE text and condition fields. Any
                // other mode supplies a lower-cased field/value pair instead.
                if (m_searchtype == "adv")
                {
                    this.m_conditionSqlStr = sqlStr.ToString();
                    this.m_conditionFields = condFields.ToString();
                }
                else
                {
                    m_field = condField.ToLower().Trim();
                    m_value = condValue.ToLower().Trim();
                }

            }
            /////////////////////  根据高级搜索显示值 /////////////////////////////////
            //判断查询类型，如果是高级查询，直接使用session中sql条件
            else if (this.m_searchtype == "adv")
            {
                this.m_conditionSqlStr = "";
                this.m_conditionFields = "";
                // Advanced mode reuses the WHERE text and condition fields that an earlier search
                // page left in session. The WHERE text is used only if DbUtils.IsPlainCondition
                // accepts it.
                if (this.Session["f7sqlwhere"] != null && DbUtils.IsPlainCondition(this.Session["f7sqlwhere"].ToString()))
                {
                    this.m_conditionSqlStr = this.Session["f7sqlwhere"].ToString();
                }
                if (this.Session["f7sqlconditionfields"] != null)
                {
                    this.m_conditionFields = this.Session["f7sqlconditionfields"].ToString();
                }


                ////////////////////////////////////////// 当外部有请求F7值得时候组建条件语句 ////////////////////////
                if (Request["FieldValue"] != null && Request["Field"] != null
                    && Regex.IsMatch(Request["Field"].ToString(), @"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)*$"))
                {
                    string fieldValue = Request["FieldValue"].ToString().Replace("'", "''");
                    string sqlw = Request["Field"].ToString() + " like '%" + fieldValue + "%'";
                    // For work contracts the value must match exactly or be followed by a dot, so
                    // value 01 matches 01 and 01.3 but not 012.
                    if (m_type.Trim().ToLower() == "workcontract")
                    {
                        sqlw = "(" + Request["Field"] + " = '" + fieldValue + "' OR " + Request["Field"]
                                + " like '" + fieldValue + ".%') ";
                    }
                    this.m_conditionSqlStr += " and " + sqlw;
                    m_value = Request["FieldValue"];
                    isShowEmpInfor = "1";
                }
            }
            else
            {
                // Simple mode needs Field and FieldValue in the query string. Both are lower-cased
                // and trimmed before they are compared with lower-cased column names.
                m_field = Request.QueryString["Field"].ToLower().Trim();
                m_value = Request.QueryString["FieldValue"].ToLower().Trim();
            }
            //构造获取数据对象
            string[] rg = CustomRootItemData.Split(',');
            //有效性检查，如果为空串，则过滤掉
            StringCollection myList = new StringCollection();
            for (int i = 0; i < rg.Length; i++)
            {
                if (rg[i].Length != 0)
                {
                    myList.Add(rg[i]);
                }
            }
            this._rangs = new string[myList.Count];
            myList.CopyTo(this._rangs, 0);

            //动态绑定Grid
            InitGrid();
            SetKDGridRequireGenerateAttribute();
            this.dgItemList.DataBind();
		}


		#endregion

        /// <summary>
        /// 动态生成KDGrid的列
        /// </summary>
        private void InitGrid()
		{
			// Columns are built only when the session holds a project document, and the same
			// object is used as an XmlNode.
			if(this.Session["F7ProjectDoc"] != null && this.Session["F7ProjectDoc"].ToString() != string.Empty)
			{
                XmlNode xmlNode = (XmlNode)this.Session["F7ProjectDoc"];
                System.Xml.XmlNode node = null;
                DataTable ds = new DataTable();
                // When the IsShowUnitFullName system parameter is "1", the UnitFullName variable
                // in the session document is marked checked, so the unit full name column always
                // appears.
                ds = Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.BaseInfo.GetSysParamValue("IsShowUnitFullName");
                if (ds != null && ds.Rows.Count > 0)
                {
                    if (ds.Rows[0]["FValue"].ToString().Trim() == "1")
                    {
                        node = xmlNode.SelectSingleNode("Project/Variable[@fieldName=\"UnitFullName\"]");
                        if (node != null)
                        {
                            node.Attributes["checked"].Value = "true";
                        }
                    }
                }

                m_xmlNode = xmlNode;
                XmlNodeList nodeList = xmlNode.SelectNodes("Project/Variable");
                if (m_conditionFields != null && m_conditionFields != string.Empty)
                {
                    // Parsed before the loop so that each variable can be tested against the
                    // advanced condition fields.
                    m_conditionFieldsArr = GetAdvConditionFields(m_conditionFields);
                }

				for( int i = 0; i < nodeList.Count; i ++)
				{
					bool boundp = false;
					#region
                    // Every Project/Variable node must carry all of these attributes, because each
                    // one is read without a null check.
                    string dataTable = nodeList[i].Attributes["table"].Value.Trim();
                    string dataField = nodeList[i].Attributes["field"].Value.Trim();
					string dataFieldName = nodeList[i].Attributes["fieldName"].Value.Trim();
					string headTitle = nodeList[i].Attributes["showName"].Value.Trim();
                    string valueType = nodeList[i].Attributes["valueType"].Value.Trim();
					string refTable = nodeList[i].Attributes["refTable"].Value.Trim();
					string refField = nodeList[i].Attributes["refField"].Value.Trim();
					string showField = nodeList[i].Attributes["showField"].Value.Trim();
					string headerWidth = nodeList[i].Attributes["columnWidth"].Value.Trim();
					string isChecked = nodeList[i].Attributes["checked"].Value.Trim();
                    // Lower-cased key compared with condition fields and m_field. For example,
                    // table HM_Employees and field Name give "hm_employees.name".
                    string tablenameFieldname = dataTable.ToLower().Trim() + "." + dataField.ToLower().Trim();
					#endregion

					// A column is shown when it is checked. Otherwise, if advanced condition
					// fields exist, it is shown when it is one of them. Only when there are none
					// is it shown when it matches m_field.
					if( isChecked.ToLower().Trim() == "true")
					 {
							boundp = true;
					}
					else if (m_conditionFieldsArr != null)
						{
						for (int j = 0; j < m_conditionFieldsArr.Length; j ++)
							{
							if (tablenameFieldname == m_conditionFieldsArr[j])
							{
								boundp = true;
								break;
							}
						}
					}
					else if (m_field != null && tablenameFieldname == m_field)
					{
						boundp = true;
						}

					if(boundp)
					{
						BoundColumn xBoundColumn = new BoundColumn();
						xBoundColumn.HeaderText = headTitle;
						// Binds to the variable's fieldName, the alias in the result set, rather
						// than its table field. The same alias is the sort expression.
						xBoundColumn.DataField = dataFieldName;
						if( headerWidth != null && headerWidth != String.Empty)
						{
							// Unit.Parse accepts values such as "100px" or "80", where a bare
							// number means pixels.
							xBoundColumn.HeaderStyle.Width = Unit.Parse(headerWidth);
						}

                        xBoundColumn.ItemStyle.Wrap = true;
                        xBoundColumn.HeaderStyle.Wrap = true;

                        xBoundColumn.SortExpression = dataFieldName;
                        this.dgItemList.Columns.Add(xBoundColumn);
                    }
				}

                // Employee objectives get a marker column inserted as the second column. It is
                // filled per row by BuildTemplateTypeColumn and DataBind__imgtype.
                if (m_type.ToLower() == "employeeobjective")
                {
                    TemplateColumn tempcol = new TemplateColumn();
                    tempcol.HeaderText = HRResource.GetResource("分解", "009020035568");
                    tempcol.HeaderStyle.Width = Unit.Point(30);
                    tempcol.ItemStyle.HorizontalAlign = HorizontalAlign.Center;
                    tempcol.ItemTemplate = new CompiledTemplateBuilder(this.BuildTemplateTypeColumn);
                    this.dgItemList.Columns.AddAt(1, tempcol);
                }
			}
		}

        /// <summary>
        /// 根据F7查询条件获取获取搜索结果
        /// </summary>
        private void GetDataForAva(KDGrid __kdGrid)
        {
            DataTable dt;
            #region

            // Provider for the lookup kind. A "fitem" provider is replaced by a fresh F7Item bound
            // to the table named by m_type and the requested display field.
            Kingdee.ERP.HRMS.BusinessFacade.F7Search.IF7Manager f7search = Kingdee.ERP.HRMS.BusinessFacade.F7Search.F7Manager.Instance.GetF7Search(this.m_type);
            if (f7search.Type == "fitem")
            {
                Kingdee.ERP.HRMS.BusinessFacade.F7Search.F7Item f7item = new F7Item();
                f7item.TableName = m_type;
                f7item.DisplayFieldName = m_pramDisplayField;
                // Simple search by field and value, limited by the range codes, the
                // InParam-derived SQL and the Compare value.
                dt = f7item.GetSearchResult(m_field, m_value,
                            this.m_xmlNode, this._rangs,
                            GetParamSql(m_Params),
                            strCompare);
                __kdGrid.DataKeyField = f7item.PrimaryKeyField; //设置datagrid ID

                // The "name" attribute is registered only on the first request, mapped to the
                // display field the caller asked for.
                if (!IsPostBack)
                    dgItemList.RegisteRequireGenerateAttribute(
                        "name",
                        this.m_pramDisplayField);

            }

            else
            {
                dt = f7search.GetSearchResult(m_field, m_value,
                                this.m_xmlNode, this._rangs,
                                GetParamSql(m_Params),
                                strCompare);
                //目标过滤
                if (m_type.ToLower() == "employeeobjective")
                {
                    // Reorders the employee-objective rows so that each level-1 objective is
                    // followed by its level-2 children.
                    dt = GetObjectiveList(dt);
                }
                //工作合同期限为最大值时，显示为空
                if (m_type.ToLower() == "workcontract")
                {
                    // An Expiration equal to int.MaxValue marks an open-ended contract and is
                    // blanked so that no end is shown. The value must be an integer text, because
                    // it is parsed with int.Parse.
                    foreach (DataRow row in dt.Rows)
                    {
                        object endObj = row["Expiration"];
                        if (endObj != System.DBNull.Value && endObj != null  && int.Parse(endObj.ToString ()) == int.MaxValue)
                        {
                            row["Expiration"] = System.DBNull.Value;
                        }
                    }
                }
                __kdGrid.DataKeyField = f7search.PrimaryKeyField; //设置datagrid ID
            }
            __kdGrid.DataSource = dt;

            #endregion
            //当有数据时进行数据排序，当无数据时去掉排序功能
            if (dt != null && dt.Rows.Count > 0)
                this.dgItemList.AutoSort = true;
            else
                this.dgItemList.AutoSort = false;

        }
        /// <summary>
        /// Copies rows into a table with the same schema. Each Flevel 1 row is followed by the
        /// Flevel 2 rows whose FParentID equals its ID. Rows at any other level, and level-2 rows
        /// without a matching level-1 parent, are left out. For example, parent P with children C1
        /// and C2 gives P, C1, C2.
        /// </summary>
        private DataTable GetObjectiveList(DataTable dt)
        {
            DataTable dtFilter = dt.Clone();
            int count = dt.Columns.Count;

            DataRow[] rows1 = dt.Select(" Flevel = 1 ");
            for (int i = 0; i < rows1.Length; i++)
            {
                DataRow row = dtFilter.NewRow();
                int j;
                for (j = 0; j < count; j++)
                {
                    // Copies values column by column, because a row from one table cannot be added
                    // to another table.
                    row[j] = rows1[i][j];
                }
                dtFilter.Rows.Add(row);
                DataRow[] rows = dt.Select(" FParentID = '"+rows1[i]["ID"]+"' AND Flevel = 2 ");

                for (int k = 0; k < rows.Length; k++)
                {
                    row = dtFilter.NewRow();
                    for (int n = 0; n < count; n++)
                    {
                        row[n] = rows[k][n];
                    }
                    dtFilter.Rows.Add(row);
                }
            }

            return dtFilter;
        }

        /// <summary>
        /// 用于设置p:generatesorttext节点，格式为datagrid的dataKeyField=要显示出来的中文表头列名
        /// 不用sp:generatesorttext的原因:sp:generatesorttext是根据数据类型获取的,
        /// 为了实现filter直接方便,
        /// 修正成select PositionID id,EmpCode 员工代码,Name 姓名......
        /// 对应缺点是有多少列需要修改,需要修改的文件7个
        /// TempletFilter.aspx,
        /// TempletFilter.aspx.cs
        /// grid.inc.cs
        /// KDSessionObject.cs
        /// alloweditgrid.ascx
        /// alloweditgrid.ascx.cs ()
        /// KDGridBoundColumn.ascx.cs
        /// </summary>
        private void SetKDGridRequireGenerateAttribute()
        {
            // Registers these attributes on the first request only. Each pair links a name with a
            // result column for the type in m_type, and unknown types register nothing.
            if (!IsPostBack)
            {
                switch (m_type.Trim().ToLower())
                {
                    case "employee":
                        dgItemList.RegisteRequireGenerateAttribute(
                             "positionId",
                            "PositionID"
                        );
                        dgItemList.RegisteRequireGenerateAttribute(
                            "empCode",
                            "EMPLOYEECODE"
                        );
                        break;
                    case "orgunit":
                        dgItemList.RegisteRequireGenerateAttribute(
                              "code",
                             "UnitCode"
                        );
                        dgItemList.RegisteRequireGenerateAttribute(
                            "fullname",
                            "FULLNAME"
                            );
                        break;
                    case "position":
                        dgItemList.RegisteRequireGenerateAttribute(
                              "UnitFullName",
                             "UnitFullName"
                        );
                        break;
                    case "unitobjective":
                        dgItemList.RegisteRequireGenerateAttribute(
                              "Content",
                             "Content"
                        );
                        dgItemList.RegisteRequireGenerateAttribute(
                             "Comment",
                            "Comment"
                        );
                        dgItemList.RegisteRequireGenerateAttribute(
                            "ObjectiveWeight",
                              "ObjectiveWeight"
                        );
                        dgItemList.RegisteRequireGenerateAttribute(
                             "ObjectiveCategoryID",
                            "ObjectiveCategoryID"
                        );
                        dgItemList.RegisteRequireGenerateAttribute(
                             "CategoryName",
                            "CategoryName"
                        );
                        break;
                    case "employeeobjective":
                        dgItemList.RegisteRequireGenerateAttribute(
                              "Content",
                             "Content"
                        );
                        dgItemList.RegisteRequireGenerateAttribute(
                             "Comment",
                            "Comment"
                        );
                        dgItemList.RegisteRequireGenerateAttribute(
                            "ObjectiveWeight",
                              "ObjectiveWeight"
                        );
                        dgItemList.RegisteRequireGenerateAttribute(
                             "ObjectiveCategoryID",
                            "ObjectiveCategoryID"
                        );
                        dgItemList.RegisteRequireGenerateAttribute(
                             "CategoryName",
                            "CategoryName"
                        );
                        break;
                    case "table":
                        dgItemList.RegisteRequireGenerateAttribute(
                              "categoryid",
                             "categoryid"
                        );
                        break;
                    case "hrbaseitem":
                        dgItemList.RegisteRequireGenerateAttribute(
                              "FNumber",
                             "FNumber"
                        );
                        dgItemList.RegisteRequireGenerateAttribute(
                              "name",
                             "FName"
                        );
                        break;
                    case "customprevisetype":
                        dgItemList.RegisteRequireGenerateAttribute(
                              "FNumber",
                             "FNumber"
                        );
                        break;
                    case "appraisalsolution":
                        dgItemList.RegisteRequireGenerateAttribute(
                              "SolutionID",
                             "SolutionID"
                        );
                        break;
                    case "historyperiodsolution":
                        dgItemList.RegisteRequireGenerateAttribute(
                              "SolutionID",
                             "SolutionID"
                        );
                        break;
                    case "notedirectlyperiod":
                        dgItemList.RegisteRequireGenerateAttribute(
                              "SolutionID",
                             "SolutionID"
                        );
                        break;
                    case "gatherperiod":
                        dgItemList.RegisteRequireGenerateAttribute(
                              "StartDate",
                             "FStartDate"
                        );
                        dgItemList.RegisteRequireGenerateAttribute(
                            "EndDate",
                             "FEndDate"
                        );
                        break;
                    case "workcontract":
                        dgItemList.RegisteRequireGenerateAttribute(
                              "name",
                             "Name"
                        );
                        dgItemList.RegisteRequireGenerateAttribute(
                             "categoryID",
                            "CategoryID"
                        );
                        dgItemList.RegisteRequireGenerateAttribute(
                             "categoryName",
                            "CategoryName"
                        );
                        break;
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// 根据高级查询条件获取搜索结果
        /// </summary>
        private void GetDataForAdv(KDGrid __kdGrid)
        {
            DataTable Results = new DataTable();
             // Provider for the lookup kind, chosen the same way as in GetDataForAva. Here it runs
             // the advanced search over condition fields and SQL text.
             IF7Manager f7search = Kingdee.ERP.HRMS.BusinessFacade.F7Search.F7Manager.Instance.GetF7Search(this.m_type);
            if (f7search.Type == "fitem")
            {
                Kingdee.ERP.HRMS.BusinessFacade.F7Search.F7Item f7item = new Kingdee.ERP.HRMS.BusinessFacade.F7Search.F7Item();
                f7item.TableName = m_type;
                f7item.DisplayFieldName = m_pramDisplayField;
                // Searches with the condition field list, the WHERE text built in Page_Load, the
                // range codes and the InParam-derived SQL.
                Results = f7item.GetAdvSearchResult
                                (m_conditionFieldsArr,
                                this.m_conditionSqlStr,
                                this.m_xmlNode, this._rangs,
                                this.GetParamSql(this.m_Params));
                __kdGrid.DataKeyField = f7item.PrimaryKeyField; //设置datagrid ID

                if (!IsPostBack)
                    dgItemList.RegisteRequireGenerateAttribute(
                        "name",
                        this.m_pramDisplayField);
            }
            else
            {
                // Any exception from the provider is swallowed. Results then stays an empty table,
                // DataKeyField is left unset and sorting is turned off.
                try
                {
                    Results = f7search.GetAdvSearchResult
                                (this.m_conditionFieldsArr,
                                this.m_conditionSqlStr,
                                this.m_xmlNode, this._rangs,
                                this.GetParamSql(this.m_Params));
                    __kdGrid.DataKeyField = f7search.PrimaryKeyField; //设置datagrid ID
                }
                catch
                {
                }
            }

            __kdGrid.DataSource = Results;

            //当有数据时进行数据排序，当无数据时去掉排序功能
            if (Results != null && Results.Rows.Count > 0)
                this.dgItemList.AutoSort = true;
            else
                this.dgItemList.AutoSort = false;
        }

        /// <summary>
        /// 获取高级查询条件的对应数据库字段名称数组
        /// 格式为：tableName.tableNameField
        /// </summary>
        /// <param name="conditionFields"></param>
        /// <returns>string[]</returns>
        private string[] GetAdvConditionFields(string conditionFields)
        {
            // Each "~"-separated group is split on commas, and parts 1 and 2 become table and
            // field, so "x,Emp,Name~y,Org,Code" gives {"emp.name","org.code"}. Every group needs
            // at least three parts.
            string[] strFs = conditionFields.Split('~');
            string[] conditionFs = new string[strFs.Length];


            for (int i = 0; i < strFs.Length; i++)
            {
                string[] values = strFs[i].Split(',');
                conditionFs[i] = values[1].ToLower().Trim() + "." + values[2].ToLower().Trim();
            }

            return conditionFs;
        }

        /// <summary>
        /// 根据选择类型获取sql查询执行条件
        /// </summary>
        /// <param name="inParams"></param>
        /// <returns></returns>
        private string GetParamSql(string inParams)
        {
            string conditionSql = "";

            // Employee restrictions apply only when m_type is exactly "employee" and InParam is
            // not "insempsel". Each withdraw mode limits the list to employees with the matching
            // status and a related workflow record.
            if (inParams.ToLower().Trim() != "insempsel" && m_type == "employee")
            {
                switch (inParams.ToLower().Trim())
                {
                    //撤回流程中排除
                    case "dimissionwithdraw":
                        conditionSql = "((HM_Employees.STATUS = '1' OR HM_Employees.STATUS = '2')  AND (HM_Employees.EM_ID in (SELECT EM_ID FROM WF_BIZ_DIMISSIONINFO WHERE ISVALIDSTATUS=0 OR ISVALIDSTATUS=1)))";
                        break;
                    case "firewithdraw":
                        conditionSql = "((HM_Employees.STATUS = '1' OR HM_Employees.STATUS = '2')  AND (HM_Employees.EM_ID in (SELECT EM_ID FROM WF_BIZ_FIREINFO WHERE ISVALIDSTATUS=0 OR ISVALIDSTATUS=1)))";
                        break;
                        //撤回
                    case "redeploywithdraw":
                        conditionSql = "((HM_Employees.STATUS = '1')  AND (HM_Employees.EM_ID in (SELECT EM_ID FROM Wf_biz_RedployInfo WHERE ISVALIDSTATUS=0 OR ISVALIDSTATUS=1)))";
                        break;
                        //撤回
                    case "induewithdraw":
                        conditionSql = "((HM_Employees.STATUS = '1')  AND (HM_Employees.EM_ID in (SELECT EM_ID from Wf_biz_EmployeeIndueInfo)))";
                        break;
                        //撤回
                    case "rankchangewithdraw":
                        conditionSql = "((HM_Employees.STATUS = '1')  AND (HM_Employees.EM_ID in (SELECT EM_ID FROM HR_Wf_biz_RankChangeInfo WHERE FISVALIDSTATUS=0 OR FISVALIDSTATUS=1)))";
                        break;
                    case "showreservedonly":
                        conditionSql = "  HM_Employees.STATUS = '1' and hm_em_workinfo.fisreserved=1 ";
                        break;
                    default:
                        // Default employee filter: status '1' only. An InParam of the form
                        // "@@atsflow@@|cond" adds "  And  (cond)" when DbUtils.IsPlainCondition
                        // accepts cond.
                        conditionSql = "  HM_Employees.STATUS = '1'";
                        if (inParams != "")
                        {
                            string p = inParams.Split('|')[0].ToLower().Trim();
                            switch (p)
                            {
                                case "@@atsflow@@"://考勤统计--调岗处理：离职不能选择
                                    if (DbUtils.IsPlainCondition(inParams.Split('|')[1]))
                                    {
                                        conditionSql = conditionSql + "  And  (" + inParams.Split('|')[1] + ")";
                                    }
                                    break;
                            }
                        }
                        break;
                }
            }
            // Per-type handling of InParam. Several types use it lower-cased as the whole
            // condition, and others pass it through DbUtils.PlainCondition. Each of these
            // assignments replaces, rather than extends, any employee condition set above.
            switch (m_type)
            {
                case "pubcode":
                    conditionSql = inParams.ToLower().Trim();
                    break;
                case "hrbaseitem":
                    conditionSql = inParams.ToLower().Trim();
                    break;
                case "emptype":
                    if (inParams != String.Empty)
                    {
                        conditionSql = DbUtils.PlainCondition(inParams.ToLower());
                    }
                    break;
                case "customprevisetype":
                    conditionSql = inParams.ToLower().Trim();
                    break;
                case "appraisalhistorysolution":
                    conditionSql = DbUtils.PlainCondition(inParams);
                    break;
                case "activitysolution":
                    conditionSql = DbUtils.PlainCondition(inParams);
                    break;
                case "historyperiodsolution":
                    conditionSql = DbUtils.PlainCondition(inParams);
                    break;
                case "notedirectlyperiod":
                    conditionSql = DbUtils.PlainCondition(inParams);
                    break;
                case "HM_EM_WorkType":
                    conditionSql = DbUtils.PlainCondition(inParams);
                    break;
                case "classtype":
                    conditionSql = DbUtils.PlainCondition(inParams);
                    break;
                case "traintype":
                    conditionSql = DbUtils.PlainCondition(inParams);
                    break;
                case "teacherlevel":
                    conditionSql = DbUtils.PlainCondition(inParams);
                    break;
                case "workcontract":
                    if (inParams != null && inParams.Length != 0)
                    {

                        DataTable dt;
                        // For work contracts InParam is a category item id. The condition becomes
                        // the FNumber in the first returned row, which Page_Load's exact-or-dotted
                        // match also works with.
                        dt = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.ContractCategory.GetFNumberByFItemID(inParams);
                        conditionSql = dt.Rows[0]["FNumber"].ToString();
                        break;
                    }
                    else
                    {
                        conditionSql = "";
                        break;
                    }
                case "icclassactionlist":
                    conditionSql = DbUtils.PlainCondition(inParams);
                    break;
                case "v_icclasslayout":
                    conditionSql = DbUtils.PlainCondition(inParams);
                    break;
                default:
                    break;
            }

            string conditionExWhere = "";
            // Type-specific business rules are appended after a space. They are added even when
            // conditionSql is empty.
            conditionExWhere = this.GetBusinessRuleFilter();

            if (conditionExWhere.Trim() != "")
            {
                conditionSql = conditionSql + " " + conditionExWhere;
            }
            return conditionSql;
        }

        /// <summary>
        /// 针对部分F7类型进行自身业务逻辑过滤
        /// 某目标类型，根据流程或者角色取个性化数据
        /// 例如：绩效目标/目标过滤
        /// </summary>
        /// <returns></returns>
        private string GetBusinessRuleFilter()
        {
            string result = "";
            // Chooses an extra filter by lower-cased type. Types not listed add nothing.
            switch (m_type.ToLower())
            {
                case "unitobjective":
                    result = GetBusinessRuleFilter_UnitObjective();
                    break;
                case "employeeobjective":
                    result = GetBusinessRuleFilter_EmployeeObjective();
                    break;
                case "appraisalsolution":
                    result = Request["InParam"] != null ? DbUtils.PlainCondition(Request["InParam"]) : "";
                    break;
                case "trainactivityclass":
                    result = GetTrianActivityClassFilter_trainactivityclass();
                    break;
                case "outerlinkman":
                    // Outer link men are limited to the records of the current user.
                    result=" UserID='"+WebUtils.CurrentUser.ID.ToString()+"' ";
                    break;
            }

            return result;
        }
        private string GetTrianActivityClassFilter_trainactivityclass()
        {
            string result = "";
            string para = Request["InParam"];

            // Starts from the false condition "1=2" so that each unit code can add an " OR" term.
            // Range codes "01,02" give "1=2 OR ORG_Unit.Code LIKE '01%' OR ORG_Unit.Code LIKE
            // '02%'".
            string condNoContainSelf = "1=2";
            string[] paraArray = CustomRootItemData.Split(',');
            foreach(string unitCode in paraArray)
            {
                condNoContainSelf = condNoContainSelf + " OR ORG_Unit.Code LIKE '" + unitCode.Replace("'", "''") + "%'";
            }

            // The filter is returned only when InParam names the class being edited, and that
            // class is then left out of the list. With no InParam the range terms are not used.
            if (para != null && para != "")
            {
                result = "(" + condNoContainSelf + ") and HR_TR_TrainActivityClass.ID <> '" + para.Replace("'", "''") + "'";
            }
            return result;
        }


        /// <summary>
        /// 取绩效目标/目标过滤后的数据
        /// 1.取管理层目标
        /// 2.取员工层目标
        /// </summary>
        /// <returns></returns>
        private string GetBusinessRuleFilter_UnitObjective()
        {
            string innerSql = "";

            if (Request["InParam"] != null)
            {
                // InParam is "key,funcType", and both parts must be present. Single quotes in key
                // are doubled before it goes into the query text.
                string[] pa = Request["InParam"].Split(',');
                string key = pa[0].Replace("'", "''");
                string funcType = pa[1];
                string command = "";
                // Mode "0" treats key as an employee id. The list covers the units of that
                // employee's positions, their parent units, and the units beside the primary
                // position's unit. A parent code is the unit code minus its last five characters,
                // so 0000100002 gives parent 00001.
                if (funcType == "0")
                {
                    command = @"
							select distinct A.ID as unitid
							from org_unit A,
							(
								select b.code
								from org_position a 
								inner join org_unit b on a.unitid=b.id 
								where a.id in
								(
									select positionid from org_position_employee where emid='{0}' 
								)
								
								union
								
								select left(b.code,len(b.code)-5) as code
								from org_position a 
								inner join org_unit b on a.unitid=b.id 
								where a.id in
								(
									select positionid from org_position_employee where emid='{1}' 
								)

								union
						
							    select org_unit.code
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
								and org_unit.code <> v.code

							) as V
							where A.StatusID=1 and A.code =v.code	
						";
                    command = string.Format(command, key, key, key);
                }
                else
                {
                    // Any other mode treats key as a unit id. It lists the active units under that
                    // unit's parent whose codes are no longer than its own, leaving the unit
                    // itself out.
                    command = @"
							select A.ID as unitid
							from org_unit A ,
							(
								select code as selfCode,left(code,(len(code)-5)) as upUnitCode from org_unit where id='{0}' 
							) as v
							where A.Code like + v.upUnitCode + '%' and A.StatusID=1 
							and len(a.code) <=len(v.selfCode)
							and a.code <> v.selfCode							
						";
                    command = string.Format(command, key);
                }
                // Wrapped as an IN test on org_unit.id, so the provider's query must include
                // org_unit.
                innerSql = " org_unit.id in (" + command + ") ";

            }

            return innerSql;
        }

        /// <summary>
        /// 取绩效目标/个性化目标过滤后的数据
        /// 1.取上级或自己（个性化目标制定员工）
        /// 2.取下属
        /// </summary>
        /// <returns></returns>
        private string GetBusinessRuleFilter_EmployeeObjective()
        {
            string innerSql = "";

            if (Request["InParam"] != null)
            {
                // InParam is "performerId,showDeleted", and both parts must be present.
                string[] pa = Request["InParam"].Split(',');

                string showDelted = pa[1];
                //第一次进入时，查询员工相关的部门岗位名称
                //省去再次查询操作，直接赋值
                if (isShowEmpInfor == "1")
                {
                    string id = m_value;
                    string[] s;
                    string str = F7EmployeeObjective.GetUnitPositionNameByEmid(new Guid(id));
                    s = str.Split(',');
                    m_UnitName = s[0];
                    m_PositionName = s[1];
                }

                // "0" keeps objectives with no EssentialityGroupId, and any other non-empty value
                // keeps those with one. An empty value adds no such test, so the clause below then
                // begins with " and".
                if (showDelted.Length > 0)
                {
                    if (showDelted == "0")
                    {
                        innerSql = " D.EssentialityGroupId is null";
                    }
                    else
                    {
                        innerSql = " D.EssentialityGroupId is not null";
                    }
                }
                string key = pa[0];

                // Limits objectives to the performers allowed for the performer id and the current
                // employee. When the list is empty, nothing is added.
                string idSql = GetEmpFilterSQL(key);
                if (idSql.Length > 0)
                {
                    innerSql += " and ap_objective.performerId in (" + idSql + ")";
                }
            }

            return innerSql;
        }


        /// <summary>
        /// 通过预先根据类型处理好的员工集ID，获得过滤后的员工ID传入的值：类型
        /// 返回员工 
        /// </summary>
        /// <param name="performerId"></param>
        /// <returns></returns>
        private string GetEmpFilterSQL(string performerId)
        {
            // Builds a quoted, comma-separated list of EM_ID values, so two rows give "'a','b'".
            // An empty table gives "", which the caller treats as no filter. performerId must be a
            // valid Guid.
            string innerSql = "";

            DataTable dt = F7EmployeeObjective.GetEmployeeList(new Guid(performerId), this.EmployeeID);

            foreach (DataRow r in dt.Rows)
            {
                innerSql += ",'" + r["EM_ID"].ToString() + "'";
            }
            // Removes the leading comma left by the first item.
            if (innerSql.StartsWith(","))
            {
                innerSql = innerSql.Remove(0, 1);
            }
            return innerSql;
        }
		#region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent runs first, so the Load and GetDataSource handlers and the button
        /// captions are set before base initialization continues.
        /// </summary>
        protected override void OnInit( EventArgs e )
        {
            InitializeComponent();
            base.OnInit( e );
        }

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.dgItemList.GetDataSource += new EventHandler(this.dgItemList_GetDataSource);
            this.Load += new System.EventHandler(this.Page_Load);
            

            this.imgBtnSureRef.Text = HRResource.GetResource("引用", "009020035567");
            this.imgBtnSureCopy.Text = HRResource.GetResource("复制", "009020033917");
            this.imgBtnCancel.Text = HRResource.GetResource("取消", "009020033877");
            this.cancel.Text = HRResource.GetResource("取消", "009020033877");
            this.imgsure.Text= HRResource.GetResource("确定", "009020033598");
		}
		#endregion

        protected KDErpButton imgBtnSureRef;
        protected KDErpButton imgBtnSureCopy;
        protected HtmlInputHidden hdUnitObjectiveActionType;
        protected KDErpButton imgBtnCancel;
        /// <summary>
        /// Comparison value from the Compare query parameter. It stays empty unless supplied.
        /// </summary>
        protected string strCompare = string.Empty;
        protected KDErpButton cancel;
        protected KDErpButton imgsure;
	}
}
