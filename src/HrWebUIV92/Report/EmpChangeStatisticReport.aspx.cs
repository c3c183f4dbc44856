/*
 * Builds a staff change statistics page: it checks a permission, reads report options from an XML
 * schema held in session, queries a statistics table and turns it into script text for a
 * client-side grid. Page_Load splits the options text on '~' into scope, display mode, position
 * types and date range, and stores them in fields that GetDataSource passes to the query. The
 * header builders share nowMergeCellRow as a running column cursor and MergeCellSB as a buffer of
 * merge commands. They also set the percentage column indexes that GetRowData formats, so
 * GetTitleRow must run before GetJavascriptStringData. Report fields are plain fields set only on
 * the first, non-postback request, while the permission values live in ViewState.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;

namespace HrWebUIV92.Report
{
	/// <summary>
    /// 职员变动分类统计表(无组织关系)
	/// </summary>
	public class EmpChangeStatisticReport : Kingdee.HR.Base.KDBasePage
	{
		/// <summary>
		/// Banner control whose text is set to the localized report title on the first load.
		/// </summary>
		protected HRMSUIV92.UserControls.framebase MyBanner1;

		/// <summary>
		/// Grid row count: two header rows plus one per data row once data is found.
		/// MakeInsideTitleRow reads it to merge cells in the last row, so it must be set before
		/// GetTitleRow runs.
		/// </summary>
		protected int m_rows = 2;
		/// <summary>
		/// Column count read by GetColAlignString and GetRowData. Page_Load recomputes it as 21 +
		/// hire types + 5 × selected position types; the initial 20 remains only when no data is
		/// loaded.
		/// </summary>
		protected int m_cols = 20;
        /// <summary>
        /// 记录当前Merge的行
        /// </summary>
        protected int nowMergeCellRow = 7;
        /// <summary>
        /// 统计MergeCell命令的StringBuilder
        /// </summary>
        protected System.Text.StringBuilder MergeCellSB = new System.Text.StringBuilder();
		/// <summary>
		/// Receives the alert-and-close script when the query returns no rows.
		/// </summary>
		protected System.Web.UI.WebControls.Literal ltscript;
		/// <summary>
		/// First header row: each group caption followed by empty cells that span the rest of its
		/// group.
		/// </summary>
		protected string m_MergeTitle;
		/// <summary>
		/// Second header row: six empty cells under the fixed captions, then each group's
		/// subheadings.
		/// </summary>
		protected string m_title;
		/// <summary>
		/// Client assignments of rowdata and rowid for every data row.
		/// </summary>
		protected string m_javascript;
		/// <summary>
		/// Chain of elseif branches, built in the same pass as m_javascript, that choose a
		/// background colour by grid row.
		/// </summary>
		protected string m_vbscript;

		/// <summary>
		/// Statistics table from GetDataSource. GetRowData reads it by row and column index, so its
		/// column order must match the header layout.
		/// </summary>
		private DataTable m_dtSource;
		/// <summary>
		/// Per-column alignment commands from GetColAlignString.
		/// </summary>
		protected string m_alignSet;
        /// <summary>
        /// 雇佣总类数
        /// </summary>
        protected int hiretypenum = 0;
        /// <summary>
        /// 职位类型总类数
        /// </summary>
        protected int positiontypenum = 0;
        /// <summary>
        /// 选择职位类型的类数
        /// </summary>
        protected int selpositiontypenum = 0;
        /// <summary>
        /// 开始时间，格式：2004-1-1
        /// </summary>
        protected DateTime startDate;
        /// <summary>
        /// 结束时间，格式：2004-5-27
        /// </summary>
        protected DateTime endDate;
        /// <summary>
        /// 组织单元层次
        /// </summary>
        protected int displayLevel =0;
        /// <summary>
        /// 显示行数（为0时是显示全部）
        /// </summary>
        protected int displayrow = 0;
        /// <summary>
        /// 离职率计算列
        /// </summary>
        protected int resignpercent = 0;
        /// <summary>
        /// 调动率计算列
        /// </summary>
        protected int transferpercent = 0;
        /// <summary>
        /// 内部升迁率计算列
        /// </summary>
        protected int insidepercent = 0;
        /// <summary>
        /// 报表名称
        /// </summary>
        protected string reportName = "";
        /// <summary>
        /// 显示条件
        /// </summary>
        protected string titlenames = "";
        /// <summary>
        /// 组织单元名称
        /// </summary>
        protected string orgNames = "";
        /// <summary>
        /// 统计范围
        /// </summary>
        protected string orgScope = "";
        /// <summary>
        /// 组织单元ID
        /// </summary>
        protected string orgIds = "";
        /// <summary>
        /// 显示方式
        /// </summary>
        protected string displayMode = "";
        /// <summary>
        /// 职位类型名称
        /// </summary>
        protected string posTypeName = "";
        /// <summary>
        /// 职位类型属性
        /// </summary>
        protected string posTypeProperty = "";
        /// <summary>
        /// 雇佣类型名称
        /// </summary>
        protected string hireTypeName = "";
        /// <summary>
        /// 日期区间模式
        /// </summary>
        protected string datePeriodMode = "";

        /// <summary>
        /// Permission code returned by WebUtils.GetPermissionCode. A missing entry reads as an
        /// empty string, which Page_Load treats as no access.
        /// </summary>
        protected string RangesCode
        {
            get
            {
                if (this.ViewState["RangesCode"] == null)
                {
                    return string.Empty;
                }
                else
                {
                    return this.ViewState["RangesCode"].ToString();
                }
            }
            set
            {
                this.ViewState["RangesCode"] = value;
            }
        }
        /// <summary>
        /// GUID string of the permission checked on each load; reads as empty when unset.
        /// </summary>
        protected string PermissionString
        {
            get
            {
                if (this.ViewState["PermissionString"] != null)
                {
                    return this.ViewState["PermissionString"].ToString();
                }
                return "";
            }
            set
            {
                this.ViewState["PermissionString"] = value;
            }
        }
        /// <summary>
        /// 是否统计晋升员工的离职异动
        /// </summary>
        protected int IsStatPromotedEmp
        {
            // A missing or empty ViewState entry gives 0. Any other value goes through int.Parse,
            // which throws on non-numeric text.
            get
            {
                if (this.ViewState["IsStatPromotedEmp"] != null && this.ViewState["IsStatPromotedEmp"].ToString() != string.Empty)
                {
                    return int.Parse(this.ViewState["IsStatPromotedEmp"].ToString());
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                this.ViewState["IsStatPromotedEmp"] = value;
            }
        }

		/// <summary>
		/// The permission check runs on every request, but the report is built only on the first
		/// request; postbacks do nothing more.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{         
            // 根据当前语系环境，确定资源区
            base.PrepareResources(typeof(EmpChangeStatisticReport));
            //权限校验
            this.PermissionString = "E81160C4-CFF7-403B-A647-885A6116ABFC";
            // The code is looked up for this one permission GUID. A null or empty result writes an
            // alert that closes the window.
            RangesCode = Kingdee.ERP.HRMS.WebUI.WebUtils.GetPermissionCode(new Guid[] { new Guid(this.PermissionString) });
            if (RangesCode == null || RangesCode.Length == 0)
            {
                string strMsg = @"<script>alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("您的权限不够，不能查看此报表！如需查看，请与管理员联系！","009020034316") + "');window.close();</script>";
                Response.Write(strMsg);
                // Response.End stops the request here, so nothing below runs for a user without
                // the permission.
                Response.End();
                return;
            }
			if(!this.IsPostBack)
			{
				// The banner and reportName both receive the same localized report title.
				MyBanner1.text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("职员变动分类统计表", "009020034536");
                reportName = Kingdee.ERP.HRMS.Common.HRResource.GetResource("职员变动分类统计表", "009020034536");
                //获取雇佣总类数
                this.hiretypenum = EmpChangeStatistic.GetHireTypeNum();
                //获取职位类型总类数
                this.positiontypenum = EmpChangeStatistic.GetPositionTypeNum();
                //雇佣类型名称
                this.hireTypeName = EmpChangeStatistic.GetHireTypeNames(this.CultureName.ToLower());
                                
                //读取报表参数设置
                XmlDocument xml = SchemaSessionFactory.Instance.GetSchemaContentFromSession(Request["Type"]);

                // The schema was fetched from session by the request's Type query value. Its
                // Advance text must split on '~' into at least four parts, because paras[0] to
                // paras[3] are indexed below and fewer parts throw IndexOutOfRangeException.
                SchemaContentParser parser = new SchemaContentParser(xml,false);
                string schame_content = parser.Advance.InnerText;

                string[] paras = schame_content.Split(new Char[] { '~' });
                //统计方式：False-按柜台统计 True-按职员统计
                string selstatmode = parser.StatMode.InnerText;
                // Only a StatMode of "true", ignoring case and surrounding spaces, sets the flag
                // to 1. Anything else leaves the default of 0, and the flag is passed to the data
                // query.
                if (selstatmode.Trim().ToLower() == "true")   //按职员统计
                {
                    this.IsStatPromotedEmp = 1;
                }
                /*******************************************************************************
                  需要选择的统计范围
                 ******************************************************************************/
                if (paras[0] != "")
                {
                    // Scope part format is names!scope!ids, so the split must give at least three
                    // parts. orgIds is a comma-separated list of GUID strings.
                    string[] strOrgScopes = paras[0].Split(new Char[] { '!' });
                    this.orgNames = strOrgScopes[0];    //组织单元名称
                    this.orgScope = strOrgScopes[1];    //统计范围
                    this.orgIds = strOrgScopes[2];      //组织单元ID
                }
                /*******************************************************************************
                 当只选择了一个组织单元时
                 ******************************************************************************/
                string strorgtemp = this.orgIds;
                // An empty orgIds splits into one empty string, so it takes the single-unit branch
                // below and returns there.
                string[] strOrgTemps = strorgtemp.Split(new Char[] { ',' });
                if (strOrgTemps.Length > 1)
                {
                    // With several units the heading lists only their names.
                    this.titlenames = Kingdee.ERP.HRMS.Common.HRResource.GetResource("<b>统计范围：</b>", "009020034547") + this.orgNames;
                }
                else
                {
                    Guid OrgGuid = Guid.Empty;                    
                    // Page_Load returns here when no unit ID is present, so no data, header or
                    // script is built and the empty-result alert is not shown either.
                    if (strOrgTemps[0] == "")
					{
						return;
					}
                    // new Guid throws FormatException when the ID text is not a GUID.
                    OrgGuid = new Guid(strOrgTemps[0]);

                    string posnames = "";
                    string empnames = "";
                    // The unit's principal positions are joined with commas, along with the names
                    // of everyone who holds each of those positions.
                    OrganizationalUnit orgUnit = OrganizationalUnit.GetOrganizationalUnit( OrgGuid );
                    PositionCollection posisition = orgUnit.PrincipalPositions;
                    for (int i = 0; i < posisition.Count; i++)
                    {
                        if (posnames != "")
                        {
                            posnames += ",";
                        }
                        posnames += posisition[i].Name;
                        DataTable dt = new DataTable();
                        dt = Position.GetEmpByPositionId(posisition[i].ID);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            for (int j = 0; j < dt.Rows.Count; j++)
                            {
                                if (empnames != "")
                                {
                                    empnames += ",";
                                }
                                if (dt.Rows[j]["Name"] != System.DBNull.Value)
                                {
                                    empnames += dt.Rows[j]["Name"].ToString();
                                }
                            }
                        }
                    }

                    // Four non-breaking spaces separate the three parts of the HTML heading.
                    posnames += "&nbsp;&nbsp;&nbsp;&nbsp;";
                    empnames += "&nbsp;&nbsp;&nbsp;&nbsp;";

                    this.orgNames += "&nbsp;&nbsp;&nbsp;&nbsp;";
                    // The format places unit names, principal positions and principal names in
                    // slots 0, 1 and 2.
                    this.titlenames = String.Format(Kingdee.ERP.HRMS.Common.HRResource.GetResource("<b>统计范围：</b>{0}<b>负责人职位：</b>{1}<b>负责人姓名：</b>{2}", "009020034546"), orgNames, posnames, empnames);
                }

                /*******************************************************************************
                 需要选择显示的方式
                 ******************************************************************************/
                if (paras[1] != "")
                {
                    string[] strDisplays = paras[1].Split(new Char[] { ',' });
                    // Only DisplayUnit mode carries a level, in the form DisplayUnit,level, and
                    // int.Parse throws if the level is missing or not numeric. Other modes leave
                    // displayLevel at 0.
                    if (strDisplays[0] == "DisplayUnit")			//按组织单位统计
                    {
                        //只有选了单个组织单位才有显示层次
                        this.displayMode = strDisplays[0];   //统计方式
                        this.displayLevel = int.Parse(strDisplays[1]);  //组织单元层次
                    }
                }


                /*******************************************************************************
                  需要选择职位类型
                 ******************************************************************************/
                if (paras[2] != "")
                {
                    // Position type part format is names!property. The property text goes to the
                    // query, and the names become column subheadings.
                    string[] strPosTypes = paras[2].Split(new Char[] { '!' });
                    posTypeName = strPosTypes[0];   //已选职位类型名称
                    posTypeProperty = strPosTypes[1];   //职位类型属性

                    //获取选中的职位类型数据
                    string strsel="";
                    strsel = posTypeName;
                    string[] sarrsel = strsel.Split(new Char[] { ',' });
                    // Each comma-separated name counts as one selected type, so "A,B" gives 2.
                    // This count sizes five column groups: promotion, resignation, transfer,
                    // period-end headcount and internal promotion.
                    this.selpositiontypenum = sarrsel.Length;
                }

                /*******************************************************************************
                  日期区间
                 ******************************************************************************/
                if (paras[3] != "")
                {
                    string[] strDatePeriods = paras[3].Split(new Char[] { ',' });
                    // Format is YearMonth,year,month. If neither YearMonth nor DatePeriod matches,
                    // startDate and endDate keep DateTime's default.
                    if (strDatePeriods[0] == "YearMonth")			//选取月份
                    {
                        this.datePeriodMode = strDatePeriods[0];

                        this.startDate = new DateTime( int.Parse(strDatePeriods[1]) , int.Parse(strDatePeriods[2]) , 1 );
                        // Example: year 2004, month 2 gives a start of 2004-02-01 and an end of
                        // 2004-03-01 less one day, which is 2004-02-29. Month 12 first rolls to
                        // January of the next year, so 2004,12 ends on 2004-12-31.
                        if(int.Parse(strDatePeriods[2]) < 12)
                        {
                            this.endDate = new DateTime(int.Parse(strDatePeriods[1]), int.Parse(strDatePeriods[2]) + 1, 1 );
                        }
                        else
                        {
                            this.endDate = new DateTime(int.Parse(strDatePeriods[1]) + 1, 1, 1);
                        }
                        this.endDate = this.endDate.AddDays(-1);
                    }

                    // Format is DatePeriod,start,end, and both dates are read by DateTime.Parse
                    // under the current culture.
                    if (strDatePeriods[0] == "DatePeriod")	//自定义区间
                    {
                        if (strDatePeriods[1] == "")
                        {
                            // A missing start falls back to 1900-1-1, which leaves the range open
                            // at the start.
                            strDatePeriods[1] = "1900-1-1";
                        }
                        this.startDate = DateTime.Parse(strDatePeriods[1]);     //开始时间

                        if (strDatePeriods[2] == "")
                        {
                            // A missing end uses the current date and time, not the end of the
                            // day.
                            this.endDate = DateTime.Now;                        //结束日期
                        }
                        else
                        {
                            this.endDate = DateTime.Parse(strDatePeriods[2]);      //结束时间
                        }
                    }
                }
                
				this.m_dtSource = this.GetDataSource();
				if(this.m_dtSource.Rows.Count > 0)
				{
                    // Header cells: 6 fixed captions, plus hire + 2 for the hire group, plus sel +
                    // 2, sel + 3, sel + 3, sel + 2 and sel + 2 for the other five groups. That
                    // gives hire + 5·sel + 20, and m_cols is one more. With 3 hire types and 2
                    // selected types, m_cols = 21 + 3 + 10 = 34.
                    this.m_cols = 2 + 19 + this.hiretypenum + this.selpositiontypenum * 5; //序号，层级（2列）；组织单元编号，组织单元名称，组织单元助记码，下级组织单元数（5列）
					// m_cols must already hold its final value here.
					this.m_alignSet = this.GetColAlignString(this.m_dtSource);
					// Set before the header builders because MakeInsideTitleRow puts this row
					// number into its merge command.
					this.m_rows = this.m_dtSource.Rows.Count + 2;
                    this.m_MergeTitle = this.GetMergeTitle();
					// GetTitleRow sets resignpercent, transferpercent and insidepercent and fills
					// MergeCellSB, so it must come before GetJavascriptStringData.
					this.m_title = this.GetTitleRow();
                    // As a side effect, this also fills m_vbscript.
                    this.m_javascript = this.GetJavascriptStringData(this.m_dtSource);
				}
                else
                {
                    // Resource 505043 is the empty-result message. The script shows it in an alert
                    // and closes the window.
                    this.ltscript.Text = "alert('" + this.Resources["505043"] + "'); window.close();";   //查询结果为空
                }
			}
		}
        /// <summary>
        /// 生成多维表JavaScript代码
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string GetJavascriptStringData(DataTable dt)
        {
            // One pass fills two buffers: mystr holds the rowdata and rowid assignments that are
            // returned, and mystr1 holds the colour branches stored in m_vbscript.
            System.Text.StringBuilder mystr = new System.Text.StringBuilder();
            System.Text.StringBuilder mystr1 = new System.Text.StringBuilder();
            for( int i=0; i < dt.Rows.Count; i++ )
            {
                mystr.Append("document.dict.rowdata["+(i+1).ToString()+"] = '");
                // Every row except the last starts with its 1-based sequence number. The last row,
                // the total, starts with an empty cell. With 5 rows, index 4 produces "|" followed
                // by its fields.
                if( i < dt.Rows.Count -1 )
                    mystr.Append((i+1).ToString()+"|");
                else
                    mystr.Append("|");
                mystr.Append(this.GetRowData(i));
                mystr.Append("';");
                mystr.Append("\n");
                // rowid holds the same 1-based index used for rowdata.
                mystr.Append("document.dict.rowid["+(i+1).ToString()+"] = "+(i+1).ToString()+";");
                mystr.Append("\n");

                //非各组织单元期末数据
                if (dt.Rows[i][0].ToString() == "1")
                {
                    mystr1.Append("elseif (lRow = " + (i + 3).ToString() + ") then");
                    mystr1.Append("\n");
                    mystr1.Append("strMsg = GetRowData(lRow -1)");
                    mystr1.Append("\n");
                    mystr1.Append("clrBack = RGB(223,234,225)");
                    mystr1.Append("\n");
                }

                //各组织单元期末数据 和 第一个组织单元前的数据
                if (dt.Rows[i][0].ToString() == "0" || i == dt.Rows.Count - 1)   //最后一行是合计
                {
                    mystr1.Append("elseif (lRow = " + (i + 3).ToString() + ") then");
                    mystr1.Append("\n");
                    mystr1.Append("strMsg = GetRowData(lRow -1)");
                    mystr1.Append("\n");
                    mystr1.Append("clrBack = RGB(196,230,227)");
                    mystr1.Append("\n");
                }

            }
            // m_vbscript is replaced, not appended to, so only this call's branches remain.
            this.m_vbscript = mystr1.ToString();
            return mystr.ToString();
        }

        /// <summary>
        /// 生成多维表JavaScript代码中列对齐的代码
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
		private string GetColAlignString(DataTable dt)
		{
			System.Text.StringBuilder mystr = new System.Text.StringBuilder();
            // Columns are numbered from 1 up to m_cols. Columns 3 and 4 are left-aligned, and
            // every other column is centred.
            for (int i = 1; i <= this.m_cols; i++)
			{
                if (i == 3 || i == 4)
				{
                    mystr.Append(".col(" + i.ToString() + ").Align = E_LDG_AlignLeft");
					mystr.Append("\n");
				}
				else
				{
                    mystr.Append(".col(" + i.ToString() + ").Align = E_LDG_AlignCenter");
					mystr.Append("\n");
				}
			}
			return mystr.ToString();
		}

        /// <summary>
        /// 生成多维表JavaScript代码中每行数据
        /// </summary>
        /// <param name="nRow"></param>
        /// <returns></returns>
		private string GetRowData(int nRow)
		{
			// Builds one '|'-terminated field per data column, m_cols − 2 in all, so m_cols 34
			// gives 32 fields. GetJavascriptStringData adds the sequence cell in front.
			string strData = "";
			object objData = "";

            for (int i = 0; i < this.m_cols - 2 ; i++)
			{
                // In the total (last) row, the first three fields are replaced: fields 0 and 1 are
                // empty and field 2 holds the localized total caption. MakeInsideTitleRow's last
                // merge joins them with the sequence cell.
                if (nRow == m_dtSource.Rows.Count - 1 && i <= 2)
				{
                    if (i == 2)
					{
                        strData += Kingdee.ERP.HRMS.Common.HRResource.GetResource("合计", "009020034537");
					}
				}
				else
				{
                    objData = m_dtSource.Rows[nRow][i];
                    // The percentage indexes are set by the title-row builders. At their initial
                    // value of 0, column 0 would be formatted as a percentage, which is why
                    // GetTitleRow must run first.
                    if (i == this.resignpercent || i == this.transferpercent || i == this.insidepercent)
                    {
                        string strdata = "0.00";
                        if (!(objData is System.DBNull))
                        {
                            // Decimal.Parse followed by the "0.00" format always gives two
                            // decimals, so 12.5 becomes "12.50". DBNull shows as "0.00".
                            strdata = Decimal.Parse(objData.ToString()).ToString("0.00");
                        }
                        // Line breaks are removed so the value stays inside one single-quoted
                        // script string.
                        if (strdata.IndexOf("\n") != -1)
                        {
                            strdata = strdata.Replace("\n", "");
                        }
                        if (strdata.IndexOf("\r") != -1)
                        {
                            strdata = strdata.Replace("\r", "");
                        }
                        strData += strdata;
                    }
                    else
                    {
                        // DBNull's runtime type is not System.String, so null cells of any type
                        // take the else branch and show as "0".
                        if (objData.GetType().ToString() == "System.String")
                        {
                            if (!(objData is System.DBNull))
                            {
                                // Text fields are escaped for a single-quoted JavaScript literal.
                                strData += EncodeJsString(objData.ToString());
                            }
                            else
                            {
                                strData += "";
                            }
                        }
                        else
                        {
                            string strdata = "0";
                            if (!(objData is System.DBNull))
                            {
                                strdata = objData.ToString();
                            }
                            if (strdata.IndexOf("\n") != -1)
                            {
                                strdata = strdata.Replace("\n", "");
                            }
                            if (strdata.IndexOf("\r") != -1)
                            {
                                strdata = strdata.Replace("\r", "");
                            }
                            strData += strdata;
                        }
                    }
				}
				// Every field ends with '|', the last one included.
				strData += "|";
			}
			return strData;
		}

        /// <summary>
        /// 将文本转义为JavaScript单引号字符串内容
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EncodeJsString(string value)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\'': sb.Append("\\'"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\n': sb.Append("\\n"); break;
                    default:
                        if (c < 0x20 || c == '<' || c == '>' || c == '&' || c == '\u2028' || c == '\u2029')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 生成多维表JavaScript代码中需要合并单元的信息代码
        /// </summary>
        /// <returns></returns>
        private string GetMergeTitle()
		{
            // Six fixed captions come first, then the six groups in the same order GetTitleRow
            // uses, so each group caption sits above its group's first subheading.
            string strMergeTitle = Kingdee.ERP.HRMS.Common.HRResource.GetResource("序号|层级|组织单元编码|组织单元|组织单元助记码|下级组织单元数|", "009020034527");
            strMergeTitle = strMergeTitle + this.MakeHireMergeTitle() + this.MakePromotionMergeTitle() + this.MakeResignMergeTitle() + this.MakeTransferMergeTitle() + this.MakeMonthEndMergeTitle() + this.MakeInsideMergeTitle();
            return strMergeTitle;
		}

        /// <summary>
        /// 生成多维表JavaScript代码中表头行的代码
        /// </summary>
        /// <returns></returns>
		private string GetTitleRow()
		{
            // Six empty cells sit under the fixed captions, which the first header row already
            // names.
            string strTitleRow = "||||||";
            strTitleRow = strTitleRow + this.MakeHireTitleRow() + this.MakePromotionTitleRow() + this.MakeResignTitleRow() + this.MakeTransferTitleRow() + this.MakeMonthEndTitleRow() + this.MakeInsideTitleRow();
			return strTitleRow;
		}

        private string MakeHireMergeTitle()
        {
            // The caption plus hiretypenum + 1 empty cells spans hiretypenum + 2 columns: one per
            // hire type, then the total and the yearly total.
            string temp = Kingdee.ERP.HRMS.Common.HRResource.GetResource("雇佣", "009020034528") + "|";
            for (int i = 0; i < this.hiretypenum + 1; i++)
            {
                temp += "|";
            }
            return temp;
        }
        private string MakePromotionMergeTitle()
        {
            string temp = Kingdee.ERP.HRMS.Common.HRResource.GetResource("晋升", "009020034529") + "|";
            // Spans selpositiontypenum + 2 cells, matching the promotion subheadings.
            for (int i = 0; i < this.selpositiontypenum + 1; i++)
            {
                temp += "|";
            }
            return temp;
        }
        private string MakeResignMergeTitle()
        {
            string temp = Kingdee.ERP.HRMS.Common.HRResource.GetResource("离职", "009020034530") + "|";
            // Two extra empty cells cover the total, the yearly total and the rate column, giving
            // sel + 3 cells.
            for (int i = 0; i < this.selpositiontypenum + 2; i++)
            {
                temp += "|";
            }
            return temp;
        }
        private string MakeTransferMergeTitle()
        {
            string temp = Kingdee.ERP.HRMS.Common.HRResource.GetResource("调动", "009020034531") + "|";
            // Spans sel + 3 cells, the same width as the resignation group, to allow for the
            // transfer rate column.
            for (int i = 0; i < this.selpositiontypenum + 2; i++)
            {
                temp += "|";
            }
            return temp;
        }
        private string MakeMonthEndMergeTitle()
        {
            string temp = Kingdee.ERP.HRMS.Common.HRResource.GetResource("期末人数", "009020034532") + "|";
            // Spans sel + 2 cells: one per type, the total and the overall headcount.
            for (int i = 0; i < this.selpositiontypenum + 1; i++)
            {
                temp += "|";
            }
            return temp;
        }
        private string MakeInsideMergeTitle()
        {
            string temp = Kingdee.ERP.HRMS.Common.HRResource.GetResource("内部升迁", "009020034533") + "|";
            // Spans sel + 2 cells: one per type, the total and the internal promotion rate.
            for (int i = 0; i < this.selpositiontypenum + 1; i++)
            {
                temp += "|";
            }
            return temp;
        }
        private string MakeHireTitleRow()
        {
            string strtitlerow = "";		//表头行标题

            // hireTypeName must hold at least hiretypenum comma-separated names, or the indexing
            // below throws.
            string strhire = this.hireTypeName;                     //所有层次
            string[] sarrhire = strhire.Split(new Char[] { ',' });  //每个层次的数组
            int hirenum = this.hiretypenum;                         //总层次数

            //拼层次标题
            for (int i = 0; i < hirenum; i++)
            {
                strtitlerow = strtitlerow + sarrhire[i] + "|";
            }

            strtitlerow = strtitlerow + Kingdee.ERP.HRMS.Common.HRResource.GetResource("合计", "009020034537") + "|" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("年累计", "009020034538") + "|";

            //Merge表头
            int nextRowNo = this.nowMergeCellRow + hirenum + 1;
            // nowMergeCellRow holds the 1-based grid column where the group starts. The merge
            // covers row 1 from that column to nextRowNo, the group's last column. With 3 hire
            // types it merges columns 7 to 11, and the cursor moves to 12.
            MergeCellSB.Append(".Merge.MergeCell 1," + this.nowMergeCellRow + ",1," + nextRowNo);
            MergeCellSB.Append("\n");
            this.nowMergeCellRow = nextRowNo + 1;

            return strtitlerow;
        }
        private string MakePromotionTitleRow()
        {
            string strtitlerow = "";		//表头行标题

            string strsel = this.posTypeName;           //所有选中的职位类型（选中在前，未选中在后）
            string[] sarrsel = strsel.Split(new Char[] { ',' });    //每个选中的职位类型的数组
            int selnum = this.selpositiontypenum;       //选中的职位类型数

            //拼选中的职位类型标题
            for (int i = 0; i < selnum; i++)
            {
                strtitlerow = strtitlerow + sarrsel[i] + "|";
            }

            strtitlerow = strtitlerow + Kingdee.ERP.HRMS.Common.HRResource.GetResource("合计", "009020034537") + "|" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("年累计", "009020034538") + "|";

            //Merge表头
            int nextRowNo = this.nowMergeCellRow + selnum + 1;
            // With 2 selected types and the cursor at 12, this merges 12 to 15 and moves the
            // cursor to 16.
            MergeCellSB.Append(".Merge.MergeCell 1," + this.nowMergeCellRow + ",1," + nextRowNo);
            MergeCellSB.Append("\n");
            this.nowMergeCellRow = nextRowNo + 1;

            return strtitlerow;
        }

        private string MakeResignTitleRow()
        {
            string strtitlerow = "";		//表头行标题

            string strsel = this.posTypeName;           //所有选中的职位类型（选中在前，未选中在后）
            string[] sarrsel = strsel.Split(new Char[] { ',' });    //每个选中的职位类型的数组
            int selnum = this.selpositiontypenum;       //选中的职位类型数

            //拼选中的职位类型标题
            for (int i = 0; i < selnum; i++)
            {
                strtitlerow = strtitlerow + sarrsel[i] + "|";
            }

            strtitlerow = strtitlerow + Kingdee.ERP.HRMS.Common.HRResource.GetResource("合计", "009020034537") + "|" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("年累计", "009020034538") + "|" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("离职率(%)", "009020034540") + "|";

            //Merge表头
            int nextRowNo = this.nowMergeCellRow + selnum + 2;
            // The rate column makes the span selnum + 2: starting at 16 with 2 types, it merges
            // columns 16 to 20.
            MergeCellSB.Append(".Merge.MergeCell 1," + this.nowMergeCellRow + ",1," + nextRowNo);
            MergeCellSB.Append("\n");

            // The rate sits in the group's last grid column. Grid column c shows data column c −
            // 2, because the sequence cell and 1-based numbering each shift by one, so 20 − 2 =
            // 18.
            this.resignpercent = nextRowNo - 2;   //设置离职率计算列

            this.nowMergeCellRow = nextRowNo + 1;

            return strtitlerow;
        }

        private string MakeTransferTitleRow()
        {
            string strtitlerow = "";		//表头行标题

            string strsel = this.posTypeName;           //所有选中的职位类型（选中在前，未选中在后）
            string[] sarrsel = strsel.Split(new Char[] { ',' });    //每个选中的职位类型的数组
            int selnum = this.selpositiontypenum;       //选中的职位类型数

            //拼选中的职位类型标题
            for (int i = 0; i < selnum; i++)
            {
                strtitlerow = strtitlerow + sarrsel[i] + "|";
            }

            strtitlerow = strtitlerow + Kingdee.ERP.HRMS.Common.HRResource.GetResource("合计", "009020034537") + "|" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("年累计", "009020034538") + "|" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("调动率(%)", "009020034541") + "|";

            //Merge表头

            int nextRowNo = this.nowMergeCellRow + selnum + 2;
            MergeCellSB.Append(".Merge.MergeCell 1," + this.nowMergeCellRow + ",1," + nextRowNo);
            MergeCellSB.Append("\n");

            // Starting at 21 with 2 types, this merges 21 to 25 and puts the transfer rate at data
            // column 23.
            this.transferpercent = nextRowNo - 2;  //设置调动率计算列

            this.nowMergeCellRow = nextRowNo + 1;

            return strtitlerow;
        }
        private string MakeMonthEndTitleRow()
        {
            string strtitlerow = "";		//表头行标题

            string strsel = this.posTypeName;           //所有选中的职位类型（选中在前，未选中在后）
            string[] sarrsel = strsel.Split(new Char[] { ',' });    //每个选中的职位类型的数组
            int selnum = this.selpositiontypenum;       //选中的职位类型数

            //拼选中的职位类型标题
            for (int i = 0; i < selnum; i++)
            {
                strtitlerow = strtitlerow + sarrsel[i] + "|";
            }

            strtitlerow = strtitlerow + Kingdee.ERP.HRMS.Common.HRResource.GetResource("合计", "009020034537") + "|" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("总人数", "009020034542") + "|";

            //Merge表头

            int nextRowNo = this.nowMergeCellRow + selnum + 1;
            // Starting at 26 with 2 types, this merges 26 to 29 and moves the cursor to 30; this
            // group has no rate column.
            MergeCellSB.Append(".Merge.MergeCell 1," + this.nowMergeCellRow + ",1," + nextRowNo);
            MergeCellSB.Append("\n");

            this.nowMergeCellRow = nextRowNo + 1;

            return strtitlerow;
        }

        private string MakeInsideTitleRow()
        {
            string strtitlerow = "";		//表头行标题

            string strsel = this.posTypeName;           //所有选中的职位类型（选中在前，未选中在后）
            string[] sarrsel = strsel.Split(new Char[] { ',' });    //每个选中的职位类型的数组
            int selnum = this.selpositiontypenum;       //选中的职位类型数

            //拼选中的职位类型标题
            for (int i = 0; i < selnum; i++)
            {
                strtitlerow = strtitlerow + sarrsel[i] + "|";
            }

            strtitlerow = strtitlerow + Kingdee.ERP.HRMS.Common.HRResource.GetResource("合计", "009020034537") + "|" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("内部升迁率(%)", "009020034543") + "|";

            //Merge表头

            int nextRowNo = this.nowMergeCellRow + selnum + 1;
            // Starting at 30 with 2 types, this merges columns 30 to 33.
            MergeCellSB.Append(".Merge.MergeCell 1," + this.nowMergeCellRow + ",1," + nextRowNo);
            MergeCellSB.Append("\n");

            //Merge最后一行的表头
            MergeCellSB.Append(".Merge.MergeCell " + this.m_rows + ",1," + this.m_rows + ",4");  //第m_rows行第一列到第四列
            MergeCellSB.Append("\n");

            // The internal promotion rate sits at data column 33 − 2 = 31, the group's last
            // column.
            this.insidepercent = nextRowNo - 2;

            this.nowMergeCellRow = nextRowNo + 1;

            return strtitlerow;
        }
        /// <summary>
        /// 取数据集
        /// </summary>
        /// <returns></returns>
		private DataTable GetDataSource()
		{            
            // Arguments come from the fields Page_Load filled. Dates keep DateTime's default when
            // no recognised date part was given.
            DataTable dt = EmpChangeStatistic.GetEmpChangeStatisticData(this.startDate, this.endDate, this.orgScope, this.displayLevel, this.posTypeProperty, this.IsStatPromotedEmp);
            // Columns.Remove throws ArgumentException when the column is absent. Removing it
            // shifts later columns down, giving the indexes that GetRowData and the percentage
            // fields read.
            dt.Columns.Remove("FOrderCode");  //去掉组织单元编码字段
            return dt;		
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load before base.OnInit runs.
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
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
