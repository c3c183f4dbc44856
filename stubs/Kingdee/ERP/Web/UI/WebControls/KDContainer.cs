// Stand-in for the outside UI control library (Kingdee.ERP.Web.UI.WebControls): a panel with a
// title bar and a tool bar of icons (ToolBars) above its content (the controls declared inside it).
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Kingdee.ERP.Web.UI.WebControls
{
    [ParseChildren(false)]
    [PersistChildren(true)]
    public class KDContainer : WebControl
    {
        private readonly List<KDIcon> toolBars = new List<KDIcon>();

        public KDContainer() : base(HtmlTextWriterTag.Div)
        {
        }

        /// <summary>Title shown while the content is expanded.</summary>
        public string ExpTitle { get; set; }

        /// <summary>Title shown while the content is collapsed.</summary>
        public string ColTitle { get; set; }

        public List<KDIcon> ToolBars
        {
            get { return toolBars; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "containertitle");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.WriteEncodedText(ExpTitle ?? string.Empty);
            writer.RenderEndTag();
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "toolbar");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            foreach (KDIcon icon in toolBars)
            {
                icon.RenderControl(writer);
            }
            writer.RenderEndTag();
            foreach (Control child in Controls)
            {
                if (!(child is KDIcon))
                {
                    child.RenderControl(writer);
                }
            }
        }
    }
}
