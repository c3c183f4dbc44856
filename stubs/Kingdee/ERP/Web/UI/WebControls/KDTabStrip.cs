// Stand-in for the outside UI control library (Kingdee.ERP.Web.UI.WebControls): a tab strip
// whose items (tabs and separators) are declared in markup, rendered as a row of spans; clicking a
// tab shows the element named by its Target and hides those of the other tabs.
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Kingdee.ERP.Web.UI.WebControls
{
    [ParseChildren(true, "Items")]
    [PersistChildren(false)]
    public class KDTabStrip : WebControl
    {
        private readonly List<KDTabItem> items = new List<KDTabItem>();

        public KDTabStrip() : base(HtmlTextWriterTag.Div)
        {
        }

        [PersistenceMode(PersistenceMode.InnerDefaultProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<KDTabItem> Items
        {
            get { return items; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            StringBuilder targets = new StringBuilder();
            foreach (KDTabItem item in items)
            {
                if (!string.IsNullOrEmpty(item.Target))
                {
                    targets.Append(targets.Length == 0 ? "" : ",").Append("'").Append(item.Target).Append("'");
                }
            }
            foreach (KDTabItem item in items)
            {
                if (string.IsNullOrEmpty(item.Text))
                {
                    writer.Write(" | ");
                    continue;
                }
                if (!string.IsNullOrEmpty(item.Target))
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Onclick, "var t=[" + targets + "];for(var i=0;i<t.length;i++){var e=document.getElementById(t[i]);if(e){e.style.display=t[i]=='" + item.Target + "'?'':'none';}}");
                }
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "tab");
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
                writer.WriteEncodedText(item.Text);
                writer.RenderEndTag();
            }
        }
    }
}
