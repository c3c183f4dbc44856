// Stand-in for the outside UI control library (Kingdee.ERP.Web.UI.WebControls): the items of a
// KDDropDownList, added as text and value.
using System.Collections;
using System.Web.UI.WebControls;

namespace Kingdee.ERP.Web.UI.WebControls
{
    public class KDListItemCollection : IEnumerable
    {
        private readonly ListItemCollection items;

        public KDListItemCollection(ListItemCollection items)
        {
            this.items = items;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public ListItem this[int index]
        {
            get { return items[index]; }
        }

        public void Add(string text, string value)
        {
            items.Add(new ListItem(text, value));
        }

        public void Add(ListItem item)
        {
            items.Add(item);
        }

        public void Clear()
        {
            items.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
