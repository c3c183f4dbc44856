/*
 * A div control that shows a banner text with an optional tooltip. Its properties are kept in
 * ViewState, so values set on the first request survive postbacks, and an unset property reads as
 * an empty string rather than null.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace HRMSUIV92.UserControls
{
    /// <summary>
    /// 页面标题横幅：显示标题文本
    /// </summary>
    public class framebase : WebControl
    {
        public framebase() : base(HtmlTextWriterTag.Div)
        {
            // This sets the default class in the constructor, so markup or code that assigns
            // CssClass later replaces it.
            CssClass = "framebase";
        }

        /// <summary>横幅文本</summary>
        public string text
        {
            get { return (string)ViewState["text"] ?? string.Empty; }
            set { ViewState["text"] = value; }
        }

        /// <summary>鼠标提示</summary>
        public string title
        {
            get { return (string)ViewState["title"] ?? string.Empty; }
            set { ViewState["title"] = value; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            // The title attribute is written only for a non-empty tooltip, so an unset title adds
            // no empty attribute to the div.
            if (title.Length > 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Title, title);
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // The text is HTML-encoded, so any markup in it is shown literally and never rendered.
            writer.WriteEncodedText(text);
        }

        /// <summary>横幅图片所在的目录（相对页面）</summary>
        public string ImgPosition
        {
            get { return (string)ViewState["ImgPosition"] ?? string.Empty; }
            set { ViewState["ImgPosition"] = value; }
        }
    }
}
