/*
 * Builds a statistics report of newly hired employees per organization unit, which the browser
 * renders from generated script. On a first (non-postback) request Page_Load reads the report
 * conditions, either from a saved schema or from query-string values. It then checks report
 * permission and loads one count row per unit. Next it calls section builders in a fixed order;
 * each appends rowdata assignments to the JavaScript and row-color branches to m_vbscript while
 * advancing the shared row cursor m_currRow. Headers, widths and alignments are all built from the
 * same unit table, so its row order fixes the column order. Detail tables are loaded on first use
 * and some are shared between sections.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;

namespace HrWebUIV92.Report
{
    public partial class HRNewEmployeeInfoReport : Kingdee.HR.Base.KDBasePage
    {
        #region 隐性字段列表
        /// <summary>
        /// Comma-separated employee type ids, taken from field 1 of the statistics string.
        /// GetEmpTypeString returns an empty label for an empty value. The value is passed
        /// unchanged to every data query.
        /// </summary>
        private string m_empType = "";
        /// <summary>
        /// Raw text of condition field 1, blanked when that field is missing. It is passed
        /// unchanged to the detail queries. The id from GetJobSystemID differs: that one is emptied
        /// whenever neither the Dept nor the Structure section is chosen.
        /// </summary>
        private string m_jobSysId = "";
        /// <summary>
        /// GetSecondRowData grows this by "||" per unit. Every section header row appends it, so
        /// the header has one empty count cell and one empty percent cell per unit. It stays empty
        /// until GetSecondRowData has run, which is why that call comes first in
        /// GetOutputJavaScript.
        /// </summary>
        private string m_spaceString = "";
        /// <summary>
        /// "1" selects the banding in GetEmployeeAgesInfo1; any other value selects
        /// GetEmployeeAgesInfo2. Page_Load overwrites it from statistics field 3.
        /// </summary>
        protected string m_ageSet = "1";
        #endregion

        #region 页面变量
        /// <summary>
        /// Pipe-delimited header text from GetRptTitleString, read by the page markup.
        /// </summary>
        protected string m_title;
        protected string m_javascript;
        /// <summary>
        /// Collects the "elseif (lRow = N) then" branches that every section emits to set a
        /// background color per grid row. It starts null; string concatenation with += treats null
        /// as empty, so the first section simply starts the text.
        /// </summary>
        protected string m_vbscript;
        /// <summary>
        /// Total grid rows: one title row plus all rowdata entries, i.e. the last rowdata index
        /// plus 2.
        /// </summary>
        protected int m_rows;
        /// <summary>
        /// One label column plus a count column and a percent column per unit. For example, 3 units
        /// give 7 columns.
        /// </summary>
        protected int m_cols;
        /// <summary>
        /// Index of the last rowdata entry written. Each section writes at m_currRow + 1 and then
        /// increments. It starts at 0 because rowdata[0] is the sub-header row from
        /// GetSecondRowData.
        /// </summary>
        protected int m_currRow;

        #endregion

        #region 定义变量

        /// <summary>
        /// Comma-separated unit codes: the requested units intersected with the codes the user may
        /// see. It stays null when condition field 2 is missing or empty.
        /// </summary>
        private string m_ranges;
        /// <summary>
        /// Parsed from statistics field 4 and passed unchanged to every query.
        /// </summary>
        private int m_sumType;
        /// <summary>
        /// 0, 1 or 200, mapped from statistics field 0 in Page_Load and passed to the unit count
        /// query.
        /// </summary>
        private int m_displayLevel;
        /// <summary>
        /// Parsed from condition field 4, falling back to 1900-01-01 if the field is missing or
        /// does not parse.
        /// </summary>
        private DateTime m_beginDate;
        /// <summary>
        /// Parsed from condition field 5. If that fails, it falls back to the date part of
        /// DateTime.MaxValue, round-tripped through its short date string.
        /// </summary>
        private DateTime m_endDate;


        /// <summary>
        /// One row per reported unit, with FUnitName, FCode and FCount. Its row order fixes the
        /// column order. FCount is the denominator of every percentage and average in the report.
        /// </summary>
        private DataTable m_dtOrgEmpCount;

        /// <summary>
        /// Shared by GetCategoryStatInfo and GetHumanStructure: whichever runs first loads both
        /// tables. When both sections are chosen, GetHumanStructure therefore reuses the categories
        /// GetCategoryStatInfo loaded for the job system, instead of loading its own list.
        /// </summary>
        private DataTable m_dtJobCg;
        private DataTable m_dtJobDtl;
        /// <summary>
        /// Per-employee base detail rows. The first of the work period, age, sex or marriage
        /// sections loads it, and the rest reuse it. GetOrgSumWorkPeriod and GetOrgSumAges read it
        /// and depend on that earlier load.
        /// </summary>
        private DataTable m_dtBase;
        private DataTable m_dtTitleDtl;
        /// <summary>
        /// Title category list. GetSpecialityCategoryInfo and GetSpecialityInfo load it together
        /// with m_dtTitleDtl when it is null. GetSpecialityLevelInfo loads only m_dtTitleDtl.
        /// </summary>
        private DataTable m_dtTitleCg;

        #endregion

        /// <summary>
        /// Kept in ViewState so it survives postbacks, where Page_Load skips the setup block. The
        /// getter returns an empty string when the value is absent or empty.
        /// </summary>
        public string SumEndDate
        {
            get
            {
                if (this.ViewState["SumEndDate"] != null &&
                    this.ViewState["SumEndDate"].ToString() != string.Empty)
                {
                    return this.ViewState["SumEndDate"].ToString();
                }
                return "";
            }
            set
            {
                this.ViewState["SumEndDate"] = value;
            }
        }
        /// <summary>
        /// Display names of the selected employee types, from GetEmpTypeString. Kept in ViewState;
        /// the getter returns an empty string when absent or empty.
        /// </summary>
        public string EmpType
        {
            get
            {
                if (this.ViewState["EmpType"] != null &&
                    this.ViewState["EmpType"].ToString() != string.Empty)
                {
                    return this.ViewState["EmpType"].ToString();
                }
                return "";
            }
            set
            {
                this.ViewState["EmpType"] = value;
            }
        }
        #region 页面事件
        /// <summary>
        /// The full report is built only on the first request. Every request, postbacks included,
        /// refreshes the ltblob script line.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(HRNewEmployeeInfoReport));
            if (!Page.IsPostBack)
            {
                // Each fresh load resets this session entry to null.
                Session["unitsForChart"] = null;

                string[] conditionparms = null;
                string[] parms = null;
                string conditions = "";
                string advance = "";
                // There are two condition sources. For the schema type, the parser's Advance text
                // gives the condition string and its StatMode text gives the statistics string.
                // Any other Type uses a fixed list of every section plus the UnitCode, DateFrom
                // and DateTo query values. A missing or empty Type throws.
                if (Request["Type"] != null && Request["Type"] != string.Empty)
                {
                    if (Request["Type"].ToLower() == "empnewinforpt")
                    {
                        XmlDocument doc = SchemaSessionFactory.Instance.GetSchemaContentFromSession(Request["Type"]);
                        SchemaContentParser parser = new SchemaContentParser(doc, false);
                        conditions = parser.Advance.InnerText;
                        advance = parser.StatMode.InnerText.Trim();
                        conditionparms = conditions.Split('~');
                        parms = advance.Split('~');
                    }
                    else
                    {
                        // Condition layout, split on '~': 0 is a pipe list of sections, 1 the job
                        // system id (empty here), 2 the unit codes, 3 unused here, 4 the begin
                        // date and 5 the end date. For example, UnitCode 01 makes field 2 equal
                        // "01".
                        conditions = "Edu|WorkPeriod|CodeSpecialityCategory|Age|Sex|Marry|Speciality|SepcialityCategory|SpecialityLevel|EnterType~~" + Request["UnitCode"] + "~~" + Request["DateFrom"] + "~" + Request["DateTo"];
                        // Statistics layout: display mode, type ids, type label, age set, sum
                        // type. "1~~~1~1" gives display level 0, no type filter, a blank type
                        // label, the first age banding and sum type 1.
                        advance = "1~~~1~1";
                        conditionparms = conditions.Split('~');
                        parms = advance.Split('~');
                    }
                }
                else throw new Exception("the type is null!");

                // 检查权限
                string reportPeremId = "A221C8D0-C03F-441B-B206-F6CD2265AB70";
                // Codes the user holds under this report's permission id. A null or empty result
                // writes an alert script that closes the parent window, then ends the response.
                string[] codes = WebUtils.GetPermissionCode(new Guid(reportPeremId));
                if (codes == null || codes.Length == 0)
                {
                    string ReError = "<script>alert('" + HRResource.GetResource("您的权限不够，不能查看此报表！如需查看，请与管理员联系！", "009020034840") + "');parent.window.close();</script>";
                    Response.Write(ReError);
                    // Response.End stops the rest of the request; the return keeps the method from
                    // continuing in any case.
                    Response.End();
                    return;
                }

                // m_ranges is set only when field 2 exists and is non-empty. getRangesIntesection
                // combines the requested codes with the permitted ones.
                if (conditionparms.Length > 2)
                {
                    if (conditionparms[2] != "")
                    {
                        m_ranges = FunctionUtils.getRangesIntesection(conditionparms[2], codes);
                    }
                }

                // Mode "1" maps to level 0, "2" to level 1, and any other value, including an
                // empty one, to 200.
                switch (parms[0])
                {
                    case "1":
                        m_displayLevel = 0;     // 按查询范围
                        break;
                    case "2":
                        m_displayLevel = 1;     // 按组织单元
                        break;
                    default:
                        m_displayLevel = 200;   // 按最小明细单元
                        break;
                }

                // The statistics string needs at least five fields, and field 4 must parse as an
                // integer, or the next two assignments throw.
                m_ageSet = parms[3];

                m_sumType = int.Parse(parms[4]);

                // 职务体系，职务
                try
                {
                    // If either index is missing, the catch blanks both values, even when
                    // condition field 1 was present.
                    m_jobSysId = conditionparms[1];
                    m_empType = parms[1];   // 员工类别
                }
                catch
                {
                    m_jobSysId = string.Empty;
                    m_empType = string.Empty;
                }
                // 开始日期
                try { m_beginDate = DateTime.Parse(conditionparms[4]); }
                catch { m_beginDate = DateTime.Parse("1900-01-01"); }
                // 统计日期
                try { m_endDate = DateTime.Parse(conditionparms[5]); }
                catch { m_endDate = DateTime.Parse(DateTime.MaxValue.ToShortDateString()); }
                // Loads the unit count table using m_ranges, m_displayLevel, m_empType, the date
                // window and m_sumType. m_cols is derived from its row count before the
                // empty-table check below.
                m_dtOrgEmpCount = this.GetOrgEmpCount(conditions);
                m_cols = m_dtOrgEmpCount.Rows.Count * 2 + 1;

                // Saved to ViewState so postbacks can still read the end date and type names.
                SumEndDate = m_endDate.ToShortDateString();
                EmpType = GetEmpTypeString();
                // With no units there are no columns to build, so the page alerts and ends the
                // response before any rows are generated.
                if (m_dtOrgEmpCount.Rows.Count == 0)
                {
                    string ReError = "<script>alert('" + HRResource.GetResource("选中的职务体系没有对应的组织单元！", "009020034784") + "');</script>";
                    Response.Write(ReError);
                    Response.End();
                    return;
                }

                // Order matters here. The title, widths and alignments read m_dtOrgEmpCount.
                // GetOutputJavaScript advances m_currRow and fills m_vbscript, so m_rows can only
                // be computed after it.
                m_title = GetRptTitleString();
                m_widthSet = GetRptColWidth();
                m_alignSet = GetRptColAlign();

                m_javascript = GetOutputJavaScript(conditions);
                // Example: the sub-header (rowdata[0]) plus a work period section (a header, 6
                // bins and an average) leaves m_currRow at 8. m_rows is then 10: 9 rowdata entries
                // plus the title row.
                m_rows = m_currRow + 2;

                // Statistics field 2 carries the type label shown in the title line.
                BindTitle(parms[2].Trim());
            }

            // Personnel users get their saved default schema for this page type, embedded as a
            // JavaScript string. JavaScriptStringEncode escapes quotes and control characters for
            // the literal. Other user types get an empty string.
            string strUsername = WebUtils.GetCurrentUserName();
            Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User currUser = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(strUsername);
            if (currUser.UserType == UserTypeEnum.Personnel)
            {
                string ownerId = currUser.Owner.ID.ToString();
                LedgerSetup ls = new LedgerSetup();
                string blob = ls.GetDefaultSchema(ownerId, typeof(HRNewEmployeeInfoReport).ToString());
                ltblob.Text = " var blobString = \"" + HttpUtility.JavaScriptStringEncode(blob) + "\";";
            }
            else
            {
                ltblob.Text = " var blobString = \"\";";
            }
        }

        protected System.Web.UI.WebControls.Literal ltblob;
        #endregion
        /// <summary>
        /// Newline-separated ".Col(n).Width = w" statements from GetRptColWidth.
        /// </summary>
        protected string m_widthSet;
        /// <summary>
        /// Newline-separated ".Col(n).Align" statements from GetRptColAlign.
        /// </summary>
        protected string m_alignSet;

        /// <summary>
        /// The date after the cutoff label is DateTime.Now, not m_endDate. The total comes from
        /// GetTotalCount. A blank type label shows the localized all-types text.
        /// </summary>
        private void BindTitle(string empType)
        {
            string strTitle = "<font color=#5F6D69>";
            strTitle += HRResource.GetResource("截止日期：", "009020034807") + DateTime.Now.ToShortDateString() + "&nbsp;&nbsp;&nbsp;&nbsp;";
            strTitle += HRResource.GetResource("组织单元总人数：", "009020034808") + this.GetTotalCount().ToString() + "&nbsp;&nbsp;&nbsp;&nbsp;";
            strTitle += HRResource.GetResource("员工类别：", "009020034809");
            if (empType == "")
            {
                strTitle += HRResource.GetResource("所有类别", "009020034810");
            }
            else
            {
                strTitle += empType;
            }
            strTitle += "</font>";
            ltTitle.Text = strTitle;
        }

        /// <summary>
        /// 取得组织单元的入职人数
        /// </summary>
        /// <returns></returns>
        private DataTable GetOrgEmpCount(string conditions)
        {
            // 取得职务体系的参数 
            string jobsysId = GetJobSystemID(conditions);

            // The job system id passed here is empty unless Dept or Structure is in the section
            // list, as decided by GetJobSystemID.
            DataTable dt = EmpNewInfoRpt.GetOrgCurrEmpCountWithType(m_ranges, m_displayLevel,
                m_empType, m_beginDate, m_endDate, jobsysId, m_sumType);
            return dt;
        }

        /// <summary>
        /// Returns condition field 1 only when JobSystemSelected is true; otherwise it returns an
        /// empty string.
        /// </summary>
        private string GetJobSystemID(string conditions)
        {
            string jobsysId = "";
            bool selected = JobSystemSelected(conditions);
            if (selected)
            {
                string[] parms = conditions.Split('~');
                jobsysId = parms[1];
            }
            return jobsysId;
        }

        /// <summary>
        /// Splits field 0 of the conditions on '|' and looks for an exact, case-sensitive "Dept" or
        /// "Structure" token.
        /// </summary>
        private bool JobSystemSelected(string conditions)
        {
            bool hasJobSystem = false;

            string[] conditionparms = conditions.Split('~');
            string[] parms = conditionparms[0].Split('|');

            foreach (string tmp in parms)
            {
                if (tmp == "Dept" || tmp == "Structure")
                {
                    hasJobSystem = true;
                    break;
                }
            }
            return hasJobSystem;
        }

        /// <summary>
        /// Matches each trimmed id against the FieldValue column and appends the Text_ name with a
        /// "、" prefix. The inner break adds each type once even if its id repeats. The output order
        /// follows the type list, not the order of the ids.
        /// </summary>
        private string GetEmpTypeString()
        {
            StringBuilder sb = new StringBuilder();

            DataTable dtEmpType = Employee.GetEmployeeTypeList();

            // The type list is already loaded at this point, even for an empty m_empType.
            if (m_empType == "") return "";
            string[] arr = m_empType.Split(',');
            for (int i = 0; i < dtEmpType.Rows.Count; i++)
            {
                for (int j = 0; j < arr.Length; j++)
                {
                    if (arr[j].Trim() == dtEmpType.Rows[i]["FieldValue"].ToString().Trim())
                    {
                        sb.Append("、" + dtEmpType.Rows[i]["Text_"].ToString());
                        break;
                    }
                }
            }
            // Substring(1) drops the leading "、". For example, ids "2, 5" matching two rows give
            // "NameA、NameB".
            return sb.Length > 0 ? sb.ToString().Substring(1) : "";
        }

        /// <summary>
        /// Builds the fixed label followed by, per unit, the name with the new-hire total label and
        /// the count. Two units give "Label|U1Total|12|U2Total|7|".
        /// </summary>
        private string GetRptTitleString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(HRResource.GetResource("组织单元及人数", "009020034844") + "|");
            for (int i = 0; i < m_dtOrgEmpCount.Rows.Count; i++)
            {
                string tmpTitle = sb.ToString();
                // After the first unit, the text ends with a count rather than '|', so a separator
                // is added before each later unit.
                if (tmpTitle.Substring(tmpTitle.Length - 1, 1) != "|")
                {
                    sb.Append("|");
                }
                DataRow row = m_dtOrgEmpCount.Rows[i];
                sb.Append(row["FUnitName"].ToString() + HRResource.GetResource("新入职总人数", "009020034869") + "|" + row["FCount"].ToString());
            }
            // The trailing pipe means splitting this text gives one extra empty element at the
            // end.
            sb.Append("|");
            return sb.ToString();
        }

        /// <summary>
        /// Writes rowdata[0], the count and percent sub-header, and builds m_spaceString as a side
        /// effect. A second call would double that padding. Its branch covers grid row 2, because
        /// row 1 holds the title and rowdata[k] sits in grid row k + 2.
        /// </summary>
        private string GetSecondRowData()
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder sbVbscript = new StringBuilder();
            sb.Append("document.dict.rowdata[0] = '");
            sb.Append(HRResource.GetResource("分类", "009020034797") + "|");
            // Steps by 2 up to twice the unit count, so the body runs once per unit.
            for (int i = 0; i < (m_dtOrgEmpCount.Rows.Count * 2); i = i + 2)
            {
                sb.Append(HRResource.GetResource("人数", "009020034378") + "|");
                sb.Append(HRResource.GetResource("占总人数比例", "009020034798") + "|");
                m_spaceString = m_spaceString + "||";
            }
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[0] = 0;");
            sb.Append("\n");

            sbVbscript.Append("elseif (lRow = 2) then");
            sbVbscript.Append("\n");
            sbVbscript.Append("strMsg = GetRowData(lRow -1)");
            sbVbscript.Append("\n");
            sbVbscript.Append("clrBack = RGB(212,212,195)");
            sbVbscript.Append("\n");
            m_vbscript += sbVbscript.ToString();

            return sb.ToString();
        }

        /// <summary>
        /// Column 1 is 160 wide. For each unit, the count column is (name length + 6) × 10 and the
        /// percent column is 80. A 4-character name gives column 2 a width of 100, and column 3
        /// gets 80.
        /// </summary>
        private string GetRptColWidth()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(".Col(1).Width = 160");
            sb.Append("\n");
            int tmpCol = 1;
            for (int i = 0; i < m_dtOrgEmpCount.Rows.Count; i++)
            {
                tmpCol++;
                sb.Append(".Col(" + tmpCol.ToString() + ").Width = " + ((m_dtOrgEmpCount.Rows[i]["FUnitName"].ToString().Length + 6) * 10).ToString());
                sb.Append("\n");
                sb.Append(".Col(" + (tmpCol + 1).ToString() + ").Width = 80");
                sb.Append("\n");
                tmpCol++;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Column 1 is left-aligned; columns 2 through m_cols are right-aligned.
        /// </summary>
        private string GetRptColAlign()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(".Col(1).Align = E_LDG_AlignLeft");
            sb.Append("\n");
            for (int i = 2; i <= m_cols; i++)
            {
                sb.Append(".Col(" + i.ToString() + ").Align = E_LDG_AlignRight");
                sb.Append("\n");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes a header row, then one row per job category. Each cell counts the detail rows
        /// whose FCategoryID matches the category and whose FCode starts with the unit's code. The
        /// percentage beside it is against that unit's FCount.
        /// </summary>
        private string GetCategoryStatInfo(Guid jobSysId)
        {
            StringBuilder sb = new StringBuilder();
            // Both tables load together on first use. GetHumanStructure checks the same field, so
            // it reuses them when this section ran first.
            if (m_dtJobDtl == null)
            {
                m_dtJobCg = JobCategory.GetJobCategoryList(jobSysId);
                m_dtJobDtl = EmpNewInfoRpt.GetOrgJobInfoDtlDtl(m_ranges, m_empType,
                    m_beginDate, m_endDate, m_jobSysId, m_sumType);
            }

            // Header rows sit at index m_currRow + 1. Their color branch uses that index plus 2,
            // matching the grid row that shows it.
            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("职务类型", "009020034799") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");

            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");

            StringBuilder sbVbscript = new StringBuilder();
            sbVbscript.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sbVbscript.Append("\n");
            sbVbscript.Append("strMsg = GetRowData(lRow -1)");
            sbVbscript.Append("\n");
            sbVbscript.Append("clrBack = RGB(208,247,215)");
            sbVbscript.Append("\n");

            // This advance makes m_currRow point at the header just written before the category
            // rows start.
            m_currRow++;

            for (int i = 0; i < m_dtJobCg.Rows.Count; i++)
            {
                DataRow row1 = m_dtJobCg.Rows[i];

                sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + row1["Name"].ToString() + "|");

                // Row2, 组织单元的人数
                int tmpCol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    tmpCol++;

                    DataRow row = m_dtOrgEmpCount.Rows[j];   // 组织单元
                    // LIKE with a trailing % matches the unit's own code and every longer code
                    // that begins with it. Employees of units nested under it are therefore
                    // counted too.
                    string tmpFilter = "FCategoryID='" + row1["ID"].ToString()
                        + "' AND FCode LIKE '" + row["FCode"] + "%'";

                    DataRow[] rows = m_dtJobDtl.Select(tmpFilter);
                    sb.Append(rows.Length + "|");

                    // 计算占总数的百分比
                    int sum = (int)row["FCount"];
                    // Example: 3 matching rows and FCount 12 give 0.25, formatted "25.00%". A unit
                    // with FCount 0 shows "--".
                    if (sum > 0)
                    {
                        float percent = (float)rows.Length / (float)sum;
                        sb.Append(percent.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    tmpCol++;
                }

                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sb.Append("\n");

                m_currRow++;
            }

            m_vbscript += sbVbscript.ToString();

            return sb.ToString();
        }

        /// <summary>
        /// Three levels: a header, then each job category, then that category's jobs. Category rows
        /// count by FCategoryID; job rows count by FJobID. Only the header and the category rows
        /// get their own color branches.
        /// </summary>
        private string GetHumanStructure(Guid jobSysId)
        {
            StringBuilder sb = new StringBuilder();

            StringBuilder sbVbscript = new StringBuilder();
            DataRow row1;
            DataRow row2;

            // The full job list for the job system is loaded on every call and filtered per
            // category by JobCategoryID.
            DataTable dtAllJob = Job.GetAllJobList(jobSysId);

            if (m_dtJobDtl == null)
            {
                // This category list applies only when this section runs first; otherwise the list
                // already loaded by GetCategoryStatInfo is used.
                m_dtJobCg = JobCategory.GetAllCategoryForBusinessGroup();
                m_dtJobDtl = EmpNewInfoRpt.GetOrgJobInfoDtlDtl(m_ranges, m_empType,
                    m_beginDate, m_endDate, m_jobSysId, m_sumType);
            }

            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("职务类型--职务", "009020034845") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");

            sbVbscript.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sbVbscript.Append("\n");
            sbVbscript.Append("strMsg = GetRowData(lRow -1)");
            sbVbscript.Append("\n");
            sbVbscript.Append("clrBack = RGB(208,247,215)");
            sbVbscript.Append("\n");

            m_currRow++;

            for (int i = 0; i < m_dtJobCg.Rows.Count; i++)
            {
                row1 = m_dtJobCg.Rows[i];

                sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + row1["Name"].ToString() + "|");

                // Row2, 组织单元的人数
                int tmpCol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    tmpCol++;

                    row2 = m_dtOrgEmpCount.Rows[j];   // 组织单元
                    string tmpFilter = "FCategoryID='" + row1["ID"].ToString()
                        + "' AND FCode LIKE '" + row2["FCode"] + "%'";

                    DataRow[] rows = m_dtJobDtl.Select(tmpFilter);
                    sb.Append(rows.Length + "|");

                    // 计算占总数的百分比
                    int sum = (int)row2["FCount"];
                    if (sum > 0)
                    {
                        float percent = (float)rows.Length / (float)sum;
                        sb.Append(percent.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    tmpCol++;
                }

                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                // Category rows get a color distinct from the section header.
                sbVbscript.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
                sbVbscript.Append("\n");
                sbVbscript.Append("strMsg = GetRowData(lRow -1)");
                sbVbscript.Append("\n");
                sbVbscript.Append("clrBack = RGB(250,249,225)");
                sbVbscript.Append("\n");
                m_currRow++;

                // 职务
                string filter2 = "JobCategoryID='" + row1["ID"].ToString() + "'";
                DataRow[] rows2 = dtAllJob.Select(filter2);
                if (rows2.Length != 0)
                {
                    for (int k = 0; k < rows2.Length; k++)
                    {
                        sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                        sb.Append("            " + rows2[k]["JobName"].ToString() + "|");
                        // Row2, 组织单元的人数
                        tmpCol = 1;
                        for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                        {
                            tmpCol++;

                            row2 = m_dtOrgEmpCount.Rows[j];   // 组织单元
                            // Job rows match a single job id within the unit's code prefix.
                            string tmpFilter = "FJobID='" + rows2[k]["JobID"].ToString() + "'"
                                + " AND FCode LIKE '" + row2["FCode"] + "%'";

                            DataRow[] rows = m_dtJobDtl.Select(tmpFilter);
                            sb.Append(rows.Length + "|");

                            // 计算占总数的百分比
                            int sum = (int)row2["FCount"];
                            if (sum > 0)
                            {
                                float percent = (float)rows.Length / (float)sum;
                                sb.Append(percent.ToString("0.00%") + "|");
                            }
                            else
                            {
                                sb.Append("--|");
                            }
                            tmpCol++;
                        }

                        sb.Append("';");
                        sb.Append("\n");
                        sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                        sb.Append("\n");
                        // Skipping the advance on the last job and then advancing once after the
                        // loop still moves m_currRow by exactly one per job row.
                        if (k < rows2.Length - 1)
                        {
                            m_currRow++;
                        }
                    }
                    m_currRow++;
                }
            }

            m_vbscript += sbVbscript.ToString();

            return sb.ToString();
        }

        /// <summary>
        /// Diploma types and education detail rows are loaded on every call and not cached. Each
        /// cell counts rows by FDiplomaID under the unit's code prefix.
        /// </summary>
        private string GetEmployeeEduInfo()
        {
            StringBuilder sb = new StringBuilder();

            DataTable dtDiploma = EmpBaseInfoRpt.GetAllDiplomaTypeList();
            DataTable dt = EmpNewInfoRpt.GetOrgEduInfoDtlDtl(m_ranges, m_empType, m_beginDate, m_endDate,
                m_jobSysId, m_sumType);

            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("教育水平", "009020034801") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");

            StringBuilder sbVbscript = new StringBuilder();
            sbVbscript.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sbVbscript.Append("\n");
            sbVbscript.Append("strMsg = GetRowData(lRow -1)");
            sbVbscript.Append("\n");
            sbVbscript.Append("clrBack = RGB(208,247,215)");
            sbVbscript.Append("\n");

            m_currRow++;

            for (int i = 0; i < dtDiploma.Rows.Count; i++)
            {
                DataRow row1 = dtDiploma.Rows[i];

                sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + row1["DiplomaType"].ToString() + "|");

                // Row2, 组织单元的人数
                int tmpCol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    tmpCol++;

                    DataRow row = m_dtOrgEmpCount.Rows[j];   // 组织单元
                    string tmpFilter = "FDiplomaID='" + row1["ID"].ToString()
                        + "' AND FCode LIKE '" + row["FCode"] + "%'";

                    DataRow[] rows = dt.Select(tmpFilter);
                    sb.Append(rows.Length + "|");

                    // 计算占总数的百分比
                    int sum = (int)row["FCount"];
                    if (sum > 0)
                    {
                        float percent = (float)rows.Length / (float)sum;
                        sb.Append(percent.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    tmpCol++;
                }

                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }

            m_vbscript += sbVbscript.ToString();

            return sb.ToString();
        }

        /// <summary>
        /// Writes a header, six work-period bins and an average row, all from m_dtBase.
        /// </summary>
        private string GetWorkPeriodInfo()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("工作年限", "009020034780") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");

            StringBuilder sbVbscript = new StringBuilder();
            sbVbscript.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sbVbscript.Append("\n");
            sbVbscript.Append("strMsg = GetRowData(lRow -1)");
            sbVbscript.Append("\n");
            sbVbscript.Append("clrBack = RGB(208,247,215)");
            sbVbscript.Append("\n");

            m_currRow++;

            // The labels come from a resource split on ','. Label index i selects the range in the
            // switch, so the labels and cases must line up; a label past the last case gets only
            // the unit filter.
            string perod = HRResource.GetResource("1年以内,1－3年（含1年）,3－5年（含3年）,5－8年（含5年）,8－10年（含8年）,大于等于10年", "009020034786");
            string[] tmp = perod.Split(',');
            if (m_dtBase == null)
            {
                m_dtBase = EmpNewInfoRpt.GetOrgBaseInfoDtl(m_ranges, m_empType, m_beginDate, m_endDate,
                    m_jobSysId, m_sumType);
            }
            // 工作年限
            for (int i = 0; i < tmp.Length; i++)
            {
                sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + tmp[i] + "|");

                // Row2, 组织单元的人数
                int tmpCol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    tmpCol++;

                    DataRow row = m_dtOrgEmpCount.Rows[j];   // 组织单元
                    string tmpFilter = "FCode LIKE '" + row["FCode"] + "%'";
                    switch (i)
                    {
                        case 0:
                            // The ranges are half-open. For example, a period of 3 falls in the
                            // 3–5 bin, and a negative period falls in no bin.
                            tmpFilter += " AND FWorkPeriod >= 0 AND FWorkPeriod < 1";
                            break;
                        case 1:
                            tmpFilter += " AND FWorkPeriod >= 1 AND FWorkPeriod < 3";
                            break;
                        case 2:
                            tmpFilter += " AND FWorkPeriod >= 3 AND FWorkPeriod < 5";
                            break;
                        case 3:
                            tmpFilter += " AND FWorkPeriod >= 5 AND FWorkPeriod < 8";
                            break;
                        case 4:
                            tmpFilter += " AND FWorkPeriod >= 8 AND FWorkPeriod < 10";
                            break;
                        case 5:
                            tmpFilter += " AND FWorkPeriod >= 10";
                            break;
                    }

                    DataRow[] rows = m_dtBase.Select(tmpFilter);
                    sb.Append(rows.Length + "|");

                    // 计算占总数的百分比
                    int sum = (int)row["FCount"];
                    if (sum > 0)
                    {
                        float percent = (float)rows.Length / (float)sum;
                        sb.Append(percent.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    tmpCol++;
                }

                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sb.Append("\n");


                m_currRow++;
            }

            // 平均年限
            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append("        " + HRResource.GetResource("平均年限", "009020034802") + "|");
            // Each unit appends "|avg|", which leaves its count cell empty and puts the average in
            // the percent cell.
            for (int i = 0; i < m_dtOrgEmpCount.Rows.Count; i++)
            {
                DataRow row = m_dtOrgEmpCount.Rows[i];
                decimal sumWorkPeriod = GetOrgSumWorkPeriod(row["FCode"].ToString());
                int tmpSum = (int)row["FCount"];
                if (tmpSum > 0)
                {
                    // The sum covers only rows with FWorkPeriod above 0, but the divisor is the
                    // unit's whole FCount. For example, a sum of 45 over 10 gives "4.5".
                    decimal avg = sumWorkPeriod / tmpSum;
                    sb.Append("|" + avg.ToString("0.0") + "|");
                }
                else
                {
                    sb.Append("|--|");
                }
            }
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");

            sbVbscript.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sbVbscript.Append("\n");
            sbVbscript.Append("strMsg = GetRowData(lRow -1)");
            sbVbscript.Append("\n");
            sbVbscript.Append("clrBack = RGB(250,249,225)");
            sbVbscript.Append("\n");

            m_currRow++;

            m_vbscript += sbVbscript.ToString();

            return sb.ToString();
        }

        /// <summary>
        /// Age bins for age set "1", followed by an average age row; the layout is the same as
        /// GetWorkPeriodInfo.
        /// </summary>
        private string GetEmployeeAgesInfo1()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("年龄情况", "009020034782") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");

            StringBuilder sbVbscript = new StringBuilder();
            sbVbscript.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sbVbscript.Append("\n");
            sbVbscript.Append("strMsg = GetRowData(lRow -1)");
            sbVbscript.Append("\n");
            sbVbscript.Append("clrBack = RGB(208,247,215)");
            sbVbscript.Append("\n");
            m_currRow++;

            string perod = HRResource.GetResource("30岁及以下,31－－－35岁,36－－－40岁,41－－－45岁,46－－－50岁,51－－－54岁,55岁及以上", "009020034811");
            string[] tmp = perod.Split(',');
            if (m_dtBase == null)
            {
                m_dtBase = EmpNewInfoRpt.GetOrgBaseInfoDtl(m_ranges, m_empType, m_beginDate, m_endDate,
                    m_jobSysId, m_sumType);
            }
            // 年龄
            for (int i = 0; i < tmp.Length; i++)
            {
                sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + tmp[i] + "|");

                // Row2, 组织单元的人数
                int tmpCol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    tmpCol++;

                    DataRow row = m_dtOrgEmpCount.Rows[j];   // 组织单元
                    string tmpFilter = "FCode LIKE '" + row["FCode"] + "%'";
                    switch (i)
                    {
                        case 0:
                            // Bins are half-open on FAge. For example, age 30 lands in the first
                            // bin and 31 in the second; the last bin takes 55 and above.
                            tmpFilter += " AND FAge >= 0 AND FAge < 31";
                            break;
                        case 1:
                            tmpFilter += " AND FAge >= 31 AND FAge < 36";
                            break;
                        case 2:
                            tmpFilter += " AND FAge >= 36 AND FAge < 41";
                            break;
                        case 3:
                            tmpFilter += " AND FAge >= 41 AND FAge < 46";
                            break;
                        case 4:
                            tmpFilter += " AND FAge >= 46 AND FAge < 51";
                            break;
                        case 5:
                            tmpFilter += " AND FAge >= 51 AND FAge < 55";
                            break;
                        case 6:
                            tmpFilter += " AND FAge >= 55 ";
                            break;
                    }

                    DataRow[] rows = m_dtBase.Select(tmpFilter);
                    sb.Append(rows.Length + "|");

                    // 计算占总数的百分比
                    int sum = (int)row["FCount"];
                    if (sum > 0)
                    {
                        float percent = (float)rows.Length / (float)sum;
                        sb.Append(percent.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    tmpCol++;
                }

                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sb.Append("\n");


                m_currRow++;
            }

            // 平均年龄
            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append("        " + HRResource.GetResource("平均年龄", "009020034804") + "|");
            for (int i = 0; i < m_dtOrgEmpCount.Rows.Count; i++)
            {
                DataRow row = m_dtOrgEmpCount.Rows[i];
                // GetOrgSumAges sums only FAge above 0, while the division below uses the unit's
                // full FCount.
                decimal sumWorkPeriod = GetOrgSumAges(row["FCode"].ToString());
                int tmpSum = (int)row["FCount"];
                if (tmpSum > 0)
                {
                    decimal avg = sumWorkPeriod / tmpSum;
                    sb.Append("|" + avg.ToString("0.0") + "|");
                }
                else
                {
                    sb.Append("|--|");
                }
            }
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");

            sbVbscript.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sbVbscript.Append("\n");
            sbVbscript.Append("strMsg = GetRowData(lRow -1)");
            sbVbscript.Append("\n");
            sbVbscript.Append("clrBack = RGB(250,249,225)");
            sbVbscript.Append("\n");

            m_currRow++;

            m_vbscript += sbVbscript.ToString();

            return sb.ToString();
        }

        /// <summary>
        /// Age bins used for any age set other than "1", with the same layout and average row as
        /// GetEmployeeAgesInfo1.
        /// </summary>
        private string GetEmployeeAgesInfo2()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("年龄情况", "009020034782") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");

            StringBuilder sbVbscript = new StringBuilder();
            sbVbscript.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sbVbscript.Append("\n");
            sbVbscript.Append("strMsg = GetRowData(lRow -1)");
            sbVbscript.Append("\n");
            sbVbscript.Append("clrBack = RGB(208,247,215)");
            sbVbscript.Append("\n");
            m_currRow++;

            string perod = HRResource.GetResource("20岁以下,20-25岁（含20岁）,25-30岁（含25岁）,30-35岁（含30岁）,35-40岁（含35岁）,40岁及以上", "009020034788");
            string[] tmp = perod.Split(',');
            if (m_dtBase == null)
            {
                m_dtBase = EmpNewInfoRpt.GetOrgBaseInfoDtl(m_ranges, m_empType, m_beginDate, m_endDate,
                    m_jobSysId, m_sumType);
            }
            // 年龄
            for (int i = 0; i < tmp.Length; i++)
            {
                sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + tmp[i] + "|");

                // Row2, 组织单元的人数
                int tmpCol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    tmpCol++;

                    DataRow row = m_dtOrgEmpCount.Rows[j];   // 组织单元
                    string tmpFilter = "FCode LIKE '" + row["FCode"] + "%'";
                    switch (i)
                    {
                        case 0:
                            // Example: age 19 lands in the first bin and 20 in the second; the
                            // last bin takes 40 and above.
                            tmpFilter += " AND FAge >= 0 AND FAge < 20";
                            break;
                        case 1:
                            tmpFilter += " AND FAge >= 20 AND FAge < 25";
                            break;
                        case 2:
                            tmpFilter += " AND FAge >= 25 AND FAge < 30";
                            break;
                        case 3:
                            tmpFilter += " AND FAge >= 30 AND FAge < 35";
                            break;
                        case 4:
                            tmpFilter += " AND FAge >= 35 AND FAge < 40";
                            break;
                        case 5:
                            tmpFilter += " AND FAge >= 40";
                            break;
                    }

                    DataRow[] rows = m_dtBase.Select(tmpFilter);
                    sb.Append(rows.Length + "|");

                    // 计算占总数的百分比
                    int sum = (int)row["FCount"];
                    if (sum > 0)
                    {
                        float percent = (float)rows.Length / (float)sum;
                        sb.Append(percent.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    tmpCol++;
                }

                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sb.Append("\n");


                m_currRow++;
            }

            // 平均年龄
            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append("        " + HRResource.GetResource("平均年龄", "009020034804") + "|");
            for (int i = 0; i < m_dtOrgEmpCount.Rows.Count; i++)
            {
                DataRow row = m_dtOrgEmpCount.Rows[i];
                decimal sumWorkPeriod = GetOrgSumAges(row["FCode"].ToString());
                int tmpSum = (int)row["FCount"];
                if (tmpSum > 0)
                {
                    decimal avg = sumWorkPeriod / tmpSum;
                    sb.Append("|" + avg.ToString("0.0") + "|");
                }
                else
                {
                    sb.Append("|--|");
                }
            }
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");

            sbVbscript.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sbVbscript.Append("\n");
            sbVbscript.Append("strMsg = GetRowData(lRow -1)");
            sbVbscript.Append("\n");
            sbVbscript.Append("clrBack = RGB(250,249,225)");
            sbVbscript.Append("\n");

            m_currRow++;

            m_vbscript += sbVbscript.ToString();

            return sb.ToString();
        }

        /// <summary>
        /// One row per entry in the sex code list. Each cell counts the m_dtBase rows whose FSex
        /// text equals that entry's ID, under the unit's code prefix.
        /// </summary>
        private string GetEmployeeSexInfo()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("性别", "009020034415") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");

            StringBuilder sbVbscript = new StringBuilder();
            sbVbscript.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sbVbscript.Append("\n");
            sbVbscript.Append("strMsg = GetRowData(lRow -1)");
            sbVbscript.Append("\n");
            sbVbscript.Append("clrBack = RGB(208,247,215)");
            sbVbscript.Append("\n");

            m_currRow++;

            // The sex code list is fetched on every call; only m_dtBase is reused across sections.
            DataTable sexTypeList = EmpBaseInfoRpt.GetSexCodeList();
            if (m_dtBase == null)
            {
                m_dtBase = EmpNewInfoRpt.GetOrgBaseInfoDtl(m_ranges, m_empType, m_beginDate, m_endDate,
                    m_jobSysId, m_sumType);
            }
            // 性别
            for (int i = 0; i < sexTypeList.Rows.Count; i++)
            {
                sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + sexTypeList.Rows[i]["SexType"].ToString() + "|");

                // Row2, 组织单元的人数
                int tmpCol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    tmpCol++;

                    DataRow row = m_dtOrgEmpCount.Rows[j];   // 组织单元
                    string tmpFilter = "FCode LIKE '" + row["FCode"] + "%'";
                    tmpFilter += " AND FSex = '" + sexTypeList.Rows[i]["ID"].ToString() + "'";
                    DataRow[] rows = m_dtBase.Select(tmpFilter);
                    sb.Append(rows.Length + "|");

                    // 计算占总数的百分比
                    int sum = (int)row["FCount"];
                    if (sum > 0)
                    {
                        float percent = (float)rows.Length / (float)sum;
                        sb.Append(percent.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    tmpCol++;
                }

                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }

            m_vbscript += sbVbscript.ToString();

            return sb.ToString();
        }

        /// <summary>
        /// One row per marital status, labelled from the MarridStatus column. Each cell counts the
        /// m_dtBase rows whose FMarriedStatus equals the status ID.
        /// </summary>
        private string GetEmployeeMarryInfo()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("婚姻状况", "009020034426") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");

            StringBuilder sbVbscript = new StringBuilder();
            sbVbscript.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sbVbscript.Append("\n");
            sbVbscript.Append("strMsg = GetRowData(lRow -1)");
            sbVbscript.Append("\n");
            sbVbscript.Append("clrBack = RGB(208,247,215)");
            sbVbscript.Append("\n");

            m_currRow++;

            DataTable dtMarriedStatusList = EmpBaseInfoRpt.GetMarriedStatusList();
            if (m_dtBase == null)
            {
                m_dtBase = EmpNewInfoRpt.GetOrgBaseInfoDtl(m_ranges, m_empType, m_beginDate, m_endDate,
                    m_jobSysId, m_sumType);
            }
            // 婚姻状况
            for (int i = 0; i < dtMarriedStatusList.Rows.Count; i++)
            {
                sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + dtMarriedStatusList.Rows[i]["MarridStatus"].ToString() + "|");

                // Row2, 组织单元的人数
                int tmpCol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    tmpCol++;

                    DataRow row = m_dtOrgEmpCount.Rows[j];   // 组织单元
                    string tmpFilter = "FCode LIKE '" + row["FCode"] + "%'";
                    tmpFilter += " AND FMarriedStatus = '" + dtMarriedStatusList.Rows[i]["ID"].ToString() + "'";
                    DataRow[] rows = m_dtBase.Select(tmpFilter);
                    sb.Append(rows.Length + "|");

                    // 计算占总数的百分比
                    int sum = (int)row["FCount"];
                    if (sum > 0)
                    {
                        float percent = (float)rows.Length / (float)sum;
                        sb.Append(percent.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    tmpCol++;
                }

                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }
            m_vbscript += sbVbscript.ToString();

            return sb.ToString();
        }

        /// <summary>
        /// One row per title category. Each cell counts the title detail rows by FTitleCategoryID
        /// under the unit's code prefix.
        /// </summary>
        private string GetSpecialityCategoryInfo()
        {
            StringBuilder sb = new StringBuilder();
            if (m_dtTitleCg == null)
            {
                m_dtTitleCg = SpecialCategory.GetAllCategoriesDataFormat();
                m_dtTitleDtl = EmpNewInfoRpt.GetOrgTitleInfoDtl(m_ranges, m_empType,
                    m_beginDate, m_endDate, m_jobSysId, m_sumType);
            }

            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("职称类别", "009020034456") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");

            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");

            StringBuilder sbVbscript = new StringBuilder();
            sbVbscript.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sbVbscript.Append("\n");
            sbVbscript.Append("strMsg = GetRowData(lRow -1)");
            sbVbscript.Append("\n");
            sbVbscript.Append("clrBack = RGB(208,247,215)");
            sbVbscript.Append("\n");

            m_currRow++;

            for (int i = 0; i < m_dtTitleCg.Rows.Count; i++)
            {
                DataRow row1 = m_dtTitleCg.Rows[i];

                sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + row1["Name"].ToString() + "|");

                // Row2, 组织单元的人数
                int tmpCol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    tmpCol++;

                    DataRow row = m_dtOrgEmpCount.Rows[j];   // 组织单元
                    string tmpFilter = "FTitleCategoryID='" + row1["ID"].ToString()
                        + "' AND FCode LIKE '" + row["FCode"] + "%'";

                    DataRow[] rows = m_dtTitleDtl.Select(tmpFilter);
                    sb.Append(rows.Length + "|");

                    // 计算占总数的百分比
                    int sum = (int)row["FCount"];
                    if (sum > 0)
                    {
                        float percent = (float)rows.Length / (float)sum;
                        sb.Append(percent.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    tmpCol++;
                }

                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }

            m_vbscript += sbVbscript.ToString();

            return sb.ToString();
        }

        /// <summary>
        /// Two levels: each title category row, followed by the titles in that category (matched by
        /// CateID). Title rows count by FTitleID. As in GetHumanStructure, only the header and
        /// category rows get color branches.
        /// </summary>
        private string GetSpecialityInfo()
        {
            StringBuilder sb = new StringBuilder();

            StringBuilder sbVbscript = new StringBuilder();
            DataRow row1;
            DataRow row2;
            DataTable dtAllSpeciality = Speciality.GetAllSpecialityTableFormat();

            if (m_dtTitleCg == null)
            {
                m_dtTitleCg = SpecialCategory.GetAllCategoriesDataFormat();
                m_dtTitleDtl = EmpNewInfoRpt.GetOrgTitleInfoDtl(m_ranges, m_empType,
                    m_beginDate, m_endDate, m_jobSysId, m_sumType);
            }

            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("职称", "009020034423") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");

            sbVbscript.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sbVbscript.Append("\n");
            sbVbscript.Append("strMsg = GetRowData(lRow -1)");
            sbVbscript.Append("\n");
            sbVbscript.Append("clrBack = RGB(208,247,215)");
            sbVbscript.Append("\n");

            m_currRow++;

            for (int i = 0; i < m_dtTitleCg.Rows.Count; i++)
            {
                row1 = m_dtTitleCg.Rows[i];

                sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + row1["Name"].ToString() + "|");

                // Row2, 组织单元的人数
                int tmpCol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    tmpCol++;

                    row2 = m_dtOrgEmpCount.Rows[j];   // 组织单元
                    string tmpFilter = "FTitleCategoryID='" + row1["ID"].ToString()
                        + "' AND FCode LIKE '" + row2["FCode"] + "%'";

                    DataRow[] rows = m_dtTitleDtl.Select(tmpFilter);
                    sb.Append(rows.Length + "|");

                    // 计算占总数的百分比
                    int sum = (int)row2["FCount"];
                    if (sum > 0)
                    {
                        float percent = (float)rows.Length / (float)sum;
                        sb.Append(percent.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    tmpCol++;
                }

                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sb.Append("\n");

                sbVbscript.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
                sbVbscript.Append("\n");
                sbVbscript.Append("strMsg = GetRowData(lRow -1)");
                sbVbscript.Append("\n");
                sbVbscript.Append("clrBack = RGB(250,249,225)");
                sbVbscript.Append("\n");

                m_currRow++;

                // 职称
                string filter2 = "CateID='" + row1["ID"].ToString() + "'";
                DataRow[] rows2 = dtAllSpeciality.Select(filter2);
                if (rows2.Length != 0)
                {

                    for (int k = 0; k < rows2.Length; k++)
                    {
                        sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                        sb.Append("            " + rows2[k]["SpecName"].ToString() + "|");
                        // Row2, 组织单元的人数
                        tmpCol = 1;
                        for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                        {
                            tmpCol++;

                            row2 = m_dtOrgEmpCount.Rows[j];   // 组织单元
                            string tmpFilter = "FTitleID='" + rows2[k]["SpecID"].ToString() + "'"
                                + " AND FCode LIKE '" + row2["FCode"] + "%'";

                            DataRow[] rows = m_dtTitleDtl.Select(tmpFilter);
                            sb.Append(rows.Length + "|");

                            // 计算占总数的百分比
                            int sum = (int)row2["FCount"];
                            if (sum > 0)
                            {
                                float percent = (float)rows.Length / (float)sum;
                                sb.Append(percent.ToString("0.00%") + "|");
                            }
                            else
                            {
                                sb.Append("--|");
                            }
                            tmpCol++;
                        }

                        sb.Append("';");
                        sb.Append("\n");
                        sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                        sb.Append("\n");
                        // The conditional advance plus the one after the loop move m_currRow once
                        // per title row.
                        if (k < rows2.Length - 1)
                        {
                            m_currRow++;
                        }

                    }
                    m_currRow++;
                }
            }

            m_vbscript += sbVbscript.ToString();

            return sb.ToString();
        }

        /// <summary>
        /// Loads only the title detail table when it is null. The level list is fetched on every
        /// call, and each cell counts rows by FTitleLevelID.
        /// </summary>
        private string GetSpecialityLevelInfo()
        {
            StringBuilder sb = new StringBuilder();

            if (m_dtTitleDtl == null)
            {
                m_dtTitleDtl = EmpNewInfoRpt.GetOrgTitleInfoDtl(m_ranges, m_empType,
                    m_beginDate, m_endDate, m_jobSysId, m_sumType);
            }

            DataRow row1;
            DataRow row2;
            DataTable dtSpecLevelCtgy = SpecialLevel.GetAllLevelsTableFormat();

            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("职称级别", "009020034457") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");

            StringBuilder sbVbscript = new StringBuilder();
            sbVbscript.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sbVbscript.Append("\n");
            sbVbscript.Append("strMsg = GetRowData(lRow -1)");
            sbVbscript.Append("\n");
            sbVbscript.Append("clrBack = RGB(208,247,215)");
            sbVbscript.Append("\n");
            m_currRow++;

            for (int i = 0; i < dtSpecLevelCtgy.Rows.Count; i++)
            {
                row1 = dtSpecLevelCtgy.Rows[i];

                sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + row1["Name"].ToString() + "|");

                // Row2, 组织单元的人数
                int tmpCol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    tmpCol++;

                    row2 = m_dtOrgEmpCount.Rows[j];   // 组织单元
                    string tmpFilter = "FTitleLevelID='" + row1["ID"].ToString()
                        + "' AND FCode LIKE '" + row2["FCode"] + "%'";

                    DataRow[] rows = m_dtTitleDtl.Select(tmpFilter);
                    sb.Append(rows.Length + "|");

                    // 计算占总数的百分比
                    int sum = (int)row2["FCount"];
                    if (sum > 0)
                    {
                        float percent = (float)rows.Length / (float)sum;
                        sb.Append(percent.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    tmpCol++;
                }

                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }
            m_vbscript += sbVbscript.ToString();

            return sb.ToString();
        }

        /// <summary>
        /// Fetches its own detail and category tables on every call. Each cell counts detail rows
        /// by FCtgyID under the unit's code prefix.
        /// </summary>
        private string GetSpecialtyCtgyInfo()
        {
            StringBuilder sb = new StringBuilder();

            DataRow row1;
            DataRow row2;

            DataTable dt = EmpNewInfoRpt.GetOrgCodeSpecialtyCtgyDtl(m_ranges, m_empType, m_beginDate, m_endDate, m_jobSysId, m_sumType);
            DataTable dtSpecialCategory = EmpBaseInfoRpt.GetSpecialtyCtgyCodeList();

            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("专业类别", "009020034806") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");

            StringBuilder sbVbscript = new StringBuilder();
            sbVbscript.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sbVbscript.Append("\n");
            sbVbscript.Append("strMsg = GetRowData(lRow -1)");
            sbVbscript.Append("\n");
            sbVbscript.Append("clrBack = RGB(208,247,215)");
            sbVbscript.Append("\n");
            m_currRow++;

            for (int i = 0; i < dtSpecialCategory.Rows.Count; i++)
            {
                row1 = dtSpecialCategory.Rows[i];

                sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + row1["Name"].ToString() + "|");

                // Row2, 组织单元的人数
                int tmpCol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    tmpCol++;

                    row2 = m_dtOrgEmpCount.Rows[j];   // 组织单元
                    string tmpFilter = "FCtgyID='" + row1["ID"].ToString()
                        + "' AND FCode LIKE '" + row2["FCode"] + "%'";

                    DataRow[] rows = dt.Select(tmpFilter);
                    sb.Append(rows.Length + "|");

                    // 计算占总数的百分比
                    int sum = (int)row2["FCount"];
                    if (sum > 0)
                    {
                        float percent = (float)rows.Length / (float)sum;
                        sb.Append(percent.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    tmpCol++;
                }

                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }
            m_vbscript += sbVbscript.ToString();

            return sb.ToString();
        }

        /// <summary>
        /// Fetches the base detail into a local table instead of reusing m_dtBase. Each cell counts
        /// rows whose EnterType equals the entry type's FID.
        /// </summary>
        private string GetEnterTypeInfo()
        {
            StringBuilder sb = new StringBuilder();

            DataRow row1;
            DataRow row2;

            DataTable dt = EmpNewInfoRpt.GetOrgBaseInfoDtl(m_ranges, m_empType, m_beginDate, m_endDate, m_jobSysId, m_sumType);
            DataTable dtEnterType = EmpNewInfoRpt.GetAllEnterTypeList();

            sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("入职类型", "009020034857") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
            sb.Append("\n");

            StringBuilder sbVbscript = new StringBuilder();
            sbVbscript.Append("elseif (lRow = " + (m_currRow + 1 + 2).ToString() + ") then");
            sbVbscript.Append("\n");
            sbVbscript.Append("strMsg = GetRowData(lRow -1)");
            sbVbscript.Append("\n");
            sbVbscript.Append("clrBack = RGB(208,247,215)");
            sbVbscript.Append("\n");
            m_currRow++;

            for (int i = 0; i < dtEnterType.Rows.Count; i++)
            {
                row1 = dtEnterType.Rows[i];

                sb.Append("document.dict.rowdata[" + (m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + row1["Name"].ToString() + "|");

                // Row2, 组织单元的人数
                int tmpCol = 1;
                for (int j = 0; j < m_dtOrgEmpCount.Rows.Count; j++)
                {
                    tmpCol++;

                    row2 = m_dtOrgEmpCount.Rows[j];   // 组织单元
                    string tmpFilter = "EnterType='" + row1["FID"].ToString()
                        + "' AND FCode LIKE '" + row2["FCode"] + "%'";

                    DataRow[] rows = dt.Select(tmpFilter);
                    sb.Append(rows.Length + "|");

                    // 计算占总数的百分比
                    int sum = (int)row2["FCount"];
                    if (sum > 0)
                    {
                        float percent = (float)rows.Length / (float)sum;
                        sb.Append(percent.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    tmpCol++;
                }

                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (m_currRow + 1).ToString() + "] = " + (m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                m_currRow++;
            }
            m_vbscript += sbVbscript.ToString();

            return sb.ToString();
        }

        /// <summary>
        /// Sets one flag per recognized token; repeated tokens change nothing. The sections are
        /// emitted in the fixed order below, not in the order of the list. GetSecondRowData always
        /// comes first because later headers use the padding it builds.
        /// </summary>
        private string GetOutputJavaScript(string conditions)
        {
            StringBuilder sb = new StringBuilder();
            bool hasDept = false;
            bool hasStructure = false;
            bool hasEdu = false;
            bool hasWorkPeriod = false;
            bool hasSpecialityCategory = false;
            bool hasAge = false;
            bool hasSex = false;
            bool hasMarry = false;
            bool hasSpeciality = false;
            bool hasSpecialityCategory1 = false;
            bool hasSpecialityLevel = false;
            bool hasEnterType = false;

            string[] tmp = conditions.Split('~');
            string[] conditionparms = tmp[0].Split('|');
            // The condition string needs at least two '~' fields here, or indexing tmp[1] throws.
            string jobSysId = tmp[1].Trim();
            foreach (string conditionparm in conditionparms)
            {
                if (conditionparm == "Dept") hasDept = true;
                if (conditionparm == "Structure") hasStructure = true;
                if (conditionparm == "Edu") hasEdu = true;
                if (conditionparm == "WorkPeriod") hasWorkPeriod = true;
                if (conditionparm == "CodeSpecialityCategory") hasSpecialityCategory = true;
                if (conditionparm == "Age") hasAge = true;
                if (conditionparm == "Sex") hasSex = true;
                if (conditionparm == "Marry") hasMarry = true;
                if (conditionparm == "Speciality") hasSpeciality = true;
                // The token spelled "SepcialityCategory" selects GetSpecialityCategoryInfo, while
                // "CodeSpecialityCategory" selects GetSpecialtyCtgyInfo.
                if (conditionparm == "SepcialityCategory") hasSpecialityCategory1 = true;
                if (conditionparm == "SpecialityLevel") hasSpecialityLevel = true;
                if (conditionparm == "EnterType") hasEnterType = true;
            }
            sb.Append(this.GetSecondRowData());
            // new Guid throws a FormatException when Dept or Structure is chosen but field 1 is
            // empty or not in GUID form.
            if (hasDept) sb.Append(this.GetCategoryStatInfo(new Guid(jobSysId)));
            if (hasStructure) sb.Append(this.GetHumanStructure(new Guid(jobSysId)));
            if (hasEdu) sb.Append(this.GetEmployeeEduInfo());
            if (hasWorkPeriod) sb.Append(this.GetWorkPeriodInfo());
            if (hasSpecialityCategory) sb.Append(this.GetSpecialtyCtgyInfo());
            if (hasAge)
            {
                if (m_ageSet == "1")
                {
                    sb.Append(this.GetEmployeeAgesInfo1());
                }
                else
                {
                    sb.Append(this.GetEmployeeAgesInfo2());
                }
            }

            if (hasSex) sb.Append(this.GetEmployeeSexInfo());
            if (hasMarry) sb.Append(this.GetEmployeeMarryInfo());
            if (hasSpeciality) sb.Append(this.GetSpecialityInfo());
            if (hasSpecialityCategory1) sb.Append(this.GetSpecialityCategoryInfo());
            if (hasSpecialityLevel) sb.Append(this.GetSpecialityLevelInfo());
            // 增加入职类型
            if (hasEnterType) sb.Append(this.GetEnterTypeInfo());

            return sb.ToString();
        }

        /// <summary>
        /// Builds a VBScript export routine from a template whose @@ tokens are replaced below. The
        /// routine alerts when the grid has only its title row. Otherwise it names the export
        /// columns from the pipe-split title, using an empty name for blank or missing entries. It
        /// then feeds each grid row's tab-separated data to the exporter.
        /// </summary>
        private string GetOutputVbscript()
        {
            string vbscript = "\r\n\r\n<script LANGUAGE='vbscript'>\r\n"
                + "\tconst ExpText = 203\r\n"
                + "\tSub iLdgExportData()\r\n"
                + "\t\tdim i\r\n"
                + "\t\tdim strRow\r\n"
                + "\t\tdim arrRow\r\n"
                + "\t\tdim lCount\r\n"
                + "\t\tif ildg.Face.Rows = 1 then\r\n"
                + "\t\t\t@@OutputError\r\n"
                + "\t\t\texit sub\r\n"
                + "\t\tend if\r\n"
                + "\t\tstrRow=@@ReportTitle\r\n"
                + "\t\tarrRow=split(strRow,@@Arrow)\r\n"
                + "\t\tlCount = UBound(arrRow) - LBound(arrRow) + 1\r\n"
                + "\t\toexpdata.Cols = @@Cols\r\n"
                + "\t\tfor i=1 to oexpdata.Cols\r\n"
                + "\t\t\tif i <= lCount then\r\n"
                + "\t\t\t\tif trim(arrRow(i - 1)) = @@Empty then\r\n"
                + "\t\t\t\t\toexpdata.ColName(i) = @@Field\r\n"
                + "\t\t\t\telse\r\n"
                + "\t\t\t\t\toexpdata.ColName(i) = arrRow(i - 1)\r\n"
                + "\t\t\t\tend if\r\n"
                + "\t\t\telse\r\n"
                + "\t\t\t\toexpdata.ColName(i) = @@Field\r\n"
                + "\t\t\tend if\r\n"
                + "\t\t\toexpdata.ColType(i) = ExpText\r\n"
                + "\t\t\toexpdata.ColSize(i) = 80\r\n"
                + "\t\tnext\r\n"
                + "\t\toexpdata.Rows = ildg.Face.Rows - 1\r\n"
                + "\t\toexpdata.Export @@QueryResult\r\n"
                + "\tEnd Sub\r\n"
                + "\tSub oexpdata_LoadData(nRow, ColData)\r\n"
                + "\t\tif nRow <= ildg.Face.Rows - 1 then\r\n"
                + "\t\t\tdim strRow\r\n"
                + "\t\t\tdim arrRow\r\n"
                + "\t\t\tdim lCount\r\n"
                + "\t\t\tdim i\r\n"
                + "\t\t\tstrRow = iLdg.Row(nRow+1).Data(1)\r\n"
                + "\t\t\tarrRow=split(strRow,chr(9))\r\n"
                + "\t\t\tlCount=UBound(arrRow)\r\n"
                + "\t\t\tfor i=1 to lCount\r\n"
                + "\t\t\t\t\r\n"
                + "\t\t\t\tif trim(arrRow(i - 1)) = @@Empty then\r\n"
                + "\t\t\t\t\tColData.Value(i) = @@Empty\r\n"
                + "\t\t\t\telse\r\n"
                + "\t\t\t\t\tColData.Value(i) = Cstr(arrRow(i - 1))\r\n"
                + "\t\t\t\tend if\r\n"
                + "\t\t\tnext\r\n"
                + "\t\tend if\r\n"
                + "\tEnd Sub\r\n"
                + "</script>\r\n"
                + "\t\t\t\t\t\t";

            vbscript = vbscript.Replace("@@OutputError", "alert \"" + HRResource.GetResource("没有需要引出的数据！", "009020034299") + "\"");
            // The title is placed inside a quoted VBScript string, and the column count is m_cols.
            vbscript = vbscript.Replace("@@ReportTitle", "\"" + this.GetRptTitleString() + "\"");
            vbscript = vbscript.Replace("@@Arrow", "\"|\"");
            vbscript = vbscript.Replace("@@Cols", m_cols.ToString());
            vbscript = vbscript.Replace("@@Empty", "\"\"");
            vbscript = vbscript.Replace("@@Field", "\"\"");
            vbscript = vbscript.Replace("@@QueryResult", "\"" + HRResource.GetResource("新入职职员基本情况统计表", "009020034870") + "\"");

            return vbscript;
        }

        /// <summary>
        /// Sums FWorkPeriod over m_dtBase rows above 0 whose FCode starts with the given code.
        /// Nested units are included, and a code with no rows gives 0.
        /// </summary>
        private decimal GetOrgSumWorkPeriod(string code)
        {
            string tmpFilter = "FWorkPeriod > 0 AND FCode LIKE '" + code + "%'";
            DataRow[] rows = m_dtBase.Select(tmpFilter);
            decimal sum = new decimal(0);
            for (int i = 0; i < rows.Length; i++)
            {
                sum = sum + (decimal)rows[i]["FWorkPeriod"];
            }
            return sum;
        }

        /// <summary>
        /// Same prefix-and-positive sum as GetOrgSumWorkPeriod, but over FSrvPeriod.
        /// </summary>
        private decimal GetOrgSumSrvPeriod(string code)
        {
            string tmpFilter = "FSrvPeriod > 0 AND FCode LIKE '" + code + "%'";
            DataRow[] rows = m_dtBase.Select(tmpFilter);
            decimal sum = new decimal(0);
            for (int i = 0; i < rows.Length; i++)
            {
                sum = sum + (decimal)rows[i]["FSrvPeriod"];
            }
            return sum;
        }

        /// <summary>
        /// Same prefix-and-positive sum as GetOrgSumWorkPeriod, but over FAge.
        /// </summary>
        private decimal GetOrgSumAges(string code)
        {
            string tmpFilter = "FAge > 0 AND FCode LIKE '" + code + "%'";
            DataRow[] rows = m_dtBase.Select(tmpFilter);
            decimal sum = new decimal(0);
            for (int i = 0; i < rows.Length; i++)
            {
                sum = sum + (decimal)rows[i]["FAge"];
            }
            return sum;
        }

        /// <summary>
        /// Keeps a code only when no other, different code occurs anywhere inside it; the IndexOf
        /// test is not limited to a prefix. For example, "01,0101,02" keeps 01 and 02. m_ranges
        /// must be set before this runs, since it is split directly.
        /// </summary>
        private System.Collections.ArrayList GetMaxLevelCodes()
        {
            string[] codes = m_ranges.Split(',');
            System.Collections.ArrayList arr = new System.Collections.ArrayList();
            for (int i = 0; i < codes.Length; i++)
            {
                bool isMaxLevel = false;
                for (int j = 0; j < codes.Length; j++)
                {
                    if (codes[i] != codes[j] && codes[i].IndexOf(codes[j]) != -1)
                    {
                        isMaxLevel = true;
                        break;
                    }
                }
                if (!isMaxLevel)
                {
                    arr.Add(codes[i]);
                }
            }
            return arr;
        }

        /// <summary>
        /// Adds FCount for each unit whose FCode exactly equals a code kept by GetMaxLevelCodes.
        /// Units with nested codes therefore add nothing. For example, with codes 01 and 02 at 8
        /// and 5, the total is 13.
        /// </summary>
        private int GetTotalCount()
        {
            int itotalCount = 0;
            System.Collections.ArrayList arr = GetMaxLevelCodes();
            foreach (string code in arr)
            {
                string filter = "FCode='" + code + "'";
                DataRow[] rows = m_dtOrgEmpCount.Select(filter);
                foreach (DataRow row in rows)
                {
                    itotalCount = itotalCount + (int)row["FCount"];
                }
            }
            return itotalCount;
        }

        #region Web 窗体设计器生成的代码

        /// <summary>
        /// InitializeComponent attaches Page_Load before base.OnInit runs, so the handler is in
        /// place when the Load event fires.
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

        /// <summary>
        /// Receives the colored title line built by BindTitle.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltTitle;

    }
}
