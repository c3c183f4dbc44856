// Stand-in for the outside UI control library (Kingdee.ERP.Web.UI.WebControls): a tool-bar icon,
// rendered as a span with its image and text that runs ClientEvent when clicked.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Kingdee.ERP.Web.UI.WebControls
{
    public class KDIcon : WebControl
    {
        public KDIcon() : base(HtmlTextWriterTag.Span)
        {
        }

        public string ImagePath { get; set; }

        public string ImageName { get; set; }

        public string Text { get; set; }

        public string BehaviorPath { get; set; }

        /// <summary>Script run when the icon is clicked.</summary>
        public string ClientEvent { get; set; }

        /// <summary>Whether a click also posts back (not used by the stand-in).</summary>
        public bool EnableServerEvent { get; set; }

        public bool ShowText { get; set; }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            if (!string.IsNullOrEmpty(ClientEvent))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Onclick, ClientEvent);
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(ImageName))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Src, (ImagePath ?? string.Empty) + ImageName);
                writer.AddAttribute(HtmlTextWriterAttribute.Alt, ToolTip ?? string.Empty);
                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();
            }
            if (ShowText && !string.IsNullOrEmpty(Text))
            {
                writer.WriteEncodedText(Text);
            }
        }
    }
}
