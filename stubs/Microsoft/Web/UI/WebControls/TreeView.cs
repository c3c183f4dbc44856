// Stand-in for Internet Explorer WebControls' tree (Microsoft.Web.UI.WebControls.TreeView):
// renders its nodes as nested lists of links (image, text, target frame); a node's children show
// when the node is expanded.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.Web.UI.WebControls
{
    public class TreeView : WebControl
    {
        private readonly TreeNodeCollection nodes = new TreeNodeCollection();

        public TreeView() : base(HtmlTextWriterTag.Div)
        {
            CssClass = "treeview";
        }

        public TreeNodeCollection Nodes
        {
            get { return nodes; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            RenderNodes(writer, nodes);
        }

        private static void RenderNodes(HtmlTextWriter writer, TreeNodeCollection list)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            foreach (TreeNode node in list)
            {
                if (!string.IsNullOrEmpty(node.ID))
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Id, node.ID);
                }
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                if (!string.IsNullOrEmpty(node.NavigateUrl))
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Href, node.NavigateUrl);
                    if (!string.IsNullOrEmpty(node.Target))
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Target, node.Target);
                    }
                }
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                if (!string.IsNullOrEmpty(node.ImageUrl))
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Src, node.ImageUrl);
                    writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);
                    writer.RenderBeginTag(HtmlTextWriterTag.Img);
                    writer.RenderEndTag();
                }
                writer.WriteEncodedText(node.Text ?? string.Empty);
                writer.RenderEndTag();
                if (node.Expanded && node.Nodes.Count > 0)
                {
                    RenderNodes(writer, node.Nodes);
                }
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }
    }
}
