// Stand-in for the IE Web Controls tree (Microsoft.Web.UI.WebControls.TreeView): renders its
// nodes as nested lists (check box, the node's ID and data as attributes, text - as a link with
// its image and target frame where the node has them), expanded down to ExpandLevel or where a
// node is expanded, and keeps them across post-backs.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.Web.UI.WebControls
{
    public class TreeView : WebControl
    {
        private TreeNodeCollection nodes = new TreeNodeCollection();

        public TreeView() : base(HtmlTextWriterTag.Div)
        {
            CssClass = "treeview";
        }

        public TreeNodeCollection Nodes
        {
            get { return nodes; }
        }

        /// <summary>Levels shown expanded.</summary>
        public int ExpandLevel { get; set; }

        protected override object SaveViewState()
        {
            return new Pair(base.SaveViewState(), nodes);
        }

        protected override void LoadViewState(object savedState)
        {
            Pair pair = savedState as Pair;
            if (pair == null)
            {
                base.LoadViewState(savedState);
                return;
            }
            base.LoadViewState(pair.First);
            if (pair.Second is TreeNodeCollection)
            {
                nodes = (TreeNodeCollection)pair.Second;
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            RenderNodes(writer, nodes, 1);
        }

        private void RenderNodes(HtmlTextWriter writer, TreeNodeCollection list, int level)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            foreach (TreeNode node in list)
            {
                writer.AddAttribute("nodeid", node.ID ?? string.Empty);
                writer.AddAttribute("nodedata", node.NodeData ?? string.Empty);
                if (node.Nodes.Count > 0 && level > ExpandLevel && !node.Expanded)
                {
                    writer.AddAttribute("class", "collapsed");
                }
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                if (node.CheckBox)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
                    writer.AddAttribute(HtmlTextWriterAttribute.Value, node.ID ?? string.Empty);
                    writer.RenderBeginTag(HtmlTextWriterTag.Input);
                    writer.RenderEndTag();
                }
                if (!string.IsNullOrEmpty(node.NavigateUrl))
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Href, node.NavigateUrl);
                    if (!string.IsNullOrEmpty(node.Target))
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Target, node.Target);
                    }
                    writer.RenderBeginTag(HtmlTextWriterTag.A);
                }
                else
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Span);
                }
                if (!string.IsNullOrEmpty(node.ImageUrl))
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Src, node.ImageUrl);
                    writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);
                    writer.RenderBeginTag(HtmlTextWriterTag.Img);
                    writer.RenderEndTag();
                }
                writer.WriteEncodedText(node.Text ?? string.Empty);
                writer.RenderEndTag();
                if (node.Nodes.Count > 0)
                {
                    RenderNodes(writer, node.Nodes, level + 1);
                }
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }
    }
}
