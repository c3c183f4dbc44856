// Stand-in for Internet Explorer WebControls' MultiPage (Microsoft.Web.UI.WebControls): a set of
// pages declared inside it (rendered as the controls it contains, in a div); the page shown is
// switched on the client.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.Web.UI.WebControls
{
    [ParseChildren(false)]
    [PersistChildren(true)]
    public class MultiPage : WebControl
    {
        public MultiPage() : base(HtmlTextWriterTag.Div)
        {
        }
    }
}
