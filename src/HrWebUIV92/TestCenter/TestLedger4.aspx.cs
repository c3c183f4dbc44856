/*
 * Declares an HRPrint control field for the page and wires an empty Load handler during
 * initialization; the page does no processing of its own.
 */
namespace HrWebUIV92.TestCenter
{
    using ADODB;
    using Kingdee.ERP.HRMS.BusinessFacade;
    using Kingdee.ERP.HRMS.BusinessFacade.UserSystem;
    using Kingdee.ERP.HRMS.VALRINORWebControls;
    using Kingdee.ERP.HRMS.WebControls;
    using System;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class TestLedger4 : Page
    {
        /// <summary>
        /// Protected so the page markup's control with the same ID can be bound to this field.
        /// </summary>
        protected HRPrint myLedger;

        private void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The Load handler is attached during Init, before the page's Load event fires.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            base.Load += new EventHandler(this.Page_Load);
        }
    }
}
