/*
 * Restores report settings from a saved schema when the page is first requested with a non-empty
 * SchemaId query value. The schema's stat-mode text is split on '~' into a start date, a stop date
 * and a unit-grouping code, and the code selects one of four radio buttons. The two hidden date
 * fields are cleared on every request and refilled only in that first-load path.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;

namespace HRWebUI.Report
{
    public class ReserveHumanBaseStat : Kingdee.HR.Base.KDBasePage
    {
        protected HtmlInputRadioButton rdCompany;
        protected HtmlInputRadioButton rdDept;
        protected HtmlInputRadioButton rdBothUnit;
        protected HtmlInputRadioButton rdNoneUnit;
        protected HtmlInputHidden hdStartDate;
        protected HtmlInputHidden hdStopDate;
        private void Page_Load(object sender, System.EventArgs e)
        {
            // 在此处放置用户代码以初始化页面
            PrepareResources(typeof(ReserveHumanBaseStat));
            // Both dates are blanked on every request, postbacks included, so schema dates reach
            // the page only on the first load.
            hdStartDate.Value = "";
            hdStopDate.Value = "";
            if (!IsPostBack)
            {
                if ( Request["SchemaId"] != null && Request["SchemaId"] != "")
                {
                    ISchema schema = SchemaFactory.Instance.CreateSchema(new Guid(Request["SchemaId"]));
                    SchemaContentParser scp = new SchemaContentParser(schema.Content, false);
                    string strStatMode = scp.StatMode.InnerText.Trim();
                    // Expects at least three '~'-separated parts; for example "A~B~2" gives start
                    // "A", stop "B" and checks rdDept.
                    string[] arrStatMod = strStatMode.Split('~');
                    hdStartDate.Value = arrStatMod[0];
                    hdStopDate.Value = arrStatMod[1];
                    // Trim lets a code such as " 3" still select rdBothUnit.
                    switch (arrStatMod[2].Trim()) 
                    {
                        case "0":
                            rdNoneUnit.Checked = true;
                            break;
                        case "1":
                            rdCompany.Checked = true;
                            break;
                        case "2":
                            rdDept.Checked = true;
                            break;
                        case "3":
                            rdBothUnit.Checked = true;
                            break;
                        // Any code other than 0 to 3, including an empty one, falls back to the
                        // company option.
                        default:
                            rdCompany.Checked = true;
                            break;

                    }
                }
            }
        }

        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }
        
        /// <summary>
        ///		设计器支持所需的方法 - 不要使用代码编辑器修改
        ///		此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
