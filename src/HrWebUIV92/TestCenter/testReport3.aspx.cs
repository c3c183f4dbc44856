/*
 * On button click, imports employee data from a fixed spreadsheet path and sheet name through
 * Employee.DataImport; the page does nothing else.
 */
namespace HrWebUIV92.TestCenter
{
    using Kingdee.ERP.HRMS.BusinessFacade.HumanSystem;
    using System;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class testReport3 : Page
    {
        protected Label lbReportFormat;
        protected Button btnAddNewPosition;

        private void btnAddNewPosition_Click(object sender, EventArgs e)
        {
            // The path and sheet name are set in code, so the file must exist at this location on
            // the machine where the page runs.
            string path = "D:\\2.xls";
            string sheetName = "2";
            Employee.DataImport(path, sheetName);
        }

        private void InitializeComponent()
        {
            this.btnAddNewPosition.Click += new EventHandler(this.btnAddNewPosition_Click);
            base.Load += new EventHandler(this.Page_Load);
        }

        private void Page_Load(object sender, EventArgs e)
        {
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }
    }
}
