/*
 * Builds a grid of employee statistics for a set of organisation units. The page turns a report
 * schema into SQL join and filter text, loads per-unit employee totals and several detail tables,
 * and emits script text that fills a client grid row by row. Page_Load splits two tilde-separated
 * strings from the schema (advanced options and statistics mode) into instance fields.
 * GetOutputJavaScript then calls one section builder per requested statistic, in a fixed order.
 * Each statistic section appends rowdata assignments to the returned script and a row-colour
 * branch to m_vbscript, and advances the shared row cursor m_currRow, so sections must run one
 * after another on the same page instance. Count and ratio cells come from DataTable.Select,
 * matching every detail row whose FCode starts with the unit's code.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Resources;

using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
namespace HrWebUIV92.Report
{
   	/// <summary>
	/// 人员基本信息统计报表
	/// </summary>
	public class HRBaseInfoReport : Kingdee.HR.Base.KDBasePage 
	{
        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Attaches Page_Load to the Load event before the base initialisation runs. Without
        /// InitializeComponent, nothing in this class subscribes Page_Load and no report would be
        /// generated.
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
        }
        #endregion
        
        /// <summary>
        /// Receives the HTML summary line built by BindTitle: cut-off date, total headcount and
        /// employee type.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltTitle;
        /// <summary>
        /// Pipe-separated header text from GetRptTitleString: one label cell, then a name cell and
        /// a count cell for each unit, matching the count/ratio column pair that unit owns.
        /// </summary>
        protected string m_title;
        /// <summary>
        /// All rowdata and rowid assignments produced by GetOutputJavaScript, in grid order.
        /// </summary>
        protected string m_javascript;
        /// <summary>
        /// Accumulates VBScript "elseif (lRow = N) then" branches that give selected grid rows a
        /// background colour. Every section appends its own branches, so the text grows in the same
        /// order as the rows.
        /// </summary>
        protected string m_vbscript;
        /// <summary>
        /// Total grid rows, set to m_currRow + 2 once all sections have run: the rowdata indices
        /// 0..m_currRow plus the title row.
        /// </summary>
        protected int m_rows;
        /// <summary>
        /// Grid column count: one label column plus a count column and a ratio column per unit.
        /// Example: 3 units give 3 * 2 + 1 = 7.
        /// </summary>
        protected int m_cols;
        /// <summary>
        /// Index of the last rowdata entry written. Each section writes its next row at m_currRow +
        /// 1 and then increments, so the grid row for index n is n + 2.
        /// </summary>
        protected int m_currRow;
        /// <summary>
        /// Comma-separated unit codes: the intersection of the fourth advance element with the
        /// user's permission codes. It stays null when the advance string has no fourth element or
        /// that element is empty.
        /// </summary>
        private string m_ranges;
        /// <summary>
        /// Parsed from the fifth statistics-mode element and passed unchanged to every detail
        /// query.
        /// </summary>
        private int m_sumType;
        /// <summary>
        /// Chosen from the first statistics-mode element: "1" gives 0, "2" gives 1, anything else
        /// 200. Only the per-unit total query receives it.
        /// </summary>
        private int m_displayLevel;

		/// <summary>
		/// Employee type from the second statistics-mode element. Together with m_jobSysId it is
		/// passed to every detail query, and both fall back to empty strings if either index is
		/// missing.
		/// </summary>
		private string m_empType = "";
		private string m_jobSysId = "";				

        /// <summary>
        /// One row per reported unit with FUnitName, FCode and FCount. Row order fixes the column
        /// order of the grid, and FCount is the denominator of every ratio and average.
        /// </summary>
        private DataTable m_dtOrgEmpCount;                  //各组织单元的总人数
        private DataTable m_dtJobCg;                        //职务类型
        private DataTable m_dtJobClass;                     //职级
        private DataTable m_dtGrade;                        //职等
        /// <summary>
        /// Shared by the job category, job, job class and grade sections. The first of them to run
        /// loads it and the others reuse it.
        /// </summary>
        private DataTable m_dtJobDtl;                       //职务、职级职等信息
        /// <summary>
        /// Shared by the work period, service, group service, age, sex and marital-status sections
        /// and by the GetOrgSum helpers. It is loaded by whichever of them runs first.
        /// </summary>
        private DataTable m_dtBase;                         //人员基本信息
        /// <summary>
        /// Shared by the three title sections. Category and title load it together with
        /// m_dtTitleCg, and level loads it alone if still null.
        /// </summary>
        private DataTable m_dtTitleDtl;                     //职称信息
        private DataTable m_dtTitleCg;                      //职称类别
        /// <summary>
        /// The three position property tables are reloaded on every GetPositionPropertyInfo call
        /// and read by the recursive detail method.
        /// </summary>
        private DataTable _dtPositionProperty;              //组织单元职务信息
        private DataTable _dtPositionPropertyCtg;           //职务类别信息
        private DataTable _dtPositionPropertyList;          //职位信息
        /// <summary>
        /// Starts at the 160 written by GetRptColWidth. GetPositionPropertyInfoDetail widens it for
        /// long indented labels before patching m_widthSet.
        /// </summary>
        private int _firstColWidth = 160;                   //第一列的宽度
        /// <summary>
        /// Empty-cell filler for section header rows. GetSecondRowData adds "||" per unit, so a
        /// header row has one empty cell for every count and ratio column.
        /// </summary>
        private string m_spaceString = "";                  //空的显示
        /// <summary>
        /// "1" selects the first age breakdown (GetEmployeeAgesInfo1). Any other value selects
        /// GetEmployeeAgesInfo2.
        /// </summary>
        protected string m_ageSet = "1";                    //年龄区间设置

        /// <summary>
        /// WHERE text produced by the schema parser, passed to every query.
        /// </summary>
        private string m_sqlWhere = "";                     //字段过滤条件
        /// <summary>
        /// JOIN text built in Page_Load from the schema's JoinTable nodes, passed to every query.
        /// </summary>
        private string m_sqlJoin = "";                      //表连接条件

        /// <summary>
        /// Receives a script line that declares blobString with the saved default layout, or an
        /// empty string.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltblob;

        /// <summary>
        /// Column width script from GetRptColWidth. The position property section can rewrite its
        /// first-column width afterwards.
        /// </summary>
        protected string m_widthSet;
        protected string m_alignSet;
		
		#region web窗体
		/// <summary>
		/// On the first request the method checks permission, builds the query text and fields from
		/// the schema, loads the per-unit totals, and generates the title, widths, alignment, row
		/// script and summary line in that order. On every request, including postbacks, it also
		/// emits the layout blob for the current user.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            //添加页面资源文件
            this.PrepareResources(typeof(HRBaseInfoReport));

            //查询权限
            if (!this.Page.IsPostBack)
            {
                // Permission codes for this report, looked up by a fixed Guid. The same codes
                // later act as the allowed set of unit codes when m_ranges is computed.
                string[] permCodes = WebUtils.GetPermissionCode(new Guid("9EEC379B-C320-438B-8F5F-DD7D979144CF"));
                // With no codes the page writes an alert that closes the parent window and ends
                // the response. Response.End stops the rest of the page, and the return guards the
                // code below.
                if (permCodes == null || permCodes.Length == 0)
                {
                    string noPerm = "<script>alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("您的权限不够，不能查看此报表！如需查看，请与管理员联系！", "009020034783") + "');parent.window.close();</script>";
                    this.Response.Write(noPerm);
                    this.Response.End();
                    return;
                }

                System.Xml.XmlDocument schemaDoc;

                // If another page left direct parameters in the session, the schema is built from
                // them. Otherwise a saved schema is fetched by the Type query-string value.
                if (this.Session["DirectParams4BaseInfo"] == null)
                {
                    schemaDoc = SchemaSessionFactory.Instance.GetSchemaContentFromSession(Request["Type"]);
                }
                else
                {
                    // CreateSchema also clears the session entry, so a later first load of this
                    // page falls back to the saved-schema path.
                    schemaDoc = CreateSchema();
                }

                SchemaContentParser sp = new SchemaContentParser(schemaDoc, true);
                this.m_sqlWhere = sp.SqlWhere;

                System.Text.StringBuilder sbSqlJoin = new System.Text.StringBuilder();
                // Each JoinTable node contributes a join against HM_Employees through MakeJoinSql,
                // which receives the builder and returns it with the new text appended.
                System.Xml.XmlNodeList joinTables = schemaDoc.SelectNodes("//Schema/From/JoinTable");

                for (int i = 0; i < joinTables.Count; i++)
                {
                    string tableName = joinTables[i].InnerText.ToLower();

                    // These two tables are skipped here. The statistics view is joined separately
                    // below, only when the filter actually refers to it.
                    if (tableName != "hm_em_workinfo" && tableName != "v_report_statinfo")
                    {
                        sbSqlJoin = sp.MakeJoinSql(joinTables[i], "HM_Employees", tableName, sbSqlJoin);
                    }
                }

                // The check is case-insensitive through ToLower. If any filter expression names
                // v_report_statinfo, a LEFT JOIN on EM_ID is added so that filter has a table to
                // bind to.
                if (this.m_sqlWhere.ToLower().IndexOf("v_report_statinfo") != -1)
                {
                    sbSqlJoin = sbSqlJoin.Append(" LEFT JOIN v_report_statinfo ON v_report_statinfo.EM_ID = HM_Employees.EM_ID ");
                }
                this.m_sqlJoin = sbSqlJoin.ToString();

                // Both strings are tilde-separated. Advance holds [1] the field list, [2] the job
                // system id and [3] the unit codes. Statistics mode holds [0] display level, [1]
                // employee type, [2] the type's display text, [3] age layout and [4] sum type.
                string sAdvance = sp.Advance.InnerText;
                string sStatMode = sp.StatMode.InnerText.Trim();

                string[] advance = sAdvance.Split('~');

                string[] statMode = sStatMode.Split('~');

                // Only a non-empty fourth element narrows the unit range. Otherwise m_ranges keeps
                // its default null value.
                if (advance.Length > 3)
                {
                    if (advance[3] != "")
                    {
                        m_ranges = FunctionUtils.getRangesIntesection(advance[3], permCodes);
                    }
                }

                // Maps the first statistics-mode value to the display level handed to the per-unit
                // total query. Example: "2" gives 1, and "" or any unknown value gives 200.
                switch (statMode[0])
                {
                    case "1":
                        this.m_displayLevel = 0;
                        break;

                    case "2":
                        this.m_displayLevel = 1;
                        break;

                    default:
                        this.m_displayLevel = 200;
                        break;
                }

                // Indices 3 and 4 are read without a guard, so the statistics-mode string needs at
                // least five elements, and int.Parse throws if the fifth is not an integer.
                this.m_ageSet = statMode[3];
                this.m_sumType = int.Parse(statMode[4]);

                // If either array is too short for these reads, both values fall back to empty
                // strings rather than keeping one and losing the other.
                try
                {
                    this.m_jobSysId = advance[2];
                    this.m_empType = statMode[1];
                }
                catch
                {
                    this.m_jobSysId = string.Empty;
                    this.m_empType = string.Empty;

                }

                // Must run before anything that reads m_dtOrgEmpCount: column count, title,
                // widths, alignment and every section.
                this.m_dtOrgEmpCount = GetOrgEmpCount(sAdvance);
                // Example: 3 unit rows give 3 * 2 + 1 = 7 grid columns.
                this.m_cols = this.m_dtOrgEmpCount.Rows.Count * 2 + 1;

                // 设置统计人数机构DATATABLE，用于生成报表饼图
                Session["UnitsForChart"] = this.m_dtOrgEmpCount;

                // With no units there is no grid to draw, so the page alerts, closes its own
                // window and ends the response.
                if (this.m_dtOrgEmpCount.Rows.Count == 0)
                {
                    string script;
                    // An empty m_ranges string selects the no-permission message. Any other value,
                    // including null, selects the message about the job system having no units.
                    if (this.m_ranges == "")
                    {
                        script = "<script>alert('" + HRResource.GetResource("对不起，您没有权限查看该组织下的数据！", "009020034814") + "');window.close();</script>";
                    }
                    else
                    {
                        script = "<script>alert('" + HRResource.GetResource("选中的职务体系没有对应的组织单元！", "009020034784") + "');window.close();</script>";
                    }
                    this.Response.Write(script);
                    this.Response.End();
                    return;
                }

                // Widths must be set before the row script is generated, because the position
                // property section rewrites the first-column width inside m_widthSet. Alignment
                // needs m_cols from above.
                this.m_title = GetRptTitleString();
                this.m_widthSet = GetRptColWidth();
                this.m_alignSet = GetRptColAlign();

                //生成报表数据
                this.m_javascript = GetOutputJavaScript(sAdvance);

                // m_currRow now holds the last rowdata index. Adding 2 covers index 0 and the
                // title row. Example: last index 20 gives 22 grid rows.
                this.m_rows = this.m_currRow + 2;

                // The third statistics-mode element is the employee type text shown in the summary
                // line.
                BindTitle(statMode[2].Trim());
            }

            ///初始化布局模型
            string userName = WebUtils.GetCurrentUserName();
            // Runs on every request. Only administrators get the saved default layout for their
            // owner and this page type.
            User user = User.GetUser(userName);
            if (user.UserType == UserTypeEnum.Administrator)
            {
                string sOwner = user.Owner.ID.ToString();
                LedgerSetup lsSetup = new LedgerSetup();
                string rs = lsSetup.GetDefaultSchema(sOwner, typeof(HRBaseInfoReport).ToString());
                // JavaScriptStringEncode escapes quotes and control characters so the saved layout
                // can sit inside the double-quoted script literal.
                this.ltblob.Text = " var blobString = \"" + HttpUtility.JavaScriptStringEncode(rs) + "\";";
            }
            else
            {
                // Non-administrators get an empty blobString, so the client falls back to its own
                // default layout.
                this.ltblob.Text = " var blobString = \"\";";
            }
		}

        //显示标题
        private void BindTitle(string empType)
        {
            // Builds the summary line shown above the grid. GetTotalCount requires m_dtOrgEmpCount
            // and m_ranges to be set, which Page_Load does before calling this.
            string script = "<font color=#5F6D69>";
            script += HRResource.GetResource("截止日期：", "009020034807") + DateTime.Now.ToShortDateString() + "&nbsp;&nbsp;&nbsp;&nbsp;";
            // The total adds FCount only for the top-level codes in m_ranges, not for every unit
            // row.
            script += HRResource.GetResource("组织单元总人数：", "009020034808") + GetTotalCount().ToString() + "&nbsp;&nbsp;&nbsp;&nbsp;";
            script += HRResource.GetResource("员工类别：", "009020034809");
            // An empty type string shows the "all categories" label instead of a blank.
            if (empType == "")
            {
                script += HRResource.GetResource("所有类别", "009020034810");
            }
            else
            {
                // The type text is HTML-encoded because it is written straight into the literal's
                // markup.
                script += HttpUtility.HtmlEncode(empType);
            }
            script += "</font>";
            this.ltTitle.Text = script;
        }

        #region 统计处理方法
        /// <summary>
        /// Returns one row per unit with FUnitName, FCode and FCount. The returned rows drive every
        /// column of the report.
        /// </summary>
        private DataTable GetOrgEmpCount(string conditions)
        {
            return EmpBaseInfoRpt.GetOrgCurrEmpCountWithType(m_ranges, m_displayLevel, m_empType, m_jobSysId, m_sumType, m_sqlJoin, m_sqlWhere);
        }

        #region 是否选择职务体系
        /// <summary>
        /// Returns the third advance element only when the field list asks for the Dept or
        /// Structure section. Otherwise it returns an empty string.
        /// </summary>
        private string GetJobSystemID(string conditions)
        {
            string jobSysId = "";
            bool isJobSysSelect = JobSystemSelected(conditions);
            if (isJobSysSelect)
            {
                string[] arrConds = conditions.Split('~');
                jobSysId = arrConds[2];
            }
            return jobSysId;
        }

        /// <summary>
        /// Scans the second advance element, split on '|', for Dept or Structure. Matching is exact
        /// and case-sensitive.
        /// </summary>
        private bool JobSystemSelected(string conditions)
        {
            bool isSelected = false;
            string[] arrConds = conditions.Split('~');
            string[] fields = arrConds[1].Split('|');
            foreach (string s in fields)
            {
                if (s == "Dept" || s == "Structure")
                {
                    isSelected = true;
                    break;
                }
            }
            return isSelected;
        }
        #endregion 
        #endregion 结束统计功能

        #region 生统计报表
        /// <summary>
        /// 生成组织机构标题字符串
        /// </summary>
        private string GetRptTitleString()
        {
            // Example with units A (10) and B (5): "<label>|" then "A<total>|10" then
            // "|B<total>|5" and a final "|", giving two header cells per unit.
            System.Text.StringBuilder titleStr = new System.Text.StringBuilder();
            titleStr.Append(HRResource.GetResource("组织单元及人数|", "009020034813"));
            for (int i = 0; i < m_dtOrgEmpCount.Rows.Count; i++)
            {
                string s = titleStr.ToString();
                // Adds a separator only when the text does not already end with one. Before the
                // first unit the label already ends with '|', and after that each unit ends with
                // its count.
                if (s.Substring(s.Length - 1, 1) != "|")
                {
                    titleStr.Append("|");
                }

                DataRow dr = m_dtOrgEmpCount.Rows[i];
                titleStr.Append(dr["FUnitName"].ToString() + HRResource.GetResource("总人数", "009020034785") + "|"
                    + dr["FCount"].ToString());
            }
            titleStr.Append("|");
            return titleStr.ToString();
        }

        /// <summary>
        /// 输出组织单元的总人数及比例
        /// </summary>
        private string GetSecondRowData()
        {
            // Produces rowdata[0], the "count / share of total" sub-header under every unit, and
            // the colour branch for grid row 2. It also builds m_spaceString, so
            // GetOutputJavaScript calls it before any section.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            #region 第二行
            sb.Append("document.dict.rowdata[0] = '");
            sb.Append(HRResource.GetResource("分类", "009020034797") + "|");
            // i advances by 2 per unit and stops after Rows.Count * 2 - 1, so the loop runs once
            // per unit and writes one count label and one ratio label each time.
            for (int i = 0; i <= this.m_dtOrgEmpCount.Rows.Count * 2 - 1; )
            {
                sb.Append(HRResource.GetResource("人数", "009020034378") + "|");
                sb.Append(HRResource.GetResource("占总人数比例", "009020034798") + "|");
                i = i + 2;
                m_spaceString += "||";
            }
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[0] = 0;");
            sb.Append("\n");
            // rowdata[0] sits on grid row 2 because the grid's first row is the title, which is
            // the same offset of 2 the sections use.
            sb1.Append("elseif (lRow = 2) then");
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(212,212,195)");
            sb1.Append("\n");
            this.m_vbscript += sb1.ToString();
            #endregion
            return sb.ToString();
        }

        #region 报表列宽及对齐方式
        /// <summary>
        /// Column 1 is fixed at 160. For each unit the count column is (name length + 6) * 10 and
        /// the ratio column is 80. Example: a 4-character name gives columns 2 and 3 the widths 100
        /// and 80.
        /// </summary>
        private string GetRptColWidth()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(".Col(1).Width = 160");
            sb.Append("\n");
            int colIdx = 1;
            for (int j = 0; j < this.m_dtOrgEmpCount.Rows.Count; j++)
            {
                colIdx++;
                sb.Append(".Col(" + colIdx.ToString() + ").Width = " + ((this.m_dtOrgEmpCount.Rows[j]["FUnitName"].ToString().Length + 6) * 10).ToString());
                sb.Append("\n");
                sb.Append(".Col(" + (colIdx + 1).ToString() + ").Width = 80");
                sb.Append("\n");
                colIdx++;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Column 1 is left-aligned and columns 2 through m_cols are right-aligned. m_cols must
        /// already be set when this runs.
        /// </summary>
        private string GetRptColAlign()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(".Col(1).Align = E_LDG_AlignLeft");
            sb.Append("\n");
            for (int i = 2; i <= this.m_cols; i++)
            {
                sb.Append(".Col(" + i.ToString() + ").Align = E_LDG_AlignRight");
                sb.Append("\n");
            }
            return sb.ToString();
        }
        #endregion
        
        #region 职务类型统计
        //各职务类型的统计信息
        private string GetJobCategoryStatInfo(Guid jobSysId)
        {
            // Writes a header row "job type", then one row per job category with the number of job
            // detail rows in that category under each unit and that number's share of the unit's
            // FCount.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Categories and job details load together, so GetJobStatInfo can skip both when this
            // section has run first. Job class and grade load only m_dtJobDtl and run after the
            // job sections.
            if (this.m_dtJobDtl == null)
            {
                this.m_dtJobCg = JobCategory.GetJobCategoryList(jobSysId);
                this.m_dtJobDtl = EmpBaseInfoRpt.GetOrgJobInfoDtl(m_ranges, m_empType, m_jobSysId, m_sumType, m_sqlJoin, m_sqlWhere);
            }
            #region 输出职务列表
            DataRow dr;
            // The header row goes at the next free index and gets the empty cells from
            // m_spaceString.
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("职务类型", "009020034799") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            // The grid row is rowdata index + 2, so the header's colour branch is m_currRow + 1 +
            // 2. Only the header is coloured in this section.
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            this.m_currRow++;
            for (int i = 0; i < this.m_dtJobCg.Rows.Count; i++)
            {
                dr = this.m_dtJobCg.Rows[i];
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + HttpUtility.JavaScriptStringEncode(dr["Name"].ToString()) + "|");
                int idx = 1;
                for (int j = 0; j < this.m_dtOrgEmpCount.Rows.Count; j++)
                {
                    idx++;
                    DataRow drOrg = this.m_dtOrgEmpCount.Rows[j];
                    // The prefix match counts every detail row whose FCode starts with the unit
                    // code, not only rows with exactly that code.
                    string criteria = "FCategoryID='" + dr["ID"].ToString() + "' AND FCode LIKE '" + drOrg["FCode"] + "%'";
                    DataRow[] drs = this.m_dtJobDtl.Select(criteria);
                    sb.Append(drs.Length + "|");
                    // The unboxing cast requires FCount to hold an Int32. Any other stored type
                    // throws InvalidCastException.
                    int sum = (int)drOrg["FCount"];
                    if (sum > 0)
                    {
                        // Example: 3 matching rows in a unit of 8 give 0.375, formatted "37.50%".
                        // A unit with FCount 0 shows "--" instead of dividing.
                        float rate = (float)drs.Length / sum;
                        sb.Append(rate.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    idx++;
                }
                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                this.m_currRow++;
            }
            this.m_vbscript += sb1.ToString();
            #endregion
            return sb.ToString();
        }

        //各职务职级统计信息 
        private string GetJobClassInfo(Guid jobSystemID)
        {
            // Same layout as the job type section, but rows come from the job class list of the
            // given job system and are matched on FJobClassID.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            // The class list is cached separately from the job details, so a second call with a
            // different job system would reuse the first list.
            if (this.m_dtJobDtl == null)
            {
                this.m_dtJobDtl = EmpBaseInfoRpt.GetOrgJobInfoDtl(m_ranges, m_empType, m_jobSysId, m_sumType, m_sqlJoin, m_sqlWhere);
            }
            if (this.m_dtJobClass == null)
            {
                this.m_dtJobClass = JobLevel.GetJobClassList(jobSystemID);
            }

            #region 输出职务列表
            DataRow dr;
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("职级", "009020034421") + "|");
            sb.Append(this.m_spaceString);
            sb.AppendLine("';");
            sb.AppendLine("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb1.AppendLine("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
            sb1.AppendLine("strMsg = GetRowData(lRow -1)");
            sb1.AppendLine("clrBack = RGB(208,247,215)");
            this.m_currRow++;
            for (int i = 0; i < this.m_dtJobClass.Rows.Count; i++)
            {
                dr = this.m_dtJobClass.Rows[i];
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + HttpUtility.JavaScriptStringEncode(dr["Name"].ToString()) + "|");
                int idx = 1;
                for (int j = 0; j < this.m_dtOrgEmpCount.Rows.Count; j++)
                {
                    idx++;
                    DataRow drOrg = this.m_dtOrgEmpCount.Rows[j];
                    string criteria = "FJobClassID='" + dr["ID"].ToString() + "' AND FCode LIKE '" + drOrg["FCode"] + "%'";
                    DataRow[] drs = this.m_dtJobDtl.Select(criteria);
                    sb.Append(drs.Length + "|");
                    int sum = (int)drOrg["FCount"];
                    if (sum > 0)
                    {
                        float rate = (float)drs.Length / sum;
                        sb.Append(rate.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    idx++;
                }
                sb.AppendLine("';");
                sb.AppendLine("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                this.m_currRow++;
            }
            this.m_vbscript += sb1.ToString();
            #endregion
            return sb.ToString();
        }

        //各职务职等统计信息 
        private string GetGradeInfo(Guid jobSystemID)
        {
            // Same layout again, with rows from the grade list matched on FGradeID. Its header
            // uses the same colour as the other section headers.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            if (this.m_dtJobDtl == null)
            {
                this.m_dtJobDtl = EmpBaseInfoRpt.GetOrgJobInfoDtl(m_ranges, m_empType, m_jobSysId, m_sumType, m_sqlJoin, m_sqlWhere);
            }
            if (this.m_dtGrade == null)
            {
                this.m_dtGrade = Grade.GetGradeList(jobSystemID);
            }

            #region 输出职务列表
            DataRow dr;
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("职等", "009020034097") + "|");
            sb.Append(this.m_spaceString);
            sb.AppendLine("';");
            sb.AppendLine("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb1.AppendLine("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
            sb1.AppendLine("strMsg = GetRowData(lRow -1)");
            sb1.AppendLine("clrBack = RGB(208,247,215)");
            this.m_currRow++;
            for (int i = 0; i < this.m_dtGrade.Rows.Count; i++)
            {
                dr = this.m_dtGrade.Rows[i];
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + HttpUtility.JavaScriptStringEncode(dr["Name"].ToString()) + "|");
                int idx = 1;
                for (int j = 0; j < this.m_dtOrgEmpCount.Rows.Count; j++)
                {
                    idx++;
                    DataRow drOrg = this.m_dtOrgEmpCount.Rows[j];
                    string criteria = "FGradeID='" + dr["ID"].ToString() + "' AND FCode LIKE '" + drOrg["FCode"] + "%'";
                    DataRow[] drs = this.m_dtJobDtl.Select(criteria);
                    sb.Append(drs.Length + "|");
                    int sum = (int)drOrg["FCount"];
                    if (sum > 0)
                    {
                        float rate = (float)drs.Length / sum;
                        sb.Append(rate.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    idx++;
                }
                sb.AppendLine("';");
                sb.AppendLine("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                this.m_currRow++;
            }
            this.m_vbscript += sb1.ToString();
            #endregion
            return sb.ToString();
        }

        // 各职务统计
        private string GetJobStatInfo(Guid jobSysId)
        {
            // Writes a header row, then each job category followed by the jobs under it, each with
            // counts and ratios per unit. Category rows get their own colour branch, and job rows
            // are indented one level deeper.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            #region 输出职务列表
            DataRow dr;
            // The job list is fetched on every call and is not cached. Jobs are linked to their
            // category through JobCategoryID.
            DataTable dt = Job.GetAllJobList(jobSysId);
            if (this.m_dtJobDtl == null)
            {
                this.m_dtJobCg = JobCategory.GetJobCategoryList(jobSysId);
                this.m_dtJobDtl = EmpBaseInfoRpt.GetOrgJobInfoDtl(m_ranges, m_empType, m_jobSysId, m_sumType, m_sqlJoin, m_sqlWhere);
            }
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("职务", "009020034800") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            this.m_currRow++;
            for (int i = 0; i < this.m_dtJobCg.Rows.Count; i++)
            {
                dr = this.m_dtJobCg.Rows[i];
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + HttpUtility.JavaScriptStringEncode(dr["Name"].ToString()) + "|");
                int idx = 1;
                for (int j = 0; j < this.m_dtOrgEmpCount.Rows.Count; j++)
                {
                    idx++;
                    DataRow drOrg = this.m_dtOrgEmpCount.Rows[j];
                    string criteria = "FCategoryID='" + dr["ID"].ToString() + "' AND FCode LIKE '" + drOrg["FCode"] + "%'";
                    DataRow[] drs = this.m_dtJobDtl.Select(criteria);
                    sb.Append(drs.Length + "|");
                    int sum = (int)drOrg["FCount"];
                    if (sum > 0)
                    {
                        float rate = (float)drs.Length / sum;
                        sb.Append(rate.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    idx++;
                }
                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                // Category rows within this section take the sub-group colour so they stand apart
                // from the job rows beneath them.
                sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
                sb1.Append("\n");
                sb1.Append("strMsg = GetRowData(lRow -1)");
                sb1.Append("\n");
                sb1.Append("clrBack = RGB(250,249,225)");
                sb1.Append("\n");
                this.m_currRow++;

                // A category with no jobs writes only its own row and the cursor moves on by one.
                string criteria1 = "JobCategoryID='" + dr["ID"].ToString() + "'";
                DataRow[] drs1 = dt.Select(criteria1);
                if (drs1.Length != 0)
                {
                    for (int k = 0; k < drs1.Length; k++)
                    {
                        sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                        sb.Append("            " + HttpUtility.JavaScriptStringEncode(drs1[k]["JobName"].ToString()) + "|");  //增加五个空格
                        
                        string criteria = "";
                        for (int n = 0; n < this.m_dtOrgEmpCount.Rows.Count; n++)
                        {
                            idx++;
                            DataRow drOrg = this.m_dtOrgEmpCount.Rows[n];
                            criteria = "FJobID='" + drs1[k]["JobID"].ToString() + "'" + " AND FCode LIKE '" + drOrg["FCode"] + "%'";
                            DataRow[] drs2 = this.m_dtJobDtl.Select(criteria);
                            sb.Append(drs2.Length + "|");
                            int sum = (int)drOrg["FCount"];
                            if (sum > 0)
                            {
                                float rate = (float)drs2.Length / sum;
                                sb.Append(rate.ToString("0.00%") + "|");
                            }
                            else
                            {
                                sb.Append("--|");
                            }
                            idx++;
                        }
                        sb.Append("';");
                        sb.Append("\n");
                        sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                        sb.Append("\n");
                        // Inside the loop the cursor moves only between jobs. The increment after
                        // the loop moves past the last job, so the jobs advance m_currRow by
                        // drs1.Length in total. Example: 3 jobs give +2 inside the loop and +1
                        // after it.
                        if (k < drs1.Length - 1)
                            this.m_currRow++;

                    }
                    this.m_currRow++;
                }

            }
            this.m_vbscript += sb1.ToString();
            #endregion
            return sb.ToString();
        }
        #endregion

        #region  人员基本信息统计
        //各教育水平统计信息
        private string GetEmployeeEduInfo()
        {
            // Loads both the diploma type list and the education details on every call. Each
            // diploma type becomes a row counted against FDiplomaID per unit.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            DataRow dr1;
            DataTable dti = EmpBaseInfoRpt.GetAllDiplomaTypeList();
            DataTable dt = EmpBaseInfoRpt.GetOrgEduInfoDtl(m_ranges, m_empType, m_jobSysId, m_sumType, m_sqlJoin, m_sqlWhere);

            #region 输出列表
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("教育水平", "009020034801") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            this.m_currRow++;
            for (int i = 0; i < dti.Rows.Count; i++)
            {
                dr1 = dti.Rows[i];
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                // The diploma label is inserted into the single-quoted script literal as read from
                // the table.
                sb.Append("        " + dr1["DiplomaType"].ToString() + "|");
                int idx = 1;
                for (int j = 0; j < this.m_dtOrgEmpCount.Rows.Count; j++)
                {
                    idx++;
                    DataRow drOrg = this.m_dtOrgEmpCount.Rows[j];
                    string criteria = "FDiplomaID='" + dr1["ID"].ToString() + "' AND FCode LIKE '" + drOrg["FCode"] + "%'";
                    DataRow[] drs = dt.Select(criteria);
                    sb.Append(drs.Length + "|");
                    int sum = (int)drOrg["FCount"];
                    if (sum > 0)
                    {
                        float rate = (float)drs.Length / sum;
                        sb.Append(rate.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    idx++;
                }
                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                this.m_currRow++;
            }
            this.m_vbscript += sb1.ToString();
            #endregion
            return sb.ToString();
        }


        ///工作年限统计
        private string GetWorkPeriodInfo()
        {
            // Writes six work-period bands plus an average row. Band rows count base detail rows
            // per unit, and the average row divides summed work periods by FCount.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("工作年限", "009020034780") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1) + "] = " + (this.m_currRow + 1) + ";");
            sb.Append("\n");
            #region 输出列表
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            this.m_currRow++;
            // The comma-separated resource text supplies the band labels. Label i must describe
            // case i of the switch below, and an index with no case filters by unit only.
            string rang = HRResource.GetResource("1年以内,1－3年（含1年）,3－5年（含3年）,5－8年（含5年）,8－10年（含8年）,大于等于10年", "009020034786");
            string[] ranges = rang.Split(',');


            if (this.m_dtBase == null)
            {
                this.m_dtBase = EmpBaseInfoRpt.GetOrgBaseInfoDtl(m_ranges, m_empType, m_jobSysId, m_sumType, m_sqlJoin, m_sqlWhere);
            }
            for (int i = 0; i < ranges.Length; i++)
            {
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + ranges[i] + "|");
                int idx = 1;
                for (int j = 0; j < this.m_dtOrgEmpCount.Rows.Count; j++)
                {
                    idx++;
                    DataRow drOrg = this.m_dtOrgEmpCount.Rows[j];
                    string criteria = "FCode LIKE '" + drOrg["FCode"] + "%'";
                    // Bands are half-open: [0,1), [1,3), [3,5), [5,8), [8,10) and 10 or more.
                    // Example: 3.0 years falls in the third band and 2.99 in the second.
                    switch (i)
                    {
                        case 0:
                            criteria = criteria + " AND FWorkPeriod >= 0 AND FWorkPeriod < 1";
                            break;
                        case 1:
                            criteria = criteria + " AND FWorkPeriod >= 1 AND FWorkPeriod < 3";
                            break;
                        case 2:
                            criteria = criteria + " AND FWorkPeriod >= 3 AND FWorkPeriod < 5";
                            break;
                        case 3:
                            criteria = criteria + " AND FWorkPeriod >= 5 AND FWorkPeriod < 8";
                            break;
                        case 4:
                            criteria = criteria + " AND FWorkPeriod >= 8 AND FWorkPeriod < 10";
                            break;
                        case 5:
                            criteria = criteria + " AND FWorkPeriod >= 10";
                            break;
                    }
                    DataRow[] drs = this.m_dtBase.Select(criteria);
                    sb.Append(drs.Length + "|");
                    int sum = (int)drOrg["FCount"];
                    if (sum > 0)
                    {
                        float rate = (float)drs.Length / sum;
                        sb.Append(rate.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    idx++;
                }
                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                
                this.m_currRow++;
            }
            // Average row. Each unit appends "|" then the value, leaving the count cell empty and
            // showing the average in the ratio column.
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append("        " + HRResource.GetResource("平均年限", "009020034802") + "|");
            for (int i = 0; i < this.m_dtOrgEmpCount.Rows.Count; i++)
            {
                DataRow drOrg = this.m_dtOrgEmpCount.Rows[i];
                // Only positive work periods are summed, but the divisor is the whole FCount.
                // Example: periods 4, 6 and 0 in a unit of 3 give 10 / 3, shown as "3.3".
                decimal sumWP = GetOrgSumWorkPeriod(drOrg["FCode"].ToString());
                int sum = (int)drOrg["FCount"];
                if (sum > 0)
                {
                    sb.Append("|");
                    sb.Append((sumWP / sum).ToString("0.0") + "|");
                                      
                }
                else
                {
                    sb.Append("|");
                    sb.Append("--|");
                    
                }
                
            }
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");

            // The average row takes the sub-group colour. The cursor then moves past it.
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(250,249,225)");
            sb1.Append("\n");
            this.m_currRow++;
            this.m_vbscript += sb1.ToString();
            #endregion
            return sb.ToString();
        }

        ///当前机构内服务年限统计
        private string GetServicePeriodInfo()
        {
            // Same pattern as work period with five service bands on FSrvPeriod: [0,1), [1,3),
            // [3,5), [5,8) and 8 or more, followed by an average row.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("本公司服务年限", "009020034781") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1) + "] = " + (this.m_currRow + 1) + ";");
            sb.Append("\n");
            #region 输出列表
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            this.m_currRow++;
            // Five labels match the five switch cases below. The labels are shared with the group
            // service section.
            string rang = HRResource.GetResource("1年以内,1－3年（含1年）,3－5年（含3年）,5－8年（含5年）,大于等于8年", "009020034787");
            string[] ranges = rang.Split(',');

            if (this.m_dtBase == null)
            {
                this.m_dtBase = EmpBaseInfoRpt.GetOrgBaseInfoDtl(m_ranges, m_empType, m_jobSysId, m_sumType, m_sqlJoin, m_sqlWhere);
            }
            for (int i = 0; i < ranges.Length; i++)
            {
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + ranges[i] + "|");
                int idx = 1;
                for (int j = 0; j < this.m_dtOrgEmpCount.Rows.Count; j++)
                {
                    idx++;
                    DataRow drOrg = this.m_dtOrgEmpCount.Rows[j];
                    string criteria = "FCode LIKE '" + drOrg["FCode"] + "%'";
                    switch (i)
                    {
                        case 0:
                            criteria = criteria + " AND FSrvPeriod >= 0 AND FSrvPeriod < 1";
                            break;
                        case 1:
                            criteria = criteria + " AND FSrvPeriod >= 1 AND FSrvPeriod < 3";
                            break;
                        case 2:
                            criteria = criteria + " AND FSrvPeriod >= 3 AND FSrvPeriod < 5";
                            break;
                        case 3:
                            criteria = criteria + " AND FSrvPeriod >= 5 AND FSrvPeriod < 8";
                            break;
                        case 4:
                            criteria = criteria + " AND FSrvPeriod >= 8";
                            break;
                    }
                    DataRow[] drs = this.m_dtBase.Select(criteria);
                    sb.Append(drs.Length + "|");
                    int sum = (int)drOrg["FCount"];
                    if (sum > 0)
                    {
                        float rate = (float)drs.Length / sum;
                        sb.Append(rate.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    idx++;
                }
                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                this.m_currRow++;
            }
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append("        " + HRResource.GetResource("平均服务年限", "009020034803") + "|");
            for (int i = 0; i < this.m_dtOrgEmpCount.Rows.Count; i++)
            {
                DataRow drOrg = this.m_dtOrgEmpCount.Rows[i];
                decimal sumSP = GetOrgSumSrvPeriod(drOrg["FCode"].ToString());
                int sum = (int)drOrg["FCount"];
                if (sum > 0)
                {
                    // Example: summed service of 12.5 in a unit of 5 gives "2.5". A zero FCount
                    // shows "--" in the ratio column.
                    sb.Append("|" + (sumSP / sum).ToString("0.0") + "|");
                }
                else
                {
                    sb.Append("|--|");
                }
            }
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");

            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(250,249,225)");
            sb1.Append("\n");
            this.m_currRow++;
            this.m_vbscript += sb1.ToString();
            #endregion
            return sb.ToString();
        }

        ///集团服务年限统计
        private string GetGroupServicePeriodInfo()
        {
            // Same five bands and average as the service section, but measured on FGroupSrvPeriod
            // and summed by GetOrgSumGroupSrvPeriod.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("集团服务年限", "009020034812") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1) + "] = " + (this.m_currRow + 1) + ";");
            sb.Append("\n");
            #region 输出列表
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            this.m_currRow++;
            string rang = HRResource.GetResource("1年以内,1－3年（含1年）,3－5年（含3年）,5－8年（含5年）,大于等于8年", "009020034787");
            string[] ranges = rang.Split(',');

            if (this.m_dtBase == null)
            {
                this.m_dtBase = EmpBaseInfoRpt.GetOrgBaseInfoDtl(m_ranges, m_empType, m_jobSysId, m_sumType, m_sqlJoin, m_sqlWhere);
            }
            for (int i = 0; i < ranges.Length; i++)
            {
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + ranges[i] + "|");
                int idx = 1;
                for (int j = 0; j < this.m_dtOrgEmpCount.Rows.Count; j++)
                {
                    idx++;
                    DataRow drOrg = this.m_dtOrgEmpCount.Rows[j];
                    string criteria = "FCode LIKE '" + drOrg["FCode"] + "%'";
                    switch (i)
                    {
                        case 0:
                            criteria = criteria + " AND FGroupSrvPeriod >= 0 AND FGroupSrvPeriod < 1";
                            break;
                        case 1:
                            criteria = criteria + " AND FGroupSrvPeriod >= 1 AND FGroupSrvPeriod < 3";
                            break;
                        case 2:
                            criteria = criteria + " AND FGroupSrvPeriod >= 3 AND FGroupSrvPeriod < 5";
                            break;
                        case 3:
                            criteria = criteria + " AND FGroupSrvPeriod >= 5 AND FGroupSrvPeriod < 8";
                            break;
                        case 4:
                            criteria = criteria + " AND FGroupSrvPeriod >= 8";
                            break;
                    }
                    DataRow[] drs = this.m_dtBase.Select(criteria);
                    sb.Append(drs.Length  + "|");
                    int sum = (int)drOrg["FCount"];
                    if (sum > 0)
                    {
                        float rate = (float)drs.Length / sum;
                        sb.Append(rate.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    idx++;
                }
                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                this.m_currRow++;
            }
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            string rang1 = HRResource.GetResource("平均服务年限", "009020034803");
            sb.Append("        " + rang1 + "|");
            for (int i = 0; i < this.m_dtOrgEmpCount.Rows.Count; i++)
            {
                DataRow drOrg = this.m_dtOrgEmpCount.Rows[i];
                decimal sumSP = GetOrgSumGroupSrvPeriod(drOrg["FCode"].ToString());
                int sum = (int)drOrg["FCount"];
                if (sum > 0)
                {
                    sb.Append("|" + (sumSP / sum).ToString("0.0") + "|");
                }
                else
                {
                    sb.Append("|--|");
                }
            }
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");

            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(250,249,225)");
            sb1.Append("\n");
            this.m_currRow++;
            this.m_vbscript += sb1.ToString();
            #endregion
            return sb.ToString();
        }

        //年龄情况 1
        private string GetEmployeeAgesInfo1()
        {
            // First age layout: seven bands with inclusive bounds, 0–30, 31–35, 36–40, 41–45,
            // 46–50, 51–54 and 55 or more, then an average age row.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("年龄情况", "009020034782") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            #region 输出列表
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            this.m_currRow++;
            string rang = HRResource.GetResource("30岁及以下,31－－－35岁,36－－－40岁,41－－－45岁,46－－－50岁,51－－－54岁,55岁及以上", "009020034811");
            string[] ranges = rang.Split(',');

            if (this.m_dtBase == null)
            {
                this.m_dtBase = EmpBaseInfoRpt.GetOrgBaseInfoDtl(m_ranges, m_empType, m_jobSysId, m_sumType, m_sqlJoin, m_sqlWhere);
            }
            for (int i = 0; i < ranges.Length; i++)
            {
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + ranges[i] + "|");
                int idx = 1;
                for (int j = 0; j < this.m_dtOrgEmpCount.Rows.Count; j++)
                {
                    idx++;
                    DataRow drOrg = this.m_dtOrgEmpCount.Rows[j];
                    string criteria = "FCode LIKE '" + drOrg["FCode"] + "%'";
                    switch (i)
                    {
                        case 0:
                            // Both ends are inclusive here, unlike the half-open bands of the
                            // second age layout.
                            criteria = criteria + " AND FAge >= 0 AND FAge <= 30";
                            break;
                        case 1:
                            criteria = criteria + " AND FAge >= 31 AND FAge <= 35";
                            break;
                        case 2:
                            criteria = criteria + " AND FAge >= 36 AND FAge <= 40";
                            break;
                        case 3:
                            criteria = criteria + " AND FAge >= 41 AND FAge <= 45";
                            break;
                        case 4:
                            criteria = criteria + " AND FAge >= 46 AND FAge <= 50";
                            break;
                        case 5:
                            criteria = criteria + " AND FAge >= 51 AND FAge <= 54";
                            break;
                        case 6:
                            criteria = criteria + " AND FAge >= 55 ";
                            break;
                    }
                    DataRow[] drs = this.m_dtBase.Select(criteria);
                    sb.Append(drs.Length + "|");
                    int sum = (int)drOrg["FCount"];
                    if (sum > 0)
                    {
                        float rate = (float)drs.Length / sum;
                        sb.Append(rate.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    idx++;
                }
                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                this.m_currRow++;
            }
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append("        " + HRResource.GetResource("平均年龄", "009020034804") + "|");
            for (int i = 0; i < this.m_dtOrgEmpCount.Rows.Count; i++)
            {
                DataRow drOrg = this.m_dtOrgEmpCount.Rows[i];
                // Sums only ages above zero and divides by FCount. Example: ages 30, 40 and 0 in a
                // unit of 3 give 70 / 3, shown as "23.3".
                decimal sumAges = GetOrgSumAges(drOrg["FCode"].ToString());
                int sum = (int)drOrg["FCount"];
                if (sum > 0)
                {
                    sb.Append("|" + (sumAges / sum).ToString("0.0") + "|");
                }
                else
                {
                    sb.Append("|--|");
                }
            }
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");

            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(250,249,225)");
            sb1.Append("\n");
            this.m_currRow++;
            this.m_vbscript += sb1.ToString();
            #endregion
            return sb.ToString();
        }

        //年龄情况 2
        private string GetEmployeeAgesInfo2()
        {
            // Second age layout: half-open bands under 20, [20,25), [25,30), [30,35), [35,40) and
            // 40 or more, then the same average row as the first layout.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("年龄情况", "009020034782") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            #region 输出列表
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            this.m_currRow++;
            string rang = HRResource.GetResource("20岁以下,20-25岁（含20岁）,25-30岁（含25岁）,30-35岁（含30岁）,35-40岁（含35岁）,40岁及以上", "009020034788");
            string[] ranges = rang.Split(',');

            if (this.m_dtBase == null)
            {
                this.m_dtBase = EmpBaseInfoRpt.GetOrgBaseInfoDtl(m_ranges, m_empType, m_jobSysId, m_sumType, m_sqlJoin, m_sqlWhere);
            }
            for (int i = 0; i < ranges.Length; i++)
            {
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + ranges[i] + "|");
                int idx = 1;
                for (int j = 0; j < this.m_dtOrgEmpCount.Rows.Count; j++)
                {
                    idx++;
                    DataRow drOrg = this.m_dtOrgEmpCount.Rows[j];
                    string criteria = "FCode LIKE '" + drOrg["FCode"] + "%'";
                    switch (i)
                    {
                        case 0:
                            criteria = criteria + " AND FAge >= 0 AND FAge < 20";
                            break;
                        case 1:
                            criteria = criteria + " AND FAge >= 20 AND FAge < 25";
                            break;
                        case 2:
                            criteria = criteria + " AND FAge >= 25 AND FAge < 30";
                            break;
                        case 3:
                            criteria = criteria + " AND FAge >= 30 AND FAge < 35";
                            break;
                        case 4:
                            criteria = criteria + " AND FAge >= 35 AND FAge < 40";
                            break;
                        case 5:
                            criteria = criteria + " AND FAge >= 40";
                            break;
                    }
                    DataRow[] drs = this.m_dtBase.Select(criteria);
                    sb.Append(drs.Length + "|");
                    int sum = (int)drOrg["FCount"];
                    if (sum > 0)
                    {
                        float rate = (float)drs.Length / sum;
                        sb.Append(rate.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    idx++;
                }
                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                this.m_currRow++;
            }
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append("        " + HRResource.GetResource("平均年龄", "009020034804") + "|");
            for (int i = 0; i < this.m_dtOrgEmpCount.Rows.Count; i++)
            {
                DataRow drOrg = this.m_dtOrgEmpCount.Rows[i];
                decimal sumAges = GetOrgSumAges(drOrg["FCode"].ToString());
                int sum = (int)drOrg["FCount"];
                if (sum > 0)
                {
                    sb.Append("|" + (sumAges / sum).ToString("0.0") + "|");
                }
                else
                {
                    sb.Append("|--|");
                }
            }
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");

            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(250,249,225)");
            sb1.Append("\n");
            this.m_currRow++;
            this.m_vbscript += sb1.ToString();
            #endregion
            return sb.ToString();
        }
        
        // 各性别 
        private string GetEmployeeSexInfo()
        {
            // One row per entry of the sex code list. Base detail rows are matched where FSex
            // equals that entry's ID as text.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("性别", "009020034415") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            #region 输出列表
            
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            this.m_currRow++;
            DataTable dti = EmpBaseInfoRpt.GetSexCodeList();
            if (this.m_dtBase == null)
            {
                m_dtBase = EmpBaseInfoRpt.GetOrgBaseInfoDtl(m_ranges, m_empType, m_jobSysId, m_sumType, m_sqlJoin, m_sqlWhere);
            }
            for (int i = 0; i < dti.Rows.Count; i++)
            {
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + dti.Rows[i]["SexType"].ToString() + "|");
                int idx = 1;
                for (int j = 0; j < this.m_dtOrgEmpCount.Rows.Count; j++)
                {
                    idx++;
                    DataRow drOrg = this.m_dtOrgEmpCount.Rows[j];
                    string criteria = "FCode LIKE '" + drOrg["FCode"] + "%'";
                    // The ID is compared as a quoted string, so FSex must hold the same text form
                    // as the code list's ID.
                    criteria = criteria + " AND FSex = '" + dti.Rows[i]["ID"].ToString() + "'";
                    DataRow[] drs = this.m_dtBase.Select(criteria);
                    sb.Append(drs.Length + "|");
                    int sum = (int)drOrg["FCount"];
                    if (sum > 0)
                    {
                        float rate = (float)drs.Length / sum;
                        sb.Append(rate.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    idx++;
                }
                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                this.m_currRow++;
            }
            this.m_vbscript += sb1.ToString();
            #endregion
            return sb.ToString();
        }

        //各婚姻状况 
        private string GetEmployeeMarryInfo()
        {
            // One row per marital status entry. Base detail rows are matched on FMarriedStatus
            // against the entry's ID.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("婚姻状况", "009020034426") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            #region 输出列表
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            this.m_currRow++;
            DataTable dti = EmpBaseInfoRpt.GetMarriedStatusList();
            if (this.m_dtBase == null)
            {
                m_dtBase = EmpBaseInfoRpt.GetOrgBaseInfoDtl(m_ranges, m_empType, m_jobSysId, m_sumType, m_sqlJoin, m_sqlWhere);
            }
            for (int i = 0; i < dti.Rows.Count; i++)
            {
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                // The label column is read from MarridStatus, as that column is named in the list
                // table.
                sb.Append("        " + dti.Rows[i]["MarridStatus"].ToString() + "|");
                int idx = 1;
                for (int j = 0; j < this.m_dtOrgEmpCount.Rows.Count; j++)
                {
                    idx++;
                    DataRow drOrg = this.m_dtOrgEmpCount.Rows[j];
                    string criteria = "FCode LIKE '" + drOrg["FCode"] + "%'";
                    criteria = criteria + " AND FMarriedStatus = '" + dti.Rows[i]["ID"].ToString() + "'";
                    DataRow[] drs = this.m_dtBase.Select(criteria);
                    sb.Append(drs.Length + "|");
                    int sum = (int)drOrg["FCount"];
                    if (sum > 0)
                    {
                        float rate = (float)drs.Length / sum;
                        sb.Append(rate.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    idx++;
                }
                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                this.m_currRow++;

            }
            this.m_vbscript += sb1.ToString();
            #endregion
            return sb.ToString();
        }
        #endregion

        #region 职称统计

        #region 输出专业技术职称类别
        //显示职称类别统计
        private string GetSpecialityCategoryInfo()
        {
            // One row per title category, counted on FTitleCategoryID in the title details for
            // each unit.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Categories and title details load together, so the title section can skip both when
            // this one has run. The level section loads only the details.
            if (this.m_dtTitleCg == null)
            {
                this.m_dtTitleCg = SpecialCategory.GetAllCategoriesDataFormat();
                this.m_dtTitleDtl = EmpBaseInfoRpt.GetOrgTitleInfoDtl(m_ranges, m_empType, m_jobSysId, m_sumType, m_sqlJoin, m_sqlWhere);
            }
            
            #region 输出专业技术职称类别
            DataRow dr;
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("职称类别", "009020034456") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");

            this.m_currRow++;
            for (int i = 0; i < this.m_dtTitleCg.Rows.Count; i++)
            {
                dr = this.m_dtTitleCg.Rows[i];
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + HttpUtility.JavaScriptStringEncode(dr["Name"].ToString()) + "|");
                int idx = 1;
                for (int j = 0; j < this.m_dtOrgEmpCount.Rows.Count; j++)
                {
                    idx++;
                    DataRow drOrg = this.m_dtOrgEmpCount.Rows[j];
                    string criteria = "FTitleCategoryID='" + dr["ID"].ToString() + "' AND FCode LIKE '" + drOrg["FCode"] + "%'";
                    DataRow[] drs = this.m_dtTitleDtl.Select(criteria);
                    sb.Append(drs.Length + "|");
                    int sum = (int)drOrg["FCount"];
                    if (sum > 0)
                    {
                        float rate = (float)drs.Length / sum;
                        sb.Append(rate.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    idx++;
                }
                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                this.m_currRow++;

            }
            this.m_vbscript += sb1.ToString();
            #endregion
            #endregion
            return sb.ToString();
        }

        #region 各专业技术职1称统计信息    
        /// <summary>
        /// Writes each title category followed by the individual titles under it. Category rows
        /// take the sub-group colour, and title rows are matched on FTitleID.
        /// </summary>
        private string GetSpecialityInfo()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            #region 输出列表
            DataRow dr;
            // The title table is fetched on every call. Titles belong to a category through
            // CateID.
            DataTable dt = Speciality.GetAllSpecialityTableFormat();
            if (this.m_dtTitleCg == null)
            {
                this.m_dtTitleCg = SpecialCategory.GetAllCategoriesDataFormat();
                this.m_dtTitleDtl = EmpBaseInfoRpt.GetOrgTitleInfoDtl(m_ranges, m_empType, m_jobSysId, m_sumType, m_sqlJoin, m_sqlWhere);
            }
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("职称", "009020034423") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            this.m_currRow++;
            for (int i = 0; i < this.m_dtTitleCg.Rows.Count; i++)
            {
                dr = this.m_dtTitleCg.Rows[i];
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + HttpUtility.JavaScriptStringEncode(dr["Name"].ToString()) + "|");
                int idx = 1;
                for (int j = 0; j < this.m_dtOrgEmpCount.Rows.Count; j++)
                {
                    idx++;
                    DataRow drOrg = this.m_dtOrgEmpCount.Rows[j];
                    string criteria = "FTitleCategoryID='" + dr["ID"].ToString() + "' AND FCode LIKE '" + drOrg["FCode"] + "%'";
                    DataRow[] drs = this.m_dtTitleDtl.Select(criteria);
                    sb.Append(drs.Length + "|");
                    int sum = (int)drOrg["FCount"];
                    if (sum > 0)
                    {
                        float rate = (float)drs.Length / sum;
                        sb.Append(rate.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    idx++;
                }
                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                // Each category row in this section gets its own colour branch at its grid row.
                sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
                sb1.Append("\n");
                sb1.Append("strMsg = GetRowData(lRow -1)");
                sb1.Append("\n");
                sb1.Append("clrBack = RGB(250,249,225)");
                sb1.Append("\n");
                this.m_currRow++;

                string criteria1 = "CateID='" + dr["ID"].ToString() + "'";
                DataRow[] drs1 = dt.Select(criteria1);
                if (drs1.Length != 0)
                {
                    // Each title under the category gets its own rowdata entry and advances
                    // m_currRow once.
                    for (int k = 0; k < drs1.Length; k++)
                    {
                        sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                        sb.Append("            " + HttpUtility.JavaScriptStringEncode(drs1[k]["SpecName"].ToString()) + "|");  //增加五个空格
                        
                        string criteria = "";
                        for (int n = 0; n < this.m_dtOrgEmpCount.Rows.Count; n++)
                        {
                            idx++;
                            DataRow drOrg = this.m_dtOrgEmpCount.Rows[n];
                            criteria = "FTitleID='" + drs1[k]["SpecID"].ToString() + "'" + " AND FCode LIKE '" + drOrg["FCode"] + "%'";
                            DataRow[] drs2 = this.m_dtTitleDtl.Select(criteria);
                            sb.Append(drs2.Length + "|");
                            int sum = (int)drOrg["FCount"];
                            if (sum > 0)
                            {
                                float rate = (float)drs2.Length / sum;
                                sb.Append(rate.ToString("0.00%") + "|");
                            }
                            else
                            {
                                sb.Append("--|");
                            }
                            idx++;
                        }
                        sb.Append("';");
                        sb.Append("\n");
                        sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                        sb.Append("\n");
                        if (k  < drs1.Length)
                            this.m_currRow++;

                    }
                }

            }
            this.m_vbscript += sb1.ToString();
            #endregion
            #endregion
            return sb.ToString();
        }


        #region 专业技术职称级别统计信息
        /// <summary>
        /// One row per title level, counted on FTitleLevelID. It reuses the title details if an
        /// earlier title section loaded them.
        /// </summary>
        private string GetSpecialityLevelInfo()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            #region 输出列表
            if (m_dtTitleDtl == null)
            {
                this.m_dtTitleDtl = EmpBaseInfoRpt.GetOrgTitleInfoDtl(m_ranges, m_empType, m_jobSysId, m_sumType, m_sqlJoin, m_sqlWhere);
            }
            DataRow dr;
            DataTable dt = SpecialLevel.GetAllLevelsTableFormat();
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("职称级别", "009020034457") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            this.m_currRow++;
            for (int i = 0; i < dt.Rows.Count; i++)
            {

                dr = dt.Rows[i];
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + HttpUtility.JavaScriptStringEncode(dr["Name"].ToString()) + "|");
                int idx = 1;
                for (int j = 0; j < this.m_dtOrgEmpCount.Rows.Count; j++)
                {
                    idx++;
                    DataRow drOrg = this.m_dtOrgEmpCount.Rows[j];
                    string criteria = "FTitleLevelID='" + dr["ID"].ToString() + "' AND FCode LIKE '" + drOrg["FCode"] + "%'";
                    DataRow[] drs = this.m_dtTitleDtl.Select(criteria);
                    sb.Append(drs.Length + "|");
                    int sum = (int)drOrg["FCount"];
                    if (sum > 0)
                    {
                        float rate = (float)drs.Length / sum;
                        sb.Append(rate.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    idx++;
                }
                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                this.m_currRow++;
            }
            this.m_vbscript += sb1.ToString();
            #endregion
            #endregion
            return sb.ToString();
        }
        #endregion
        #endregion
        #endregion



        #region 专业类别统计
        //各专业类别统计
        private string GetSpecialtyCtgyInfo()
        {
            // Loads both the specialty category details and the code list on every call. Rows are
            // matched on FCtgyID per unit.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            #region 输出列表
            DataRow dr;
            DataTable dti = EmpBaseInfoRpt.GetSpecialtyCtgyDtl(m_ranges, m_empType, m_jobSysId, m_sumType, m_sqlJoin, m_sqlWhere);
            DataTable dt = EmpBaseInfoRpt.GetSpecialtyCtgyCodeList();
            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
            sb.Append(HRResource.GetResource("专业类别", "009020034806") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
            sb.Append("\n");
            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            this.m_currRow++;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dr = dt.Rows[i];
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                sb.Append("        " + HttpUtility.JavaScriptStringEncode(dr["Name"].ToString()) + "|");
                int idx = 1;
                for (int j = 0; j < this.m_dtOrgEmpCount.Rows.Count; j++)
                {
                    idx++;
                    DataRow drOrg = this.m_dtOrgEmpCount.Rows[j];
                    string criteria = "FCtgyID='" + dr["ID"].ToString() + "' AND FCode LIKE '" + drOrg["FCode"] + "%'";
                    DataRow[] drs = dti.Select(criteria);
                    sb.Append(drs.Length + "|");
                    int sum = (int)drOrg["FCount"];
                    if (sum > 0)
                    {
                        float rate = (float)drs.Length / sum;
                        sb.Append(rate.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    idx++;
                }
                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                this.m_currRow++;

            }
            this.m_vbscript += sb1.ToString();
            #endregion
            return sb.ToString();
        }
        #endregion

        #region 职务属性统计

        /// <summary>
        /// Reloads the three position property tables, writes a header row, then walks the category
        /// tree from its roots. The walk appends rows to sb and colour branches to sb1.
        /// </summary>
        private string GetPositionPropertyInfo()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            this._dtPositionPropertyCtg = Position.GetPositionProperyCtg();
            this._dtPositionPropertyList = Position.GetPositionPropertyDetail();
            this._dtPositionProperty = EmpBaseInfoRpt.GetOrgPositionProperty(m_ranges, m_empType, m_jobSysId, m_sumType, m_sqlJoin, m_sqlWhere);

            sb.Append("document.dict.rowdata[" + (this.m_currRow + 1) + "] = '");
            sb.Append(HRResource.GetResource("职位分类属性", "009020034815") + "|");
            sb.Append(this.m_spaceString);
            sb.Append("';");
            sb.Append("\n");
            sb.Append("document.dict.rowid[" + (this.m_currRow + 1) + "] = " + (this.m_currRow + 1) + ";");
            sb.Append("\n");

            System.Text.StringBuilder sb1 = new System.Text.StringBuilder();
            sb1.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
            sb1.Append("\n");
            sb1.Append("strMsg = GetRowData(lRow -1)");
            sb1.Append("\n");
            sb1.Append("clrBack = RGB(208,247,215)");
            sb1.Append("\n");
            this.m_currRow++;

            //递归处理
            GetPositionPropertyInfoDetail(ref sb, Guid.Empty, ref sb1);
            // The recursive walk has already advanced m_currRow past every category and position
            // row, so only the colour branches remain to be stored.
            this.m_vbscript += sb1.ToString();

            return sb.ToString();
        }

        /// <summary>
        /// Depth-first walk. For each category under parentID it writes the category row, then the
        /// positions in that category, then recurses into its child categories, so children follow
        /// their parent's positions.
        /// </summary>
        private void GetPositionPropertyInfoDetail(ref System.Text.StringBuilder sb, Guid parentID, ref System.Text.StringBuilder color)
        {
            string criteria = "";
            // Guid.Empty stands for "no parent" and selects the root categories, whose FParentID
            // is null.
            if (parentID == Guid.Empty)
            {
                criteria = "FParentID IS NULL";

            }
            else
            {
                criteria = "FParentID ='" + parentID.ToString() + "' ";
            }
            DataRow[] drCtg = this._dtPositionPropertyCtg.Select(criteria);
            int ctgLevel = 1;

            DataRow dr, drOrg;
            string f1Name = "";
            int f1Lenth1 = 160;
            for (int i = 0; i < drCtg.Length; i++)
            {
                dr = drCtg[i];
                // FLevel drives the indentation and decides whether the row is coloured.
                ctgLevel = int.Parse(dr["FLevel"].ToString());
                sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");
                // Category labels are indented by GetBlankString(2, level). Example: level 1 gives
                // 8 spaces and level 2 gives 12.
                f1Name = GetBlankString(2, ctgLevel) + dr["FName"].ToString();
                // The label's width estimate uses the same (length + 6) * 10 rule as the unit
                // columns. Example: an 18-character indented label needs 240, which exceeds 160
                // and widens column 1.
                f1Lenth1 = (f1Name.Length + 6) * 10;
                if (f1Lenth1 > this._firstColWidth)
                {
                    this._firstColWidth = (f1Name.Length + 6) * 10;
                }
                sb.Append(f1Name + "|");

                int idx = 1;
                for (int j = 0; j < this.m_dtOrgEmpCount.Rows.Count; j++)
                {
                    idx++;
                    drOrg = this.m_dtOrgEmpCount.Rows[j];
                    // The category count matches FCategoryCode by prefix on the category's
                    // FNumber, so positions in sub-categories whose numbers extend it are counted
                    // too.
                    criteria = "FCode LIKE '" + drOrg["FCode"] + "%' AND FCategoryCode LIKE '" + dr["FNumber"] + "%' ";
                    DataRow[] drs = this._dtPositionProperty.Select(criteria);
                    sb.Append(drs.Length + "|");
                    int sum = (int)drOrg["FCount"];
                    if (sum > 0)
                    {
                        float rate = (float)drs.Length / sum;
                        sb.Append(rate.ToString("0.00%") + "|");
                    }
                    else
                    {
                        sb.Append("--|");
                    }
                    idx++;
                }
                sb.Append("';");
                sb.Append("\n");
                sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                sb.Append("\n");
                // Only top-level categories get the sub-group colour. Deeper categories and
                // positions keep the default background.
                if (ctgLevel == 1)
                {
                    color.Append("elseif (lRow = " + (this.m_currRow + 1 + 2).ToString() + ") then");  //2为dict行和title行
                    color.Append("\n");
                    color.Append("strMsg = GetRowData(lRow -1)");
                    color.Append("\n");
                    color.Append("clrBack = RGB(250,249,225)");
                    color.Append("\n");
                }
                this.m_currRow++;

                //处理各职务类别下的职务
                criteria = "CateID='" + dr["FItemID"].ToString() + "'";
                // Positions listed under this category by CateID, written one level deeper than
                // the category.
                DataRow[] drPosition = this._dtPositionPropertyList.Select(criteria);
                for (int k = 0; k < drPosition.Length; k++)
                {
                    sb.Append("document.dict.rowdata[" + (this.m_currRow + 1).ToString() + "] = '");

                    f1Name = GetBlankString(3, ctgLevel) + drPosition[k]["FName"].ToString();
                    f1Lenth1 = (f1Name.Length + 6) * 10;
                    if (f1Lenth1 > this._firstColWidth)
                    {
                        this._firstColWidth = (f1Name.Length + 6) * 10;
                    }
                    sb.Append(f1Name + "|");
                    string criteria2 = "";
                    for (int n = 0; n < this.m_dtOrgEmpCount.Rows.Count; n++)
                    {
                        drOrg = this.m_dtOrgEmpCount.Rows[n];
                        // A position cell counts detail rows with this position's FID, within the
                        // unit by FCode prefix and tied to this exact category.
                        criteria2 = "FID='" + drPosition[k]["FID"].ToString() + "'" + " AND FCode LIKE '" + drOrg["FCode"] + "%'";
                        criteria2 = criteria2 + " AND FCategoryID='" + dr["FItemID"].ToString() + "' ";
                        DataRow[] drs2 = this._dtPositionProperty.Select(criteria2);
                        sb.Append(drs2.Length + "|");
                        int sum = (int)drOrg["FCount"];
                        if (sum > 0)
                        {
                            float rate = (float)drs2.Length / sum;

                            sb.Append(rate.ToString("0.00%") + "|");
                        }
                        else
                        {
                            sb.Append("--|");
                        }
                    }
                    sb.Append("';");
                    sb.Append("\n");
                    sb.Append("document.dict.rowid[" + (this.m_currRow + 1).ToString() + "] = " + (this.m_currRow + 1).ToString() + ";");
                    sb.Append("\n");
                    if (k < drPosition.Length)
                        this.m_currRow++;

                }

                string nextParentID = dr["FItemID"].ToString();
                // FItemID is parsed as a Guid and becomes the parent for the next level. The
                // recursion ends where a category has no children.
                GetPositionPropertyInfoDetail(ref sb, new Guid(nextParentID), ref color);

                // Patches the first-column width in the script built earlier by GetRptColWidth.
                // That is why Page_Load builds m_widthSet before generating the row script.
                this.m_widthSet = this.m_widthSet.Replace(".Col(1).Width = 160", ".Col(1).Width = " + this._firstColWidth);
            }
        }

        /// <summary>
        /// Returns (init + level - 1) * 4 spaces. Example: init 3 at level 2 gives 16 spaces.
        /// </summary>
        private string GetBlankString(int init, int ctglevel)
        {
            init = init + ctglevel - 1;
            string result = "";
            for (int i = 0; i < init * 4; i++)
            {
                result = result + " ";
            }
            return result;
        }
        #endregion


        #region 输出BOS内容
        // 输出执行js脚本
        private string GetOutputJavaScript(string conditions)
        {
            // Turns the requested field list into section flags, then always writes the sub-header
            // row first and appends the chosen sections in the fixed order below. The order in the
            // list and repeated names do not affect the output.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            bool isShowDept = false;            //机构统计
            bool isShowStructure = false;       //职务体系统计
            bool isShowWorkPeriod = false;      //工作年限统计
            bool isShowService = false;         //服务年限统计
            bool isShowGroupService = false;    //集团服务年限统计
            bool isShowAge = false;             //年龄统计
            bool isShowSex = false;             //性别统计
            bool isShowMarry = false;           //婚姻统计
            bool isShowJobClass = false;        //职级统计
            bool isShowGrade = false;           //职等统计
            bool isShowSepcialityCategory = false;  //职称类别统计
            bool isShowSepciality = false;      //职称统计
            bool isShowSpecialityLevel = false; //职称级别
            bool isShowPositionProperty = false;//职位属性统计

            bool isShowEdu = false;             //教育统计
            bool isShowSpecialtyCtgy = false;  //专业类别统计
            
            string jobSystemID ;
            string[] arrConds;
            // The second element holds the field names separated by '|', and the third the job
            // system id. Both must exist or indexing throws.
            arrConds = conditions.Split('~');
            string[] fields = arrConds[1].Split('|');
            // The id is parsed with new Guid only when a job category, job, job class or grade
            // section is requested. Only those sections need a valid Guid here.
            jobSystemID = arrConds[2].Trim();
            foreach (string s in fields)
            {
                if (s == "Dept")
                    isShowDept = true;
                if (s == "Structure")
                    isShowStructure = true;

                if (s == "Edu")
                    isShowEdu = true;
                if (s == "WorkPeriod")
                    isShowWorkPeriod = true;
                if (s == "Service")
                    isShowService = true;
                if (s == "GroupService")
                    isShowGroupService = true;

                if (s == "Age")
                    isShowAge = true;
                if (s == "Sex")
                    isShowSex = true;
                if (s == "Marry")
                    isShowMarry = true;

                if (s == "Speciality")
                    isShowSepciality = true;
                if (s == "SepcialityCategory")
                    isShowSepcialityCategory = true;
                if (s == "SpecialityLevel")
                    isShowSpecialityLevel = true;
                if (s == "SpecialtyCtgy")
                    isShowSpecialtyCtgy = true;

                if (s == "PositionProperty")
                    isShowPositionProperty = true;
                if (s == "JobClass")
                    isShowJobClass = true;
                if (s == "Grade")
                    isShowGrade = true;
            }
            // Must come first: it fills rowdata[0] and builds m_spaceString, which every section
            // header uses.
            sb.Append(GetSecondRowData());
            // Dept maps to the job type section and Structure to the job list section. These run
            // before JobClass and Grade, which load m_dtJobDtl without m_dtJobCg.
            if (isShowDept)
                sb.Append(GetJobCategoryStatInfo(new Guid(jobSystemID)));
            if (isShowStructure)
                sb.Append(GetJobStatInfo(new Guid(jobSystemID)));

            if (isShowEdu)
                sb.Append(GetEmployeeEduInfo());
            if (isShowWorkPeriod)
                sb.Append(GetWorkPeriodInfo());
            if (isShowService)
                sb.Append(GetServicePeriodInfo());
            if (isShowGroupService)
                sb.Append(GetGroupServicePeriodInfo());

            // The age layout is chosen by m_ageSet from the fourth statistics-mode element.
            if (isShowAge)
            {
                if (this.m_ageSet == "1")
                    sb.Append(GetEmployeeAgesInfo1());
                else
                    sb.Append(GetEmployeeAgesInfo2());
            }
            if (isShowSex)
                sb.Append(GetEmployeeSexInfo());
            if (isShowMarry)
                sb.Append(GetEmployeeMarryInfo());

            // The title sections run category, title, level in that order, so the level section
            // finds the cached details when an earlier one loaded them.
            if (isShowSepcialityCategory)
                sb.Append(GetSpecialityCategoryInfo());
            if (isShowSepciality)
                sb.Append(GetSpecialityInfo());
            if (isShowSpecialityLevel)
                sb.Append(GetSpecialityLevelInfo());

            if (isShowSpecialtyCtgy)
                sb.Append(GetSpecialtyCtgyInfo());

            if (isShowPositionProperty)
                sb.Append(GetPositionPropertyInfo());

            // Job class and grade rows are appended last, after the position property section.
            if (isShowJobClass)
                sb.Append(GetJobClassInfo(new Guid(jobSystemID)));
            if (isShowGrade)
                sb.Append(GetGradeInfo(new Guid(jobSystemID)));
            return sb.ToString();
        }
        #endregion

        #region 统计个机构内的总工作年限
        /// <summary>
        /// 获取机构内的总工作年限
        /// </summary>
        private decimal GetOrgSumWorkPeriod(string code)
        {
            //过滤不为零的工作年限
            string criteria = "FWorkPeriod > 0 AND FCode LIKE '" + code + "%'";
            // Adds FWorkPeriod for base rows with a positive value under the unit's code prefix.
            // m_dtBase must already be loaded, which its calling section does. The cast needs the
            // column to hold decimal values.
            DataRow[] drs = this.m_dtBase.Select(criteria);
            decimal sumWP = new Decimal(0);
            for (int i = 0; i < drs.Length; i++)
            {
                sumWP += (decimal)drs[i]["FWorkPeriod"];
            }
            return sumWP;
        }

        //在本公司服务年限
        private decimal GetOrgSumSrvPeriod(string code)
        {
            //过滤不为零的服务年限
            string criteria = "FSrvPeriod > 0 AND FCode LIKE '" + code + "%'";
            // Same summation over positive FSrvPeriod values under the code prefix.
            DataRow[] drs = this.m_dtBase.Select(criteria);
            decimal sumSP = new Decimal(0);
            for (int i = 0; i < drs.Length; i++)
            {
                sumSP += (decimal)drs[i]["FSrvPeriod"];
            }
            return sumSP;
        }
        //集团服务年限
        private decimal GetOrgSumGroupSrvPeriod(string code)
        {
            //过滤不为零的集团服务年限
            string criteria = "FGroupSrvPeriod > 0 AND FCode LIKE '" + code + "%'";
            // Same summation over positive FGroupSrvPeriod values under the code prefix.
            DataRow[] drs = this.m_dtBase.Select(criteria);
            decimal sumSP = new Decimal(0);
            for (int i = 0; i < drs.Length; i++)
            {
                sumSP += (decimal)drs[i]["FGroupSrvPeriod"];
            }
            return sumSP;
        }

        //年龄
        private decimal GetOrgSumAges(string code)
        {
            //过滤不为零的年龄
            string criteria = "FAge > 0 AND FCode LIKE '" + code + "%'";
            // Same summation over positive FAge values under the code prefix. Example: ages 25 and
            // 35 give 60.
            DataRow[] drs = this.m_dtBase.Select(criteria);
            decimal sumAges = new Decimal(0);
            for (int i = 0; i < drs.Length; i++)
            {
                sumAges += (decimal)drs[i]["FAge"];
            }
            return sumAges;
        }
        #endregion

        #region 统计最上层机构的总人数
        /// <summary>
        /// 返回待统计机构范围中的最上层机构编码
        /// </summary>
        private ArrayList GetMaxLevelCodes()
        {
            // Keeps a code only when no other listed code occurs inside it. Example: "01,0101,02"
            // keeps "01" and "02" and drops "0101", which contains "01".
            string[] codes = this.m_ranges.Split(',');
            ArrayList codeArray = new ArrayList();
            for (int i = 0; i < codes.Length; i++)
            {
                bool isTopLevel = false;
                for (int j = 0; j < codes.Length; j++)
                {
                    // IndexOf tests containment anywhere in the code, not only at the start.
                    // Identical entries are skipped by the inequality test.
                    if (codes[i] != codes[j] && codes[i].IndexOf(codes[j]) != -1)
                    {
                        isTopLevel = true;
                        break;
                    }
                }
                if (!isTopLevel)
                {
                    codeArray.Add(codes[i]);
                }
            }
            return codeArray;
        }

        /// <summary>
        /// Sums FCount over unit rows whose FCode equals one of the top-level codes, so only codes
        /// that contain no other listed code are added to the total.
        /// </summary>
        private int GetTotalCount()
        {
            int count = 0;
            ArrayList codeArray = this.GetMaxLevelCodes();
            foreach (string code in codeArray)
            {
                string crit = "FCode='" + code + "'";
                DataRow[] drs = this.m_dtOrgEmpCount.Select(crit);
                foreach (DataRow dr in drs)
                {
                    count += (int)dr["FCount"];
                }
            }
            return count;
        }
        #endregion

        #region 创建报表Schema
        /// <summary>
        /// 该方法创建一份统计报表的描述方案Schema并保存到session中
        /// </summary>
        private System.Xml.XmlDocument CreateSchema()
        {
            // Reads the direct parameters as a list: [0] conditions, [1] other parameters, [2]
            // operation type and [3] unit id. All four entries must be present.
            System.Collections.ArrayList param = (System.Collections.ArrayList)this.Session["DirectParams4BaseInfo"];
            string conditions = param[0].ToString();    //统计条件
            string opType = param[2].ToString();        //统计类型
            string others = param[1].ToString();        //其它参数
            string orgId = param[3].ToString();         //组织单元ID

            // The job system is taken from the given unit. Its id fills the third advance element.
            Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.JobSystem js = Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.JobSystem.GetJobSystemByUnit(new Guid(orgId));

            string jobSysId = js.JobSystemID.ToString().Trim();         //职务体系ID

            //用完之后立即释放掉session
            this.Session["DirectParams4BaseInfo"] = null;

            // Split on '~', this gives ["1","","","1","1"]: display level 0, no employee type, no
            // type text, the first age layout and sum type 1.
            string sStatMode = "1~~~1~1";
            // The placeholders become advance elements [2], [3] and [4]: the job system id, the
            // conditions (read by Page_Load as the unit range) and the other parameters.
            string sAdvance = "0~Dept|Structure|Edu|WorkPeriod|Service|Age|Sex|Marry|SepcialityCategory|SpecialityLevel|SpecialtyCtgy~{0}~{1}~{2}~~";

            // The operation type picks the field list. "totalcount" requests every section
            // including Structure, three types request a single section, and any other value
            // requests everything except Structure.
            switch (opType.ToLower())
            {
                case "totalcount":
                    sAdvance = "0~Dept|Structure|Edu|WorkPeriod|Service|Age|Sex|Marry|SepcialityCategory|SpecialityLevel|SpecialtyCtgy~{0}~{1}~{2}~~";
                    break;
                case "workperiod":
                    sAdvance = "0~WorkPeriod~{0}~{1}~{2}~~";
                    break;
                case "serviceperiod":
                    sAdvance = "0~Service~{0}~{1}~{2}~~";
                    break;
                case "age":
                    sAdvance = "0~Age~{0}~{1}~{2}~~";
                    break;
                default:
                    sAdvance = "0~Dept|Edu|WorkPeriod|Service|Age|Sex|Marry|SepcialityCategory|SpecialityLevel|SpecialtyCtgy~{0}~{1}~{2}~~";
                    break;
            }

            // Example: type "age" yields "0~Age~<job system id>~<conditions>~<others>~~", which
            // splits into seven elements.
            sAdvance = string.Format(sAdvance, jobSysId, conditions, others);

            //创建一份报表Schema
            System.Xml.XmlDocument schemaDoc = SchemaFactory.Instance.CreateSchemaContent("", "", "", "", sAdvance, sStatMode, "", "");

            //将Schema保存到报表Session中
            SchemaSession schemaSession = new SchemaSession();

            // The session object stores the schema together with the SQL pieces derived from it
            // and the raw advance and statistics strings.
            schemaSession.SchemaContent = schemaDoc;
            schemaSession.SqlSelect = SchemaConvert.GetSqlSelect(schemaDoc);
            schemaSession.SqlWhere = SchemaConvert.GetSqlWhere(schemaDoc);
            schemaSession.SqlOrder = SchemaConvert.GetSqlOrder(schemaDoc);
            schemaSession.SqlWhereAdvance = base.Server.UrlDecode(sAdvance);
            schemaSession.SqlStatistic = base.Server.UrlDecode(sStatMode);

            // Saved under the lower-cased operation type, so later requests can fetch the same
            // schema by that key.
            SchemaSessionFactory.Instance.SaveSchemaSession(opType.ToLower(), schemaSession);

            return schemaDoc;
        }

        #endregion





	}
}
