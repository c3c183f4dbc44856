/*
 * Advanced filter-scheme editor. A first request with doDelete=true drops the scheme named by
 * SchemaId and writes a plain-text result in place of a page. Any other first request builds the
 * page: the range permission code, the multi-table drop-down and the condition markup taken from a
 * per-user filter XML document. That document is cached in session as PreviseReportFilterDocument,
 * and the chosen table as SelectedMultiTable, so postbacks can reuse them. Saving turns
 * URL-encoded hidden fields posted by client script into scheme content, creates or updates a
 * FilterSchema, and emits script that sets pageReturnValue to the scheme ID.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.MessageSystem;

namespace HRWebUI.MessageCenter
{
    /// <summary>
    /// PreviseAdvSearch 的摘要说明。
    /// </summary>
    public class PreviseAdvSearch : Kingdee.HR.Base.KDBasePage
    {
		protected System.Web.UI.WebControls.DropDownList ddlMultiTables;
		protected System.Web.UI.WebControls.Literal ltscript;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdSchemeID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden constr;
		protected System.Web.UI.HtmlControls.HtmlInputHidden sqlstr;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdSelect;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdSort;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdWhere;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdAdvance;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdStatMode;
		protected System.Web.UI.WebControls.LinkButton lbSave;
		protected System.Web.UI.WebControls.LinkButton lbDelete;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdQueryName;
		protected System.Web.UI.WebControls.Literal ltCondition;
		protected System.Web.UI.HtmlControls.HtmlInputHidden schemename;

		#region 添加人员和职位范围代码
        /// <summary>
        /// Kept in view state, so a postback that rebuilds the conditions on a table change still
        /// has the value set on the first request.
        /// </summary>
        protected string RangesCode
        {
            get
            {
                if (ViewState["RangesCode"] == null)
                    return string.Empty;
                else
                    return ViewState["RangesCode"].ToString();
            }
            set { ViewState["RangesCode"] = value; }
        }
		#endregion

		#region 获取保存滤案方案的UserId
		/// <summary>
		/// 获取保存滤案方案的UserId
		/// </summary>
		protected Guid UserId
		{
			get
			{
                if (ViewState["UserId"] != null)
                    return new Guid(ViewState["UserId"].ToString());

                // The current user's ID is cached in view state on first read, so later postbacks
                // reuse the same ID.
                Guid id = WebUtils.CurrentUser.ID;
                ViewState["UserId"] = id;

                return id;
			}
		}
		#endregion

		/// <summary>
		/// Refreshed on every load from the authenticated identity name; it is the key init_Scheme
		/// uses to fetch the filter document.
		/// </summary>
		protected string userAccount = "";

		#region 页面加载
		private void Page_Load(object sender, System.EventArgs e)
		{
            //加载资源文件中的语言资源
            base.PrepareResources(typeof(PreviseAdvSearch));

			userAccount = System.Web.HttpContext.Current.User.Identity.Name;

			// Cleared on each load so a script set by an earlier response is not emitted again.
			this.ltscript.Text = string.Empty;

			if (!this.IsPostBack)
			{
				hdSchemeID.Value = Request["SchemaId"];
				// doDelete is compared trimmed and case-insensitively, so "TRUE " also deletes; an
				// absent or other value takes the build branch.
				if ((Request["doDelete"] != null) && (Request["doDelete"] != string.Empty) && (Request["doDelete"].ToLower().Trim() == "true"))//执行删除操作
				{
					// With a blank or Guid.Empty scheme ID, nothing is deleted and the page is not
					// built either. Text that is not a GUID throws from new Guid.
					if ((hdSchemeID.Value != null) && (hdSchemeID.Value != "" && new Guid(hdSchemeID.Value) != Guid.Empty))
						Delete();
				}
				else
				{
                    //增加对范围管理的支持
                    RangesCode= WebUtils.GetPermissionCodeString(new Guid("2F980784-4DC4-4570-8034-80030DA9602E"));

					// RangesCode is set above first because init_Scheme leads to Init_Conditions,
					// which substitutes it into the condition markup.
					this.Init_MultiTableList();
					this.init_Scheme();
				}
			}
		}
		#endregion
		
		#region 初始化多表信息
		/// <summary>
		/// Fills the drop-down with a blank item, then one item per multi-table row, and preselects
		/// a table. The preselected table comes from the edited scheme's Advance content when a
		/// scheme ID is present, or else from the session.
		/// </summary>
		private void Init_MultiTableList()
		{
			
			Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.ReportRefData refData = new ReportRefData("CustomEmpDetailInfo");

			DataTable multiTables = refData.MultiTableInfo;

			// The blank item at index 0 shifts every table by one, so the list holds Rows.Count +
			// 1 items.
			ListItem li = new ListItem();
			li.Text = "";
			li.Value = "";	
	
			this.ddlMultiTables.Items.Add(li);

			for(int i=0;i<multiTables.Rows.Count;i++)
			{
				ListItem item = new ListItem();
				// Session["CurrentLanguage"] must be set. It is lowercased first: "en" shows
				// TableEnName, "zh-cht" shows TableChtName, and anything else shows TableName.
				switch (this.Session["CurrentLanguage"].ToString().ToLower())
				{
					case "en":
						item.Text = multiTables.Rows[i]["TableEnName"].ToString();
						break;
					case "zh-cht":
						item.Text = multiTables.Rows[i]["TableChtName"].ToString();
						break;
					default :
						item.Text = multiTables.Rows[i]["TableName"].ToString();
						break;
				}
				
				item.Value = multiTables.Rows[i]["TableID"].ToString();

                this.ddlMultiTables.Items.Add(item);
			}

			if (this.hdSchemeID.Value!=null && this.hdSchemeID.Value != string.Empty )
			{
                Guid id = new Guid(this.hdSchemeID.Value);

                if (id != Guid.Empty)
                {
                    ISchema schema = SchemaFactory.Instance.CreateSchema(id);

                    SchemaContentParser parser = new SchemaContentParser(schema.Content,true);

                    // The text before the first '~', trimmed, is the table ID; for example, "A~B"
                    // selects the item whose value is "A".
                    string[] tables = parser.Advance.InnerText.Split('~');
                    // j runs up to Rows.Count inclusive because of the extra blank item; for
                    // example, 3 tables give items 0 to 3.
                    for (int j = 0; j <= multiTables.Rows.Count; j++)
                    {
                        if (this.ddlMultiTables.Items[j].Value == tables[0].Trim())
                        {
                            this.ddlMultiTables.Items[j].Selected = true;
                            // A match also becomes the session selection, so later loads without a
                            // scheme ID select the same table again.
                            this.Session["SelectedMultiTable"] = this.ddlMultiTables.SelectedItem.Value;
                            break;
                        }
                    }
                }				
			}
			else if (this.Session["SelectedMultiTable"] != null)
			{
				for(int i=0;i<=multiTables.Rows.Count;i++)
				{
					if (this.ddlMultiTables.Items[i].Value == this.Session["SelectedMultiTable"].ToString())
					{
                        this.ddlMultiTables.Items[i].Selected = true;
                        break;
					}
				}				
			}
		    
			this.ddlMultiTables.DataBind();
		}

		#region 选择不同的多表
		
		/// <summary>
		/// Stores the new table choice in session and rebuilds the condition markup for it.
		/// </summary>
		private void ddlMultiTables_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.Session["SelectedMultiTable"]=this.ddlMultiTables.SelectedItem.Value.ToString();

			this.init_Scheme();
		}
		#endregion

		#endregion
		#region 初始化方案信息
		/// <summary>
		/// Fetches the filter document for "PreviseAdvSearch" and userAccount, and caches it in
		/// session for CreateSchemaContent. It then takes the Report node whose currentInfo equals
		/// the current culture name, such as "zh-CN".
		/// </summary>
		private void init_Scheme()
		{
            //初始化Document
			XmlDocument doc= null;
			FilterXmlDoc FXD=new FilterXmlDoc();
			doc=FXD.GetXmlDoc("PreviseAdvSearch", this.userAccount);
			
			this.Session["PreviseReportFilterDocument"] = doc;
			
			XmlNode node=doc.SelectSingleNode("descendant::Report[@currentInfo='"+Kingdee.ERP.HRMS.Common.HRResource.GetCultureInfo().Name+"']");
		   	this.Init_Conditions(node);
		}
		#endregion

		#region 从方案中读取信息，显示在页面中
		/// <summary>
		/// Builds the condition markup from the template's Condition XML, with every "RangesCode"
		/// token replaced. When the scheme ID is a non-empty GUID, that scheme's saved
		/// ConditionsXML is appended. The result goes unescaped into ltCondition for client script.
		/// </summary>
		private void Init_Conditions(XmlNode xmlNode)
		{
			
			XmlNode conditionNode = xmlNode.SelectSingleNode("Condition");
			
			string strCond = conditionNode.InnerXml.Replace("RangesCode",this.RangesCode);
			
			if (this.hdSchemeID.Value !=null && this.hdSchemeID.Value != "" && new Guid(this.hdSchemeID.Value) != Guid.Empty)
			{
				Guid id = new Guid(this.hdSchemeID.Value);
				FilterSchema s = new FilterSchema(id);
				
				
				//获取方案中的过滤条件信息
				string SchemaConditionXml = s.ConditionsXML;
				
				strCond += SchemaConditionXml;
			}

			this.ltCondition.Text = strCond;
		}
		#endregion

		#region Create Schema
		/// <summary>
		/// URL-decodes the select, where, sort, advance and stat-mode hidden fields, takes the FROM
		/// table from the cached filter document, and has SchemaFactory build the scheme document.
		/// init_Scheme must have run in this session, or this throws.
		/// </summary>
		private XmlDocument CreateSchemaContent()
		{
			string strSelect = Server.UrlDecode(hdSelect.Value);
			string strWhere = Server.UrlDecode(hdWhere.Value);
			string strSort = Server.UrlDecode(hdSort.Value);
			string strAdvance = Server.UrlDecode(hdAdvance.Value);	
            string strStatMode = Server.UrlDecode(hdStatMode.Value);

			string fromTable = "";

            if (this.Session["PreviseReportFilterDocument"] == null)
			    throw new Exception("the ReportFilterDocument is null");
			
            XmlDocument doc = (XmlDocument)this.Session["PreviseReportFilterDocument"];
			// Only the first matching FromTable is used; if it is missing or is not an element,
			// fromTable stays empty.
			XmlNode xn = doc.SelectSingleNode ("./ReportList/Report/From/FromTable");
            if(xn != null&&xn.NodeType==XmlNodeType.Element)
			{
                fromTable = xn.InnerXml;
			}
			
			//生成Document类型的Schema
			XmlDocument document = SchemaFactory.Instance.CreateSchemaContent(strSelect, fromTable, strWhere, strSort, strAdvance, strStatMode, "", "");
			
			return document;
		}
		#endregion
	
		#region 保存方案
		/// <summary>
		/// A non-empty GUID other than Guid.Empty means an existing scheme to update. Otherwise
		/// Create stores the new ID in hdSchemeID, so the script below always receives the saved
		/// scheme's ID.
		/// </summary>
		private void lbSave_Click(object sender, System.EventArgs e)
		{
			//edit
			if (hdSchemeID.Value != null && hdSchemeID.Value != "" && new Guid(hdSchemeID.Value) != Guid.Empty)
			{
				this.Edit();
			}
			else
			{
				this.Create();
			}
			ltscript.Text = "pageReturnValue='" + hdSchemeID.Value + "';";
		}

		#region 保存变更的Schema
		/// <summary>
		/// The name defaults to "PreviseProject", or is the name of the project given by
		/// PreviseProjectID; the new GUID text is then appended, so each new scheme name is
		/// distinct.
		/// </summary>
		private void Create()
		{
            string strName = "PreviseProject";
            Guid ID = Guid.NewGuid();
            if (Request["PreviseProjectID"] != null && Request["PreviseProjectID"] != "")
            {
                strName = PreviseProject.GetPreviseProject(new Guid(Request["PreviseProjectID"])).Name;
            }
            strName += ID.ToString();
			string queryName = "PreviseAdvSearch";

			// constr must carry at least three '$'-separated parts, which become the last three
			// arguments in order; for example, "a$b$c" passes a, b and c, and any further parts
			// are ignored.
			string[] sArrTempString = this.constr.Value.Split('$');

			XmlDocument resultDoc = this.CreateSchemaContent();
            FilterSchema.CreateSchema(ID, UserId, strName, queryName, false, false, false, resultDoc.InnerXml, sArrTempString[0], sArrTempString[1],sArrTempString[2]);

			hdSchemeID.Value = ID.ToString();
		}
		#endregion

        #region 编辑方案
        /// <summary>
        /// Uses the same name and constr rules as Create but adds no GUID suffix, and updates the
        /// existing scheme in place; the owner and query name are not passed.
        /// </summary>
        private void Edit()
        {
            string strName = "PreviseProject";
            if (Request["PreviseProjectID"] != null && Request["PreviseProjectID"] != "")
            {
                strName = PreviseProject.GetPreviseProject(new Guid(Request["PreviseProjectID"])).Name;
            }
            string[] sArrTempString = this.constr.Value.Split('$');
            XmlDocument resultDoc = this.CreateSchemaContent();

            FilterSchema.UpdateSchema(new Guid(hdSchemeID.Value), strName, false, false, false, resultDoc.InnerXml, sArrTempString[0], sArrTempString[1], sArrTempString[2]);
        }
        #endregion

		#endregion

		#region 删除方案
		/// <summary>
		/// Drops the scheme, then writes a plain-text result and ends the response, so no page
		/// markup follows the text.
		/// </summary>
		private void Delete()
		{
			string str = "";
			try
			{
                Guid schemeId = new Guid(hdSchemeID.Value);
				
                FilterSchema.Drop(schemeId);
			}
			catch
			{
				str = "false";
			}
			str = "true";
			this.Response.Clear();
			this.Response.Write(str);
			this.Response.End();
		}
		#endregion

		#region 删除方案，关闭窗口
		/// <summary>
		/// Drops the scheme and also removes its ID from PreviseRule records, then clears
		/// pageReturnValue and closes the window. With a blank ID, only the window closes.
		/// </summary>
		private void lbDelete_Click(object sender, System.EventArgs e)
		{
			if (hdSchemeID.Value != null && hdSchemeID.Value != "")
			{
				Guid schemeId = new Guid(hdSchemeID.Value);
				FilterSchema.Drop(schemeId);
                PreviseRule.DeleteSchemaID(schemeId);
			}
			this.ltscript.Text = "pageReturnValue = '';window.close();";
		}
		#endregion

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// 设计器生成的方法。不能使用代码编辑器修改此方法的内容。
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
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
            this.ddlMultiTables.SelectedIndexChanged += new System.EventHandler(this.ddlMultiTables_SelectedIndexChanged);
            this.lbSave.Click += new System.EventHandler(this.lbSave_Click);
            this.lbDelete.Click += new System.EventHandler(this.lbDelete_Click);
          
        }
        #endregion
    }
}
