/*
 * Builds a yearly report that compares HR plan figures with positions for the user's permitted
 * units, and hands it to the browser as generated script text. On the first request, Page_Load
 * checks the user's permission codes and picks a reporting year and month. It then takes the
 * requested unit code from the query string or from a schema stored in session, limits it to the
 * permitted units, loads the data table and calls GetJavascriptString. That method fills
 * _javascript with per-row data assignments and m_vbscript with row-colouring branches. StatYear
 * and StatMonth live in ViewState, so the period chosen on the first request survives later
 * postbacks.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.SystemFrameworks;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using SystemManager = Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;

namespace HrWebUIV92.Report
{
    /// <summary>
    /// Summary description for HRPlanToPosition.
    /// </summary>
    public class YearlyHRPlanToPosition : KDBasePage
    {
        #region Fields
        //输出的Javascript脚本
        protected string _javascript;
        /// <summary>
        /// The grid gets two rows more than the data table; the generated VBScript addresses data
        /// row i as grid row i+3.
        /// </summary>
        protected int _rows;
        protected System.Web.UI.HtmlControls.HtmlInputHidden unitcode;
        protected System.Web.UI.HtmlControls.HtmlInputHidden statLevel;
        /// <summary>
        /// Filled only on the first request and read by GetJavascriptString; on postbacks it stays
        /// null.
        /// </summary>
        private DataTable _dtSource;
        /// <summary>
        /// Set as a side effect of GetJavascriptString, so it holds content only after that method
        /// has run.
        /// </summary>
        protected string m_vbscript;
        protected System.Web.UI.WebControls.Literal ltblob;
        #endregion

        #region Event Handlers
        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(YearlyHRPlanToPosition));

            // The returned id is passed back to LogEnd at the end of the handler to close this log
            // entry.
            int logId = SystemManager.K3Log.LogStart(this);
            string userName = WebUtils.GetCurrentUserName();
            User user = User.GetUser(userName);
            // Only super administrators get their stored default schema; the value is
            // JavaScript-string encoded so quotes or backslashes in it cannot end the literal
            // early.
            if (user.UserType == UserTypeEnum.SuperAdmin)
            {
                string userId = user.Owner.ID.ToString();
                LedgerSetup oSetup = new LedgerSetup();
                string blobstr = oSetup.GetDefaultSchema(userId, typeof(YearlyHRPlanToPosition).ToString());
                ltblob.Text = " var blobString = \"" + HttpUtility.JavaScriptStringEncode(blobstr) + "\";";
            }
            else
            {
                // Everyone else gets an empty blobString, so the client-side variable is always
                // declared.
                ltblob.Text = " var blobString = \"\";";
            }

            if (!this.Page.IsPostBack)
            {
                // A null result means the user has no permission scope for this function; the page
                // shows an alert, closes the window and Response.End stops all further processing.
                string[] s_unitcodes = WebUtils.GetPermissionCode(new Guid("8E786925-EC61-46ED-A4E4-532394E9C558"));
                if (s_unitcodes == null)
                {
                    string s = "<script>alert('" + HRResource.GetResource("您的权限范围为空，请与系统管理员联系！", "009020035417") + "');window.close();</script>";
                    Response.Write(s);
                    Response.End();
                }
                else
                {
                    // A reporting year earlier than the clock year covers all twelve months; the
                    // current or a later year stops at the current month number.
                    this.StatYear = BaseInfo.GetCurrentYear();
                    if (this.StatYear < DateTime.Now.Year)
                    {
                        this.StatMonth = 12;
                    }
                    else
                    {
                        this.StatMonth = DateTime.Now.Month;
                    }
                    string unitCode = string.Empty;
                    if (Request.QueryString["UnitCode"] == null || Request.QueryString["UnitCode"] == "")
                    {
                        //从sessions中得到前台传来的报表单元格查询条件
                        System.Xml.XmlDocument schemaDoc = SchemaSessionFactory.Instance.GetSchemaContentFromSession(Request["Type"]);
                        // Used when no UnitCode comes in the query string; the schema is taken
                        // from session under the key in Request["Type"].
                        Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.SchemaContentParser parser =
                                new Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.SchemaContentParser(schemaDoc, false);

                        // The Advance text must hold at least two '|'-separated fields; the second
                        // one is the unit code, and fewer fields throw an index error.
                        string[] queryStrings = parser.Advance.InnerText.Split('|');
                        unitCode = queryStrings[1];
                    }
                    else
                    {
                        unitCode = Request.QueryString["UnitCode"];
                    }


                    // Only the part of the requested range that the user may see is queried; an
                    // empty intersection gets the same alert, but closes through parent.f_close.
                    string selectScopeCode = FunctionUtils.getRangesIntesection(unitCode, s_unitcodes);
                    if (selectScopeCode == "")
                    {
                        string s = "<script>alert('" + HRResource.GetResource("您的权限范围为空，请与系统管理员联系！", "009020035417") + "');parent.f_close();</script>";
                        Response.Write(s);
                        Response.End();
                    }
                    else
                    {
                        _dtSource = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.GetYearlyHRPlanToPosition(this.StatYear, this.StatMonth, selectScopeCode,0);

                        //构造行数
                        _rows = _dtSource.Rows.Count + 2;
                        _javascript = GetJavascriptString();
                    }
                }


            }

            SystemManager.K3Log.LogEnd(logId, 0);
        }
        #endregion

        #region Properties
        //统计年
        protected int StatYear
        {
            get
            {
                if (this.ViewState["StatYear"] == null)
                {
                    return DateTime.Now.Year;
                }
                return Convert.ToInt32(this.ViewState["StatYear"]);
            }
            set
            {
                this.ViewState["StatYear"] = value;
            }
        }
        //统计月
        protected int StatMonth
        {
            get
            {
                if (this.ViewState["StatMonth"] == null)
                {
                    return DateTime.Now.Month;
                }
                return Convert.ToInt32(this.ViewState["StatMonth"]);
            }
            set
            {
                this.ViewState["StatMonth"] = value;
            }
        }
        #endregion

        private new string GetJavascriptString()
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder sbVBS = new StringBuilder();

            // Each data row becomes a one-based rowdata entry whose cells are joined by '|' with a
            // trailing '|', plus a matching rowid entry.
            for (int i = 0; i < _dtSource.Rows.Count; i++)
            {
                sb.Append("document.dict.rowdata[" + (i + 1).ToString() + "] = '");

                for (int j = 0; j < _dtSource.Columns.Count; j++)
                {
                    bool bJudge = false;
                    // Columns 0 to 5 are always shown; from column 6 on, cells fall into blocks of
                    // seven per month index. For example, j=6 gives month 0, remainder 1; j=12
                    // gives month 1, remainder 0 and is never masked; j=13 gives month 1,
                    // remainder 1.
                    if (j > 5) // 空，一真实结构报表的格式
                    {
                        int month = (j - 5) / 7;

                        // A cell is replaced by "--" only when its month lies after the reporting
                        // period and it is not the first column of a seven-column block.
                        if (IsOverCurrentMonth(month) && ((j - 5) % 7 > 0))
                            bJudge = true;
                    }

                    string value = string.Empty;
                    if (bJudge)
                    {
                        value = "--";
                    }
                    else
                    {
                        value = _dtSource.Rows[i][j].ToString();
                    }
                    // 如果是小计，则修改颜色。
                    if (value.Trim() == "小计" || value.Trim() == "合计")
                    {
                        bool isSubtotal = value.Trim() == "小计";
                        value = GetResString(value.Trim());

                        if (isSubtotal)
                        {
                            // Every fragment starts with elseif, so m_vbscript is only valid
                            // VBScript when placed after an opening if branch.
                            sbVBS.Append("elseif (lRow = " + (i + 3) + ") then");
                            sbVBS.Append("\n");
                            sbVBS.Append("strMsg = GetRowData(lRow -1)");
                            sbVBS.Append("\n");
                            sbVBS.Append("clrBack = RGB(223,234,225)");
                            sbVBS.Append("\n");
                        }
                        else
                        {
                            sbVBS.Append("elseif (lRow = " + (i + 3) + ") then");
                            sbVBS.Append("\n");
                            sbVBS.Append("strMsg = GetRowData(lRow -1)");
                            sbVBS.Append("\n");
                            sbVBS.Append("clrBack = RGB(208,247,215)");
                            sbVBS.Append("\n");
                        }
                    }
                    // Values sit inside a single-quoted JavaScript literal, so ASCII apostrophes
                    // are replaced with a full-width quote.
                    value = value.Replace("'", "’");
                    sb.Append(value);
                    sb.Append("|");
                }
                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (i + 1).ToString() + "] = " + (i + 1).ToString() + ";");
                sb.Append("\n");
            }
            m_vbscript = sbVBS.ToString();
            return sb.ToString();
        }

        /// <summary>
        /// Any year before the clock year always yields false. A later year always yields true, and
        /// in the current year only months after the current month count as over.
        /// </summary>
        private bool IsOverCurrentMonth(int month)
        {
            if ((this.StatYear > DateTime.Now.Year) ||
               (this.StatYear == DateTime.Now.Year && month > DateTime.Now.Month))
                return true;
            else
                return false;
        }

        #region Web Form Designer generated code
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs first so that Page_Load is attached before the base Load
            // cycle fires.
            base.OnInit(e);
        }

        private string GetResString(string chsName)
        {
            // For "zh-cht" and "en", input other than the two known labels returns an empty
            // string; any other culture returns the input unchanged.
            string cultureName = CultureName.ToLower();
            switch (cultureName)
            {
                case "zh-cht":
                    if (chsName == "小计")
                        return "小計";
                    else if (chsName == "合计")
                        return "合計";
                    else
                        return string.Empty;
                case "en":
                    if (chsName == "小计")
                        return "Subtotal";
                    else if (chsName == "合计")
                        return "Total";
                    else
                        return string.Empty;
                default:
                    return chsName;
            }
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new EventHandler(Page_Load);
        }
        #endregion
    }
}
