/*
 * Sets up a report-statistics options page and, on first load, restores a saved scheme when one is
 * requested. It joins the current user's permission codes into one comma-separated string and
 * keeps it in view state through RangesCode, so later postbacks still have it. When a SchemaId is
 * in the request, it first tries the scheme content's StatMode text, a '~'-separated list of show
 * mode, employee-type code, employee-type name, age option and sum option. When that text is blank
 * or has fewer than two parts, it reads the FilterSchema's HighLevels string instead, where the
 * fields sit at different positions. Both paths end in BindShowMode, which checks one of the three
 * unit-scope radio buttons.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.WebUI;
using Kingdee.HR.Base;

namespace HRWebUI.Report {
    /// <summary>
    /// HRBaseInfoReport_StatSet 的摘要说明。
    /// </summary>
    public class HRBaseInfoReport_StatSet : KDBasePage {
        protected HtmlInputRadioButton ckbAllSubUnit;
        protected HtmlInputRadioButton ckbNoSubUnit;
        protected HtmlInputRadioButton ckbOneSubUnit;
        protected HtmlInputRadioButton ckbAgeSet1;
        protected HtmlInputRadioButton ckbAgeSet2;
        protected HtmlInputRadioButton ckbSumTypeSet1;
        protected HtmlInputRadioButton ckbSumTypeSet2;
        protected TextBox txtEmpType;
        protected HtmlInputHidden hdEmpTypeCode;
        /// <summary>
        /// Filled only during the first-load branch of Page_Load; plain fields are not kept across
        /// postbacks, so later requests must read RangesCode.
        /// </summary>
        string[] m_ranges;
        //私有化权限范围属性添加
        protected string RangesCode {
            // Backed by view state so the joined codes survive postbacks; when nothing has been
            // stored yet it returns an empty string, not null.
            get {
                if (ViewState["RangesCode"] == null) {
                    return string.Empty;
                }

                return ViewState["RangesCode"].ToString();
            }

            set {
                ViewState["RangesCode"] = value;
            }
        }

        private void Page_Load(object sender, System.EventArgs e) {
            base.PrepareResources(typeof(HRBaseInfoReport_StatSet));
            
            // 在此处放置用户代码以初始化页面
            if (!Page.IsPostBack) {
                // Each returned entry is one permission range code for the fixed function ID.
                m_ranges = WebUtils.GetPermissionCode(new Guid("8E786925-EC61-46ED-A4E4-532394E9C558"));
                string rangesCode = string.Empty;
                // The comma goes in only once something has already been added, so {"01","0102"}
                // becomes "01,0102" with no leading comma, and an empty array gives an empty
                // string.
                foreach (string ranges in m_ranges) {
                    if (rangesCode != string.Empty) {
                        rangesCode += ",";
                    }
                    rangesCode += ranges;
                }
                RangesCode = rangesCode;

                //如果从自定义方案打开，加载
                if (Request["SchemaId"] != null && Request["SchemaId"] != "") {
                    //由于自定义有多种格式，在这需要做兼容处理
                    ISchema mySchema = SchemaFactory.Instance.CreateSchema(new Guid(Request["SchemaId"]));

                    SchemaContentParser xmlContent = new SchemaContentParser(mySchema.Content, false);
                    string statText = xmlContent.StatMode.InnerText.Trim();
                    // For example "2~A01~Staff~1~2" gives show mode 2, hidden code A01, text
                    // Staff, age option 1 and sum option 2.
                    string[] tt = statText.Split('~');
                    // A blank or single-part StatMode text skips this block and falls through to
                    // the HighLevels format below.
                    if (statText != "" && tt != null && tt.Length > 1) {

                        int showMode = int.Parse(tt[0]);
                        hdEmpTypeCode.Value = tt[1];
                        txtEmpType.Text = tt[2];
                        // A value of "1" selects the first age option; any other value selects the
                        // second.
                        if (tt[3] == "1")
                            ckbAgeSet1.Checked = true;
                        else
                            ckbAgeSet2.Checked = true;

                        if (tt[4] == "1")
                            ckbSumTypeSet1.Checked = true;
                        else
                            ckbSumTypeSet2.Checked = true;

                        BindShowMode(showMode);

                        // Returning here keeps the HighLevels parsing below from overwriting the
                        // values just restored.
                        return;
                    }

                    //如果statText 为staet或 "" 世界调用高级栏位的 ，由于在报表中不支持这些
                    FilterSchema schema = new FilterSchema(new Guid(Request["SchemaId"]));
                    string strExt = schema.HighLevels;

                    // In this layout index 0 is the show mode, 5 the employee-type code, 6 its
                    // name, and 7 the age option; the sum-type radios are left unchanged.
                    string[] str = strExt.Split('~');
                    int showModes = int.Parse(str[0]);
                    hdEmpTypeCode.Value = str[5];
                    txtEmpType.Text = str[6];
                    // The age option is optional in this format, so the radios stay at their
                    // markup defaults when index 7 is absent.
                    if (str.Length > 7) {
                        if (str[7] == "1")
                            ckbAgeSet1.Checked = true;
                        else
                            ckbAgeSet2.Checked = true;

                    }
                    BindShowMode(showModes);
                }
            }
        }
        #region 绑定显示范围
        /// <summary>
        /// Mode 1 checks "no sub-units", 2 checks "one level of sub-units", and 3 checks "all
        /// sub-units"; any other value checks none of them.
        /// </summary>
        private void BindShowMode(int showMode) {
            switch (showMode) {
                case 1:
                    ckbNoSubUnit.Checked = true;
                    break;
                case 2:
                    ckbOneSubUnit.Checked = true;
                    break;
                case 3:
                    ckbAllSubUnit.Checked = true;
                    break;
            }
        }
        #endregion



        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent must run before base.OnInit so that Page_Load is attached to Load
        /// before the page reaches that stage.
        /// </summary>
        override protected void OnInit(EventArgs e) {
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
        private void InitializeComponent() {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
