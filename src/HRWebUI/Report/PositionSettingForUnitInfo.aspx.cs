/*
 * Builds a position-setting headcount report grouped by organizational unit and emits it as script
 * text for the page to render. On every load it writes the user's saved default schema into a
 * script variable. On the first request only, it checks the report permission and reads the query
 * schema found under the request's Type value. It intersects the requested org range with the
 * user's permission codes and fetches a DataTable. From that table it derives a pipe-delimited
 * header, a column count, alignment statements, per-row data assignments and subtotal merge
 * branches, held in protected fields. The '~'-split advanced options decide which of four optional
 * three-column groups appear, and GetTitleRow and GetJavascriptString must read them identically
 * so headers and data line up.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;

using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;



namespace HRWebUI.Report
{
    /// <summary>
    /// The report fields below are filled only on the first request; on postback m_title,
    /// m_javascript and the others keep their defaults.
    /// </summary>
    public class PositionSettingForUnitInfo : Kingdee.HR.Base.KDBasePage
    {
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        protected System.Web.UI.WebControls.Literal ltTitle;

        #region WebControl

        /// <summary>
        /// Receives raw script text: either the blobString declaration or, when no rows come back,
        /// an alert-and-close statement that replaces it.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltblob;

        #endregion WebControl

        #region Properties

        /// <summary>
        /// 报表名称
        /// </summary>
        protected string ReportName
        {
            get
            {
                // A name set from a selected schema survives postbacks through ViewState;
                // otherwise the localized default title is returned.
                if (this.ViewState["ReportName"] != null)
                {
                    return this.ViewState["ReportName"].ToString();
                }
                //增加资源
                return HRResource.GetResource("组织任职人数分类统计表","009020034948");
            }
            set
            {
                this.ViewState["ReportName"] = value;
            }
        }

        protected int m_rows = 0;
        protected int m_cols = 0;
        protected string m_title;
        protected string m_javascript;
        protected string m_vbscript;
        private System.Data.DataTable m_dtSource;

        protected string m_alignSet;

        /// <summary>
        /// These three are set only in the first-request branch of Page_Load; GetTitleRow and
        /// GetJavascriptString dereference m_advance, so they must run after the parser step.
        /// </summary>
        private XmlDocument m_schemaContent;
        private XmlNode m_advance;
        private XmlNode m_statMode;

        #endregion Properties

        #region 重新统计
        /// <summary>
        /// Returns "1" only when the EmpStatRule parameter's first row has FValue "1" after
        /// trimming; a null table, no rows or any other value gives "0". Page_Load parses it back
        /// to an int for GetDataSource.
        /// </summary>
        private string IsReStat
        {
            get
            {
                System.Data.DataTable param = BaseInfo.GetSysParamValue("EmpStatRule");
                if (param != null && param.Rows.Count > 0 && param.Rows[0]["FValue"].ToString().Trim() == "1")
                {
                    return "1";
                }

                return "0";
            }
        }
        #endregion

        private void Page_Load(object sender, System.EventArgs e)
        {
            //设置资源文件在userControl中的位置
            PrepareResources(typeof(PositionSettingForUnitInfo));

            MyBanner1.text = HRResource.GetResource("组织任职人数分类统计表", "009020034948");

            #region 设置自定义报表

            //得到用户名
            string userName = WebUtils.GetCurrentUserName();

            //识别type类型
            User user = User.GetUser(userName);
            // Only employee logins look up a saved default schema, keyed by the owning employee's
            // ID; other user types get an empty blobString.
            if (user.UserType == UserTypeEnum.Employee)//员工登录
            {
                string UserID = user.Owner.ID.ToString();
                LedgerSetup ledger = new LedgerSetup();
                string blobString = ledger.GetDefaultSchema(UserID, typeof(PositionSettingForPositionInfo).ToString());

                // JavaScriptStringEncode escapes quotes, backslashes and control characters so the
                // stored schema text stays inside the double-quoted script literal.
                ltblob.Text = " var blobString = \"" + HttpUtility.JavaScriptStringEncode(blobString) + "\";";
            }
            else
            {
                ltblob.Text = " var blobString = \"\";";
            }

            #endregion

            

            if (!Page.IsPostBack)
            {
                #region 判断用户权限
                Guid permissiondId = new Guid("ED7ED9CA-C831-40DC-AA11-491EA14F91C4");
                string[] codeManager = WebUtils.GetPermissionCode(permissiondId);
                // A null code list means no permission for this report: an alert that closes the
                // window is written and Response.End stops the rest of the page.
                if (codeManager == null)
                {
                    //增加资源
                    string strScript = "<script>alert('" + HRResource.GetResource("您的权限不够，不能查看此报表！如需查看，请与管理员联系！", "009020034840") + "');window.close();</script>";
                    Response.Write(strScript);
                    Response.End();
                    return;
                }
                #endregion

                #region 查询设置解析

                // When a SchemaId is supplied, the report takes that schema's name as its title;
                // the value is parsed as a Guid.
                if (Request["SchemaId"] != null && Request["SchemaId"] != string.Empty)
                {
                    FilterSchema schema = new FilterSchema(new Guid(Request["SchemaId"].ToString()));
                    ReportName = schema.Name;
                }

                m_schemaContent = SchemaSessionFactory.Instance.GetSchemaContentFromSession(Request["Type"]);

                SchemaContentParser parser = new SchemaContentParser(m_schemaContent, true);

                m_advance = parser.Advance;
                m_statMode = parser.StatMode;
                string advanceTag = m_advance.InnerText;

                // Advance text is '~'-separated: index 0 is the org-unit range used here, and
                // indexes 2 to 5 are "true"/"false" flags read later. Example:
                // "U1~x~true~false~false~true" selects U1 and enables the first and fourth
                // optional groups.
                string[] advanceTagArray = advanceTag.Split('~');
                string orgUnit = advanceTagArray[0];
                // StatMode text must be an integer display level for int.Parse.
                int displayLevel = int.Parse(m_statMode.InnerText);

                #endregion

                #region 独立权限

                //获得当前登陆用户的独立报表查看范围
                //增加对数据范围的判断

                string newDataRang = FunctionUtils.getRangesIntesection(orgUnit, codeManager);
                // An empty intersection between the requested range and the permission codes is
                // handled exactly like having no permission.
                if (newDataRang == string.Empty)
                {
                    string strScript = "<script>alert('" + HRResource.GetResource("您的权限不够，不能查看此报表！如需查看，请与管理员联系！", "009020034840") + "');window.close();</script>";
                    Response.Write(strScript);
                    Response.End();
                    return;
                }
                #endregion

                #region 数据取得及处理
                // GetDataSource returns null on any exception, which falls into the no-results
                // branch below.
                m_dtSource = GetDataSource(newDataRang, displayLevel, int.Parse(IsReStat));

                if (m_dtSource != null && m_dtSource.Rows.Count > 0)
                {
                    m_title = GetTitleRow(m_dtSource);

                    // The header ends with '|', so Split yields one empty trailing piece that is
                    // subtracted. Example: six base labels plus one enabled group give 10 pieces
                    // and m_cols 9, provided the localized text keeps this form.
                    m_cols = m_title.Split(new char[] { '|' }).Length - 1;

                    m_alignSet = GetColAlignString(m_cols);
                    // One extra row accounts for the header line.
                    m_rows = m_dtSource.Rows.Count + 1;
                    m_javascript = GetJavascriptString(m_dtSource);

                    BindTitle();
                }
                else
                {
                    // Replaces the blobString script with an alert that closes the window; the
                    // grid fields stay unset.
                    ltblob.Text = "alert('" + HRResource.GetResource("没有符合要求的结果，请重新查询！", "009020034276") + "');window.close();";
                }

                #endregion
            }
        }

        /// <summary>
        /// 生成节点标题
        /// </summary>
        private void BindTitle()
        {
            // The cut-off date shown is the server's current date, not a value from the query
            // data.
            string str = "<font color=#5F6D69>";
            //增加资源
            str += HRResource.GetResource("数据截至日期：", "009020034939") + DateTime.Now.ToShortDateString();
            str += "&nbsp;&nbsp;&nbsp;&nbsp;";
            str += "</font>";

            ltTitle.Text = str;
        }

        /// <summary>
        /// 生成横栏标题(|列标题1|列标题2...|列标题n|)
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string GetTitleRow(System.Data.DataTable dt)
        {
            string strResult = "";
            // These six base labels correspond to the six fixed data columns GetJavascriptString
            // writes first in every row.
            strResult += HRResource.GetResource("序号|公司名称|部门名称|职位编制|在编人数|超编人数|", "009020034949");

            string advanceTag = m_advance.InnerText;
            string[] advanceTagArray = advanceTag.Split('~');

            // Each enabled flag adds three labels in the same order GetJavascriptString appends
            // its count columns; the advanced text must have at least six '~' parts for indexes 2
            // to 5.
            if (advanceTagArray[2].ToLower().Trim() == "true")
            {
                strResult += HRResource.GetResource("任职总人数|任职占编制人数|任职不占编制人数|", "009020034942");
            }

            if (advanceTagArray[3].ToLower().Trim() == "true")
            {
                strResult += HRResource.GetResource("兼职总人数|兼职占编制人数|兼职不占编制人数|", "009020034943");
            }

            if (advanceTagArray[4].ToLower().Trim() == "true")
            {
                strResult += HRResource.GetResource("借调调出总人数|借调调出占编制人数|借调调出不占编制人数|", "009020034944");
            }

            if (advanceTagArray[5].ToLower().Trim() == "true")
            {
                strResult += HRResource.GetResource("借调调入总人数|借调调入占编制人数|借调调入不占编制人数|", "009020034945");
            }

            return strResult;
        }

        /// <summary>
        /// 生成对齐设置
        /// </summary>
        /// <param name="columnCount">源数据列数目</param>
        /// <returns></returns>
        private string GetColAlignString(int columnCount)
        {
            System.Text.StringBuilder sb = new StringBuilder();
            // Columns are numbered from 1, each producing one line such as .col(1).Align =
            // E_LDG_AlignLeft.
            for (int i = 1; i <= columnCount; i++)
            {
                sb.Append(".col(" + i.ToString() + ").Align = E_LDG_AlignLeft");
                sb.Append("\n");
            }

            return sb.ToString();
        }


        /// <summary>
        /// 生成源数据
        /// </summary>
        /// <param name="dt">数据表</param>
        /// <returns></returns>
        private string GetJavascriptString(System.Data.DataTable dt)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            System.Text.StringBuilder sbMerge = new StringBuilder();
            string advanceTag = m_advance.InnerText;
            string[] advanceTagArray = advanceTag.Split('~');

            //源数据
            string data = "";
            // Each row becomes an assignment of a pipe-joined string with a trailing '|', e.g.
            // document.dict.rowdata[0] = 'a|b|...|';, followed by rowid set to the 1-based row
            // number.
            for (int rowIndex = 0; rowIndex < dt.Rows.Count; rowIndex++)
            {
                sb.Append("document.dict.rowdata[" + rowIndex.ToString() + "] = '");
                // The first six table columns are taken by position, so the data source's column
                // order must match the base header labels.
                for (int colIndex = 0; colIndex < 6; colIndex++)
                {
                    data = dt.Rows[rowIndex][colIndex].ToString();
                    // An empty department name marks a subtotal row: its cell shows the localized
                    // Total label and a merge branch is recorded for it.
                    if (colIndex == 2 && dt.Rows[rowIndex][colIndex].ToString() == string.Empty)
                    {
                        data = HRResource.GetResource("合计", "009020034278"); // "Total";

                        #region 合并
                        int mergeRow = rowIndex; //合并行
                        // The branch compares lRow with the row index plus 2, so data row 3 yields
                        // lRow = 5; since it begins with elseif it must follow an If branch in the
                        // surrounding script, and it colours the row light green.
                        sbMerge.Append("elseif (lRow = " + (mergeRow + 2).ToString() + ") then");
                        sbMerge.Append("\n");
                        sbMerge.Append("strMsg = GetRowData(lRow -1)");
                        sbMerge.Append("\n");
                        sbMerge.Append("clrBack = RGB(208,247,215)");
                        sbMerge.Append("\n");
                        #endregion
                    }
                    // Single quotes become a typographic apostrophe so a value cannot end the
                    // single-quoted literal; the named count columns below are appended unchanged.
                    data = data.Replace("'", "’");
                    sb.Append(data);
                    sb.Append("|");
                }

                #region 汇总列的动态显示设置

                // Optional groups read their columns by name, in the same flag order as
                // GetTitleRow's headers.
                if (advanceTagArray[2].ToString().ToLower().Trim() == "true")
                {
                    data = dt.Rows[rowIndex]["FPrimary"].ToString();
                    sb.Append(data);
                    sb.Append("|");
                    data = dt.Rows[rowIndex]["FPrimaryInPositionSettingCount"].ToString();
                    sb.Append(data);
                    sb.Append("|");
                    data = dt.Rows[rowIndex]["FPrimaryNotInPositionSettingCount"].ToString();
                    sb.Append(data);
                    sb.Append("|");
                }

                if (advanceTagArray[3].ToString().ToLower().Trim() == "true")
                {
                    data = dt.Rows[rowIndex]["FPartTime"].ToString();
                    sb.Append(data);
                    sb.Append("|");
                    data = dt.Rows[rowIndex]["FPartTimeInPositionSettingCount"].ToString();
                    sb.Append(data);
                    sb.Append("|");
                    data = dt.Rows[rowIndex]["FPartTimeNotInPositionSettingCount"].ToString();
                    sb.Append(data);
                    sb.Append("|");
                }

                if (advanceTagArray[4].ToString().ToLower().Trim() == "true")
                {
                    data = dt.Rows[rowIndex]["FTempTransferOut"].ToString();
                    sb.Append(data);
                    sb.Append("|");
                    data = dt.Rows[rowIndex]["FTempTransferOutInPositionSettingCount"].ToString();
                    sb.Append(data);
                    sb.Append("|");
                    data = dt.Rows[rowIndex]["FTempTransferOutNotInPositionSettingCount"].ToString();
                    sb.Append(data);
                    sb.Append("|");
                }

                if (advanceTagArray[5].ToString().ToLower().Trim() == "true")
                {
                    data = dt.Rows[rowIndex]["FTempTransferIn"].ToString();
                    sb.Append(data);
                    sb.Append("|");
                    data = dt.Rows[rowIndex]["FTempTransferInInPositionSettingCount"].ToString();
                    sb.Append(data);
                    sb.Append("|");
                    data = dt.Rows[rowIndex]["FTempTransferInNotInPositionSettingCount"].ToString();
                    sb.Append(data);
                    sb.Append("|");
                }

                #endregion

                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + rowIndex.ToString() + "] = " + (rowIndex + 1) + ";");
                sb.Append("\n");
            }

            // Merge branches are stored as a side effect in m_vbscript, so this method must run
            // before that field is used.
            m_vbscript = sbMerge.ToString();
            return sb.ToString();
        }

        /// <summary>
        /// 取得数据源
        /// </summary>
        /// <returns></returns>
        private System.Data.DataTable GetDataSource(string orgUnit, int displayLevel, int isReStat)
        {
            System.Data.DataTable returnResult = new System.Data.DataTable();
            PositionSettingReport psReport = new PositionSettingReport();
            try
            {
                // Any exception from the report query is swallowed here and reported to the caller
                // as null.
                returnResult = psReport.GetPositionSettingByUnit(orgUnit, displayLevel, isReStat);

                return returnResult;
            }
            catch
            {
                return null;
            }
        }

        #region Web 窗体设计器生成的代码

        /// <summary>
        /// Registers Page_Load through InitializeComponent before base initialization raises the
        /// page events.
        /// </summary>
        override protected void OnInit(EventArgs e)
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
