// Stand-in for the outside UI control library (Kingdee.ERP.Web.UI.WebControls): the ERP
// button renders as ASP.NET's own button, which raises Click on post-back.
namespace Kingdee.ERP.Web.UI.WebControls
{
    public class KDErpButton : System.Web.UI.WebControls.Button
    {
    }
}
