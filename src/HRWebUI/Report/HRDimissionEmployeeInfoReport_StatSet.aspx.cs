/*
 * Restores the statistics settings form for the dismissed-employee report. On first load it labels
 * three leave-type check boxes from resources and sets defaults: resignation and dismissal
 * checked, retirement unchecked. When a SchemaId is passed, it loads that schema, reads its
 * stat-mode text as a '~'-separated list and overwrites the defaults from it. On postbacks the
 * controls keep the values the browser sent.
 */
using System;
using System.Web;
using System.Web.UI.HtmlControls;


using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.BaseSystem;
using Kingdee.ERP.HRMS.BusinessFacade;

using Kingdee.ERP.HRMS.Common;
namespace HRWebUI.Report
{
    /// <summary>
    /// 统计设置类
    /// 
    /// </summary>

    public class HRDimissionEmployeeInfoReport_StatSet : Kingdee.HR.Base.KDBasePage
    {
        /// <summary>
        /// Radio group for how sub-units are shown; BindShowMode checks one of them from the saved
        /// mode number.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbAllSubUnit;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbNoSubUnit;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbOneSubUnit;
        /// <summary>
        /// Age-setting radio pair: a saved field of "1" checks the first button, and any other
        /// value checks the second.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbAgeSet1;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbAgeSet2;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbSumTypeSet1;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton ckbSumTypeSet2;

        protected System.Web.UI.WebControls.CheckBox dimssion;
        protected System.Web.UI.WebControls.CheckBox fire;
        protected System.Web.UI.WebControls.CheckBox retire;
        #region Event Proccess
        private void Page_Load(object sender, System.EventArgs e)
        {
            //设置资源文件在userControl中的位置
            PrepareResources(typeof(HRDimissionEmployeeInfoReport_StatSet));

            if (!Page.IsPostBack)
            {
                this.dimssion.Text = HRResource.GetResource("辞职", "009020034855");
                this.retire.Text = HRResource.GetResource("离退休", "009020034867");
                this.fire.Text = HRResource.GetResource("辞退", "009020034856");

                this.dimssion.Checked = true;
                this.retire.Checked = false;
                this.fire.Checked = true;

                //如果方案存在
                if (Request["SchemaId"] != null && Request["SchemaId"] != "")
                {
                    ISchema _schema;
                    _schema = SchemaFactory.Instance.CreateSchema(new Guid(Request["SchemaId"]));

                    SchemaContentParser parser = new SchemaContentParser(_schema.Content, false);
                    // The saved text is positional: show mode, then the resigned, retired and
                    // dismissed flags as bool text, then the age setting, then the summary-type
                    // setting. For example "2~True~False~True~1~0" checks resigned and dismissed,
                    // the first age option, the second summary option and ckbOneSubUnit.
                    string codeRange = parser.StatMode.InnerText.Trim();//设置数据
                    string[] strs = codeRange.Split('~');

                    // An empty stat mode, or one with no '~', leaves the defaults set above in
                    // place.
                    if (codeRange != "" && strs != null && strs.Length > 1)
                    {
                        int ckbShowType = int.Parse(strs[0]);
                        dimssion.Checked = bool.Parse(strs[1]);
                        retire.Checked = bool.Parse(strs[2]);
                        fire.Checked = bool.Parse(strs[3]);

                        if (strs[4] == "1")
                            ckbAgeSet1.Checked = true;
                        else
                            ckbAgeSet2.Checked = true;

                        if (strs[5] == "1")
                            ckbSumTypeSet1.Checked = true;
                        else
                            ckbSumTypeSet2.Checked = true;

                        BindShowMode(ckbShowType);

                    }
                }
            }
        }

        /// <summary>
        /// Maps the saved show mode onto the sub-unit radios: 1 checks ckbNoSubUnit, 2
        /// ckbOneSubUnit and 3 ckbAllSubUnit. A mode of 0, or any other value, checks none of them,
        /// so whatever the markup set stays.
        /// </summary>
        private void BindShowMode(int showMode)
        {
            switch (showMode)
            {
                case 0:
                    break;
                case 1:
                    ckbNoSubUnit.Checked = true;
                    break;
                case 2:
                    ckbOneSubUnit.Checked = true;
                    break;
                case 3:
                    ckbAllSubUnit.Checked = true;
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent is what attaches Page_Load to Load; without it neither the
            // labels nor the saved settings are applied.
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
