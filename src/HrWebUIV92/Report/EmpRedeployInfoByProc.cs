/*
 * Builds a staff-movement analysis report: it checks the viewer's report permissions, reads the
 * saved statistics conditions from the session schema, fetches the report table and binds it to
 * the HRPrint ledger control. Page_Load does all the work on the first request only. It joins the
 * permission codes into RangesCode, turns the '~'-separated conditions into dates, a period unit
 * and flags, and intersects the requested ranges with the permitted ones. LedgerDataBind then
 * configures the ledger using the header and field strings from GetResHeadText and
 * GetResFieldText. On postbacks only the client-side schema script is rebuilt, and the values kept
 * in ViewState carry over.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using System.Xml;
using Kingdee.ERP.HRMS.VALRINORWebControls;

namespace HrWebUIV92.Report
{
    public class EmpRedeployInfoByProc : Kingdee.HR.Base.KDBasePage
    {
        #region 存放在ViewState中的页面级变量

        /// <summary>
        /// The permitted organisation-range codes joined with commas; kept in ViewState so they
        /// survive postbacks, and read as an empty string before the first assignment.
        /// </summary>
        protected string RangesCode 
        {
            get 
            {
                if (ViewState["RangesCode"] == null)
                    return String.Empty;
                else
                    return ViewState["RangesCode"].ToString();
            }

            set 
            {
                ViewState["RangesCode"] = value;
            }
        }

        /// <summary>
        /// Display text for the statistics period, "begin－－end", built from the condition dates on
        /// the first request.
        /// </summary>
        protected string SumEndDate 
        {
            get 
            {
                if (ViewState["SumEndDate"] == null)
                    return String.Empty;
                else
                    return ViewState["SumEndDate"].ToString();
            }

            set 
            {
                ViewState["SumEndDate"] = value;
            }
        }

        /// <summary>
        /// Localised name of the period unit (year, quarter or month) picked from condition element
        /// 4.
        /// </summary>
        protected string Unit 
        {
            get 
            {
                if (ViewState["Unit"] == null)
                    return String.Empty;
                else
                    return ViewState["Unit"].ToString();
            }

            set 
            {
                ViewState["Unit"] = value;
            }
        }

        #endregion

        #region 设计器自动产生的控件声明

        protected System.Web.UI.WebControls.LinkButton lbnSelectRange;
        protected System.Web.UI.HtmlControls.HtmlInputHidden unitcode;
        protected System.Web.UI.HtmlControls.HtmlInputHidden statLevel;
        protected HRPrint myLedger;
        protected System.Web.UI.WebControls.Literal ltblob;

        #endregion

        /// <summary>
        /// Permission codes for this report; filled only on the first request, so this field is
        /// null during postbacks.
        /// </summary>
        private string[] m_ranges;

        private void Page_Load(object sender, System.EventArgs e)
        {
            ///注入多语言资源
            PrepareResources(typeof(EmpRedeployInfoByProc)); 

            String sUser = WebUtils.GetCurrentUserName();
            User oUser = User.GetUser(sUser);
            // Only employee users have a saved default schema; every other user type gets an empty
            // blobString, so the client script always finds the variable defined.
            if (oUser.UserType == UserTypeEnum.EmployeeUser)//如果当前用户是职员用户，则可以自定义方案
            {
                string userId = oUser.Owner.ID.ToString();

                LedgerSetup ls = new LedgerSetup();
                string schema = ls.GetDefaultSchema(userId, typeof(EmpRedeployInfoByProc).ToString());
                // JavaScriptStringEncode escapes quotes and control characters so the schema text
                // cannot end the JavaScript string literal early.
                ltblob.Text = " var blobString = \"" + HttpUtility.JavaScriptStringEncode(schema) + "\";";
            }
            else
            {
                ltblob.Text = " var blobString = \"\";";
            }
            
            if (!this.Page.IsPostBack)
            {
                // An empty or null result means the user has no range for this report, and the
                // request ends with an alert that closes the parent window.
                m_ranges = WebUtils.GetPermissionCode(new Guid("ECCAF6C2-4E45-4E7E-BF38-8FA565D04476"));
                if (m_ranges == null || m_ranges.Length == 0)
                {
                    String strScript = "<script>alert('" + HRResource.GetResource("您的权限不够，不能查看此报表！如需查看，请与管理员联系！", "009020034346") + "');parent.f_close();</script>";
                    Response.Write(strScript);
                    // Response.End stops the page from being processed further; the return keeps
                    // the rest of the method from running if execution continues.
                    Response.End();
                    return;

                }

                string strRanges = string.Empty;
                // Joins the codes with commas, e.g. {"A","B","C"} gives "A,B,C".
                for (int i = 0; i < m_ranges.Length; i++)
                {
                    if (strRanges != string.Empty)
                        strRanges += ",";
                    strRanges += m_ranges[i];
                }
                this.RangesCode = strRanges;

                //从SchemaContent中读取统计条件
                XmlDocument content = SchemaSessionFactory.Instance.GetSchemaContentFromSession(Request["Type"]);
                Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.SchemaContentParser scp = new SchemaContentParser(content, false);
                string sumConditions = scp.Advance.InnerText;
                // The conditions must split into at least eight elements, or the indexing below
                // throws IndexOutOfRangeException. Element 0 holds the ranges, 2 and 3 the begin
                // and end dates, 4 the period index, 5 and 7 booleans and 6 an integer.
                string[] conditionArray = sumConditions.Split('~');
                string ranges = conditionArray[0];
                DateTime beginDate = DateTime.MinValue;
                // An empty begin date means no lower bound (DateTime.MinValue), and an empty end
                // date means no upper bound (DateTime.MaxValue); those extremes also appear in
                // SumEndDate.
                if (conditionArray[2] != "")
                    beginDate = DateTime.Parse(conditionArray[2]);
                DateTime endDate = DateTime.MaxValue;
                if (conditionArray[3] != "")
                    endDate = DateTime.Parse(conditionArray[3]);
                SumEndDate = beginDate.ToShortDateString() + HRResource.GetResource("－－","009020050354") + endDate.ToShortDateString();
                int selectedIndex = int.Parse(conditionArray[4]);
                // 0 is year, 1 is quarter and 2 is month; any other index falls back to year.
                switch (selectedIndex)
                {
                    case 0:
                        Unit =HRResource.GetResource("年","009020033487");
                        break;
                    case 1:
                        Unit = HRResource.GetResource("季度","009020034586");
                        break;
                    case 2:
                        Unit = HRResource.GetResource("月","009020033488");
                        break;
                    default:
                        Unit = HRResource.GetResource("年","009020033487");
                        break;
                }
                int frequency = 0;
                // bool.Parse accepts only "True" or "False" (case-insensitive) and throws on
                // anything else. A false flag gives frequency 1, and a true flag gives 0.
                if (!bool.Parse(conditionArray[5]))
                {
                    frequency = 1;
                }
                int indentId = int.Parse(conditionArray[6]);
                int isNotShowDetail = 0;
                if (bool.Parse(conditionArray[7]))
                {
                    isNotShowDetail = 1;
                }
                // The requested ranges are narrowed to the ones the user may see; an empty result
                // ends the request with the same denial as having no permission at all.
                ranges = FunctionUtils.getRangesIntesection(ranges, m_ranges);

                if (ranges == String.Empty)
                {

                    String strScript = "<script>alert('" + HRResource.GetResource("您的权限不够，不能查看此报表！如需查看，请与管理员联系！", "009020034346") + "');parent.f_close();</script>";
                    Response.Write(strScript);
                    Response.End();
                    return;

                }

                DataTable dt = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.GetEmpRedeployInfoByProc(ranges, beginDate, endDate, selectedIndex, frequency, indentId, isNotShowDetail);
                LedgerDataBind(dt,selectedIndex,frequency);
            }
        }

        #region 设计器生成的代码

        /// <summary>
        /// InitializeComponent runs before base.OnInit so that the Load handler is attached before
        /// the Load event fires.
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

		#region dataBind
        /// <summary>
        /// Configures the ledger from its two integer arguments. The header and field strings come
        /// from the helper methods, and the isNotShowDetail value decides how many columns are
        /// fixed.
        /// </summary>
        private void LedgerDataBind(DataTable dt,int frequency,int isNotShowDetail)
        {

            myLedger.DataSource = dt;
            myLedger.ShowOrder = true;
            myLedger.SetItemTextTrim = false;
            myLedger.Tag =HRResource.GetResource("职员异动情况分析表","009020034642");
            myLedger.HeaderText = GetResHeadText(frequency, isNotShowDetail);

            myLedger.FieldText = GetResFieldText(frequency, isNotShowDetail);
                    
            // Both branches use the same 17 widths and alignments, one per field in the field
            // text; only FixedCols differs, 5 when isNotShowDetail is 1 and 4 otherwise.
            if (isNotShowDetail == 1)
            {
                myLedger.ItemWidthText = "250|80|80|80|80|80|80|80|80|80|80|80|90|80|80|80|80";
                myLedger.ItemAlignText = "L|C|C|R|R|R|R|R|R|R|R|R|R|R|R|R|R";
                myLedger.FixedCols = 5;
            }
            else
            {
                myLedger.ItemWidthText = "250|80|80|80|80|80|80|80|80|80|80|80|90|80|80|80|80";
                myLedger.ItemAlignText = "L|C|C|R|R|R|R|R|R|R|R|R|R|R|R|R|R";
                myLedger.FixedCols = 4;
            }	
        }

        #region 多语言
        /// <summary>
        /// 标题栏的表头显示
        /// </summary>
        /// <param name="frequency"></param>
        /// <param name="isNotShowDetail"></param>
        /// <returns></returns>
        private string GetResHeadText(int frequency, int isNotShowDetail)
        {
            // With detail shown (0), the period-unit argument chooses the year, quarter or month
            // headers, and unknown values fall back to year. Any other value selects the
            // begin/end-date headers. Each string lists 17 labels in the same order as
            // GetResFieldText and ends with a pipe.
            if (isNotShowDetail == 0)
            {
                switch (frequency)
                {
                    case 0:
                        return HRResource.GetResource("组织单元|年份|期间[年份]|上年末人数|入职人数|转正人数|内部异动人数|调出人数|调入人数|借调调出人数|借调调入人数|借调调回人数|借调被调回人数|转不在职人数|转在职人数|离职人数|本年末人数|","009020034645");
                    case 1:
                        return HRResource.GetResource("组织单元|年份|期间[季度]|上季度末人数|入职人数|转正人数|内部异动人数|调出人数|调入人数|借调调出人数|借调调入人数|借调调回人数|借调被调回人数|转不在职人数|转在职人数|离职人数|本季度末人数|","009020034646");

                    case 2:
                        return HRResource.GetResource("组织单元|年份|期间[月份]|上月末人数|入职人数|转正人数|内部异动人数|调出人数|调入人数|借调调出人数|借调调入人数|借调调回人数|借调被调回人数|转不在职人数|转在职人数|离职人数|本月末人数|","009020034647");
                   
                    default:
                        return HRResource.GetResource("组织单元|年份|期间[年份]|上年末人数|入职人数|转正人数|内部异动人数|调出人数|调入人数|借调调出人数|借调调入人数|借调调回人数|借调被调回人数|转不在职人数|转在职人数|离职人数|本年末人数|","009020034645");

                }
            }
            else
            {
                return HRResource.GetResource("组织单元|起始日期|截止日期|期初人数|入职人数|转正人数|内部异动人数|调出人数|调入人数|借调调出人数|借调调入人数|借调调回人数|借调被调回人数|转不在职人数|转在职人数|离职人数|期末人数|","009020034648");
            }
           
        }

        /// <summary>
        /// 标题栏的表头字段
        /// </summary>
        /// <param name="frequency"></param>
        /// <param name="isNotShowDetail"></param>
        /// <returns></returns>
        private string GetResFieldText(int frequency, int isNotShowDetail)
        {
            // All four frequency branches return the same field list, so only isNotShowDetail
            // changes the columns: FYear and FPeriod are replaced by FBegin and FEnd when it is
            // not 0.
            if (isNotShowDetail == 0)
            {
                switch (frequency)
                {
                    case 0://年字段
                        return "FUnitName|FYear|FPeriod|PrePeriod|EnterCount|IndueCount|RedeployCount|OutCount|InCount|TempTransferOutCount|TempTransferInCount|TempTransferBackToCount|TempTransferBackFromCount|InToUnCount|UnToInCount|DimmissionCount|CurPeriod";
                    case 1:
                        return "FUnitName|FYear|FPeriod|PrePeriod|EnterCount|IndueCount|RedeployCount|OutCount|InCount|TempTransferOutCount|TempTransferInCount|TempTransferBackToCount|TempTransferBackFromCount|InToUnCount|UnToInCount|DimmissionCount|CurPeriod";
                    case 2:
                        return "FUnitName|FYear|FPeriod|PrePeriod|EnterCount|IndueCount|RedeployCount|OutCount|InCount|TempTransferOutCount|TempTransferInCount|TempTransferBackToCount|TempTransferBackFromCount|InToUnCount|UnToInCount|DimmissionCount|CurPeriod";
                    
                    default:
                        return "FUnitName|FYear|FPeriod|PrePeriod|EnterCount|IndueCount|RedeployCount|OutCount|InCount|TempTransferOutCount|TempTransferInCount|TempTransferBackToCount|TempTransferBackFromCount|InToUnCount|UnToInCount|DimmissionCount|CurPeriod";
                        
                }
            }
            else
            {
                return "FUnitName|FBegin|FEnd|PrePeriod|EnterCount|IndueCount|RedeployCount|OutCount|InCount|TempTransferOutCount|TempTransferInCount|TempTransferBackToCount|TempTransferBackFromCount|InToUnCount|UnToInCount|DimmissionCount|CurPeriod";
            }
            
        }
        #endregion

		#endregion
	}
}
