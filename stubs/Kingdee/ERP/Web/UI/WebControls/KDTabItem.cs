// Stand-in for the outside UI control library (Kingdee.ERP.Web.UI.WebControls): an item of a
// KDTabStrip, declared in markup; an item without text is a separator between tabs.
namespace Kingdee.ERP.Web.UI.WebControls
{
    public class KDTabItem
    {
        public string Text { get; set; }

        /// <summary>Id of the element the tab shows when clicked (client side).</summary>
        public string Target { get; set; }
    }
}
