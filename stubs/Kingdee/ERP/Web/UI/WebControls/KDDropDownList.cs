// Stand-in for the outside UI control library (Kingdee.ERP.Web.UI.WebControls): the ERP drop-down
// list renders as ASP.NET's own drop-down list (its items are added in code, none in markup). Items are added as text and value; Value is the
// selected value and Text the selected item's text (setting either selects the item that has it).
using System.Web.UI.WebControls;

namespace Kingdee.ERP.Web.UI.WebControls
{
    [System.Web.UI.ParseChildren(true)]
    public class KDDropDownList : DropDownList
    {
        public new KDListItemCollection Items
        {
            get { return new KDListItemCollection(base.Items); }
        }

        public string Value
        {
            get { return SelectedValue; }
            set { SelectedValue = value; }
        }

        public override string Text
        {
            get { return SelectedItem == null ? string.Empty : SelectedItem.Text; }
            set
            {
                ListItem item = base.Items.FindByText(value ?? string.Empty);
                if (item != null)
                {
                    ClearSelection();
                    item.Selected = true;
                }
            }
        }
    }
}
