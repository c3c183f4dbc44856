/*
 * Shows the result of an F7 search in a grid. Each request rereads the type, search type,
 * parameters and display field from the query string, and a comma-separated range list from the
 * posted hdParam field. When a saved scheme id is present, the scheme's XML supplies the search
 * type, the parameters and the WHERE text. That condition is cached in ViewState, so later
 * postbacks reuse it. `InitGrid` builds columns from the project XML held in Session; then
 * `DataBind` raises `GetDataSource`, which picks an F7 manager by type and loads rows using the
 * condition, that XML node and the ranges.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.WebControls;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.BusinessFacade.F7Search;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.F7Search;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Common;
using System.Xml;
using Kingdee.ERP.Web.UI.WebControls;
using System.Collections.Specialized;


namespace HrWebUIV92.Public
{
    /// <summary>
    /// F7搜索结果
    /// </summary>
    public partial class F7SearchResult : KDBasePage
    {
        /// <summary>
        /// These are refilled from the request on each Load. m_type selects the F7 manager and
        /// doubles as the table name for "fitem" managers.
        /// </summary>
        protected string m_type;
        protected string m_Params;
        protected string m_searchtype;//查询类型
        protected string m_conditionSqlStr;
        protected string m_conditionFields;
        protected string m_field;
        protected string m_value;
        protected Guid m_fid = new Guid("efd9de08-df92-48c9-9ad4-adfdbf66af2b");//收藏夹的章节ID
        /// <summary>
        /// Holds the non-empty entries of hdParam after splitting on commas; passed as the range
        /// argument to GetLastSearchResult.
        /// </summary>
        protected string[] _rangs;
        protected string[] m_conditionFieldsArr;
        protected string pramdisplayField;

        /// <summary>
        /// Set by InitGrid from Session. It stays null when Session holds no project document and
        /// is passed on unchanged.
        /// </summary>
        protected XmlNode m_xmlNode;

        //类型
        private enum Type 
        { 
            Org, 
            Pos, 
            Emp, 
            Seach, 
            Job,
            JobCategory,
            Grade,
            Speciality,
            EmpType,
            SpecialityCategory,
            SpecialityLevel,
            DimissionReason
        };

        /// <summary>
        /// The getter expects a value already in ViewState. The setter ignores null, so a request
        /// without hdParam keeps the previously stored value.
        /// </summary>
        protected string CustomRootItemData
        {
            get { return this.ViewState["CustomRootItemData"].ToString(); }
            set
            {
                if (value != null)
                {
                    this.ViewState["CustomRootItemData"] = value;
                }
            }
        }

        #region Web 窗体设计器生成的代码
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
            this.dgItemList.GetDataSource += new System.EventHandler(dgItemList_GetDataSource);
            //
            this.cancel.Text = HRResource.GetResource("取消", "009020033877");
            this.imgsure.Text = HRResource.GetResource("确定", "009020033598");
        }
        #endregion

        #region 加载数据
        private void Page_Load(object sender, System.EventArgs e)
        {
            this.PrepareResources(typeof(F7SearchResult));
            m_type = Request.QueryString["type"];
            CustomRootItemData = Request.Form["hdParam"];
            m_searchtype = Request.QueryString["searchType"];
            m_Params = Request.QueryString["InParam"];
            // Set only when DisplayType is non-empty; otherwise pramdisplayField stays null and
            // F7Item gets a null display field.
            if (Request.QueryString["DisplayType"] != null && Request.QueryString["DisplayType"] != "" && Request.QueryString["DisplayType"] != string.Empty)
            {
                pramdisplayField = Request.QueryString["DisplayType"];
            }
            if (!IsPostBack)
            {
                // The scheme id is taken from the request only on first load; the hidden field
                // carries it into the block below.
                if (this.Request["schemaID"] != null && this.Request["schemaID"] != string.Empty)
                {
                    this.hdSchemeID.Value = this.Request["schemaID"];
                }
                SetKDGridRequireGenerateAttribute();
            }
            // A scheme overrides the query-string searchType and InParam with the values stored
            // under Schema/Advance.
            if (this.hdSchemeID.Value != "" && this.hdSchemeID.Value != null)
            {
                FilterSchema schema = new FilterSchema(new Guid(this.hdSchemeID.Value));
                XmlDocument doc = schema.Content;

                XmlNode node_Advance = doc.SelectSingleNode("//Schema/Advance");

                this.m_searchtype = node_Advance.SelectSingleNode("searchType").InnerText;
                this.m_Params = node_Advance.SelectSingleNode("conditionInParam").InnerText;

                this.m_conditionSqlStr = doc.SelectSingleNode("//Schema/Where").InnerText;
                // Caching the WHERE text and then clearing the hidden field means the scheme is
                // loaded once. Later postbacks take the ViewState branch instead.
                this.ViewState["ConditionSql"] = this.m_conditionSqlStr;
                this.hdSchemeID.Value = "";
            }
            else if (this.ViewState["ConditionSql"] != null)
            {
                this.m_conditionSqlStr = (string)this.ViewState["ConditionSql"];
            }
            else
            {
                m_conditionSqlStr = "";
            }

            // For example, "a,,b," splits into "a", "", "b", ""; the empty entries are dropped,
            // leaving _rangs as { "a", "b" }.
            string[] arryCustom = CustomRootItemData.Split(',');
            StringCollection scCustom = new StringCollection();
            for (int i = 0; i < arryCustom.Length; i++)
            {
                if (arryCustom[i].Length != 0)
                {
                    scCustom.Add(arryCustom[i]);
                }
            }
            this._rangs = new string[scCustom.Count];
            scCustom.CopyTo(this._rangs, 0);


            // Columns must exist before DataBind, and they are added in code on every request
            // because they are not designer-declared.
            this.InitGrid();


            this.dgItemList.ShowKDGridFooter = false;
            // The footer is hidden and page size equals the return cap, so up to 10000 rows appear
            // on a single page.
            dgItemList.PageSize = 10000;
            this.dgItemList.MaxReturn = 10000;
            dgItemList.DataBind();
        }

        #endregion

        #region DataGrid获取数据
        private void dgItemList_GetDataSource(object sender, System.EventArgs e)
        {
            KDGrid grid = (KDGrid)sender;

            DataTable dt = null;
            IF7Manager f7 = F7Manager.Instance.GetF7Search(m_type);
            // "fitem" managers delegate to a generic F7Item configured with m_type as the table
            // and the requested display field. Other managers run their own query.
            if (f7.Type == "fitem")
            {
                F7Item f7item = new F7Item();
                f7item.TableName = m_type;
                f7item.DisplayFieldName = pramdisplayField;
                dt = f7item.GetLastSearchResult(m_conditionSqlStr, this.m_xmlNode, _rangs);
            }
            else
            {
                dt = f7.GetLastSearchResult(m_conditionSqlStr, this.m_xmlNode, _rangs);
            }
            grid.DataSource = dt;

            // Sorting is switched on only when rows came back, so an empty grid offers no sort
            // links.
            if (dt != null && dt.Rows.Count > 0)
            {
                //如果查询结果数据不为空,则开启DataGrid控件的排序功能
                dgItemList.AutoSort = true;
            }
            else
            {
                dgItemList.AutoSort = false;//否则,不予开启排序功能
            }

            // The key field always comes from the manager, even when rows were fetched through
            // F7Item.
            grid.DataKeyField = f7.PrimaryKeyField;
        }
        #endregion

        private void InitGrid()
        {
            if (this.Session["F7ProjectDoc"] != null && this.Session["F7ProjectDoc"].ToString() != string.Empty)
            {
                XmlNode xmlNode = (XmlNode)this.Session["F7ProjectDoc"];
                m_xmlNode = xmlNode;

                // Each Variable node must carry all ten attributes read below; only a missing
                // columnWidth value is tolerated as empty.
                XmlNodeList xmlNodeList = xmlNode.SelectNodes("Project/Variable");
                for (int k = 0; k < xmlNodeList.Count; k++)
                {
                    bool flag = false;
                    string t = xmlNodeList[k].Attributes["table"].Value.Trim();
                    string n = xmlNodeList[k].Attributes["field"].Value.Trim();
                    string s = xmlNodeList[k].Attributes["fieldName"].Value.Trim();
                    string l = xmlNodeList[k].Attributes["showName"].Value.Trim();
                    string vt = xmlNodeList[k].Attributes["valueType"].Value.Trim();
                    string rt = xmlNodeList[k].Attributes["refTable"].Value.Trim();
                    string rf = xmlNodeList[k].Attributes["refField"].Value.Trim();
                    string sf = xmlNodeList[k].Attributes["showField"].Value.Trim();
                    string w = xmlNodeList[k].Attributes["columnWidth"].Value.Trim();
                    string c = xmlNodeList[k].Attributes["checked"].Value.Trim();

                    string tfName = t.ToLower().Trim() + "." + n.ToLower().Trim();

                    // Only variables whose checked attribute is "true", case-insensitive, become
                    // columns. The header comes from showName, the bound field and sort key from
                    // fieldName, and the width from columnWidth (e.g. "120px").
                    if (c.ToLower().Trim() == "true") { flag = true; }
                    if (flag)
                    {
                        BoundColumn col = new BoundColumn();
                        col.HeaderText = l;
                        col.DataField = s;
                        if (w != null && w != string.Empty)
                        {
                            col.HeaderStyle.Width = Unit.Parse(w);
                        }

                        col.ItemStyle.Wrap = true;
                        col.HeaderStyle.Wrap = true;
                        col.SortExpression = s;
                        dgItemList.Columns.Add(col);
                    }
                }
            }
        }

        /// <summary>
        /// 设置自动生成某些字段
        /// </summary>
        private void SetKDGridRequireGenerateAttribute()
        {
            // Matched case-insensitively after trimming. Types other than these three register no
            // extra generated attributes.
            switch (m_type.Trim().ToLower())
            { 
                case "employee":
                    this.dgItemList.RegisteRequireGenerateAttribute("positionId","PositionID");
                    break;
                case "orgunit":
                    this.dgItemList.RegisteRequireGenerateAttribute("code", "UnitCode");
                    this.dgItemList.RegisteRequireGenerateAttribute("fullname", "FULLNAME");
                    break;
                case "position":
                    this.dgItemList.RegisteRequireGenerateAttribute("UnitFullName", "UnitFullName");
                    break;
            }
        }
    }
}
