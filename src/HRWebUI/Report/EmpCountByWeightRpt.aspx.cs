/*
 * Builds a weighted-average headcount report page: on the first request it reads report parameters
 * from a schema kept in session, limits the organisation ranges to those the user may see, fetches
 * a yearly, quarterly or monthly headcount table and turns it into header, width, alignment and
 * row-script strings held in fields. Page_Load drives everything in a fixed order: m_dtSource must
 * be filled before m_cols is computed, and every formatter reads m_cols or m_dtSource. Each output
 * row carries a sequence number, the organisation unit, the per-period counts and an average over
 * the period columns. On every request, users of type PERIOD also get a saved default layout
 * emitted as a JavaScript string.
 */
#region

using System;
using System.Web;
using System.Xml;
using Kingdee.HR.Base;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.Data;
using Kingdee.ERP.HRMS.WebUI;

#endregion


namespace HRWebUI.Report
{
    /// <summary>
    /// 人数统计分析
    /// </summary>
    public class EmpCountByWeightRpt : KDBasePage
    {
        #region 页面控件

        /// <summary>
        /// Receives the coloured date-range and time-unit caption built by BindTitle.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltTitle;

        #endregion

        #region 变量

        protected string m_title;
        protected string m_javascript;
        protected string m_vbscript;
        /// <summary>
        /// Data row count plus one for the header row.
        /// </summary>
        protected int m_rows;
        /// <summary>
        /// Displayed column count, the source column count minus three: sequence number,
        /// organisation unit, one column per period and the average.
        /// </summary>
        protected int m_cols;
        protected int m_currRow;
        /// <summary>
        /// Organisation ranges from the schema intersected with the user's permitted ranges; passed
        /// to every data query.
        /// </summary>
        private string m_ranges;
        private System.Data.DataTable m_dtSource;
        private DateTime m_beginDate;
        private DateTime m_endDate;
        private int m_displayLevel;
        /// <summary>
        /// 0 means year, 1 quarter, 2 month; it selects the query, the caption's time unit and the
        /// header separator.
        /// </summary>
        private int m_gatherType;
        /// <summary>
        /// Stays 0 unless the schema's eighth field is true, then 1; forwarded unchanged to the
        /// queries.
        /// </summary>
        private int m_sumCurrentLevel;

        /// <summary>
        /// Receives a script line declaring blobString, which is emitted on every request.
        /// </summary>
        protected System.Web.UI.WebControls.Literal ltblob;

        #endregion
        #region 表格格式属性

        /// <summary>
        /// Newline-separated ".Col(n)" statements from GetRptColWidth and GetRptColAlign, with
        /// columns numbered from 1.
        /// </summary>
        protected string m_widthSet;
        protected string m_alignSet;

        #endregion

        /// <summary>
        /// 加载页面
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">事件</param>
        private void Page_Load(object sender, EventArgs e)
        {
            base.PrepareResources(typeof(EmpCountByWeightRpt));

            string strUser = WebUtils.GetCurrentUserName();
            User objUser = User.GetUser(strUser);

            // PERIOD users get the default schema saved for their owner and this page type; all
            // others get an empty blobString, so the variable is declared either way.
            if (objUser.UserType == UserTypeEnum.PERIOD)
            {
                string strID = objUser.Owner.ID.ToString();

                //LedgerSetup配置账簿信息
                LedgerSetup ls = new LedgerSetup();

                string strBlobValue = ls.GetDefaultSchema(strID, typeof(EmpCountByWeightRpt).ToString());

                // JavaScriptStringEncode escapes quotes and line breaks so the stored text cannot
                // end the string literal early.
                ltblob.Text = " var blobString = \"" + HttpUtility.JavaScriptStringEncode(strBlobValue) + "\";";
            }
            else
            {
                ltblob.Text = " var blobString = \"\";";
            }

            // Report data is built only on the first request; on postbacks these fields keep their
            // default values.
            if (!Page.IsPostBack)
            {
                XmlDocument xmlContent = SchemaSessionFactory.Instance.GetSchemaContentFromSession(Request["Type"]);
                SchemaContentParser sp = new SchemaContentParser(xmlContent, false);

                string strSchemaContent = sp.Advance.InnerText;
                // Fields read here: 0 ranges, 2 begin date, 3 end date, 4 time unit, 6 display
                // level, 7 sum-current-level flag; fewer than eight fields makes the indexing
                // throw.
                string[] strTemp = strSchemaContent.Split('~');
               
                Guid permissoionId = new Guid("{E4808C18-CF8E-463A-B81D-8D546C8FA4ED}");
                string[] permissionIDs = WebUtils.GetPermissionCode(permissoionId);

                // The user must hold at least one code under the fixed permission id; otherwise an
                // alert is written, the parent window closed, and Response.End stops the page.
                if (permissionIDs == null || permissionIDs.Length == 0)//用户未定义该功能的权限，则认为没有权限使用改功能
                {
                    string script = "<script>alert('" + HRResource.GetResource("您的权限不够，不能查看此报表！如需查看，请与管理员联系！", "009020034316") + "');parent.window.close();</script>";
                    Response.Write(script);
                    Response.End();
                    return;
                }
                else
                {
                    m_ranges = FunctionUtils.getRangesIntesection(strTemp[0], permissionIDs);
                }

                //取参数
                m_beginDate = DateTime.Parse(strTemp[2]);
                m_endDate = DateTime.Parse(strTemp[3]);
                // An end date later than now is clamped to now, and the clamped value also appears
                // in the caption.
                if (m_endDate > DateTime.Now)
                    m_endDate = DateTime.Now;
                m_gatherType = int.Parse(strTemp[4]);
                m_displayLevel = int.Parse(strTemp[6]);
                if (bool.Parse(strTemp[7]))
                {
                    m_sumCurrentLevel = 1;
                }

                m_dtSource = GetDataSource();
                // Source columns 0 to 4 are not shown, column 5 is the unit and the rest are
                // periods; adding sequence and average gives count minus three, e.g. 9 source
                // columns give 6 displayed.
                m_cols = m_dtSource.Columns.Count - 3; //表格总列数

                m_title = GetRptTitleString();
                m_widthSet = GetRptColWidth();
                m_alignSet = GetRptColAlign();

                m_javascript = GetOutputJavaScript();
                // The extra row is the header row.
                m_rows = m_dtSource.Rows.Count + 1; //表格总行数				

                GetOutputJavaScript();
                
                BindTitle();
            }
        }
        /// <summary>
        /// 生成标题
        /// </summary>
        private void BindTitle()
        {
            string strTitle = "<font color=#5F6D69>";
            strTitle = strTitle + HRResource.GetResource("时间范围：", "009020034582") + m_beginDate.ToShortDateString() + "—";
            strTitle = strTitle + m_endDate.ToShortDateString() + "&nbsp;&nbsp;&nbsp;&nbsp;";
            strTitle += HRResource.GetResource("时间单位：", "009020034584");
            // Any other time unit leaves the unit label empty.
            switch (m_gatherType)
            {
                case 0:
                    strTitle += HRResource.GetResource("年份", "009020034585");  //年份
                    break;
                case 1:
                    strTitle += HRResource.GetResource("季度", "009020034586");  //季度
                    break;
                case 2:
                    strTitle += HRResource.GetResource("月份", "009020034587");  //月份
                    break;
            }
            strTitle += "</font>";
            ltTitle.Text = strTitle;
        }

        /// <summary>
        /// 取得报表数据源
        /// </summary>
        /// <returns>数据表</returns>
        private System.Data.DataTable GetDataSource()
        {
            // Any value other than 0, 1 or 2 returns null.
            switch (m_gatherType)
            {
                case 0:
                    return EmpCountStatByWeight.GetDataStat4Year(this.m_ranges, this.m_beginDate, this.m_endDate, this.m_displayLevel, m_sumCurrentLevel);
                case 1:
                    return EmpCountStatByWeight.GetDataStat4Quarter(this.m_ranges, this.m_beginDate, this.m_endDate, this.m_displayLevel, m_sumCurrentLevel);
                case 2:
                    return EmpCountStatByWeight.GetDataStat4Month(this.m_ranges, this.m_beginDate, this.m_endDate, this.m_displayLevel, m_sumCurrentLevel);
                default:
                    return null;
            }
        }

        #region 报表输出
        /// <summary>
        /// 取得报表列标题
        /// </summary>
        /// <returns></returns>
        private string GetRptTitleString()
        {
            System.Text.StringBuilder strTitleString = new System.Text.StringBuilder();
            strTitleString.Append(HRResource.GetResource("序号", "009020033890") + "|" + HRResource.GetResource("组织单元", "009020034588") + "|");
            string propertyName = ".";
            if (m_gatherType == 1) propertyName = "-";
            // One header per period column, from source column 6 through the last one.
            for (int i = 6; i < m_cols + 3; i++)
            {
                // The header is the column name after its first five characters, with underscores
                // turned into '-' for quarters and '.' otherwise.
                strTitleString.Append(this.m_dtSource.Columns[i].ColumnName.ToString().Substring(5).Replace("_", propertyName));
                strTitleString.Append("|");
            }
            // The average header comes last and, like every cell, ends with a pipe.
            strTitleString.Append(HRResource.GetResource("加权平均人数", "009020034589") + "|");

            return strTitleString.ToString();
        }

        /// <summary>
        /// 取得报表列宽
        /// </summary>
        /// <returns></returns>
        private string GetRptColWidth()
        {
            System.Text.StringBuilder strWidthString = new System.Text.StringBuilder();

            // Sequence column narrow, organisation unit wide.
            strWidthString.Append(".Col(1).Width = 20");  //序号的宽度列宽
            strWidthString.Append("\n");
            strWidthString.Append(".Col(2).Width = 160");  //组织单元列宽
            strWidthString.Append("\n");  
            // Columns 3 through m_cols are the period columns plus the average, each 80 wide.
            for (int i = 3; i <= this.m_cols; i++)  //从第三列开始每列列宽
            {
                strWidthString.Append(".Col(" + i.ToString() + ").Width = 80");
                strWidthString.Append("\n");  
            }
            return strWidthString.ToString();
        }

        /// <summary>
        /// 取得列对齐
        /// </summary>
        /// <returns></returns>
        private string GetRptColAlign()
        {
            System.Text.StringBuilder strAlignString = new System.Text.StringBuilder();

            strAlignString.Append(".Col(1).Align = E_LDG_AlignCenter");
            strAlignString.Append("\n");
            strAlignString.Append(".Col(2).Align = E_LDG_AlignLeft");
            strAlignString.Append("\n");
            
            // Counts and the average are right-aligned.
            for (int i = 3; i <= (this.m_cols); i++)  //从第三列开始每列对齐
            {
                strAlignString.Append(".Col(" + i.ToString() + ").Align = E_LDG_AlignRight");
                strAlignString.Append("\n");
            }
            return strAlignString.ToString();
        }
        /// <summary>
        /// 根据数据行取得相应的字符串
        /// </summary>
        /// <param name="row">DataRow</param>
        /// <returns>DataRow字符串</returns>
        private string GetRowData(System.Data.DataRow row)
        {
            string rtnStr = "";
            int i = row.Table.Columns.Count;
            int intSum = 0;
            // Starts at column 5, the organisation unit; earlier columns are never output, which
            // keeps cells in step with the header.
            for (int j = 5; j < i; j++)
            {
                object obj = row[j];
                // Dates print as short dates; line breaks are stripped from other values so each
                // row stays on one line.
                if (obj.GetType().ToString() == "System.DateTime")
                {
                    rtnStr += ((System.DateTime)obj).ToShortDateString();
                }
                else
                {
                    string objValue = obj.ToString();
                    if (objValue.IndexOf("\n") != -1)
                        objValue = objValue.Replace("\n", "");
                    if (objValue.IndexOf("\r") != -1)
                        objValue = objValue.Replace("\r", "");
                    rtnStr += objValue;
                }
                // Only period columns are summed; each must parse as a short, so an empty value or
                // one outside −32768..32767 makes short.Parse throw.
                if (j > 5)
                {
                    intSum += short.Parse(obj.ToString());
                }
                rtnStr += "|";
            }
            // m_cols − 3 is the number of period columns, e.g. counts 10, 12 and 14 with m_cols 6
            // give 36 / 3 = 12 and append "12|"; with no period columns the average cell is left
            // empty.
            if (m_cols > 3)
            {
                rtnStr += int.Parse(DbUtils.KDRound((decimal)intSum / (decimal)(m_cols - 3), 0).ToString()) + "|";
            }
            else
            {
                rtnStr += "|";
            }
            return rtnStr;
        }
        /// <summary>
        /// 根据数据行取得相应的字符串
        /// </summary>
        /// <param name="nRow">int</param>
        /// <returns>DataRow字符串</returns>
        private string GetRowData(int nRow)
        {
            string rtnStr = "";

            int i = m_dtSource.Columns.Count;
            int intSum = 0;
            for (int j = 5; j < i; j++)
            {
                object obj = m_dtSource.Rows[nRow][j];
                if (obj.GetType().ToString() == "System.DateTime")
                {
                    rtnStr += ((System.DateTime)obj).ToShortDateString();
                }
                else
                {
                    string objValue = obj.ToString();
                    if (objValue.IndexOf("\n") != -1)
                        objValue = objValue.Replace("\n", "");
                    if (objValue.IndexOf("\r") != -1)
                        objValue = objValue.Replace("\r", "");
                    rtnStr += objValue;
                }
                if (j > 5)
                {
                    intSum += short.Parse(obj.ToString());
                }
                rtnStr += "|";
            }
            if (m_cols > 3)
            {
                rtnStr += int.Parse(DbUtils.KDRound((decimal)intSum / (decimal)(m_cols - 3), 0).ToString()) + "|";
            }
            else
            {
                rtnStr += "|";
            }
            return rtnStr;
        }
        /// <summary>
        /// 取得所有数据相应的字符串
        /// </summary>
        /// <returns>数据字符串</returns>
        private string GetOutputJavaScript()
        {

            System.Text.StringBuilder strDataString = new System.Text.StringBuilder();

            for (int j = 0; j < m_dtSource.Rows.Count; j++)
            {
                // Each row becomes document.dict.rowdata[j] = '<j+1>|<cells>' with rowid[j] = j,
                // so shown sequence numbers start at 1 while indexes start at 0.
                strDataString.Append("document.dict.rowdata[" + j.ToString() + "] = '");
                // The whole row text is encoded so quotes or backslashes in unit names cannot
                // break the single-quoted literal.
                strDataString.Append(HttpUtility.JavaScriptStringEncode(j + 1 + "|" + GetRowData(m_dtSource.Rows[j])));
                strDataString.Append("';");
                strDataString.Append("\n");
                strDataString.Append("document.dict.rowid[" + j.ToString() + "] = " + j.ToString() + ";");
                strDataString.Append("\n");                
            }
            

            return strDataString.ToString();
        }
        #endregion
        #region

        /// <summary>
        /// InitializeComponent wires Page_Load to the Load event before base.OnInit runs, so the
        /// handler is attached before loading starts.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        #endregion
    }
}
