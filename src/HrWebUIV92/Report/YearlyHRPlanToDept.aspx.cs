/*
 * Builds the yearly comparison of planned and actual headcount for organization units. On every
 * request, Page_Load emits a blobString script variable holding the employee user's default
 * schema, or an empty string for other user types. On the first request, it checks the report
 * permission and fixes the statistic year and month in ViewState. It takes the unit code and
 * statistic level either from the query string or from the session schema's advance text. The
 * requested unit is intersected with the permitted codes, and the data is loaded for that
 * intersection. GetJavascriptString then turns the table into script lines that fill
 * document.dict.rowdata and rowid.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.SessionState;
using Kingdee.ERP.HRMS.WebUI;

namespace HrWebUIV92.Report
{
    /// <summary>
    /// 年度规划实际对比表
    /// </summary>
	public class YearlyHRPlanToDept : Kingdee.HR.Base.KDBasePage
	{
		#region Web 窗体设计器生成的代码

        /// <summary>
        /// 页面初始化
        /// </summary>
        /// <param name="e"></param>
		protected override void OnInit(EventArgs e)
		{
			// 
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion 

        /// <summary>
        /// Holds the generated rowdata/rowid script. It is filled only on the first request, so it
        /// stays null on postbacks.
        /// </summary>
        protected string _javascript;
        /// <summary>
        /// 数据数量
        /// </summary>
        protected int _rows;

        /// <summary>
        /// 数据来源
        /// </summary>
        private System.Data.DataTable _dtSource;

        /// <summary>
        /// 机构编码
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden unitcode;
        /// <summary>
        /// 统计级次
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden statLevel;

        /// <summary>
        /// Receives a script line declaring blobString, written on every request.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltblob;   

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, System.EventArgs e)
        {
            base.PrepareResources(typeof(YearlyHRPlanToDept));
            string strUserName = WebUtils.GetCurrentUserName();
            Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User currentUser = Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(strUserName);
            Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.LedgerSetup ledger = new Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.LedgerSetup();

            //获得默认方案
            if (currentUser.UserType == Kingdee.ERP.HRMS.BusinessFacade.UserSystem.UserTypeEnum.Employee)
            {
                string id = currentUser.Owner.ID.ToString();
                // The default schema is looked up by the owning employee's ID together with this
                // page type's full name.
                string defaultSchema = ledger.GetDefaultSchema(id, typeof(YearlyHRPlanToDept).ToString());
                ltblob.Text = @" var blobString = """ + defaultSchema + @""";";
            }
            else
            {
                ltblob.Text = @" var blobString = """";";
            }

            if (!(Page.IsPostBack))
            { 
                //取得操作范围
                string[] unitcodes = Kingdee.ERP.HRMS.WebUI.WebUtils.GetPermissionCode(new System.Guid("9CC68CEC-194B-4D4E-ABF7-85AF00AE1D7F"));
                // Both a null and an empty permission list end the response with an alert that
                // also calls parent.f_close().
                if (unitcodes == null || unitcodes.Length == 0)
                {
                    string sRe = @"<script>alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("您的权限不够，不能查看此报表！如需查看，请与管理员联系！", "009020034783") + "');parent.f_close();</script>";
                    Response.Write(sRe);
                    Response.End();
                    return;
                }

                int iStatLevel = 0;
                StatYear = Kingdee.ERP.HRMS.BusinessFacade.BaseSystem.BaseInfo.GetCurrentYear();
                // When the current year from BaseInfo is earlier than the calendar year, the whole
                // year is reported, so the month is 12. Otherwise the month is the current
                // calendar month.
                if (StatYear < DateTime.Now.Year)
                {
                    StatMonth = 12;
                }
                else
                {
                    StatMonth = DateTime.Now.Month;
                }

                string _unitCode;
                // The query string takes priority. Otherwise, the parameters come from the schema
                // held in session for the Type request value.
                if ((Request.QueryString["UnitCode"] == null)|(Request.QueryString["UnitCode"] == ""))
                {
                    System.Xml.XmlDocument schemaValueSession = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.SchemaSessionFactory.Instance.
                         GetSchemaContentFromSession(Request["Type"]);

                    Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.SchemaContentParser scontentParser = new Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.SchemaContentParser(schemaValueSession, false);
                    string advance = scontentParser.Advance.InnerText;

                    // The advance text is '|'-separated. Field 1 is the unit code and field 3 is
                    // the statistic level, which int.Parse rejects if it is not numeric.
                    string[] _param = advance.Split('|');
                    _unitCode = _param[1];
                    iStatLevel = int.Parse(_param[3]);

                }
                else
                {
                    _unitCode = Request.QueryString["UnitCode"];
                    // StatLevel must be present and numeric whenever UnitCode is given, because
                    // int.Parse throws otherwise.
                    iStatLevel = int.Parse(Request.QueryString["StatLevel"]);
                }

                string ranges = Kingdee.ERP.HRMS.Common.FunctionUtils.getRangesIntesection(_unitCode, unitcodes);
                // An empty intersection means the requested unit is outside the user's permission,
                // so the page stops with the same alert.
                if (ranges == "")
                {
                    string sRes = @"<script>alert('" + Kingdee.ERP.HRMS.Common.HRResource.GetResource("您的权限不够，不能查看此报表！如需查看，请与管理员联系！", "009020034783") + "');parent.f_close();</script>";
                    Response.Write(sRes);
                    Response.End();
                    return;
                }

                _dtSource = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.GetYearlyHRPlanToDept(StatYear, StatMonth, ranges, iStatLevel);
                // _rows is the data row count plus two.
                _rows = _dtSource.Rows.Count + 2; //显示的行数
                
                _javascript = GetJavascriptString();
            }
        }

        /// <summary>
        /// 统计年
        /// </summary>
        protected int StatYear
        {
            // The getter falls back to the current calendar year until Page_Load stores a value.
            // ViewState keeps that value across postbacks.
            get
            {
                if (ViewState["StatYear"] == null)
                {
                    return DateTime.Now.Year;
                }
                return (int)ViewState["StatYear"];
            }
            set
            {
                ViewState["StatYear"] = value;
            }
        }

        /// <summary>
        /// 统计月
        /// </summary>
        protected int StatMonth
        {
            // Like StatYear, the getter falls back to the current calendar month until Page_Load
            // stores a value.
            get
            {
                if (ViewState["StatMonth"] == null)
                {
                    return DateTime.Now.Month;
                }
                return (int)ViewState["StatMonth"];
            }
            set
            {
                ViewState["StatMonth"] = value;
            }
        }
       
        /// <summary>
        /// 根据类型生成不同的 js 字符串
        /// </summary>
        /// <returns></returns>
        private string GetJavascriptString()
        {
            StringBuilder stringBuilder = new StringBuilder();        
            // Row 0 is the heading row. It starts with three empty cells, followed by 13 repeats
            // of the seven localized measure names, all separated by '|'.
            stringBuilder.Append("document.dict.rowdata[0] = '|||");        
            
            //得到列1到N
            for (int col = 0; col < 13; col++)
            {
                stringBuilder.Append(Kingdee.ERP.HRMS.Common.HRResource.GetResource("规划编制数", "009020035397") + "|" +
                              Kingdee.ERP.HRMS.Common.HRResource.GetResource("实际编制数", "009020035412") + "|" +
                              Kingdee.ERP.HRMS.Common.HRResource.GetResource("在编人数", "009020035398") + "|" +
                              Kingdee.ERP.HRMS.Common.HRResource.GetResource("任职人数", "009020035413") + "|" +
                              Kingdee.ERP.HRMS.Common.HRResource.GetResource("实际人数", "009020034866") + "|" +
                              Kingdee.ERP.HRMS.Common.HRResource.GetResource("空缺（与规划编制数比较）", "009020035399") + "|" +
                              Kingdee.ERP.HRMS.Common.HRResource.GetResource("空缺（与实际编制数比较）", "009020035414") + "|");
            }
            stringBuilder.Append("';");
            stringBuilder.Append("\n");
            stringBuilder.Append("document.dict.rowid[0] = 0;");
            stringBuilder.Append("\n");

            //通过循环行生成 document.dict.rowdata[1] = '' ....
            for (int row = 0; row < _dtSource.Rows.Count; row++)
            {
                bool isOverCurrentMonth = false;
                stringBuilder.Append("document.dict.rowdata[" + (row + 1).ToString() + "] = '");
                //通过循环行生成 ''
                for (int col = 0; col < _dtSource.Columns.Count; col++)
                {
                    // The flag is reset for each cell, so only the current column decides whether
                    // its value is hidden.
                    isOverCurrentMonth = false;

                    //显示的值超过当前的月份也应该不显示值
                    if (col > 3)
                    {
                        // After the first four columns, every seven columns form one period group.
                        // For example, col 10 gives (10-3)/7 = 1 with remainder 0, so it is always
                        // shown. Col 11 gives month 1 with remainder 1, so it shows "--" when
                        // IsOverCurrentMonth(1) is true.
                        int month = (col - 3) / 7;

                        if (IsOverCurrentMonth(month) && (col - 3) % 7 > 0)
                        {
                            isOverCurrentMonth = true;
                        }
                    }
                    string value;
                    //超过当前月份应该显示为--
                    if (isOverCurrentMonth)
                    {
                        value = "--";
                    }
                    else
                    {
                        value = _dtSource.Rows[row][col].ToString();
                    }
                    // Single quotes in cell values are replaced with a localized text. Otherwise
                    // they would end the JavaScript string literal being built.
                    value = value.Replace("'", Kingdee.ERP.HRMS.Common.HRResource.GetResource("第", "009020034295"));
                    stringBuilder.Append(value);
                    stringBuilder.Append("|");
                }
                stringBuilder.Append("';");
                stringBuilder.Append("\n");
                // Data rows get rowid values matching their rowdata index, starting at 1 after the
                // heading row 0.
                stringBuilder.Append("document.dict.rowid[" + (row + 1).ToString() + "] = " + (row + 1).ToString() + ";");
                stringBuilder.Append("\n");
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// 判断是否超过当前的月份
        /// </summary>
        /// <param name="month">月份</param>
        /// <returns>true 或 false</returns>
        private bool IsOverCurrentMonth(int month)
        {
            //如果当前年份小于查询年份 或 月份小于查询月份
            if (StatYear > DateTime.Now.Year ||((StatYear == DateTime.Now.Year) && (month > DateTime.Now.Month)))
            {
                return true;
            }
            return false;
        }
	}
}
