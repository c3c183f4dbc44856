/*
 * Builds a yearly report of month-end headcount for each organization unit. On every request,
 * Page_Load writes a JavaScript variable holding the current user's default report schema. On the
 * first request only, it checks the user's permission codes and reads the year, unit codes, level
 * and display flag from a pipe-separated schema kept in session. It then narrows the requested
 * units to the permitted ones and fetches the figures. GetDisplayData reshapes them into string
 * cells, and LedgerDataBind configures the print grid. RangesCode and StatYear keep their values
 * in view state across postbacks.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;

using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.VALRINORWebControls;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.Web.UI.WebControls;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;


namespace HrWebUIV92.Report
{
    #region 单位月末实有人数表
    /// <summary>
    ///		UnitMonthlyEmpAmount 的摘要说明。
    /// </summary>
    public class UnitMonthlyEmpAmount : KDBasePage
    {
        #region control variables
        protected Kingdee.ERP.HRMS.VALRINORWebControls.HRPrint myLedger;
        protected HtmlInputHidden statYear;
        protected HtmlInputHidden statLevel;
        protected HtmlInputHidden unitcode;
        protected System.Web.UI.WebControls.LinkButton lbnSelectRange;
        protected Literal ltblob;
        #endregion
        /// <summary>
        /// Filled only on the first request and not persisted; RangesCode keeps a comma-joined copy
        /// in view state.
        /// </summary>
        private string[] m_ranges;
        #region Event Handlers
        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(UnitMonthlyEmpAmount));
            #region 从数据库中查找出该用户的方案
            string currentUserName = WebUtils.GetCurrentUserName();
			User user =  Kingdee.ERP.HRMS.BusinessFacade.UserSystem.User.GetUser(currentUserName);			
			// Only employee-type users get their saved default schema; everyone else gets an empty
			// string, so the client script can always find the blobString variable.
			if(user.UserType == UserTypeEnum.Employee)
			{
				string currentUserID = user.Owner.ID.ToString();
				LedgerSetup ledger = new LedgerSetup();
                //生成报表的共有方法就是转入FormName参数，可以是菜单ID，也可以是报表类名称。
                string blobString = ledger.GetDefaultSchema(currentUserID,typeof(UnitMonthlyEmpAmount).ToString()); 		
				// JavaScriptStringEncode escapes quotes and backslashes so the schema text stays
				// inside the double-quoted script literal.
				this.ltblob.Text = " var blobString = \"" + HttpUtility.JavaScriptStringEncode(blobString) + "\";";
			}
			else
			{
				this.ltblob.Text = " var blobString = \"\";";
			}
            #endregion
            // Permission checks and data loading happen only on the first request.
            if (!IsPostBack)
            {
                m_ranges = WebUtils.GetPermissionCode(new Guid("308A3E97-3A19-477E-B5FA-5C0565AEB49C"));
                // With no permission codes, the page shows an alert, calls parent.f_close to close
                // the hosting frame, and ends the response so nothing else renders.
                if (m_ranges == null || m_ranges.Length == 0)
                {
                    string script = "<script>alert('" + HRResource.GetResource("您的权限不够，不能查看此报表！如需查看，请与管理员联系！", "009020034346") + "');parent.f_close();</script>";
                    Response.Write(script);
                    Response.End();
                    return;
                }
                string RangesCodeS = string.Empty;
                // Joins the codes with commas, so {"01","02"} becomes "01,02".
                foreach (string sm in m_ranges)
                {
                    if (RangesCodeS != string.Empty)
                    {
                        RangesCodeS += ",";
                    }
                    RangesCodeS += sm;
                }
                RangesCode = RangesCodeS;
                XmlDocument schemaDoc = SchemaSessionFactory.Instance.GetSchemaContentFromSession(Request["Type"]);

                SchemaContentParser schemaParser = new SchemaContentParser(schemaDoc, false);

                string schema = schemaParser.Advance.InnerText;

                // Fields used here are index 0 (year), 1 (unit codes), 3 (level) and 4 (show
                // flag); int.Parse throws if any of the numeric fields is not a number.
                string[] schemaValues = schema.Split('|');

                // Kept as text in view state because LedgerDataBind uses it to build the report
                // title.
                StatYear = schemaValues[0];
                int statYear = int.Parse(schemaValues[0]);
                string statUnitCode = schemaValues[1];
                int statLevel = int.Parse(schemaValues[3]);
                int isShowUnit = int.Parse(schemaValues[4]);
                // An empty intersection means none of the requested units is within the user's
                // permissions, so the page is denied the same way as having no codes.
                string statUnitCodes = Kingdee.ERP.HRMS.Common.FunctionUtils.getRangesIntesection(statUnitCode, m_ranges);
                if (statUnitCodes == string.Empty)
                {
                    string script1 = "<script>alert('" + HRResource.GetResource("您的权限不够，不能查看此报表！如需查看，请与管理员联系！", "009020034346") + "');parent.f_close();</script>";
                    Response.Write(script1);
                    Response.End();
                    return;
                }

                DataTable result = Kingdee.ERP.HRMS.BusinessFacade.ReportSystem.WebReport.GetUnitMonthlyEmpAmount(
                    statUnitCodes, statYear, statLevel);

                LedgerDataBind(this.GetDisplayData(result, statYear, isShowUnit));
            }
        }
        /// <summary>
        /// Copies each source row into the 14 string columns, replaces cells for months later than
        /// today with "--", and, when isShowUnit is 1, drops rows whose unit name contains "**" and
        /// renumbers the serial column.
        /// </summary>
        private DataTable GetDisplayData(DataTable dt, int statYear, int isShowUnit)
        {
            DataTable resultTable = this.CreateEmptyDataTable();
            foreach (DataRow dr in dt.Rows)
            {
                DataRow newRow = resultTable.NewRow();
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    // Column 0 holds the serial number and column 1 the unit name, so neither is a
                    // month.
                    if (i <= 1) // 序号 或 机构名称 不用判断是否超出
                    {
                        newRow[i] = dr[i];
                        continue; //不用处理, 直接向下执行
                    }

                    bool exceed = false; //是否超出查询当前日期(月份)
                    // Column i maps to month i-1. If today is May of the statistics year, columns
                    // 2 to 6 (January to May) keep their values and columns 7 to 13 become "--".
                    if (i > 1 && this.IsOverCurrentMonth(statYear, i - 1))
                    {
                        exceed = true;
                    }

                    if (exceed)
                    {
                        newRow[i] = "--";
                    }
                    else
                    {
                        newRow[i] = dr[i];
                    }
                }
                resultTable.Rows.Add(newRow);
            }
            //如果没有选择显示集团的时候去掉总部的数据
            if (isShowUnit == 1)
            {
                try
                {
                    int totalCount = resultTable.Rows.Count;
                    // Walks backwards because deleting a row that was only added, never accepted,
                    // removes it from the collection and shifts the rows after it.
                    for (int i = totalCount - 1; i >= 0; i--)
                    {
                        string orgName = Convert.ToString(resultTable.Rows[i][1]);
                        if (orgName.IndexOf("**") > -1)
                        {
                            resultTable.Rows[i].Delete();
                        }
                    }
                    totalCount = resultTable.Rows.Count;
                    // Renumbers the surviving rows 1..n so the serial column has no gaps after
                    // deletion.
                    for (int i = 0; i < totalCount; i++)
                    {
                        resultTable.Rows[i][0] = i + 1;
                    }
                }
                catch (Exception e)
                {
                    string error = e.Message;
                }
            }

            return resultTable;
        }
        /// <summary>
        /// Fourteen columns match the header: serial, unit, and twelve months. String type lets the
        /// numeric counts and the "--" marker share a column.
        /// </summary>
        private DataTable CreateEmptyDataTable()
        {
            DataTable resultTable = new DataTable();

            for (int i = 0; i < 14; i++)
            {
                DataColumn dc = new DataColumn();

                dc.DataType = System.Type.GetType("System.String");

                resultTable.Columns.Add(dc);
            }

            return resultTable;
        }
        /// <summary>
        /// Any year after the current one counts as entirely in the future; past years are never
        /// masked.
        /// </summary>
        private bool IsOverCurrentMonth(int statYear, int month)
        {
            if (statYear > DateTime.Now.Year)
            {
                return true;
            }

            if (statYear == DateTime.Now.Year && month > DateTime.Now.Month)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Builds the pipe-separated field, width and alignment lists the grid expects, one entry
        /// per column.
        /// </summary>
        private void LedgerDataBind(DataTable dt)
        {
            this.myLedger.DataSource = dt;

            string fields = string.Empty;
            string width = string.Empty;
            string alignment = string.Empty;

            for (int i = 0; i < dt.Columns.Count; i++)
            {
                // The columns were created without names, so these are the default names Column1
                // to Column14.
                fields += dt.Columns[i].ColumnName;
                fields += "|";

                if (width != string.Empty)
                {
                    width += "|";
                }

                // Result is "C|L|R|…|R": the serial number centred, the unit name left-aligned,
                // and the counts right-aligned.
                if (i == 0)
                {
                    alignment += "C|";
                }
                else if (i == 1)
                {
                    alignment += "L|";
                }
                else
                {
                    alignment += "R|";
                }

                // Gives "50|250|50|…", a wider unit-name column. The separator is added before
                // each entry, so there is no trailing pipe.
                if (i == 1)
                {
                    width += 250;
                }
                else
                {
                    width += 50;
                }
            }

            this.myLedger.ShowOrder = false;
            this.myLedger.Tag = this.StatYear + HRResource.GetResource("年组织每月实有人数统计表", "009020035032");
            this.myLedger.HeaderText = HRResource.GetResource("序号|组织单元|1月|2月|3月|4月|5月|6月|7月|8月|9月|10月|11月|12月|", "009020035034");
            this.myLedger.ItemWidthText = width;
            // Fields and alignment end with a trailing pipe, which is cut off here; width does not
            // need this.
            this.myLedger.FieldText = fields.Substring(0, fields.Length - 1);
            this.myLedger.ItemAlignText = alignment.Substring(0, alignment.Length - 1);
            this.myLedger.SetItemTextTrim = false;
            // The two fixed columns are the serial and unit-name columns.
            this.myLedger.FixedCols = 2;
        }
        #endregion

        #region overrided method
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }
        /// <summary>
        /// Returns an empty string until the first request stores the joined permission codes.
        /// </summary>
        protected string RangesCode
        {
            get
            {
                if (this.ViewState["RangesCode"] == null)
                {
                    return string.Empty;
                }

                return (string)this.ViewState["RangesCode"];
            }

            set
            {
                this.ViewState["RangesCode"] = value;
            }
        }
        /// <summary>
        /// Holds the year text from the schema. It is empty on any request where it was not set.
        /// </summary>
        protected string StatYear
        {
            get
            {
                if (this.ViewState["StatYear"] == null)
                {
                    return string.Empty;
                }

                return (string)this.ViewState["StatYear"];
            }

            set
            {
                this.ViewState["StatYear"] = value;
            }
        }
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

    }
    #endregion
}
