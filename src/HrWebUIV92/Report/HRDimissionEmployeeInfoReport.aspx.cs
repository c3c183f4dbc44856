/*
 * Builds a report of departed employees broken down by organisation unit. Page_Load parses a
 * '~'-separated condition string and a '~'-separated option string, checks report permission,
 * loads per-unit departure counts and then calls GetOutputJavaScript, which runs one builder per
 * selected section. Each builder appends client script that fills document.dict.rowdata and rowid,
 * and adds VBScript elseif clauses to m_vbscript that colour header and subtotal rows. The
 * builders share the running row index m_currRow, the blank-cell filler m_spaceString and several
 * lazily loaded DataTables, so GetSecondRowData must run first and the section order fixes the row
 * numbers. Each count comes from DataTable.Select with a prefix match on the unit's FCode.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using Kingdee.ERP.HRMS.Base.Workflow;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.WebUI;

namespace HrWebUIV92.Report
{
    /// <summary> 
    ///	HRDimissionEmployeeInfoReport 的摘要说明。
    /// </summary>
    public class HRDimissionEmployeeInfoReport : KDBasePage
    {
        /// <summary>
        /// Column header text from GetRptTitleString, with cells separated by '|'; each unit takes
        /// two cells: its name joined with the departure-kind label, and its head count.
        /// </summary>
        protected string m_title;
        /// <summary>
        /// Script that fills document.dict.rowdata and rowid for every report row;
        /// GetOutputJavaScript produces it, and only on the first request.
        /// </summary>
        protected string m_javascript;
        /// <summary>
        /// Grows by one elseif clause per coloured row as each section builder runs. Each clause
        /// tests the grid row lRow, which is the rowdata index plus 2, because rowdata[0] is
        /// matched by lRow = 2.
        /// </summary>
        protected string m_vbscript;
        /// <summary>
        /// rowdata holds entries 0 through m_currRow, so m_currRow + 2 is one more than their count
        /// and equals the grid number of the last row, since rowdata[n] sits at lRow n + 2.
        /// </summary>
        protected int m_rows;
        /// <summary>
        /// Comma list of departure kind codes, always in the order 0, 1, 2 whatever the option
        /// order; for example, resignation plus retirement gives "0,2". It is passed to the detail
        /// queries and searched with IndexOf in GetDimissionInfo.
        /// </summary>
        private string dimissionType="";
        // 总列数
        protected int m_cols;
        // 当前行
        protected int m_currRow;
        // 数据许可范围
        private string m_ranges;
        /// <summary>
        /// Second condition field, passed unchanged to every count and detail query; it is empty
        /// when the condition string has fewer than two fields.
        /// </summary>
        private string m_jobSysId="";
        /// <summary>
        /// Filled by GetSecondRowData with "||" per unit, so that section header rows get blank
        /// count and ratio cells; it stays empty until that method runs.
        /// </summary>
        private string m_spaceString="";
        /// <summary>
        /// Fifth option value: "1" selects the bands of GetEmployeeAgesInfo1, and any other text
        /// selects those of GetEmployeeAgesInfo2.
        /// </summary>
        protected string m_ageSet="1";
        // 层级显示数
        private int m_displayLevel;
        // 层级归集数
        private int m_sumType;
        // 组织单元与YM的离职、辞退、离退人数
        private DataTable m_dtOrgEmpCount;
        // 按指定职位类别统计各指定职务的在职人数
        private DataTable m_dtJobCg;
        /// <summary>
        /// Job detail rows, loaded once by whichever of GetCategoryStatInfo or GetHumanStructure
        /// runs first. Its null test also decides whether m_dtJobCg is reloaded, so both tables
        /// always come from the same caller.
        /// </summary>
        private DataTable m_dtJobDtl;
        // 按职工基本信息分组统计各基本信息分组情况
        private DataTable m_dtBase;
        // 按职称类别统计各指定职称类别的在职人数
        private DataTable m_dtTitleDtl;
        /// <summary>
        /// Title category list. GetSpecialityInfo or GetSpecialityCategoryInfo loads it together
        /// with m_dtTitleDtl when it is still null.
        /// </summary>
        private DataTable m_dtTitleCg;
        // 按指定离职原因统计各指定离任原因的离职人数
        private DataTable m_dtReasonDtl;
        /// <summary>
        /// Reason type list, loaded together with m_dtReasonDtl in GetDimissionReasonInfo; when it
        /// has no rows, that section falls back to a flat list of reasons.
        /// </summary>
        private DataTable m_dtReasonCg;
        // 每个组织单元在YM的离职信息分析
        private DataTable m_dtDimissionInfoDtl;
        // 统计时间范围内每个组织单元YM的期初人数
        private DataTable m_dtOrgDimissionEmpCount;

        /// <summary>
        /// Receives a script line that declares blobString; it is set on every request, postbacks
        /// included, outside the first-load block.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltblob;
        /// <summary>
        /// Newline-separated ".Col(n).Width" statements from GetRptColWidth: one for the label
        /// column plus two per unit.
        /// </summary>
        protected string m_widthSet;
        /// <summary>
        /// Newline-separated ".Col(n).Align" statements from GetRptColAlign, covering columns 1
        /// through m_cols.
        /// </summary>
        protected string m_alignSet;
        /// <summary>
        /// Holds the HTML summary line built by BindTitle: date, total head count and departure
        /// kinds.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltTitle;

        //必须日期过滤
        private DateTime m_beginDate;
        /// <summary>
        /// Upper bound of the analysis period. It falls back to a fixed far-future date when the
        /// sixth condition field is missing or cannot be parsed, and its short date text is stored
        /// in SumEndDate.
        /// </summary>
        private DateTime m_endDate;
        /// <summary>
        /// Kept in ViewState so the period end survives postbacks, when Page_Load skips all
        /// parsing; a missing or empty entry reads as an empty string.
        /// </summary>
        public string SumEndDate
        {
            get
            {
                if (ViewState["SumEndDate"] != null && ViewState["SumEndDate"].ToString() != string.Empty)
                {
                    return ViewState["SumEndDate"].ToString();
                }
                return "";
            }
            set { ViewState["SumEndDate"] = value; }
        }

        /// <summary>
        /// ViewState-backed comma list of localised departure kind names. Page_Load appends ",name"
        /// for each included kind and then strips the leading comma, so it relies on starting empty
        /// on the first request.
        /// </summary>
        public string EmpType
        {
            get
            {
                if (ViewState["EmpType"] != null && ViewState["EmpType"].ToString() != string.Empty)
                {
                    return ViewState["EmpType"].ToString();
                }
                return "";
            }
            set { ViewState["EmpType"] = value; }
        }

        /// <summary>
        /// On the first request it parses conditions and options, checks permission, sets every
        /// report field and builds all script. On every request it loads the current HR user's
        /// default layout into ltblob.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Runs before the postback test, so resources are prepared on every request.
            base.PrepareResources(typeof(HRDimissionEmployeeInfoReport));
            // 在此处放置用户代码以初始化页面
            if (!Page.IsPostBack)
            {
                Session["unitsForChart"] = null ;
                string[] sConds = null;
                string[] sOptions = null;
                string sConditions = "";
                string sOperations = "";
                // A missing or empty Type throws, so every caller must pass it.
                if (Request["Type"] != null && Request["Type"] != string.Empty)
                {
                    // Lower-casing makes the match case-insensitive. On this path, conditions and
                    // options come from the schema stored in the session under the Type value.
                    if (Request["Type"].ToLower() == "empdimissioninforpt")
                    {
                        XmlDocument xmlDoc = SchemaSessionFactory.Instance.GetSchemaContentFromSession(Request["Type"]);
                        SchemaContentParser parser = new SchemaContentParser(xmlDoc, false);
                        // The Advance node's text holds the conditions, and the trimmed StatMode
                        // node's text holds the options.
                        sConditions = parser.Advance.InnerText;
                        sOperations = parser.StatMode.InnerText.Trim();
                        // In sConds the fields are the category list, job system id, unit codes, a
                        // fourth field not read here, start date and end date. In sOptions they
                        // are display level, resignation flag, retirement flag, dismissal flag,
                        // age banding and sum type.
                        sConds = sConditions.Split(new char[] { '~' });
                        sOptions = sOperations.Split(new char[] { '~' });
                    }
                    else
                    {
                        // Without a schema, a fixed category list is combined with UnitCode,
                        // DateFrom and DateTo from the request. The double tildes keep the six
                        // positions; for example, UnitCode U1 gives sConds[1] = "" and sConds[2] =
                        // "U1".
                        sConditions = "DimissionInfo|DimissionReason|EnterType|Service|Edu|WorkPeriod|CodeSpecialityCategory|Age|Sex|Marry|Speciality|SepcialityCategory|SpecialityLevel~~"
                            + Request["UnitCode"]
                            + "~~"
                            + Request["DateFrom"]
                            + "~"
                            + Request["DateTo"];
                        // Default options: display level "1", all three departure kinds included,
                        // age banding "1" and sum type 1.
                        sOperations = "1~true~true~true~1~1";
                        sConds = sConditions.Split(new char[] { '~' });
                        sOptions = sOperations.Split(new char[] { '~' });
                    }
                }
                else
                {
                    throw new Exception("the type is null!");
                }

                string strCode = "48758685-011A-4E18-A813-46EDB5D75DFF";
                // Permission codes for this report's fixed key. A null or empty result shows a
                // localised alert, closes the parent window and ends the response before any data
                // is read.
                string[] unitCode = Kingdee.ERP.HRMS.WebUI.WebUtils.GetPermissionCode(new Guid(strCode));
                if (unitCode == null || unitCode.Length == 0)
                {
                    string strScript = "<script>alert('" + HRResource.GetResource("您的权限不够，不能查看此报表！如需查看，请与管理员联系！", "009020034840") + "');parent.window.close();</script>";
                    Response.Write(strScript);
                    Response.End();
                    return;
                }
                // Only a non-empty third condition field sets m_ranges, to the codes that are both
                // requested and permitted; otherwise m_ranges stays null. The result is a comma
                // list, as GetMaxLevelCodes splits it on ','.
                if (sConds.Length > 2 && sConds[2] != "")
                {
                    m_ranges = FunctionUtils.getRangesIntesection(sConds[2], unitCode);
                }
                else
                {
                    m_ranges = null;
                }

                // The first option maps "1" to 0, "2" to 1 and anything else to 200; the result
                // goes to the count queries as m_displayLevel.
                switch (sOptions[0])
                {
                    case "1":
                        m_displayLevel = 0;
                        break;
                    case "2":
                        m_displayLevel = 1;
                        break;
                    default:
                        m_displayLevel = 200;
                        break;
                }
                // Kept as text and compared with "1" in GetOutputJavaScript to choose the age
                // banding.
                m_ageSet=sOptions[4];
                // int.Parse throws on a non-numeric sixth option; the value is used only by
                // GetOrgCurrEmpCountWithType in GetDimissionInfo.
                m_sumType = int.Parse(sOptions[5]);
                //职务体系对应的职位主键
                try
                {
                    // The catch covers a condition string with fewer than two fields, leaving the
                    // job system id empty.
                    m_jobSysId = sConds[1];
                }
                catch
                {
                    m_jobSysId = string.Empty;
                }
                //含辞职
                if (Boolean.Parse(sOptions[1]))
                {
                    dimissionType += ",0";
                    EmpType += "," + HRResource.GetResource("辞职", "009020034855");
                }
                //含辞退
                if (Boolean.Parse(sOptions[3]))
                {
                    dimissionType += ",1";
                    EmpType += "," + HRResource.GetResource("辞退", "009020034856");
                }
                //含离退休
                if (Boolean.Parse(sOptions[2]))
                {
                    dimissionType += ",2";
                    EmpType += "," + HRResource.GetResource("离退休", "009020034713");
                }
                // Removes the leading comma left by the first append, so ",A,B" becomes "A,B";
                // both strings stay empty when no kind is included.
                if (EmpType != "")
                {
                    EmpType = EmpType.Substring(1);
                }
                if (dimissionType != "")
                {
                    dimissionType = dimissionType.Substring(1);
                }
                //分析日期
                try
                {
                    // A missing or unparsable start date falls back to a fixed early date, leaving
                    // the period open at that end.
                    m_beginDate = DateTime.Parse(sConds[4]);
                }
                catch
                {
                    m_beginDate = DateTime.Parse("1900-01-01");
                }
                try
                {
                    // The end date gets the same treatment, falling back to the far-future value.
                    m_endDate = DateTime.Parse(sConds[5]);
                }
                catch
                {
                    m_endDate = DateTime.Parse("5000-01-01");
                }
                // Per-unit departure counts. Every later builder loops over these rows, reading
                // FCode for prefix filters, FUnitName for headers and FCount as the ratio divisor.
                m_dtOrgEmpCount = GetOrgEmpCount(sConditions);

                // One label column plus a count column and a ratio column per unit; for example, 3
                // units give 7 columns.
                m_cols = m_dtOrgEmpCount.Rows.Count * 2 + 1;

                // The short date text follows the current culture's format.
                SumEndDate = m_endDate.ToShortDateString();
                // With no unit rows there is nothing to lay out, so an alert is written and the
                // response ends before any title or script is built.
                if (m_dtOrgEmpCount.Rows.Count == 0)
                {
                    string strScript = "<script>" + "alert('" + HRResource.GetResource("选中的职务体系没有对应的组织单元！", "009020034784") + "');" + "</script>";
                    Response.Write(strScript);
                    Response.End();
                    return;
                }
                // Title, widths and alignment depend only on m_dtOrgEmpCount and m_cols, but
                // GetOutputJavaScript moves m_currRow, so m_rows can only be computed after it.
                m_title = GetRptTitleString();
                m_widthSet = GetRptColWidth();
                m_alignSet = GetRptColAlign();
                // Runs every selected section builder; as side effects they advance m_currRow and
                // append to m_vbscript.
                m_javascript = GetOutputJavaScript(sConditions);
                m_rows = m_currRow + 2;

                this.BindTitle();
            }
            // The default layout is looked up by the HR user's owner ID and this page's type name.
            // JavaScriptStringEncode stops quotes and line breaks in it from ending the script
            // string.
            string curUserName = WebUtils.GetCurrentUserName();
            User curUser = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(curUserName);
            if (curUser.UserType == UserTypeEnum.HRUser)
            {
                string ownerID = curUser.Owner.ID.ToString();
                LedgerSetup ls = new LedgerSetup();
                string schema = ls.GetDefaultSchema(ownerID, typeof(HRDimissionEmployeeInfoReport).ToString());
                ltblob.Text = " var blobString = \"" + HttpUtility.JavaScriptStringEncode(schema) + "\";";
            }
            else
                ltblob.Text = " var blobString = \"\";";
        }

        /// <summary>
        /// Builds the summary line from today's date (not m_endDate), the total from GetTotalCount,
        /// and the included departure kinds, or a localised "all categories" text when EmpType is
        /// empty.
        /// </summary>
        private void BindTitle()
        {
            string title = "<font color=#5F6D69>";
            title = title + HRResource.GetResource("截止日期：", "009020034807") + DateTime.Now.ToShortDateString() + "&nbsp;&nbsp;&nbsp;&nbsp;";
            // The total comes only from top-level unit codes, so nested units are not counted
            // twice.
            title = title + HRResource.GetResource("组织单元总人数：", "009020034808") + this.GetTotalCount().ToString() + "&nbsp;&nbsp;&nbsp;&nbsp;";
            title = title + HRResource.GetResource("员工类别：", "009020034809");
            if (this.EmpType == "")
            {
                title = title + HRResource.GetResource("所有类别", "009020034810");
            }
            else
            {
                title = title + this.EmpType;
            }
            title += "</font>";
            ltTitle.Text = title;
        }

        #region 标题
        /// <summary>
        /// Calls GetJobSystemID, then asks for per-unit counts filtered by m_ranges,
        /// m_displayLevel, the departure kinds, the period and the m_jobSysId set in Page_Load.
        /// </summary>
        private DataTable GetOrgEmpCount(string conditions)
        {
            this.GetJobSystemID(conditions);
            return EmpDimissionInfoRpt.GetOrgDimissionEmpCountWithType(m_ranges, m_displayLevel, dimissionType,m_beginDate,m_endDate, m_jobSysId);
        }
        /// <summary>
        /// Returns the third '~' field only when JobSystemSelected finds Dept or Structure;
        /// otherwise it returns an empty string. For example, "A~Dept~X" gives "X".
        /// </summary>
        private string GetJobSystemID(string conditions)
        {
            string id = "";
            bool selected = this.JobSystemSelected(conditions);
            if (selected)
            {
                string[] sConds1 = conditions.Split(new char[] { '~' });
                id = sConds1[2];
            }
            return id;
        }
        /// <summary>
        /// Splits the second '~' field on '|' and stops at the first Dept or Structure entry. A
        /// string with no '~' throws, because sConds1[1] does not exist.
        /// </summary>
        private bool JobSystemSelected(string conditions)
        {
            bool retVal = false;

            string[] sConds1 = conditions.Split(new char[] { '~' });
            string categoryType = sConds1[1];
            string[] strs = categoryType.Split(new char[] { '|' });
            foreach (string str in strs)
            {
                if (str == "Dept"
                    || str == "Structure")
                {
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Produces the header text with a trailing '|': a label cell, then each unit's name joined
        /// with the kind label, then its FCount. With EmpType "A,B" and units X (5) and Y (3), the
        /// cells read label, X + "A &amp; B" + total word, 5, Y + the same, 3.
        /// </summary>
        private string GetRptTitleString()
        {
            System.Text.StringBuilder sbTitle = new System.Text.StringBuilder();

            sbTitle.Append(HRResource.GetResource("组织单元及人数", "009020034844")+"|");
            string s = string.Empty;
            if (this.EmpType != string.Empty)
            {
                // The kind names are joined with " & ", so "A,B" becomes "A & B", followed by the
                // localised word for total.
                string[] strArr = EmpType.Split(new char[] { ',' });
                for (int i = 0; i < strArr.Length; i++)
                {
                    if (i == 0)
                    {
                        s = strArr[i];
                    }
                    else
                    {
                        s = s + " & " + strArr[i];
                    }
                }
                s += HRResource.GetResource("总人数", "009020034542");
            }
            else
            {
                // With no kinds included, a fixed label naming all three kinds is used instead.
                s = HRResource.GetResource("离职、辞退、离退休总人数", "009020034841");
            }
            for (int i = 0; i < m_dtOrgEmpCount.Rows.Count; i++)
            {
                string tmpSbTitle = sbTitle.ToString();
                // The label already ends in '|', so this check adds a separator only before the
                // second and later units, whose text ends with a count.
                if (tmpSbTitle.Substring(tmpSbTitle.Length - 1, 1) != "|")
                {
                    sbTitle.Append("|");
                }
                DataRow row = m_dtOrgEmpCount.Rows[i];
                // The unit name and kind label head the count column, and FCount heads the ratio
                // column, matching the two columns per unit in m_cols.
                sbTitle.Append(row["FUnitName"].ToString() + s + "|" + row["FCount"].ToString());
            }
            sbTitle.Append("|");
            return sbTitle.ToString();
        }
        /// <summary>
        /// Writes rowdata[0], a sub-header with count and ratio captions for each unit, and adds
        /// the lRow = 2 colour clause. It leaves m_currRow at 0 but builds m_spaceString, so it
        /// must run before every section builder.
        /// </summary>
        private string GetSecondRowData()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            // Each rowdata entry is a single-quoted JavaScript string whose cells are separated by
            // '|'.
            sb.Append("document.dict.rowdata[0] = '");
            sb.Append(HRResource.GetResource("分类", "009020034797") + "|");
            // The index steps down by two from Rows.Count * 2 - 1, so the body runs once per unit;
            // for example, 3 units give i = 5, 3, 1.
            for (int i = m_dtOrgEmpCount.Rows.Count * 2 - 1; i >= 0; i--, i--)
            {
                sb.Append(HRResource.GetResource("人数", "009020034378") + "|");
                sb.Append(HRResource.GetResource("占总人数比例", "009020034798") + "|");
                // Two empty cells per unit, matching the count and ratio pair that section header
                // rows leave blank.
                m_spaceString += "||";
            }
            sb.Append("';");
            sb.Append("\n");
            // Throughout the report, each rowid equals its rowdata index.
            sb.Append("document.dict.rowid[0] = 0;");
            sb.Append("\n");
            // lRow 2 is the grid row that shows rowdata[0], fetched through GetRowData(lRow - 1).
            sb1.Append("elseif (lRow = 2) then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(212,212,195)");
            sb1.Append("\n");
            m_vbscript += sb1.ToString();

            return sb.ToString();
        }
        #endregion

        #region 报表宽度
        /// <summary>
        /// 获取报表列宽设置。
        /// </summary>
        /// <returns> 返回列宽设置信息。 </returns>
        private string GetRptColWidth()
        {
            // Column 1 is fixed at 160. Each unit's count column is (name length + 12) * 10 wide,
            // so a four-character name gives 160, and its ratio column is 80.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(".Col(1).Width = 160");
            sb.Append("\n");
            int groupCol = 1;
            for (int i = 0; i < m_dtOrgEmpCount.Rows.Count; i++)
            {
                // groupCol moves by two per unit, so unit j (counting from zero) gets columns 2j +
                // 2 and 2j + 3.
                groupCol++;
                sb.Append(".Col(" + groupCol.ToString() + ").Width = " + ((m_dtOrgEmpCount.Rows[i]["FUnitName"].ToString().Length + 12) * 10).ToString());
                sb.Append("\n");
                sb.Append(".Col(" + (groupCol + 1).ToString() + ").Width = 80");
                sb.Append("\n");
                groupCol++;
            }
            return sb.ToString();
        }
        #endregion

        #region 对齐方式
        /// <summary>
        /// 获取报表列对齐方式设置。
        /// </summary>
        /// <returns> 返回列对齐方式设置信息。 </returns>
        private string GetRptColAlign()
        {
            // Left-aligns the label column and right-aligns columns 2 through m_cols, so m_cols
            // must already be set when this runs.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(".Col(1).Align = E_LDG_AlignLeft");
            sb.Append("\n");
            for (int i = 2; i <= m_cols; i++)
            {
                sb.Append(".Col(" + i.ToString() + ").Align = E_LDG_AlignRight");
                sb.Append("\n");
            }
            return sb.ToString();
        }
        #endregion

        #region 统计职务类别
        /// <summary>
        /// 获取职务类别统计报表的数据元素。
        /// <param name="jobSysId">集团职务管理体系id。</param>
        /// </summary>
        private string GetCategoryStatInfo(Guid jobSysId)
        {
            // Emits a header row, then one row per job category. For each unit it counts the
            // detail rows whose FCategoryID matches and whose FCode starts with the unit code,
            // plus that count over the unit's FCount.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // 添加判断
            if (m_dtJobDtl == null)
            {
                m_dtJobCg = JobCategory.GetJobCategoryList(jobSysId);
                m_dtJobDtl = EmpDimissionInfoRpt.GetOrgJobInfoDtlDtl(m_ranges, dimissionType, m_beginDate, m_endDate, m_jobSysId);
            }

            // Every row writes rowdata and rowid at m_currRow + 1 before incrementing m_currRow,
            // which keeps indexes consecutive across sections.
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("职务类型", "009020034799") + "|");
            sb.Append(m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            // Header clause: rowdata index m_currRow + 1 appears as grid row m_currRow + 3.
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            m_currRow++;
            for (int i = 0; i < m_dtJobCg.Rows.Count; i++)
            {
                DataRow rowCategory = m_dtJobCg.Rows[i];
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                // Eight spaces indent category labels under the section header; detail levels
                // elsewhere use twelve.
                sb.Append("        " + rowCategory["Name"].ToString() + "|");
                int groupcol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    groupcol++;
                    DataRow orgRow = m_dtOrgEmpCount.Rows[j];
                    string filterString = "FCategoryID='" + rowCategory["ID"].ToString()
                        + "' AND FCode LIKE '" + orgRow["FCode"] + "%'";
                    DataRow[] empRows = m_dtJobDtl.Select(filterString);
                    sb.Append(empRows.Length + "|");
                    Int32 CountAll = (Int32)orgRow["FCount"];
                    // The ratio uses the unit's FCount; for example, 3 of 12 gives 0.25, shown as
                    // 25.00%. A zero count shows -- instead of dividing.
                    if (CountAll > 0)
                    {
                        float fGate = (float)empRows.Length / (float)(CountAll);
                        sb.Append(fGate.ToString("0.00%") + "|");
                    }
                    else
                    { sb.Append("--" + "|"); }
                    groupcol++;
                }
                sb.Append( "';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }
            // Only the header row gets a clause here; the category rows get none.
            this.m_vbscript += sb1.ToString();
            return sb.ToString();
        }
        #endregion

        #region 统计职务层次
        /// <summary>
        /// 获取职务层次统计报表的数据元素。
        /// <param name="jobSysId">集团职务管理体系id。</param>
        /// </summary>
        private string GetHumanStructure(Guid jobSysId)
        {
            // Three-level section: a header, a row per job category and, under each category, a
            // row per job of that category from the job list for jobSysId. All rows are counted
            // per unit by prefix match on FCode.
            System.Text.StringBuilder sbScript = new System.Text.StringBuilder();
            System.Text.StringBuilder sbControl = new System.Text.StringBuilder();
            // All jobs of the job system, filtered by category inside the loop.
            DataTable dtHumanStructure = Job.GetAllJobList(jobSysId);

            // 添加判断
            if (m_dtJobDtl == null)
            {
                // Used only when GetCategoryStatInfo has not already filled the cache; otherwise
                // that method's category list stays in use.
                m_dtJobCg = JobCategory.GetAllCategoryForBusinessGroup();
                m_dtJobDtl = EmpDimissionInfoRpt.GetOrgJobInfoDtlDtl(m_ranges, dimissionType, m_beginDate, m_endDate, m_jobSysId);
            }
            sbScript.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sbScript.Append(HRResource.GetResource("职务类型--职务", "009020034845") + "|");
            sbScript.Append(m_spaceString);
            sbScript.Append("';");
            sbScript.Append("\n");
            sbScript.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sbScript.Append("\n");
            sbControl.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");
            sbControl.Append("\n");
            sbControl.Append("strMsg = GetRowData(lRow -1)");
            sbControl.Append("\n");
            sbControl.Append("clrBack = RGB(208,247,215)");
            sbControl.Append("\n");
            m_currRow++;
            for (int i = 0; i < m_dtJobCg.Rows.Count; i++)
            {
                DataRow rowCategory = m_dtJobCg.Rows[i];
                sbScript.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sbScript.Append("        " + rowCategory["Name"].ToString() + "|");
                int groupcol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    groupcol++;
                    DataRow orgRow = m_dtOrgEmpCount.Rows[j];
                    string filterString = "FCategoryID='" + rowCategory["ID"].ToString()
                        + "' AND FCode LIKE '" + orgRow["FCode"] + "%'";
                    DataRow[] empRows = m_dtJobDtl.Select(filterString);
                    sbScript.Append(empRows.Length + "|");
                    Int32 CountAll = (Int32)orgRow["FCount"];
                    if (CountAll > 0)
                    {
                        float fGate = (float)empRows.Length / (float)(CountAll);
                        sbScript.Append(fGate.ToString("0.00%") + "|");
                    }
                    else
                    { sbScript.Append("--" + "|"); }
                    groupcol++;
                }
                sbScript.Append( "';");
                sbScript.Append("\n");
                sbScript.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sbScript.Append("\n");
                // Category rows here get a second colour clause, marking them as subtotals above
                // their jobs.
                sbControl.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");
                sbControl.Append("\n");
                sbControl.Append("strMsg = GetRowData(lRow -1)");
                sbControl.Append("\n");
                sbControl.Append("clrBack = RGB(250,249,225)");
                sbControl.Append("\n");
                m_currRow++;
                // Jobs are picked from the job list by JobCategoryID; a category with no jobs adds
                // no job rows.
                string filterString1 = "JobCategoryID='" + rowCategory["ID"].ToString() + "'";
                DataRow[] jobRows = dtHumanStructure.Select(filterString1);
                if (jobRows.Length != 0)
                {
                    for (int k = 0; k < jobRows.Length; k++)
                    {
                        sbScript.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                        // Twelve spaces put job names one level below their category.
                        sbScript.Append("            " + jobRows[k]["JobName"].ToString() + "|");
                        int groupcol1 = 1;
                        for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                        {
                            groupcol1++;
                            DataRow orgRow = m_dtOrgEmpCount.Rows[j];
                            string filterString2 = "FJobID='" + jobRows[k]["JobID"].ToString() + "'"
                                + " AND FCode LIKE '" + orgRow["FCode"] + "%'";
                            // Job rows count detail rows by FJobID instead of FCategoryID.
                            DataRow[] empRows = m_dtJobDtl.Select(filterString2);

                            sbScript.Append(empRows.Length + "|");
                            Int32 CountAll = (Int32)orgRow["FCount"];
                            if (CountAll > 0)
                            {
                                float fGate = (float)empRows.Length / (float)(CountAll);
                                sbScript.Append(fGate.ToString("0.00%") + "|");
                            }
                            else
                            { sbScript.Append("--" + "|"); }
                            groupcol1++;
                        }
                        sbScript.Append( "';");
                        sbScript.Append("\n");
                        sbScript.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                        sbScript.Append("\n");
                        // Skipping the increment on the last job and adding one after the loop
                        // advances m_currRow once per job, just as an increment on every job
                        // would.
                        if (k < jobRows.Length - 1)
                        {
                            m_currRow++;
                        }
                    }
                    m_currRow++;
                }
            }
            this.m_vbscript += sbControl.ToString();
            return sbScript.ToString();
        }
        #endregion

        #region 按教育水平统计
        /// <summary>
        /// 获取按教育水平对职员统计报表的数据元素。
        /// </summary>
        /// <returns> 返回按教育水平对职员统计报表的数据元素。 </returns>
        private string GetEmployeeEduInfo()
        {
            // Lists each diploma type and, per unit, counts education detail rows with that
            // FDiplomaID. Unlike most sections, it queries both tables on every call instead of
            // caching them.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            
            DataTable dtDiplomaType = EmpBaseInfoRpt.GetAllDiplomaTypeList();
            // Education details use the same ranges, kinds, period and job system as the other
            // sections.
            DataTable dtEmpEdu = EmpDimissionInfoRpt.GetOrgEduInfoDtlDtl(m_ranges, dimissionType,m_beginDate,m_endDate,m_jobSysId);

            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("教育水平", "009020034801") + "|");
            sb.Append(m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            // The clause number is computed before the increment below, so it points at this
            // section's header row.
            sb1.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            m_currRow++;
            for (int i = 0; i < dtDiplomaType.Rows.Count; i++)
            {
                DataRow rowDiplomaType = dtDiplomaType.Rows[i];
                sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + rowDiplomaType["DiplomaType"].ToString() + "|");
                int groupcol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    groupcol++;
                    DataRow orgRow = m_dtOrgEmpCount.Rows[j];
                    string filterString = "FDiplomaID='" + rowDiplomaType["ID"].ToString()
                        + "' AND FCode LIKE '" + orgRow["FCode"] + "%'";
                    DataRow[] empRows = dtEmpEdu.Select(filterString);
                    sb.Append(empRows.Length + "|");
                    Int32 CountAll = (Int32)orgRow["FCount"];
                    if (CountAll > 0)
                    {
                        float fGate = (float)empRows.Length / (float)(CountAll);
                        sb.Append(fGate.ToString("0.00%") + "|");
                    }
                    else
                    { sb.Append("--" + "|"); }
                    groupcol++;
                }
                sb.Append( "';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }
            this.m_vbscript += sb1.ToString();
            return sb.ToString();
        }
        #endregion

        #region 按工作年限统计
        /// <summary>
        /// 获取按职工工作年限统计报表的数据元素。
        /// </summary>
        /// <returns>返回按职工工作年限统计报表的数据元素。</returns>
        private string GetWorkPeriodInfo()
        {
            // Sorts the cached m_dtBase rows into six work-period bands per unit, then adds an
            // average row.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("工作年限", "009020034780") + "|");
            sb.Append(m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            m_currRow++;
            // Band labels come from one localised comma list, and the switch below supplies ranges
            // only for indexes 0 to 5. A translation with more entries would produce extra rows
            // filtered by unit code alone.
            string resWPeriod = HRResource.GetResource("1年以内,1－3年（含1年）,3－5年（含3年）,5－8年（含5年）,8－10年（含8年）,大于等于10年", "009020034786");
            string[] maxWPeriodSet = resWPeriod.Split(new char[] { ',' });
            // m_dtBase is shared by the work period, service, group service, age, sex and marital
            // sections; the first of them to run loads it.
            if (m_dtBase == null)
            {
                m_dtBase = EmpDimissionInfoRpt.GetOrgBaseInfoDtl(m_ranges,dimissionType,m_beginDate,m_endDate, m_jobSysId);
            }
            for (int i = 0; i < maxWPeriodSet.Length; i++)
            {
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + maxWPeriodSet[i] + "|");
                int groupcol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    groupcol++;
                    DataRow rowOrg = m_dtOrgEmpCount.Rows[j];
                    // Every band filter starts with the unit's code prefix, and the switch then
                    // adds the range.
                    string filterstring = "FCode LIKE '" + rowOrg["FCode"] + "%'";

                    switch (i)
                    {
                        case 0:
                            // Bands are [0,1), [1,3), [3,5), [5,8), [8,10) and 10 upward; for
                            // example, 4.5 years falls in band 2.
                            filterstring += " AND FWorkPeriod >= 0 AND FWorkPeriod < 1";
                            break;
                        case 1:
                            filterstring += " AND FWorkPeriod >= 1 AND FWorkPeriod < 3";
                            break;
                        case 2:
                            filterstring += " AND FWorkPeriod >= 3 AND FWorkPeriod < 5";
                            break;
                        case 3:
                            filterstring += " AND FWorkPeriod >= 5 AND FWorkPeriod < 8";
                            break;
                        case 4:
                            filterstring += " AND FWorkPeriod >= 8 AND FWorkPeriod < 10";
                            break;
                        case 5:
                            filterstring += " AND FWorkPeriod >= 10";
                            break;
                    }

                    DataRow[] empRows = m_dtBase.Select(filterstring);
                    sb.Append(empRows.Length + "|");
                    Int32 CountAll = (Int32)rowOrg["FCount"];
                    if (CountAll > 0)
                    {
                        float fGate = (float)empRows.Length / (float)(CountAll);
                        sb.Append(fGate.ToString("0.00%") + "|");
                    }
                    else
                    { sb.Append("--" + "|"); }

                    groupcol++;
                }
                sb.Append( "';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }
            // In the average row, each unit adds an empty count cell and puts its average in the
            // ratio cell.
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append("        " + HRResource.GetResource("平均年限", "009020034802") + "|");
            for (int i = 0; i < m_dtOrgEmpCount.Rows.Count; i++)
            {
                DataRow rowOrg = m_dtOrgEmpCount.Rows[i];
                // Sum of positive FWorkPeriod values under the unit divided by its FCount; for
                // example, 25.5 over 5 employees shows 5.1.
                decimal totalperiod = this.GetOrgSumWorkPeriod(rowOrg["FCode"].ToString());
                Int32 CountAll = (Int32)rowOrg["FCount"];
                if (CountAll > 0)
                {
                    sb.Append("|");
                    // The division is decimal, and "0.0" rounds the result to one decimal place.
                    sb.Append((totalperiod / CountAll).ToString("0.0") + "|");
                }
                else
                {
                    sb.Append("|");
                    sb.Append("--" + "|");
                }
            }
            sb.Append( "';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            // This trailing clause colours the average row like other subtotal rows.
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(250,249,225)");
            sb1.Append("\n");
            m_currRow++;
            this.m_vbscript += sb1.ToString();
            return sb.ToString();
        }
        #endregion

        #region 按职工年龄统计
        /// <summary>
        /// 获取按职工年龄统计报表的数据元素。
        /// </summary>
        /// <returns> 返回按职工年龄统计报表的数据元素。 </returns>
        private string GetEmployeeAgesInfo1()
        {
            // Age section used when m_ageSet is "1": seven bands from 30 and below up to 55 and
            // over, followed by the average age per unit.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("年龄情况", "009020034782") + "|");
            sb.Append(m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            m_currRow++;
            // Seven labels, one for each case in the switch below.
            string resAges = HRResource.GetResource("30岁及以下,31－－－35岁,36－－－40岁,41－－－45岁,46－－－50岁,51－－－54岁,55岁及以上", "009020034811");
            string[] maxEdaysSet = resAges.Split(new char[] { ',' });
            if (m_dtBase == null)
            {
                m_dtBase = EmpDimissionInfoRpt.GetOrgBaseInfoDtl(m_ranges,dimissionType,m_beginDate,m_endDate, m_jobSysId);
            }
            for (int i = 0; i < maxEdaysSet.Length; i++)
            {
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + maxEdaysSet[i] + "|");
                int groupcol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    groupcol++;
                    DataRow rowOrg = m_dtOrgEmpCount.Rows[j];
                    string filterstring = "FCode LIKE '" + rowOrg["FCode"] + "%'";

                    switch (i)
                    {
                        case 0:
                            // Bands are [0,31), [31,36), [36,41), [41,46), [46,51), [51,55) and 55
                            // upward; for example, age 35 falls in band 1.
                            filterstring += " AND FAge >= 0 AND FAge < 31";
                            break;
                        case 1:
                            filterstring += " AND FAge >= 31 AND FAge < 36";
                            break;
                        case 2:
                            filterstring += " AND FAge >= 36 AND FAge < 41";
                            break;
                        case 3:
                            filterstring += " AND FAge >= 41 AND FAge < 46";
                            break;
                        case 4:
                            filterstring += " AND FAge >= 46 AND FAge < 51";
                            break;
                        case 5:
                            filterstring += " AND FAge >= 51 AND FAge < 55";
                            break;
                        case 6:
                            filterstring += " AND FAge >= 55 ";
                            break;
                    }
                    DataRow[] empRows = m_dtBase.Select(filterstring);
                    sb.Append(empRows.Length + "|");
                    Int32 CountAll = (Int32)rowOrg["FCount"];
                    if (CountAll > 0)
                    {
                        float fGate = (float)empRows.Length / (float)(CountAll);
                        sb.Append(fGate.ToString("0.00%") + "|");
                    }
                    else
                    { sb.Append("--" + "|"); }

                    groupcol++;
                }
                sb.Append( "';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append("        " + HRResource.GetResource("平均年龄", "009020034804") + "|");
            for (int i = 0; i < m_dtOrgEmpCount.Rows.Count; i++)
            {
                DataRow rowOrg = m_dtOrgEmpCount.Rows[i];
                // Only positive FAge values are summed, but the divisor is still the unit's full
                // FCount.
                decimal totalAge = this.GetOrgSumAges(rowOrg["FCode"].ToString());
                Int32 CountAll = (Int32)rowOrg["FCount"];
                if (CountAll > 0)
                {
                    // The leading '|' leaves the count cell empty, so the average sits in the
                    // ratio column.
                    sb.Append("|" + (totalAge / CountAll).ToString("0.0") + "|");
                }
                else
                {
                    sb.Append("|" + "--" + "|");
                }
            }
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(250,249,225)");
            sb1.Append("\n");
            m_currRow++;
            this.m_vbscript += sb1.ToString();
            return sb.ToString();
        }
        #endregion

        #region 按年龄统计2
        /// <summary>
        /// 获取按职工年龄统计报表的数据元素。
        /// </summary>
        /// <returns> 返回按职工年龄统计报表的数据元素。 </returns>
        private string GetEmployeeAgesInfo2()
        {
            // Age section for any m_ageSet other than "1": six bands, below 20, five-year steps
            // from 20 to 40, then 40 and up, followed by the average.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("年龄情况", "009020034782") + "|");
            sb.Append(m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            m_currRow++;
            string resAges = HRResource.GetResource("20岁以下,20-25岁（含20岁）,25-30岁（含25岁）,30-35岁（含30岁）,35-40岁（含35岁）,40岁及以上", "009020034788");
            string[] maxEdaysSet = resAges.Split(new char[] { ',' });
            if (m_dtBase == null)
            {
                m_dtBase = EmpDimissionInfoRpt.GetOrgBaseInfoDtl(m_ranges, dimissionType, m_beginDate, m_endDate, m_jobSysId);
            }
            for (int i = 0; i < maxEdaysSet.Length; i++)
            {
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + maxEdaysSet[i] + "|");
                int groupcol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    groupcol++;
                    DataRow rowOrg = m_dtOrgEmpCount.Rows[j];
                    string filterstring = "FCode LIKE '" + rowOrg["FCode"] + "%'";
                    switch (i)
                    {
                        case 0:
                             // Bands are [0,20), [20,25), [25,30), [30,35), [35,40) and 40 upward;
                             // age 20 falls in band 1.
                             filterstring += " AND FAge >= 0 AND FAge < 20";
                            break;
                        case 1:
                            filterstring +=  " AND FAge >= 20 AND FAge < 25";
                            break;
                        case 2:
                            filterstring +=  " AND FAge >= 25 AND FAge < 30";
                            break;
                        case 3:
                            filterstring +=  " AND FAge >= 30 AND FAge < 35";
                            break;
                        case 4:
                            filterstring +=  " AND FAge >= 35 AND FAge < 40";
                            break;
                        case 5:
                            filterstring +=  " AND FAge >= 40";
                            break;
                    }
                    DataRow[] empRows = m_dtBase.Select(filterstring);
                    sb.Append(empRows.Length + "|");
                    Int32 CountAll = (Int32)rowOrg["FCount"];
                    if (CountAll > 0)
                    {
                        float fGate = (float)empRows.Length / (float)(CountAll);
                        sb.Append(fGate.ToString("0.00%") + "|");
                    }
                    else
                    { sb.Append("--" + "|"); }

                    groupcol++;
                }
                sb.Append( "';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append("        " + HRResource.GetResource("平均年龄", "009020034804") + "|");
            for (int i = 0; i < m_dtOrgEmpCount.Rows.Count; i++)
            {
                DataRow rowOrg = m_dtOrgEmpCount.Rows[i];
                // Same averaging as the other age section: positive ages summed, divided by
                // FCount.
                decimal totalAge = this.GetOrgSumAges(rowOrg["FCode"].ToString());
                Int32 CountAll = (Int32)rowOrg["FCount"];
                if (CountAll > 0)
                {
                    sb.Append("|" + (totalAge / CountAll).ToString("0.0") + "|");
                }
                else
                {
                    sb.Append("|" + "--" + "|");
                }
            }
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(250,249,225)");
            sb1.Append("\n");
            m_currRow++;
            this.m_vbscript += sb1.ToString();
            return sb.ToString();
        }
        #endregion

        #region 按性别统计
        /// <summary>
        /// 获取按职工性别统计报表的数据元素。
        /// </summary>
        /// <returns> 返回按职工性别统计报表的数据元素。 </returns>
        private string GetEmployeeSexInfo()
        {
            // One row per entry in the sex code list, labelled by SexType, counting m_dtBase rows
            // whose FSex equals that entry's ID under each unit.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("性别", "009020034415") + "|");
            sb.Append(m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            m_currRow++;
            // The code list defines the rows; an empty list leaves only the section header.
            DataTable dtSex = EmpBaseInfoRpt.GetSexCodeList();
            if (m_dtBase == null)
            {
                m_dtBase = EmpDimissionInfoRpt.GetOrgBaseInfoDtl(m_ranges, dimissionType, m_beginDate, m_endDate, m_jobSysId);
            }
            for (int i = 0; i < dtSex.Rows.Count; i++)
            {
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + dtSex.Rows[i]["SexType"].ToString() + "|");
                int groupcol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    groupcol++;
                    DataRow rowOrg = m_dtOrgEmpCount.Rows[j];
                    string filterstring = "FCode LIKE '" + rowOrg["FCode"] + "%'";
                    // The ID is quoted in the filter and compared with FSex.
                    filterstring += " AND FSex = '" + dtSex.Rows[i]["ID"].ToString() + "'";
                    DataRow[] empRows = m_dtBase.Select(filterstring);
                    sb.Append(empRows.Length + "|");
                    Int32 CountAll = (Int32)rowOrg["FCount"];
                    if (CountAll > 0)
                    {
                        float fGate = (float)empRows.Length / (float)(CountAll);
                        sb.Append(fGate.ToString("0.00%") + "|");
                    }
                    else
                    { sb.Append("--" + "|"); }
                    groupcol++;
                }
                sb.Append( "';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }
            this.m_vbscript += sb1.ToString();
            return sb.ToString();
        }
        #endregion

        #region 按婚姻状况统计
        /// <summary>
        /// 获取按职工婚姻状况统计报表的数据元素。
        /// </summary>
        /// <returns> 返回按职工婚姻状况统计报表的数据元素。 </returns>
        private string GetEmployeeMarryInfo()
        {
            // One row per marital status, labelled by MarridStatus and matched on FMarriedStatus
            // against the status ID, counted per unit from m_dtBase.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("婚姻状况", "009020034426") + "|");
            sb.Append(m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            m_currRow++;
            // The status list defines the rows; base detail rows are loaded only if no earlier
            // section cached them.
            DataTable dtMarryEmp = EmpBaseInfoRpt.GetMarriedStatusList();
            if (m_dtBase == null)
            {
                m_dtBase = EmpDimissionInfoRpt.GetOrgBaseInfoDtl(m_ranges, dimissionType, m_beginDate, m_endDate, m_jobSysId);
            }
            for (int i = 0; i < dtMarryEmp.Rows.Count; i++)
            {
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + dtMarryEmp.Rows[i]["MarridStatus"].ToString() + "|");
                int groupcol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    groupcol++;
                    DataRow rowOrg = m_dtOrgEmpCount.Rows[j];
                    string filterstring = "FCode LIKE '" + rowOrg["FCode"] + "%'";
                    filterstring += " AND FMarriedStatus = '" + dtMarryEmp.Rows[i]["ID"].ToString() + "'";
                    DataRow[] empRows = m_dtBase.Select(filterstring);
                    sb.Append(empRows.Length + "|");
                    Int32 CountAll = (Int32)rowOrg["FCount"];
                    if (CountAll > 0)
                    {
                        float fGate = (float)empRows.Length / (float)(CountAll);
                        sb.Append(fGate.ToString("0.00%") + "|");
                    }
                    else
                    { sb.Append("--" + "|"); }
                    groupcol++;
                }
                sb.Append( "';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }
            this.m_vbscript += sb1.ToString();
            return sb.ToString();
        }
        #endregion

        #region 统计职称类别
        /// <summary>
        /// 获取职称类别统计报表的数据元素。
        /// </summary>
        private string GetSpecialityCategoryInfo()
        {
            // One row per title category, counting title detail rows by FTitleCategoryID for each
            // unit.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // 添加判断
            if (m_dtTitleCg == null)
            {
                m_dtTitleCg = SpecialCategory.GetAllCategoriesDataFormat();
                m_dtTitleDtl = EmpDimissionInfoRpt.GetOrgTitleInfoDtl(m_ranges, dimissionType, m_beginDate, m_endDate, m_jobSysId);
            }
            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("职称类别", "009020034456") + "|");
            sb.Append(m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            m_currRow++;
            for (int i = 0; i < m_dtTitleCg.Rows.Count; i++)
            {
                DataRow rowCategory = m_dtTitleCg.Rows[i];
                sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + rowCategory["Name"].ToString() + "|");
                int groupcol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    groupcol++;
                    DataRow orgRow = m_dtOrgEmpCount.Rows[j];
                    string filterString = "FTitleCategoryID='" + rowCategory["ID"].ToString()
                        + "' AND FCode LIKE '" + orgRow["FCode"] + "%'";
                    DataRow[] empRows = m_dtTitleDtl.Select(filterString);

                    sb.Append(empRows.Length + "|");
                    Int32 CountAll = (Int32)orgRow["FCount"];
                    if (CountAll > 0)
                    {
                        float fGate = (float)empRows.Length / (float)(CountAll);
                        sb.Append(fGate.ToString("0.00%") + "|");
                    }
                    else
                    { sb.Append("--" + "|"); }
                    groupcol++;
                }
                sb.Append( "';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }
            this.m_vbscript += sb1.ToString();
            return sb.ToString();
        }
        #endregion

        #region 统计职称
        /// <summary>
        /// 获取职称统计报表的数据元素。
        /// </summary>
        private string GetSpecialityInfo()
        {
            // Two-level title section: a category row, coloured as a subtotal, counting
            // FTitleCategoryID, then one row per title of that category counting FTitleID.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Full title table; it is filtered by category inside the loop.
            DataTable dtTitle = Speciality.GetAllSpecialityTableFormat();
            // 添加判断
            if (m_dtTitleCg == null)
            {
                m_dtTitleCg = SpecialCategory.GetAllCategoriesDataFormat();
                m_dtTitleDtl = EmpDimissionInfoRpt.GetOrgTitleInfoDtl(m_ranges, dimissionType, m_beginDate, m_endDate, m_jobSysId);
            }
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("职称", "009020034423") + "|");
            sb.Append(m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            m_currRow++;
            for (int i = 0; i < m_dtTitleCg.Rows.Count; i++)
            {
                DataRow rowCategory = m_dtTitleCg.Rows[i];
                sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + rowCategory["Name"].ToString() + "|");
                int groupcol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    groupcol++;
                    DataRow orgRow = m_dtOrgEmpCount.Rows[j];
                    string filterString = "FTitleCategoryID='" + rowCategory["ID"].ToString()
                        + "' AND FCode LIKE '" + orgRow["FCode"] + "%'";
                    DataRow[] empRows = m_dtTitleDtl.Select(filterString);

                    sb.Append(empRows.Length + "|");
                    Int32 CountAll = (Int32)orgRow["FCount"];
                    if (CountAll > 0)
                    {
                        float fGate = (float)empRows.Length / (float)(CountAll);
                        sb.Append(fGate.ToString("0.00%") + "|");
                    }
                    else
                    { sb.Append("--" + "|"); }
                    groupcol++;
                }
                sb.Append( "';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                // Clause for the category row just written, numbered before m_currRow moves on.
                sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");
                sb1.Append("\n");
                sb1.Append("strMsg = GetRowData(lRow -1)");
                sb1.Append("\n");
                sb1.Append("clrBack = RGB(250,249,225)");
                sb1.Append("\n");
                m_currRow++;
                string filterString1 = "CateID='" + rowCategory["ID"].ToString() + "'";
                // Titles are picked from the full title table by CateID; a category without titles
                // gets no child rows.
                DataRow[] specialityRows = dtTitle.Select(filterString1);
                if (specialityRows.Length != 0)
                {
                    for (int k = 0; k < specialityRows.Length; k++)
                    {
                        sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                        sb.Append("            " + specialityRows[k]["SpecName"].ToString() + "|");
                        int groupcol1 = 1;
                        for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                        {
                            groupcol1++;
                            DataRow orgRow = m_dtOrgEmpCount.Rows[j];
                            // Title rows match detail rows on FTitleID under the unit's code
                            // prefix.
                            string filterString2 = "FTitleID='" + specialityRows[k]["SpecID"].ToString() + "'"
                                + " AND FCode LIKE '" + orgRow["FCode"] + "%'";
                            DataRow[] empRows = m_dtTitleDtl.Select(filterString2);

                            sb.Append(empRows.Length + "|");
                            Int32 CountAll = (Int32)orgRow["FCount"];
                            if (CountAll > 0)
                            {
                                float fGate = (float)empRows.Length / (float)(CountAll);
                                sb.Append(fGate.ToString("0.00%") + "|");
                            }
                            else
                            { sb.Append("--" + "|"); }
                            groupcol1++;
                        }
                        sb.Append( "';");
                        sb.Append("\n");
                        sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                        sb.Append("\n");
                        // As in GetHumanStructure, m_currRow advances once per title in total.
                        if (k < specialityRows.Length - 1)
                        {
                            m_currRow++;
                        }
                    }
                    m_currRow++;
                }
            }
            this.m_vbscript += sb1.ToString();
            return sb.ToString();

        }
        #endregion

        #region 统计职称级别
        /// <summary>
        /// 获取职称级别统计报表的数据元素。
        /// </summary>
        private string GetSpecialityLevelInfo()
        {
            // One row per title level, counting title detail rows by FTitleLevelID. It needs only
            // m_dtTitleDtl, so it loads that table alone when no earlier title section has.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (m_dtTitleDtl == null)
            {
                m_dtTitleDtl = EmpDimissionInfoRpt.GetOrgTitleInfoDtl(m_ranges, dimissionType, m_beginDate, m_endDate, m_jobSysId);
            }
            // The level list defines the rows and is read on every call.
            DataTable dtTitleLevel = SpecialLevel.GetAllLevelsTableFormat();
            DataRow orgRow;
            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("职称级别", "009020034457") + "|");
            sb.Append(m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            m_currRow++;
            for (int i = 0; i < dtTitleLevel.Rows.Count; i++)
            {
                DataRow rowTitleLevel = dtTitleLevel.Rows[i];
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + rowTitleLevel["Name"].ToString() + "|");
                int groupcol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    groupcol++;
                    orgRow = m_dtOrgEmpCount.Rows[j];
                    string filterString = "FTitleLevelID='" + rowTitleLevel["ID"].ToString()
                        + "' AND FCode LIKE '" + orgRow["FCode"] + "%'";
                    DataRow[] empRows = m_dtTitleDtl.Select(filterString);

                    sb.Append(empRows.Length + "|");
                    Int32 CountAll = (Int32)orgRow["FCount"];
                    if (CountAll > 0)
                    {
                        float fGate = (float)empRows.Length / (float)(CountAll);
                        sb.Append(fGate.ToString("0.00%") + "|");
                    }
                    else
                    { sb.Append("--" + "|"); }
                    groupcol++;
                }
                sb.Append( "';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }
            this.m_vbscript += sb1.ToString();
            return sb.ToString();
        }
        #endregion

        #region 离职分析
        /// <summary>
        /// 获取离职情况分析的数据元素你。
        /// </summary>
        private string GetDimissionInfo()
        {
            // Emits a header, a departure-rate row and one row for each included departure kind.
            // Ratios here divide by one shared opening head count rather than by each unit's own
            // FCount.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (m_dtDimissionInfoDtl == null)
            {
                // The detail query is not passed dimissionType; each row's kind is matched through
                // its dimissionType column below.
                m_dtDimissionInfoDtl = EmpDimissionInfoRpt.GetOrgDimissionInfoDtl(m_ranges,m_beginDate,m_endDate, m_jobSysId);
            }
            // Queried on every call, using m_sumType and the period but not the departure kinds.
            // Its first row's FCount becomes the shared divisor, so the table must contain at
            // least one row.
            m_dtOrgDimissionEmpCount = EmpDimissionInfoRpt.GetOrgCurrEmpCountWithType(m_ranges, m_displayLevel, m_beginDate, m_endDate, m_jobSysId, m_sumType);
            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("离职情况分析", "009020034848") + "|");
            sb.Append(m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            m_currRow++;
            DataRow empRow;
            int c = 1;
            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append("        " + HRResource.GetResource("离职率", "009020034852") + "|");
            Int32 fCountAll = (Int32)m_dtOrgDimissionEmpCount.Rows[0]["FCount"];
            for (int i = 0; i < m_dtOrgEmpCount.Rows.Count; i++)
            {
                c++;
                empRow = m_dtOrgEmpCount.Rows[i];
                // Rate row: each unit's departure count from m_dtOrgEmpCount over fCountAll; for
                // example, 4 over 80 gives 5.00%.
                Int32 fCount = (Int32)empRow["FCount"];
                sb.Append(fCount + "|");

                // A zero opening count shows -- for every unit.
                if (fCountAll > 0)
                {
                    float fGate = (float)fCount / (float)(fCountAll);
                    sb.Append(fGate.ToString("0.00%") + "|");
                }
                else
                { sb.Append("--" + "|"); }
                c++;
            }
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            // Only the rate row gets a subtotal clause; the kind rows beneath it get none.
            sb1.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(250,249,225)");
            sb1.Append("\n");
            m_currRow++;
            string dimission = "";
            DataRow[] empRows;
            // Each kind row appears only when its code is in dimissionType, so rows follow the
            // order resignation, dismissal, retirement.
            if (dimissionType.IndexOf("0") != -1)
            {
                sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                sb.Append("            " + HRResource.GetResource("辞职率", "009020034849") + "|");
                int c1 = 1;
                for (int i = 0; i < m_dtOrgEmpCount.Rows.Count; i++)
                {
                    c1++;
                    empRow = m_dtOrgEmpCount.Rows[i];
                    // Counts detail rows of kind 0 under the unit's code prefix and divides by the
                    // same fCountAll.
                    dimission = "dimissionType=0 AND FCode LIKE '" + empRow["FCode"] + "%'";
                    empRows = m_dtDimissionInfoDtl.Select(dimission);
                    sb.Append(empRows.Length + "|");

                    if (fCountAll > 0)
                    {
                        float fGate = (float)empRows.Length / (float)(fCountAll);
                        sb.Append(fGate.ToString("0.00%") + "|");
                    }
                    else
                    { sb.Append("--" + "|"); }
                    c1++;
                }
                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }
            if (dimissionType.IndexOf("1") != -1)
            {
                sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                sb.Append("            " + HRResource.GetResource("辞退率", "009020034850") + "|");
                int c1 = 1;
                for (int i = 0; i < m_dtOrgEmpCount.Rows.Count; i++)
                {
                    c1++;
                    empRow = m_dtOrgEmpCount.Rows[i];
                    // Kind 1 rows are counted the same way.
                    dimission = "dimissionType=1 AND FCode LIKE '" + empRow["FCode"] + "%'";
                    empRows = m_dtDimissionInfoDtl.Select(dimission);
                    sb.Append(empRows.Length + "|");
                    if (fCountAll > 0)
                    {
                        float fGate = (float)empRows.Length / (float)(fCountAll);
                        sb.Append(fGate.ToString("0.00%") + "|");
                    }
                    else
                    { sb.Append("--" + "|"); }
                    c1++;
                }
                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }
            if (dimissionType.IndexOf("2") != -1)
            {
                sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                sb.Append("            " + HRResource.GetResource("离退休率", "009020034851") + "|");
                int c1 = 1;
                for (int i = 0; i < m_dtOrgEmpCount.Rows.Count; i++)
                {
                    c1++;
                    empRow = m_dtOrgEmpCount.Rows[i];
                    // Kind 2 rows are counted the same way.
                    dimission = "dimissionType=2 AND FCode LIKE '" + empRow["FCode"] + "%'";
                    empRows = m_dtDimissionInfoDtl.Select(dimission);
                    sb.Append(empRows.Length + "|");
                    if (fCountAll > 0)
                    {
                        float fGate = (float)empRows.Length / (float)(fCountAll);
                        sb.Append(fGate.ToString("0.00%") + "|");
                    }
                    else
                    { sb.Append("--" + "|"); }
                    c1++;
                }
                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }
            this.m_vbscript += sb1.ToString();
            return sb.ToString();
        }
        #endregion

        #region 离职原因分析
        /// <summary>
        /// 获取按指定离任原因统计（离职）报表的数据元素。
        /// </summary>
        private string GetDimissionReasonInfo()
        {
            // Builds the reason section in one of two shapes: reason types with their reasons
            // beneath, or a flat list of all reasons when there are no types but detail rows
            // exist. With neither, nothing is emitted and m_currRow does not move.
            System.Text.StringBuilder sbScript = new System.Text.StringBuilder();
            System.Text.StringBuilder sbControl = new System.Text.StringBuilder();
            // Both tables are loaded together, once; the detail table is also the fallback test
            // further down.
            if (m_dtReasonCg == null)
            {
                m_dtReasonCg = DimissionReason.DimissionReasonTypes();
                m_dtReasonDtl = EmpDimissionInfoRpt.GetOrgDimissionReasonInfoDtl(m_ranges, dimissionType, m_beginDate, m_endDate, m_jobSysId);
            }
            DataRow orgRow;
            if (m_dtReasonCg != null && m_dtReasonCg.Rows.Count > 0)
            {
                // Combined table of reason types and reasons; it supplies the child rows under
                // each type.
                DataTable dtReason = DimissionReason.GetAllDimissionReasonTypesAndReasons();
                sbScript.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                sbScript.Append(HRResource.GetResource("离职原因分析", "009020034847") + "|");
                sbScript.Append(m_spaceString);
                sbScript.Append("';");
                sbScript.Append("\n");
                sbScript.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sbScript.Append("\n");
                sbControl.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
                sbControl.Append("\n");
                sbControl.Append("strMsg = GetRowData(lRow -1)");
                sbControl.Append("\n");
                sbControl.Append("clrBack = RGB(208,247,215)");
                sbControl.Append("\n");
                m_currRow++;
                for (int i = 0; i < m_dtReasonCg.Rows.Count; i++)
                {
                    DataRow rowCategory = m_dtReasonCg.Rows[i];
                    sbScript.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                    // Type rows are labelled by FName and matched to detail rows on FItemID.
                    sbScript.Append("        " + rowCategory["FName"].ToString() + "|");
                    int groupcol = 1;
                    for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                    {
                        groupcol++;
                        orgRow = m_dtOrgEmpCount.Rows[j];
                        string filterString = "FItemID='" + rowCategory["FItemID"].ToString()
                            + "' AND FCode LIKE '" + orgRow["FCode"] + "%'";
                        DataRow[] empRows = m_dtReasonDtl.Select(filterString);

                        sbScript.Append(empRows.Length + "|");
                        Int32 CountAll = (Int32)orgRow["FCount"];
                        if (CountAll > 0)
                        {
                            float fGate = (float)empRows.Length / (float)(CountAll);
                            sbScript.Append(fGate.ToString("0.00%") + "|");
                        }
                        else
                        { sbScript.Append("--" + "|"); }
                        groupcol++;
                    }
                    sbScript.Append("';");
                    sbScript.Append("\n");
                    sbScript.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                    sbScript.Append("\n");
                    // Each type row is coloured as a subtotal above its reasons.
                    sbControl.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
                    sbControl.Append("\n");
                    sbControl.Append("strMsg = GetRowData(lRow -1)");
                    sbControl.Append("\n");
                    sbControl.Append("clrBack = RGB(250,249,225)");
                    sbControl.Append("\n");
                    m_currRow++;
                    string filterString1 = "FItemID='" + rowCategory["FItemID"].ToString() + "'";
                    // Reasons belonging to the type are taken from the combined table by FItemID.
                    DataRow[] ReasonRows = dtReason.Select(filterString1);
                    if (ReasonRows.Length != 0)
                    {
                        for (int k = 0; k < ReasonRows.Length; k++)
                        {
                            sbScript.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                            sbScript.Append("            " + ReasonRows[k]["Name"].ToString() + "|");
                            int groupcol1 = 1;
                            for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                            {
                                groupcol1++;
                                orgRow = m_dtOrgEmpCount.Rows[j];
                                // Reason rows match detail rows on ID under the unit's code
                                // prefix.
                                string filterString2 = "ID='" + ReasonRows[k]["ID"].ToString() + "'"
                                    + " AND FCode LIKE '" + orgRow["FCode"] + "%'";
                                DataRow[] empRows = m_dtReasonDtl.Select(filterString2);

                                sbScript.Append(empRows.Length + "|");
                                Int32 CountAll = (Int32)orgRow["FCount"];
                                if (CountAll > 0)
                                {
                                    float fGate = (float)empRows.Length / (float)(CountAll);
                                    sbScript.Append(fGate.ToString("0.00%") + "|");
                                }
                                else
                                { sbScript.Append("--" + "|"); }
                                groupcol1++;
                            }
                            sbScript.Append("';");
                            sbScript.Append("\n");
                            sbScript.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                            sbScript.Append("\n");
                            // Every reason row advances m_currRow by one.
                            if (k < ReasonRows.Length)
                            {
                                m_currRow++;
                            }
                        }
                    }
                }
            }
            else if (m_dtReasonDtl != null && m_dtReasonDtl.Rows.Count > 0)
            {
                // Fallback: every entry of the combined table becomes one row, labelled by Name
                // and matched on ID, with no subtotal clauses.
                DataTable dtReason = DimissionReason.GetAllDimissionReasonTypesAndReasons();
                sbScript.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                sbScript.Append(HRResource.GetResource("离职原因分析", "009020034847") + "|");
                sbScript.Append(m_spaceString);
                sbScript.Append("';");
                sbScript.Append("\n");
                sbScript.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sbScript.Append("\n");
                sbControl.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
                sbControl.Append("\n");
                sbControl.Append("strMsg = GetRowData(lRow -1)");
                sbControl.Append("\n");
                sbControl.Append("clrBack = RGB(208,247,215)");
                sbControl.Append("\n");
                m_currRow++;
                for (int i = 0; i < dtReason.Rows.Count; i++)
                {
                    DataRow rowCategory = dtReason.Rows[i];
                    sbScript.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                    sbScript.Append("        " + rowCategory["Name"].ToString() + "|");
                    int groupcol = 1;
                    for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                    {
                        groupcol++;
                        orgRow = m_dtOrgEmpCount.Rows[j];
                        string filterString = "ID='" + rowCategory["ID"].ToString()
                            + "' AND FCode LIKE '" + orgRow["FCode"] + "%'";
                        DataRow[] empRows = m_dtReasonDtl.Select(filterString);

                        sbScript.Append(empRows.Length + "|");
                        Int32 CountAll = (Int32)orgRow["FCount"];
                        if (CountAll > 0)
                        {
                            float fGate = (float)empRows.Length / (float)(CountAll);
                            sbScript.Append(fGate.ToString("0.00%") + "|");
                        }
                        else
                        { sbScript.Append("--" + "|"); }
                        groupcol++;
                    }
                    sbScript.Append("';");
                    sbScript.Append("\n");
                    sbScript.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                    sbScript.Append("\n");
                    m_currRow++;
                }

            }
            this.m_vbscript += sbControl.ToString();
            return sbScript.ToString();
        }
        #endregion

        #region 按员工专业类别统计
        /// <summary>
        /// 获取按职员专业类别统计报表的数据元素。
        /// </summary>
        private string GetSpecialtyCtgyInfo()
        {
            // One row per speciality category code, counting detail rows by FCtgyID for each unit;
            // its detail query runs on every call.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            DataTable dtSpecialtyCtgyDtl = EmpDimissionInfoRpt.GetOrgDimissionSpecialtyCtgyDtl(m_ranges, dimissionType, m_beginDate, m_endDate, m_jobSysId);
            // The code list defines the rows and their Name labels.
            DataTable dtTitleCtegory = EmpBaseInfoRpt.GetSpecialtyCtgyCodeList();
            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("专业类别", "009020034806") + "|");
            sb.Append(m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            m_currRow++;
            for (int i = 0; i < dtTitleCtegory.Rows.Count; i++)
            {
                DataRow rowTitle = dtTitleCtegory.Rows[i];
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + rowTitle["Name"].ToString() + "|");
                int groupcol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    groupcol++;
                    DataRow orgRow = m_dtOrgEmpCount.Rows[j];
                    string filterString = "FCtgyID='" + rowTitle["ID"].ToString()
                        + "' AND FCode LIKE '" + orgRow["FCode"] + "%'";
                    DataRow[] empRows = dtSpecialtyCtgyDtl.Select(filterString);

                    sb.Append(empRows.Length + "|");
                    Int32 CountAll = (Int32)orgRow["FCount"];
                    if (CountAll > 0)
                    {
                        float fGate = (float)empRows.Length / (float)(CountAll);
                        sb.Append(fGate.ToString("0.00%") + "|");
                    }
                    else
                    { sb.Append("--" + "|"); }
                    groupcol++;
                }
                sb.Append( "';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }
            this.m_vbscript += sb1.ToString();
            return sb.ToString();
        }
        #endregion

        #region 按职工服务年限统计
        /// <summary>
        /// 获取按职工服务年限统计报表的数据元素。
        /// </summary>
        /// <returns>返回按职工服务年限统计报表的数据元素。</returns>
        private string GetServicePeriodInfo()
        {
            // Five bands of FSrvPeriod from the shared m_dtBase, followed by an average row.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("本公司服务年限", "009020034781") + "|");
            sb.Append(m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            m_currRow++;
            // The labels and the switch cover five bands: [0,1), [1,3), [3,5), [5,8) and 8 upward.
            string resPeriod = HRResource.GetResource("1年以内,1－3年（含1年）,3－5年（含3年）,5－8年（含5年）,大于等于8年", "009020034787");
            string[] maxEdaysSet = resPeriod.Split(new char[] { ',' });
            if (m_dtBase == null)
            {
                m_dtBase = EmpDimissionInfoRpt.GetOrgBaseInfoDtl(m_ranges,dimissionType,m_beginDate,m_endDate, m_jobSysId);
            }
            for (int i = 0; i < maxEdaysSet.Length; i++)
            {
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + maxEdaysSet[i] + "|");
                int groupcol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    groupcol++;
                    DataRow rowOrg = m_dtOrgEmpCount.Rows[j];
                    string filterstring = "FCode LIKE '" + rowOrg["FCode"] + "%'";

                    switch (i)
                    {
                        case 0:
                            filterstring += " AND FSrvPeriod >= 0 AND FSrvPeriod < 1";
                            break;
                        case 1:
                            filterstring += " AND FSrvPeriod >= 1 AND FSrvPeriod < 3";
                            break;
                        case 2:
                            filterstring += " AND FSrvPeriod >= 3 AND FSrvPeriod < 5";
                            break;
                        case 3:
                            filterstring += " AND FSrvPeriod >= 5 AND FSrvPeriod < 8";
                            break;
                        case 4:
                            filterstring += " AND FSrvPeriod >= 8";
                            break;
                    }

                    DataRow[] empRows = m_dtBase.Select(filterstring);
                    sb.Append(empRows.Length + "|");
                    Int32 CountAll = (Int32)rowOrg["FCount"];
                    if (CountAll > 0)
                    {
                        float fGate = (float)empRows.Length / (float)(CountAll);
                        sb.Append(fGate.ToString("0.00%") + "|");
                    }
                    else
                    { sb.Append("--" + "|"); }

                    groupcol++;
                }
                sb.Append( "';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append("        " + HRResource.GetResource("平均服务年限", "009020034803") + "|");
            for (int i = 0; i < m_dtOrgEmpCount.Rows.Count; i++)
            {
                DataRow rowOrg = m_dtOrgEmpCount.Rows[i];
                // The average is the sum of positive FSrvPeriod values under the unit divided by
                // its FCount; for example, 12 over 4 gives 3.0.
                decimal totalperiod = this.GetOrgSumSrvPeriod(rowOrg["FCode"].ToString());
                Int32 CountAll = (Int32)rowOrg["FCount"];
                if (CountAll > 0)
                {
                    sb.Append("|");
                    sb.Append((totalperiod / CountAll).ToString("0.0") + "|");
                }
                else
                {
                    sb.Append("|");
                    sb.Append("--" + "|");
                }
            }
            sb.Append( "';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(250,249,225)");
            sb1.Append("\n");
            m_currRow++;
            this.m_vbscript += sb1.ToString();
            return sb.ToString();
        }
        #endregion

        #region 按集团服务年限统计
        /// <summary>
        /// 获取按职工集团服务年限统计报表的数据元素。
        /// </summary>
        /// <returns>返回按职工集团服务年限统计报表的数据元素。</returns>
        private string GetGroupServicePeriodInfo()
        {
            // Same bands and layout as the service section, applied to FGroupSrvPeriod and
            // averaged through GetOrgSumGroupSrvPeriod.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("集团服务年限", "009020034812") + "|");
            sb.Append(m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            m_currRow++;
            string resPeriod = HRResource.GetResource("1年以内,1－3年（含1年）,3－5年（含3年）,5－8年（含5年）,大于等于8年", "009020034787");
            string[] maxEdaysSet = resPeriod.Split(new char[] { ',' });
            if (m_dtBase == null)
            {
                m_dtBase = EmpDimissionInfoRpt.GetOrgBaseInfoDtl(m_ranges, dimissionType, m_beginDate, m_endDate, m_jobSysId);
            }
            for (int i = 0; i < maxEdaysSet.Length; i++)
            {
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + maxEdaysSet[i] + "|");
                int groupcol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    groupcol++;
                    DataRow rowOrg = m_dtOrgEmpCount.Rows[j];
                    string filterstring = "FCode LIKE '" + rowOrg["FCode"] + "%'";

                    switch (i)
                    {
                        case 0:
                            // Half-open ranges, so exactly 3 years falls in the third band.
                            filterstring += " AND FGroupSrvPeriod >= 0 AND FGroupSrvPeriod < 1";
                            break;
                        case 1:
                            filterstring += " AND FGroupSrvPeriod >= 1 AND FGroupSrvPeriod < 3";
                            break;
                        case 2:
                            filterstring += " AND FGroupSrvPeriod >= 3 AND FGroupSrvPeriod < 5";
                            break;
                        case 3:
                            filterstring += " AND FGroupSrvPeriod >= 5 AND FGroupSrvPeriod < 8";
                            break;
                        case 4:
                            filterstring += " AND FGroupSrvPeriod >= 8";
                            break;
                    }

                    DataRow[] empRows = m_dtBase.Select(filterstring);
                    sb.Append(empRows.Length + "|");
                    Int32 CountAll = (Int32)rowOrg["FCount"];
                    if (CountAll > 0)
                    {
                        float fGate = (float)empRows.Length / (float)(CountAll);
                        sb.Append(fGate.ToString("0.00%") + "|");
                    }
                    else
                    { sb.Append("--" + "|"); }

                    groupcol++;
                }
                sb.Append( "';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append("        " + HRResource.GetResource("平均服务年限", "009020034803") + "|");
            for (int i = 0; i < m_dtOrgEmpCount.Rows.Count; i++)
            {
                DataRow rowOrg = m_dtOrgEmpCount.Rows[i];
                // Sums only positive FGroupSrvPeriod values under the unit, as in the other
                // averages.
                decimal totalperiod = this.GetOrgSumGroupSrvPeriod(rowOrg["FCode"].ToString());
                Int32 CountAll = (Int32)rowOrg["FCount"];
                if (CountAll > 0)
                {
                    sb.Append("|");
                    sb.Append((totalperiod / CountAll).ToString("0.0") + "|");
                }
                else
                {
                    sb.Append("|");
                    sb.Append("--" + "|");
                }
            }
            sb.Append( "';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(250,249,225)");
            sb1.Append("\n");
            m_currRow++;
            this.m_vbscript += sb1.ToString();
            return sb.ToString();
        }
        #endregion

        #region 按入职类型统计
        /// <summary>
        /// 获取按入职类型对职员统计报表的数据元素。
        /// </summary>
        /// <returns> 返回按入职类型对职员统计报表的数据元素。 </returns>
        private string GetEnterTypeInfo()
        {
            // One row per entry type, counting base detail rows whose EnterType equals the type's
            // FID. It runs the base detail query itself instead of using the m_dtBase cache.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            DataTable dtEnterType = EmpNewInfoRpt.GetAllEnterTypeList();
            // Same query and arguments that m_dtBase is loaded with, run again here.
            DataTable dtEnterTypeInfo = EmpDimissionInfoRpt.GetOrgBaseInfoDtl(m_ranges, dimissionType, m_beginDate, m_endDate, m_jobSysId);
            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("入职类型", "009020034857") + "|");
            sb.Append(m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            m_currRow++;
            for (int i = 0; i < dtEnterType.Rows.Count; i++)
            {
                DataRow rowEnterType = dtEnterType.Rows[i];
                sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + rowEnterType["Name"].ToString() + "|");
                int groupcol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    groupcol++;
                    DataRow orgRow = m_dtOrgEmpCount.Rows[j];
                    string filterString = "EnterType='" + rowEnterType["FID"].ToString()
                        + "' AND FCode LIKE '" + orgRow["FCode"] + "%'";
                    DataRow[] empRows = dtEnterTypeInfo.Select(filterString);

                    sb.Append(empRows.Length + "|");
                    Int32 CountAll = (Int32)orgRow["FCount"];
                    if (CountAll > 0)
                    {
                        float fGate = (float)empRows.Length / (float)(CountAll);
                        sb.Append(fGate.ToString("0.00%") + "|");
                    }
                    else
                    { sb.Append("--" + "|"); }
                    groupcol++;
                }
                sb.Append( "';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }
            this.m_vbscript += sb1.ToString();
            return sb.ToString();
        }
        #endregion

        #region output OutputJavaScript
        /// <summary>
        /// Reads the first '~' field as a '|' list of section keys and sets one flag per key. It
        /// then writes the sub-header and the selected sections in a fixed order, so the order of
        /// keys in the list does not matter, duplicates emit once and unknown keys are ignored.
        /// </summary>
        private string GetOutputJavaScript(string conditions)
        {
            System.Text.StringBuilder sbOutPutJS = new System.Text.StringBuilder();
            bool bhasgroupserviceperiodInfo = false;
            bool bhasserviceperiodInfo = false;
            bool bhasdimissioninfo = false;
            bool bhascategorystatinfo = false;
            bool bhasdimissionreasoninfo = false;
            bool bhasenterypeinfo = false;
            bool bhashumanstructure = false;
            bool bhasemployeeeduinfo = false;
            bool bhasworkperiodinfo = false;
            bool bhasEmployeeAgesInfo = false;
            bool bhasEmployeeSexInfo = false;
            bool bhasEmployeeMarryInfo = false;
            bool bhasSpecialtyCtgyInfo = false;
            bool bhasSpecialityInfo = false;
            bool bhasSpecialityCategoryInfo = false;
            bool bhasSpecialityLevelInfo = false;
            string[] sConds = conditions.Split(new char[] { '~' });
            string[] cddItems = sConds[0].Split(new char[] { '|' });
            // Parsed as a Guid only for the Dept and Structure sections; those sections throw if
            // the trimmed second field is not a valid Guid.
            string makeJobSystemID = sConds[1].Trim();
            foreach (string strs in cddItems)
            {
                // Keys are compared exactly, so a difference in case or spacing leaves a section
                // out.
                if (strs == "DimissionInfo")
                {
                    bhasdimissioninfo = true;
                }
                if (strs == "DimissionReason")
                {
                    bhasdimissionreasoninfo = true;
                }
                if (strs == "EnterType")
                {
                    bhasenterypeinfo = true;
                }
                if (strs == "Service")
                {
                    bhasserviceperiodInfo = true;
                }
                if (strs == "GroupService")
                {
                    bhasgroupserviceperiodInfo = true;
                }
                if (strs == "Dept")
                {
                    bhascategorystatinfo = true;
                }
                if (strs == "Structure")
                {
                    bhashumanstructure = true;
                }
                if (strs == "Edu")
                {
                    bhasemployeeeduinfo = true;
                }
                if (strs == "WorkPeriod")
                {
                    bhasworkperiodinfo = true;
                }
                if (strs == "CodeSpecialityCategory")
                {
                    bhasSpecialtyCtgyInfo = true;
                }
                if (strs == "Age")
                {
                    bhasEmployeeAgesInfo = true;
                }
                if (strs == "Sex")
                {
                    bhasEmployeeSexInfo = true;
                }
                if (strs == "Marry")
                {
                    bhasEmployeeMarryInfo = true;
                }
                if (strs == "Speciality")
                {
                    bhasSpecialityInfo = true;
                }
                if (strs == "SepcialityCategory")
                {
                    bhasSpecialityCategoryInfo = true;
                }
                if (strs == "SpecialityLevel")
                {
                    bhasSpecialityLevelInfo = true;
                }
            }
            // Must come first: it writes rowdata[0] and builds the m_spaceString used by every
            // section header row.
            sbOutPutJS.Append(this.GetSecondRowData());
            if (bhasdimissioninfo)
            {
                // Sections follow this order, and each one starts at the m_currRow left by the
                // previous one.
                sbOutPutJS.Append(this.GetDimissionInfo());
            }
            if (bhasdimissionreasoninfo)
            {
                sbOutPutJS.Append(GetDimissionReasonInfo());
            }
            if (bhasenterypeinfo)
            {
                sbOutPutJS.Append(GetEnterTypeInfo());
            }
            if (bhasserviceperiodInfo)
            {
                sbOutPutJS.Append(GetServicePeriodInfo());
            }
            if (bhasgroupserviceperiodInfo)
            {
                sbOutPutJS.Append(GetGroupServicePeriodInfo());
            }
            if (bhascategorystatinfo)
            {
                // The category section's table loading also decides which category list the
                // structure section below reuses.
                sbOutPutJS.Append(GetCategoryStatInfo(new Guid(makeJobSystemID)));
            }
            if (bhashumanstructure)
            {
                sbOutPutJS.Append(GetHumanStructure(new Guid(makeJobSystemID)));
            }
            if (bhasemployeeeduinfo)
            {
                sbOutPutJS.Append(GetEmployeeEduInfo());
            }
            if (bhasworkperiodinfo)
            {
                sbOutPutJS.Append(GetWorkPeriodInfo());
            }
            if (bhasSpecialtyCtgyInfo)
            {
                sbOutPutJS.Append(this.GetSpecialtyCtgyInfo());
            }
            if (bhasEmployeeAgesInfo)
            {
                // "1" picks the banding from 30 and below to 55 and over; any other value picks
                // the banding from below 20 to 40 and over.
                if (m_ageSet == "1")
                {
                    sbOutPutJS.Append(GetEmployeeAgesInfo1());
                }
                else
                {
                    sbOutPutJS.Append(GetEmployeeAgesInfo2());
                }
            }
            if (bhasEmployeeSexInfo)
            {
                sbOutPutJS.Append(GetEmployeeSexInfo());
            }
            if (bhasEmployeeMarryInfo)
            {
                sbOutPutJS.Append(GetEmployeeMarryInfo());
            }
            if (bhasSpecialityInfo)
            {
                sbOutPutJS.Append(GetSpecialityInfo());
            }
            if (bhasSpecialityCategoryInfo)
            {
                sbOutPutJS.Append(GetSpecialityCategoryInfo());
            }
            if (bhasSpecialityLevelInfo)
            {
                sbOutPutJS.Append(GetSpecialityLevelInfo());
            }
            return sbOutPutJS.ToString();
        }
        #endregion

        #region GetLinkedPageJavascript
        /// <summary>
        /// Fills placeholders in a VBScript export routine. iLdgExportData names export columns by
        /// splitting the report title on '|' and sizes them to m_cols, and oexpdata_LoadData copies
        /// each grid row's tab-separated data. It reads m_cols and m_dtOrgEmpCount, so both must
        /// already be set.
        /// </summary>
        private string GetOutputVbscript()
        {
            // Verbatim string whose @@ tokens are replaced below. ExpText is the column type given
            // to every exported column, and a title cell that is blank after trimming gets the
            // empty field name.
            string vbscript = @"

<script LANGUAGE='vbscript'>
	const ExpText = 203
	Sub iLdgExportData()
		dim i
		dim strRow
		dim arrRow
		dim lCount
		if ildg.Face.Rows = 1 then
			@@OutputError
			exit sub
		end if
		strRow=@@ReportTitle
		arrRow=split(strRow,@@Arrow)
		lCount = UBound(arrRow) - LBound(arrRow) + 1
		oexpdata.Cols = @@Cols
		for i=1 to oexpdata.Cols
			if i <= lCount then
				if trim(arrRow(i - 1)) = @@Empty then
					oexpdata.ColName(i) = @@Field
				else
					oexpdata.ColName(i) = arrRow(i - 1)
				end if
			else
				oexpdata.ColName(i) = @@Field
			end if
			oexpdata.ColType(i) = ExpText
			oexpdata.ColSize(i) = 80
		next
		oexpdata.Rows = ildg.Face.Rows - 1
		oexpdata.Export @@QueryResult
	End Sub
	Sub oexpdata_LoadData(nRow, ColData)
		if nRow <= ildg.Face.Rows - 1 then
			dim strRow
			dim arrRow
			dim lCount
			dim i
			strRow = iLdg.Row(nRow+1).Data(1)
			arrRow=split(strRow,chr(9))
			lCount=UBound(arrRow)
			for i=1 to lCount
				
				if trim(arrRow(i - 1)) = @@Empty then
					ColData.Value(i) = @@Empty
				else
					ColData.Value(i) = Cstr(arrRow(i - 1))
				end if
			next
		end if
	End Sub
</script>
						";
            // Placeholders are plain text replacements; @@Empty and @@Field both become an empty
            // VBScript string literal.
            vbscript = vbscript.Replace("@@OutputError", "alert \"" + HRResource.GetResource("没有需要引出的数据！", "009020034299") + "\"");
            // Regenerates the title text, so its '|' cells line up with the export columns; cells
            // beyond the title's count also get the empty field name.
            vbscript = vbscript.Replace("@@ReportTitle", "\"" + this.GetRptTitleString() + "\"");
            vbscript = vbscript.Replace("@@Arrow", "\"|\"");
            vbscript = vbscript.Replace("@@Cols", m_cols.ToString());
            vbscript = vbscript.Replace("@@Empty", "\"\"");
            vbscript = vbscript.Replace("@@Field", "\"\"");
            vbscript = vbscript.Replace("@@QueryResult", "\"" + HRResource.GetResource("离职职员基本情况统计表", "009020034846") + "\"");
            return vbscript;
        }
        #endregion
        #region ElementData
        #region EmployeeBaseData
        /// <summary>
        /// Sums FWorkPeriod over m_dtBase rows under the unit code prefix that have a positive
        /// value; zero or negative rows add nothing. The cast expects a decimal column, and
        /// m_dtBase must already be loaded.
        /// </summary>
        private decimal GetOrgSumWorkPeriod(string code)
        {
            string strFilter = "FWorkPeriod > 0 AND FCode LIKE '" + code + "%'";
            DataRow[] empRows = m_dtBase.Select(strFilter);
            decimal d = 0.0M;
            for (int i = 0; i < empRows.Length; i++)
            {
                d += (decimal)(empRows[i]["FWorkPeriod"]);
            }
            return d;
        }
        /// <summary>
        /// Same summing rule applied to FSrvPeriod; it is used only for the service section's
        /// average row.
        /// </summary>
        private decimal GetOrgSumSrvPeriod(string code)
        {
            string strFilter = "FSrvPeriod > 0 AND FCode LIKE '" + code + "%'";
            DataRow[] empRows = m_dtBase.Select(strFilter);
            decimal d = 0.0M;
            for (int i = 0; i < empRows.Length; i++)
            {
                d += (decimal)(empRows[i]["FSrvPeriod"]);
            }
            return d;
        }
        /// <summary>
        /// Same summing rule applied to FAge; both age sections use it for their average row.
        /// </summary>
        private decimal GetOrgSumAges(string code)
        {
            string strFilter = "FAge > 0 AND FCode LIKE '" + code + "%'";
            DataRow[] empRows = m_dtBase.Select(strFilter);
            decimal d = 0.0M;
            for (int i = 0; i < empRows.Length; i++)
            {
                d += (decimal)(empRows[i]["FAge"]);
            }
            return d;
        }
        #endregion
        #region GetTotalCount

        /// <summary>
        /// Keeps each code of m_ranges that contains no other distinct code as a substring. For
        /// example, "01,0101,02" yields 01 and 02, because 0101 contains 01. Identical codes never
        /// exclude each other, so duplicates are all kept. m_ranges must be non-null.
        /// </summary>
        private ArrayList GetMaxLevelCodes()
        {
            string[] Codeset = m_ranges.Split(new char[] { ',' });
            ArrayList arrList = new ArrayList();
            for (int i = 0; i < Codeset.Length; i++)
            {
                bool IsLike = false;
                for (int j = 0; j < Codeset.Length; j++)
                {
                    if ((Codeset[i] != Codeset[j]) && (Codeset[i].IndexOf(Codeset[j]) != -1))
                    {
                        IsLike = true;
                        break;
                    }
                }
                if (!IsLike)
                {
                    arrList.Add(Codeset[i]);
                }
            }
            return arrList;

        }
        /// <summary> 获取报表标题中的组织单元总人数 </summary>
        /// <returns> int </returns>
        private int GetTotalCount()
        {
            // Adds FCount only for exact matches of the top-level codes, so a unit under another
            // selected unit is not added on top of it; a code with no unit row adds nothing.
            int totalnum = 0;
            //取出最大层级的CODE
            ArrayList arrCodes = this.GetMaxLevelCodes();
            foreach (string code in arrCodes)
            {
                string filterString = "FCode='" + code + "'";
                // Exact equality on FCode, unlike the prefix filters the section builders use.
                DataRow[] orgrows = m_dtOrgEmpCount.Select(filterString);
                foreach (DataRow orgrow in orgrows)
                {
                    totalnum += (int)orgrow["FCount"];
                }
            }
            return totalnum;
        }
        /// <summary>
        /// Same summing rule applied to FGroupSrvPeriod; it is used only for the group service
        /// section's average row.
        /// </summary>
        private decimal GetOrgSumGroupSrvPeriod(string code)
        {
            string strFilter = "FGroupSrvPeriod > 0 AND FCode LIKE '" + code + "%'";
            DataRow[] empRows = m_dtBase.Select(strFilter);
            decimal d = 0.0M;
            for (int i = 0; i < empRows.Length; i++)
            {
                d += (decimal)(empRows[i]["FGroupSrvPeriod"]);
            }
            return d;
        }
        #endregion
        #endregion

        override protected void OnInit(EventArgs e)
        {
            // Attaches Page_Load before base.OnInit runs, so the handler is in place before the
            // Load event is raised.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
