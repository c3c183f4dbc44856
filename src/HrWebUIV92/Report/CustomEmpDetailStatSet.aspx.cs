/*
 * Preselects one of four statistics-mode radio buttons from a saved report schema. The schema is
 * read only on the first load and only when a SchemaId is supplied; postbacks keep whatever the
 * form sent.
 */
using System;
using Kingdee.ERP.HRMS.BusinessFacade.ReportSystem;
using Kingdee.HR.Base;
using System.Web.UI.HtmlControls;

namespace HrWebUIV92.Report
{
    public class CustomEmpDetailStatSet : KDBasePage
    {
        protected HtmlInputRadioButton rdCompany;
        protected HtmlInputRadioButton rdDept;
        protected HtmlInputRadioButton rdBoth;
        protected HtmlInputRadioButton rdNone;
        
        private void Page_Load(object sender, EventArgs e)
        {
            PrepareResources(typeof(CustomEmpDetailStatSet));
            if (!Page.IsPostBack && Request["SchemaId"] != null && Request["SchemaId"] != "")
            {
                // SchemaId must be a GUID string; the Guid constructor throws FormatException for
                // any other non-empty text.
                ISchema scheme = SchemaFactory.Instance.CreateSchema(new Guid(Request["SchemaId"]));
                SchemaContentParser schemaParser = new SchemaContentParser(scheme.Content, false);
                // The stored mode is trimmed before matching, so " 2 " selects rdDept.
                string statMode = schemaParser.StatMode.InnerText.Trim();
                switch (statMode)
                {
                    case "0":
                        rdNone.Checked = true;
                        break;
                    case "1":
                        rdCompany.Checked = true;
                        break;
                    case "2":
                        rdDept.Checked = true;
                        break;
                    case "3":
                        rdBoth.Checked = true;
                        break;
                    // An unrecognized mode, such as "5", falls back to the company option, the
                    // same as mode "1".
                    default:
                        rdCompany.Checked = true;
                        break;
                }
            }
        }
        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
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
