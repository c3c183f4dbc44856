/*
 * Sets up the conditions form of a new-employee statistics report, filling it on first load only.
 * It joins the current user's permission codes into one comma-separated string and keeps it in
 * ViewState through RangesCode. If the request carries a SchemaId, it reads a saved schema and
 * sets the employee-type fields and radio buttons from a '~'-separated string. That string comes
 * from the schema content's StatMode text, or from the FilterSchema HighLevels text when StatMode
 * has no usable value. BindShowMode turns the stored show-mode number into one of three radio
 * buttons.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.Common;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.ERP.Web.UI.WebControls;
using Kingdee.HR.Base;

/// <summary>
/// 模块说明：HR系统==>报表统计==>入职统计==>条件设置
/// </summary>
namespace HRWebUI.Report
{
    public class HRNewEmployeeInfoReport_StatSet : KDBasePage
    {
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbAllSubUnit;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbNoSubUnit;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbOneSubUnit;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbAgeSet1;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbAgeSet2;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbSumTypeSet1;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbSumTypeSet2;
        protected System.Web.UI.WebControls.TextBox txtEmpType;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdEmpTypeCode;

        //当前登录用户可管理的人事范围的ID数组
        private string[] m_ranges;
        /// <summary>
        /// 当前用户可管理的员工类别字符串
        /// </summary>
        protected string RangesCode
        {
            get
            {
                // Returns an empty string until a value has been stored, so callers never get
                // null.
                if (this.ViewState["RangesCode"] == null)
                {
                    return string.Empty;
                }
                return this.ViewState["RangesCode"].ToString();
            }
            set
            {
                // ViewState keeps the value across postbacks, while m_ranges is filled only on the
                // first load.
                this.ViewState["RangesCode"] = value;
            }
        }
        private void Page_Load(object sender, EventArgs e)
        {
            PrepareResources(typeof(HRNewEmployeeInfoReport_StatSet));
            if (!this.Page.IsPostBack)
            {
                m_ranges = WebUtils.GetPermissionCode(new Guid("8E786925-EC61-46ED-A4E4-532394E9C558"));
                string ranges = string.Empty;

                // Joins the codes with commas, e.g. ["a","b","c"] becomes "a,b,c"; an empty array
                // leaves ranges as "".
                foreach (string id in m_ranges)
                {
                    if (ranges != string.Empty)
                    {
                        ranges += ",";
                    }
                    ranges += id;
                }
                this.RangesCode = ranges;
                //取得高级方案的值
                if (Request["SchemaId"] != null && Request["SchemaId"] != "")
                {

                    // new Guid throws a FormatException if SchemaId is not a GUID string.
                    ISchema schema = SchemaFactory.Instance.CreateSchema(new Guid(Request["SchemaId"]));
                    SchemaContentParser sp = new SchemaContentParser(schema.Content, false);
                    string showModeText = sp.StatMode.InnerText.Trim();
                    // StatMode fields are: 0 show mode, 1 employee-type code, 2 employee-type
                    // text, 3 age setting, 4 sum type; e.g. "2~A~X~1~0" checks ckbOneSubUnit,
                    // ckbAgeSet1 and ckbSumTypeSet2.
                    string[] highArr = showModeText.Split('~');
                    if (showModeText != "" && highArr != null && highArr.Length > 1)
                    {
                        int showMode = int.Parse(highArr[0]);
                        this.hdEmpTypeCode.Value = highArr[1];
                        this.txtEmpType.Text = highArr[2];

                        // Only "1" selects the first radio of each pair; any other value selects
                        // the second.
                        if (highArr[3] == "1")
                        {
                            this.ckbAgeSet1.Checked = true;
                        }
                        else
                        {
                            this.ckbAgeSet2.Checked = true;
                        }
                        if (highArr[4] == "1")
                        {
                            this.ckbSumTypeSet1.Checked = true;
                        }
                        else
                        {
                            this.ckbSumTypeSet2.Checked = true;
                        }
                        //check radio buttio
                        this.BindShowMode(showMode);
                    }
                    else
                    {
                        // In the HighLevels format the show mode is field 0, but the employee-type
                        // code and text sit at fields 5 and 6.
                        FilterSchema filterSchema = new FilterSchema(new Guid(Request["SchemaId"]));
                        string showText = filterSchema.HighLevels;
                        string[] chartText = showText.Split('~');
                        int showMode2 = int.Parse(chartText[0]);
                        this.hdEmpTypeCode.Value = chartText[5];
                        this.txtEmpType.Text = chartText[6];
                        //根据存储高级方案的该字段的长度判断是否为新建方案，新建方案中存有该字段的值
                        if (chartText.Length > 7)
                        {
                            // When field 7 is missing, neither age radio is set here, and this
                            // branch never sets the sum-type radios.
                            if (chartText[7] == "1")
                            {
                                this.ckbAgeSet1.Checked = true;
                            }
                            else
                            {
                                this.ckbAgeSet2.Checked = true;
                            }
                        }
                        //check radio buttio
                        this.BindShowMode(showMode2);
                    }
                }
            }
        }

        #region Web Form Designer generated code
        /// <summary>
        /// 根据显示方式选中对应的单选按钮
        /// </summary>
        /// <param name="showMode"></param>
        private void BindShowMode(int showMode)
        {
            // A value other than 1, 2 or 3 leaves all three scope radios unchecked.
            switch (showMode)
            {
                case 1:
                    this.ckbNoSubUnit.Checked = true;
                    break;
                case 2:
                    this.ckbOneSubUnit.Checked = true;
                    break;
                case 3:
                    this.ckbAllSubUnit.Checked = true;
                    break;
            }
        }
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs first so that Page_Load is attached before the Load event
            // is raised.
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
