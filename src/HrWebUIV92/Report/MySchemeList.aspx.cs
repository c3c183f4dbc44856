/*
 * Lists one user's saved report query schemas in a grid under a scheme category and opens the
 * selected one. Page_Load reads parentid, isfav, emid, type and PaClsTypeID from the query string
 * into fields. It resolves parentId to a category code, which GetDataSource uses whenever the grid
 * asks for data. A grid command or the wizard link puts a schema ID in hdSchemaId.
 * OpenSelectedReport or click_lbReportDetail then builds a URL and writes JavaScript into ltscript
 * to open it in a window sized from availHeight and availWidth. GetUrl also loads the schema's
 * content into the session, and clears the SQL session keys when it cannot.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using HRWebUI.Report;

namespace HrWebUIV92.Report
{
    public class MySchemeList : Kingdee.HR.Base.KDBasePage
    {

        #region properties
        /// <summary>
        /// Filled through its GetDataSource event, with the "ID" column as the row key.
        /// </summary>
        protected Kingdee.Web.UI.WebControls.KDGrid dgItemList;

        protected LinkButton lbWizard;

        protected LinkButton lbReportDetail;

        protected Label CurrentLocal;

        protected System.Web.UI.HtmlControls.HtmlInputHidden hdSchemaId;

        protected Literal ltscript;


        protected string schemaName;
        /// <summary>
        /// Category code for the current parentId; it filters both the personal and the favourite
        /// schema queries.
        /// </summary>
        protected string parentCode;
        protected string emid;
        /// <summary>
        /// 0 lists the personal schemas; any other value lists favourites (see GetDataSource).
        /// </summary>
        private int type;

        public string parentId;
        public string ownerId;
        public string isFav;
        public string paClsTypeID;
        protected LinkButton lbRadioChanged;
        /// <summary>
        /// The client fills these hidden fields with the available window size; they are
        /// JavaScript-encoded into the window features string.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden availHeight;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdRadio;
        protected System.Web.UI.HtmlControls.HtmlInputHidden availWidth;
        #endregion

        #region Overriden methods
        //初始化Grid表格
        private void InitialGrid()
        {
            // Portal styling indexes columns 0–3 directly, so the grid must define at least four
            // columns.
            if (IsLoginFromPortal)
            {
                this.dgItemList.BorderWidth = Unit.Pixel(0);

                this.dgItemList.BorderStyle = BorderStyle.None;
                this.dgItemList.BorderColor = System.Drawing.Color.FromName("#A2B2BC");
                dgItemList.Style.Add("table-layout", "fixed");
                this.dgItemList.Style.Add("border-top", "0px none #A2B2BC");
                this.dgItemList.Style.Add("border-bottom", "1px solid #A2B2BC");
                this.dgItemList.Style.Add("border-left", "0px none #A2B2BC");
                this.dgItemList.Style.Add("border-right", "0px none #A2B2BC");
                dgItemList.Columns[0].HeaderStyle.Wrap = false;
                dgItemList.Columns[1].HeaderStyle.Wrap = false;
                dgItemList.Columns[2].HeaderStyle.Wrap = false;
                dgItemList.Columns[3].HeaderStyle.Wrap = false;
                dgItemList.Columns[0].HeaderStyle.Width = Unit.Pixel(27);
                dgItemList.Columns[0].ItemStyle.CssClass = "cellBorder";
                dgItemList.Columns[1].ItemStyle.CssClass = "cellBorder";
                dgItemList.Columns[2].ItemStyle.CssClass = "cellBorder";
                dgItemList.Columns[3].ItemStyle.CssClass = "cellBorder";
                dgItemList.Columns[0].HeaderStyle.CssClass = "headerBorder";
                dgItemList.Columns[1].HeaderStyle.CssClass = "headerBorder";
                dgItemList.Columns[2].HeaderStyle.CssClass = "headerBorder";
                dgItemList.Columns[3].HeaderStyle.CssClass = "headerBorder";
            }

            //设置表头表显名称
            dgItemList.Columns[1].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("报表查询方案名称", "009020034879");
            dgItemList.Columns[2].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("查询方案说明", "009020034880");
            dgItemList.Columns[3].HeaderText = Kingdee.ERP.HRMS.Common.HRResource.GetResource("方案提供者", "009020034881");
        }

        //获取Grid数据源
        private void dgItemList_GetDataSource(object sender, EventArgs e)
        {
            // Keying on "ID" makes each row's data key the schema ID.
            this.dgItemList.DataSource = GetDataSource();
            this.dgItemList.DataKeyField = "ID";
        }
        #endregion

        #region Page Event Handler
        //页面加载事件
        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(MySchemeList));
            TrimForPortal();
            ltscript.Text = "";
            // A missing parentid gets a fixed default GUID. A parentid present in the request
            // replaces it further down, even when it is empty.
            if (Request["parentid"] == null || Request["parentid"] == string.Empty)
            {
                parentId = "BDC25650-8BDE-1698-BA8C-169888169888";
            }
            if (Request["isfav"] == null || Request["isfav"] == string.Empty)
                isFav = "0";
            else
                isFav = Request["isfav"].ToString();
            if (Request["emid"] == null || Request["emid"] == string.Empty)
            {
                // Without emid the owner is the connection's user. With emid, the employee is
                // loaded by that GUID and its user ID is used.
                ownerId = this.ConnectionInfo.UserID;
                emid = string.Empty;
            }
            else
            {
                emid = Request["emid"].ToString();
                Employee emp = new Employee(new Guid(emid));
                ownerId = emp.userID.ToString();
            }
            if (Request["type"] == null || Request["type"] == string.Empty)
            {
                type = 0;
            }
            else
            {
                // int.Parse throws when type is not numeric.
                type = int.Parse(Request["type"].ToString());
            }
            if (Request["PaClsTypeID"] == null || Request["PaClsTypeID"] == string.Empty)
            {
                paClsTypeID = "0";
            }
            else
            {
                paClsTypeID = Request["PaClsTypeID"].ToString().Trim();
            }
            if (Request["parentid"] != null)
                parentId = Request["parentid"].ToString();
            Guid eid = System.Guid.Empty;
            // With parentid missing, eid becomes the default GUID. With parentid present but
            // empty, parentId is "" and eid stays Guid.Empty.
            if (parentId != null && Request["parentid"] != "")
            {
                eid = new System.Guid(parentId);
            }
            // Computed on every request, postbacks included, because GetDataSource needs it
            // whenever the grid rebinds.
            parentCode = CategorySchemes.GetSchemeTypeCode(eid);
            if (!IsPostBack)
            {
                InitialGrid();

                CurrentLocal.Text = strCurrentLocal(eid);
                // DataBind raises the grid's GetDataSource event, which fills it through
                // GetDataSource.
                dgItemList.DataBind();

            }
        }
        #endregion
        //取得Grid数据
        protected DataTable GetDataSource()
        {
            DataTable dt;
            Employee em;
            //判断查询条件的个人Id为空时，默认为当前用户
            if (Request["emid"] == null || Request["emid"] == string.Empty)
                em = WebUtils.CurrentEmployee;
            else
                em = new Employee(new System.Guid(Request["emid"].ToString()));
            //type=0 列出个人的查询方案列表
            if (type == 0)
            {
                // The personal list needs both the employee ID and the user ID; the favourite list
                // uses only the user ID.
                dt = CategorySchemes.GetSchemaListByEmployee(em.ID, em.userID, parentCode);
            }
            //type=1 列出个人的常用查询方案列表
            else
            {
                dt = CategorySchemes.GetFavSchemaListByEmployee(em.userID, parentCode);
            }

            return dt;
        }

        #region Overriden methods
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.lbWizard.Click += new System.EventHandler(this.click_lbWizard);
            this.lbReportDetail.Click += new System.EventHandler(this.click_lbReportDetail);
            this.dgItemList.GetDataSource += new System.EventHandler(this.dgItemList_GetDataSource);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// In the portal, returns HTML spans holding the category name followed by the code.
        /// Otherwise returns plain text: code, three tabs, then name.
        /// </summary>
        protected string strCurrentLocal(System.Guid schemeid)
        {
            if (IsLoginFromPortal)
            {
                return string.Format("<span style='font-size:12px;font-weight:bold;'>{0}</span><span style='font-size:12px;color:#1f7be5;'>({1}{2})</span>",
                                                           CategorySchemes.GetSchemeTypeName(schemeid),
                                                           HRResource.GetResource("当前类别编码：", "009020034875"),
                                                            CategorySchemes.GetSchemeTypeCode(schemeid));
            }
            return Kingdee.ERP.HRMS.Common.HRResource.GetResource("当前类别编码：", "009020034875") +
                CategorySchemes.GetSchemeTypeCode(schemeid) + "\t\t\t" +
                Kingdee.ERP.HRMS.Common.HRResource.GetResource("当前类别名称：", "009020034878") +
                CategorySchemes.GetSchemeTypeName(schemeid);
        }

        //点查看报表详细信息
        private void click_lbReportDetail(object sender, EventArgs e)
        {


            // With nothing selected, the detail link does nothing.
            if (hdSchemaId.Value == string.Empty || hdSchemaId.Value == null)
                return;

            try
            {
                System.Guid schemaid = new Guid(this.hdSchemaId.Value);
                //
                // 取得schema id 所连接的报表，
                //
                string reportName = CategorySchemes.GetSchemeReportName(schemaid);

                string url = SchemeUrl.GetFilterUrl(reportName);
                string features = "left=0,top=0,height=" + HttpUtility.JavaScriptStringEncode(availHeight.Value) + ",width=" + HttpUtility.JavaScriptStringEncode(availWidth.Value) + ",center=yes,help=no,resizable=yes,status=no,scroll=yes";
                if (url == null || url == "")
                {
                    this.ltscript.Text = "alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("此报表暂时不支持详细条件查询！", "009020034890") + "');";
                    return;
                }
                else
                {
                    // URLs that contain the {PaClsTypeID} placeholder go to the client-side
                    // RepClsIDAndOpenWindow function; all other URLs open directly with
                    // window.open.
                    if (url.IndexOf("{PaClsTypeID}") > -1)
                    {
                        this.ltscript.Text = "RepClsIDAndOpenWindow('" + url + "');";
                    }
                    else
                    {
                        this.ltscript.Text = "window.open('" + url + "','_blank','" + features + "')";
                    }
                }
            }
            catch
            {
                this.ltscript.Text = "alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("此报表暂时不支持详细条件查询！", "009020034890") + "');";

            }
            return;
        }

        /// <summary>
        /// Builds the report URL for a schema ID, first storing the schema content and report name
        /// in the session through SetReportSession. "TGFX" reports take the ID from hdSchemaId, and
        /// other reports take schema.Id. Any exception, including a null or malformed id failing in
        /// the Guid constructor, clears the four SQL session keys and returns null, which callers
        /// show as unsupported.
        /// </summary>
        public string GetUrl(string id)
        {

            try
            {
                Guid schemaid = new Guid(id);
                if (id != null && id != "")
                {
                    FilterSchema schema = new FilterSchema(schemaid);
                    string url = "";
                    //
                    // 取得shcema id 所对应的 report name
                    //
                    string reportName = schema.ReportName;
                    SchemeUrl.SetReportSession(schema.Content, reportName);
                    switch (reportName)
                    {
                        case "TGFX":
                            url = SchemeUrl.GetReportUrl(reportName, hdSchemaId.Value);
                            break;
                        default:
                            url = SchemeUrl.GetReportUrl(reportName, schema.Id.ToString());
                            break;
                    }
                    return url;
                }
                else
                {
                    Session["sqlselect"] = "";
                    Session["sqlwhere"] = "";
                    Session["sqlorder"] = "";
                    Session["sqlwhereadvance"] = "";

                    return null;
                }
            }
            catch
            {
                Session["sqlselect"] = "";
                Session["sqlwhere"] = "";
                Session["sqlorder"] = "";
                Session["sqlwhereadvance"] = "";

                return null;

            }
        }

        //打开报表
        private void click_lbWizard(object sender, EventArgs e)
        {
            OpenSelectedReport();
        }
        //打开报表，打开报表前必须先选中报表
        private void OpenSelectedReport()
        {
            // Unlike the detail link, opening with no selection throws instead of returning
            // quietly.
            if (hdSchemaId.Value == string.Empty || hdSchemaId.Value == null)
                throw new Exception("the schemaId is null");

            string id = this.hdSchemaId.Value;
            try
            {
                Guid schemaid = new Guid(this.hdSchemaId.Value);
                string url = this.GetUrl(id);
                string features = "left=0,top=0,height=" + HttpUtility.JavaScriptStringEncode(availHeight.Value) + ",width=" + HttpUtility.JavaScriptStringEncode(availWidth.Value) + ",center=yes,help=no,resizable=yes,status=no,scroll=yes";

                if (url == null || url == "")
                {
                    // A null or empty URL, including GetUrl's failure result, shows a localized
                    // alert instead of opening a window.
                    this.ltscript.Text = "alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("此报表暂时不支持直接查询报表数据！", "009020034892") + "');";
                    return;
                }
                else
                {
                    if (url.IndexOf("{PaClsTypeID}") > -1)
                    {
                        this.ltscript.Text = "RepClsIDAndOpenWindow('" + url + "');";
                    }
                    else
                    {
                        this.ltscript.Text = "window.open('" + url + "','_blank','" + features + "')";
                    }
                }
            }
            catch
            {
                // If anything throws, falls back to StatAnalysisRptDetail.aspx with the encoded
                // schema ID, in an 800×600 window.
                string url = "../Report/StatAnalysisRptDetail.aspx?RptID=" + HttpUtility.JavaScriptStringEncode(this.hdSchemaId.Value);

                string features = "width=800,height=600,status=no,toolbar=no,menubar=yes,location=no, scrollbars=yes, resizable=yes";

                string resource = Kingdee.ERP.HRMS.Common.HRResource.GetResource("查看报表详细资料", "009020034889");
                this.ltscript.Text = "window.open('" + url + "','_blank','" + features + "')";

            }
            return;
        }

        /// <summary>
        /// In the portal, the grid gets a solid border and a 20px header row. Otherwise only the
        /// category label is restyled blue and bold.
        /// </summary>
        private void TrimForPortal()
        {
            if (IsLoginFromPortal)
            {
                this.dgItemList.BorderStyle = BorderStyle.Solid;
                this.dgItemList.HeaderStyle.Height = Unit.Pixel(20);
                return;
            }
            this.CurrentLocal.ForeColor = System.Drawing.Color.Blue;
            this.CurrentLocal.Font.Bold = true;
        }


        protected void dgItemList_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Only data rows are touched. In the portal each row shows the lbnOpenSelectedReport
            // link and hides Label1; outside it the reverse.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                if (!IsLoginFromPortal)
                {
                    ((LinkButton)e.Item.FindControl("lbnOpenSelectedReport")).Visible = false;
                    ((Label)e.Item.FindControl("Label1")).Visible = true;
                }
                else
                {
                    ((LinkButton)e.Item.FindControl("lbnOpenSelectedReport")).Visible = true;
                    ((Label)e.Item.FindControl("Label1")).Visible = false;
                }

            }
        }

        protected void dgItemList_ItemCommand(object source, DataGridCommandEventArgs e)
        {
            if (e.CommandName == "OpenSelectedReport")
            {
                // Stores the row's schema ID in hdSchemaId, because OpenSelectedReport reads the
                // selection from that field.
                this.hdSchemaId.Value = e.CommandArgument.ToString();
                OpenSelectedReport();
            }
        }
    }
}
