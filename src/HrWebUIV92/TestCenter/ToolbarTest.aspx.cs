/*
 * Code-behind for a page derived from KDBasePage that declares a save button, a text box and a
 * required-field validator, and wires an empty Load handler.
 */
namespace HrWebUIV92.TestCenter
{
    using Kingdee.ERP.Web.UI.WebControls;
    using Kingdee.HR.Base;
    using System;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class ToolbarTest : KDBasePage
    {
        protected KDErpButton imgbtnSave;
        protected TextBox txtValue;
        protected RequiredFieldValidator textRequireValidator;

        private void Page_Load(object sender, EventArgs e)
        {
        }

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
