/*
 * Builds a position headcount statistics report page. On the first request it checks which org
 * units the user may see, reads the filter schema from session, and intersects the requested org
 * unit with the permitted ones. It then loads a DataTable through PositionSettingReport and turns
 * it into script strings held in protected fields for the markup to emit: header row, column
 * alignment, row data and row styling. The '~'-separated advance text drives both the header and
 * the data columns. Element 0 is the org unit, and elements 2 to 5 switch four three-column groups
 * on or off. ltblob is set on every request and is replaced by an alert when no rows come back.
 */
#region
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Xml;
using Microsoft.Web.UI.WebControls;

using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.SystemFrameworks.SystemManager;
using Kingdee.ERP.HRMS.Common;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.WebUI;
using ERPControls = Kingdee.Web.UI.WebControls;
#endregion

namespace HRWebUI.Report
{
	public class PositionSettingForPositionInfo : KDBasePage
	{
		#region 属性字段
        protected HRMSUIV92.UserControls.framebase MyBanner1;
        protected System.Web.UI.WebControls.Literal ltTitle;
        protected System.Web.UI.WebControls.Literal ltblob;

        /// <summary>
        /// Falls back to the localized default report name while nothing is stored in ViewState;
        /// Page_Load stores the filter schema's name here when a SchemaId is supplied.
        /// </summary>
        protected string ReportName
        {
            get
            {
                if (this.ViewState["ReportName"] != null)
                {
                    return this.ViewState["ReportName"].ToString();
                }
                else
                {
                    return HRResource.GetResource("职位任职人数分类统计表", "009020034938");
                }
            }
            set
            {
                this.ViewState["ReportName"] = value;
            }
        }
        /// <summary>
        /// These fields are filled only on the first request and are read by the page markup;
        /// m_rows counts the header row as well as the data rows.
        /// </summary>
        protected int m_rows;
        protected int m_cols;
        protected string m_title;
        protected string m_javascript;
        protected string m_vbscript;

        /// <summary>
        /// Not kept in ViewState, so it is null on every postback.
        /// </summary>
        private DataTable m_dtSource;
        protected string m_alignSet;
        protected string totalCount;
        private XmlDocument m_schemaContent;
        private XmlNode m_advance;
        private XmlNode m_statMode;

        #endregion

        /// <summary>
        /// Yields "1" only when the EmpStatRule parameter's first row has FValue "1" after
        /// trimming; a null table, no rows or any other value gives "0". Page_Load parses the
        /// result with int.Parse.
        /// </summary>
        string IsReStat
        {
            get
            {
                DataTable dtParam = Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.BaseInfo.GetSysParamValue("EmpStatRule");
                if (dtParam != null && dtParam.Rows.Count > 0)
                {
                    if (dtParam.Rows[0]["FValue"].ToString().Trim() == "1")
                    {
                        return "1";
                    }
                }
                return "0";
            }

        }

		#region 事件，控件初始化
		private void Page_Load(object sender, System.EventArgs e)
		{
            PrepareResources(typeof(PositionSettingForPositionInfo));
            this.MyBanner1.text = HRResource.GetResource("职位任职人数分类统计表", "009020034938");
            string username = Kingdee.ERP.HRMS.WebUI.WebUtils.GetCurrentUserName(); 
            User user = User.GetUser(username);
            if (user.UserType == UserTypeEnum.EMPLOYEE)
            {
                // For employee users, the default schema saved for this employee and this page
                // type is embedded as a script string; JavaScriptStringEncode escapes quotes and
                // control characters so the value stays inside the double-quoted literal.
                string em_ID = user.Owner.ID.ToString();
                LedgerSetup ledgerSetup = new LedgerSetup();
                string defaultSchema = ledgerSetup.GetDefaultSchema(em_ID, typeof(PositionSettingForPositionInfo).ToString());
                ltblob.Text = @" var blobString = """ + HttpUtility.JavaScriptStringEncode(defaultSchema) + @""";";
            }
            else
            {
                // Other user types still get blobString declared, only empty.
                ltblob.Text = @" var blobString = """";";
            }

            if (!this.IsPostBack)
            {
                // GetPermissionCode returns the org unit IDs granted for this permission item, or
                // null when none are granted.
                Guid permissionItem = new Guid("48A60F4A-0653-47FC-BBD3-E4CE9A978ED9");

                string[] OrgUnitLocalIDs = Kingdee.ERP.HRMS.WebUI.WebUtils.GetPermissionCode(permissionItem);
                if (OrgUnitLocalIDs == null)
                {
                    // Writes a script that alerts and closes the window, then ends the response;
                    // the return keeps the rest of the method from running.
                    string NotPermitMessage = "<script>alert('" + HRResource.GetResource("您的权限不够，不能查看此报表！如需查看，请与管理员联系！", "009020034840") + "');window.close();</script>";
                    this.Response.Write(NotPermitMessage);
                    this.Response.End();
                    return;
                }

                // new Guid throws on a malformed SchemaId; an absent or empty value keeps the
                // default report name.
                if ((Request["SchemaId"] != null) && (Request["SchemaId"] != string.Empty))
                {
                    FilterSchema tmpSchema = new FilterSchema(new Guid(Request["SchemaId"]));
                    this.ReportName = tmpSchema.Name;
                }

                // The schema content is looked up in session by the Type query value.
                m_schemaContent = SchemaSessionFactory.Instance.GetSchemaContentFromSession(Request["Type"]);
                SchemaContentParser parser = new SchemaContentParser(m_schemaContent, true);
                this.m_advance = parser.Advance;
                this.m_statMode = parser.StatMode;

                // The advance text must split into at least six parts, because GetTitleRow and
                // GetJavascriptString read elements 2 to 5.
                string statConditionTrees = this.m_advance.InnerText;
                string[] statConditionArray = statConditionTrees.Split('~');
                string orgUnit = statConditionArray[0];
                // int.Parse throws if the stat mode text is not a number.
                int displayLevel = int.Parse(m_statMode.InnerText);


                // An empty intersection means none of the requested org units is permitted, which
                // is handled like having no permission at all.
                string tempVal = FunctionUtils.getRangesIntesection(orgUnit, OrgUnitLocalIDs);
                if (tempVal == String.Empty)
                {
                    string NotPermitMessage = "<script>alert('" + HRResource.GetResource("您的权限不够，不能查看此报表！如需查看，请与管理员联系！", "009020034840") + "');window.close();</script>";
                    this.Response.Write(NotPermitMessage);
                    this.Response.End();
                    return;
                }

		        m_dtSource = GetDataSource(tempVal, displayLevel,int.Parse(IsReStat));

                // A null table (GetDataSource caught an exception) and an empty table both end in
                // the "no results" alert.
                if (m_dtSource != null && m_dtSource.Rows.Count > 0)
                {
                    m_title = GetTitleRow(m_dtSource);
                    // The header ends with '|', so Split yields a trailing empty element that is
                    // subtracted: the default base header of seven names gives 8 parts and 7
                    // columns, and with all four groups on it gives 19 columns.
                    this.m_cols = m_title.Split('|').Length - 1;
                    this.m_alignSet = GetColAlignString(this.m_cols);
                    this.m_rows = m_dtSource.Rows.Count + 1;
                    this.m_javascript = GetJavascriptString(m_dtSource);
                    this.BindTitle();
                }
                else
                {
                    // Replaces the blobString script with an alert that closes the window.
                    ltblob.Text = "alert('" + HRResource.GetResource("没有符合要求的结果，请重新查询！", "009020034276") + "');window.close();";
                }
            }
		}

        /// <summary>
        /// Shows the as-of date, which is the server's current date in short date format.
        /// </summary>
        private void BindTitle()
        {
            string strTitle = @"<font color=#5F6D69>";

            strTitle += HRResource.GetResource("数据截至日期：", "009020034939") + DateTime.Now.ToShortDateString();
            strTitle += "&nbsp;&nbsp;&nbsp;&nbsp;";

            strTitle += "</font>";

            this.ltTitle.Text = strTitle;
        }

        /// <summary>
        /// Header names must follow the same order as the values GetJavascriptString appends: seven
        /// base columns, then each enabled group of three in the order 2, 3, 4, 5.
        /// </summary>
        private string GetTitleRow(DataTable dt)
        {
            string titleRow = "";
            titleRow += HRResource.GetResource("序号|公司名称|部门名称|职位名称|职位编制|在编人数|超编人数|", "009020034941");
            string m_advance = this.m_advance.InnerText;
            string[] parameters = m_advance.Split('~');
            // Each flag is compared with "true" after lowercasing and trimming, so "True" or "
            // TRUE " also enable the group.
            if (parameters[2].ToLower().Trim() == "true")
            {
                titleRow += HRResource.GetResource("任职总人数|任职占编制人数|任职不占编制人数|", "009020034942");
            }

            if (parameters[3].ToLower().Trim() == "true")
            {
                titleRow += HRResource.GetResource("兼职总人数|兼职占编制人数|兼职不占编制人数|", "009020034943");
            }

            if (parameters[4].ToLower().Trim() == "true")
            {
                titleRow += HRResource.GetResource("借调调出总人数|借调调出占编制人数|借调调出不占编制人数|", "009020034944");
            }

            if (parameters[5].ToLower().Trim() == "true")
            {
                titleRow += HRResource.GetResource("借调调入总人数|借调调入占编制人数|借调调入不占编制人数|", "009020034945");
            }
            return titleRow;
        }

        /// <summary>
        /// Emits one newline-terminated line per column, numbered from 1, that centers that column.
        /// </summary>
        private string GetColAlignString(int columnCount)
        {
            System.Text.StringBuilder colAlignString = new System.Text.StringBuilder();

            for (int j = 1; j <= columnCount; j++)
            {
                colAlignString.Append(@".col(" + j.ToString() + @").Align = E_LDG_AlignCenter");
                colAlignString.Append("\n");
            }
            return colAlignString.ToString();
        }

        /// <summary>
        /// For each table row, assigns a '|'-joined string to document.dict.rowdata[i] and sets
        /// rowid[i] to i + 1. As a side effect it fills m_vbscript with styling clauses for total
        /// rows, so m_vbscript stays unset unless this runs.
        /// </summary>
        private string GetJavascriptString(DataTable dt)
        {
            System.Text.StringBuilder strdatarowString = new System.Text.StringBuilder();
            System.Text.StringBuilder strtSetStyle = new System.Text.StringBuilder();
            string m_advance = this.m_advance.InnerText;
            string[] parameters = m_advance.Split('~');
            
            string columnValue = "";
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strdatarowString.Append(@"document.dict.rowdata[" + i.ToString() + "] = '");
                // The first seven columns are read by position to match the seven base headers, so
                // the table needs at least seven columns.
                for (int j = 0; j < 7; j++)
                {
                    columnValue = dt.Rows[i][j].ToString();
                    // An empty position name in column 3 marks a total row. The cell shows the
                    // localized total label, and an elseif clause colors that grid row. Because
                    // the header takes grid row 1, data row i becomes lRow i + 2; for example,
                    // data row 0 becomes lRow 2.
                    if ((j == 3) && (dt.Rows[i][j].ToString() == string.Empty))
                    {
                        columnValue = HRResource.GetResource("合计", "009020034278");	
                        int temp = i;
                        strtSetStyle.Append("elseif (lRow = " + (temp + 2).ToString() + @") then");
                        strtSetStyle.Append("\n");
                        strtSetStyle.Append("strMsg = GetRowData(lRow -1)");
                        strtSetStyle.Append("\n");
                        strtSetStyle.Append("clrBack = RGB(208,247,215)");
                        strtSetStyle.Append("\n");
                    }
                    // Each row string is wrapped in single quotes in the script, so apostrophes in
                    // these values are swapped for a typographic quote.
                    columnValue = columnValue.Replace("'", "’");
                    strdatarowString.Append(columnValue);
                    strdatarowString.Append("|");
                }

                // Each enabled group appends three named columns, which must exist in the table or
                // the indexer throws.
                if (parameters[2].ToString().ToLower().Trim() == "true")
                {
                    columnValue = dt.Rows[i]["FPrimary"].ToString();
                    strdatarowString.Append(columnValue);
                    strdatarowString.Append("|");

                    columnValue = dt.Rows[i]["FPrimaryInPositionSettingCount"].ToString();
                    strdatarowString.Append(columnValue);
                    strdatarowString.Append("|");

                    columnValue = dt.Rows[i]["FPrimaryNotInPositionSettingCount"].ToString();
                    strdatarowString.Append(columnValue);
                    strdatarowString.Append("|");

                }
                if (parameters[3].ToString().ToLower().Trim() == "true")
                {
                    columnValue = dt.Rows[i]["FPartTime"].ToString();
                    strdatarowString.Append(columnValue);
                    strdatarowString.Append("|");

                    columnValue = dt.Rows[i]["FPartTimeInPositionSettingCount"].ToString();
                    strdatarowString.Append(columnValue);
                    strdatarowString.Append("|");

                    columnValue = dt.Rows[i]["FPartTimeNotInPositionSettingCount"].ToString();
                    strdatarowString.Append(columnValue);
                    strdatarowString.Append("|");
                }

                if (parameters[4].ToString().ToLower().Trim() == "true")
                {
                    columnValue = dt.Rows[i]["FTempTransferOut"].ToString();
                    strdatarowString.Append(columnValue);
                    strdatarowString.Append("|");

                    columnValue = dt.Rows[i]["FTempTransferOutInPositionSettingCount"].ToString();
                    strdatarowString.Append(columnValue);
                    strdatarowString.Append("|");

                    columnValue = dt.Rows[i]["FTempTransferOutNotInPositionSettingCount"].ToString();
                    strdatarowString.Append(columnValue);
                    strdatarowString.Append("|");
                }

                if (parameters[5].ToString().ToLower().Trim() == "true")
                {
                    columnValue = dt.Rows[i]["FTempTransferIn"].ToString();
                    strdatarowString.Append(columnValue);
                    strdatarowString.Append("|");

                    columnValue = dt.Rows[i]["FTempTransferInInPositionSettingCount"].ToString();
                    strdatarowString.Append(columnValue);
                    strdatarowString.Append("|");

                    columnValue = dt.Rows[i]["FTempTransferInNotInPositionSettingCount"].ToString();
                    strdatarowString.Append(columnValue);
                    strdatarowString.Append("|");
                }
                // Closes the quoted row string and records the 1-based row id on the next line.
                strdatarowString.Append("';");
                strdatarowString.Append("\n");
                strdatarowString.Append(@"document.dict.rowid[" + i.ToString() + "] = " + (i + 1).ToString() + ";");
                strdatarowString.Append("\n");
            }
            this.m_vbscript = strtSetStyle.ToString();
            return strdatarowString.ToString();
        }

		/// <summary>
		/// Any exception from the report query is swallowed and returned as null, which Page_Load
		/// treats as "no results".
		/// </summary>
		private DataTable GetDataSource(string orgUnit,int displayLevel,int isReStat)
		{
            DataTable dt = new DataTable();
            PositionSettingReport allReportBLL = new PositionSettingReport();
            try
            {
                dt = allReportBLL.GetPositionSettingByPosition(orgUnit, displayLevel,isReStat);
                return dt;
            }
            catch
            {
                return null;
            }
		}

        /// <summary>
        /// Load is wired before base.OnInit runs, so Page_Load fires on every request.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
		#endregion
	}
}
