/*
 * Shows one checkbox on a statistics settings page, with a localized label set on every request.
 * On first load it starts unchecked, and it is checked only when a SchemaId is given and that
 * schema's StatMode text, trimmed and lower-cased, equals "true".
 */
using System;
using Kingdee.ERP.HRMS.BusinessFacade;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem.Framework;

namespace HrWebUIV92.Report
{
    /// <summary>
    /// 人员调动组织经纬分布图方案统计属性
    /// </summary>
    public class EmpChangeStatisticStat : Kingdee.HR.Base.KDBasePage
    {
        protected System.Web.UI.WebControls.CheckBox ckbStatPromoting;
        #region Page Event Handler
        private void Page_Load(object sender, System.EventArgs e)
        {
            PrepareResources(typeof(EmpChangeStatisticStat));
            //在晋升、调动中分别显示
            ckbStatPromoting.Text = Kingdee.ERP.HRMS.Common.HRResource.GetResource("在晋升、调动中分别显示","009020034550");
            if (!IsPostBack)
            {
                ckbStatPromoting.Checked = false;
                if (Request["SchemaId"] != null && Request["SchemaId"] != "")
                {
                    ISchema schema = SchemaFactory.Instance.CreateSchema(new System.Guid(Request["SchemaId"]));
                    // The schema content is parsed to reach its StatMode element.
                    SchemaContentParser parser = new SchemaContentParser(schema.Content, false);
                    //
                    // statMode
                    //
                    string value = parser.StatMode.InnerText.Trim();
                    // Only "true" in any letter case checks the box; "TRUE " checks it, while "1"
                    // or an empty value leaves it cleared.
                    switch (value.Trim().ToLower())
                    {
                        case "true":
                            ckbStatPromoting.Checked = true;
                            break;
                        default:
                            ckbStatPromoting.Checked = false;
                            break;
                    }
                }
            }
        }
        #endregion

        #region
        protected override void OnInit(EventArgs e)
        {
            // Wiring Load before the base initialisation lets Page_Load run in the normal load
            // stage.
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
