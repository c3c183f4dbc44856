// Stand-in for the outside UI control library (Kingdee.ERP.Web.UI.WebControls): the ERP text box
// renders as ASP.NET's own text box; Value is another name for its Text.
namespace Kingdee.ERP.Web.UI.WebControls
{
    public class KDTextBox : System.Web.UI.WebControls.TextBox
    {
        public string Value
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
