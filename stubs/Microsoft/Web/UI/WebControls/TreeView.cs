// Stand-in for the IE Web Controls tree (Microsoft.Web.UI.WebControls.TreeView): renders its
// nodes as nested lists (check box, the node's ID and data as attributes - with its index and
// type where the node has a type -, text - as a link with its image and target frame where the
// node has them), expanded down to ExpandLevel or where a node is expanded, marks the node at
// SelectedNodeIndex, and keeps them across post-backs.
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

        /// <summary>Index (see TreeNode.GetNodeIndex) of the selected node.</summary>
        public string SelectedNodeIndex { get; set; }

        protected override object SaveViewState()
        {
            return new Triplet(base.SaveViewState(), nodes, SelectedNodeIndex);
        }

        protected override void LoadViewState(object savedState)
        {
            Triplet triplet = savedState as Triplet;
            if (triplet == null)
            {
                base.LoadViewState(savedState);
                return;
            }
            base.LoadViewState(triplet.First);
            if (triplet.Second is TreeNodeCollection)
            {
                nodes = (TreeNodeCollection)triplet.Second;
            }
            SelectedNodeIndex = triplet.Third as string;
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
                string index = node.GetNodeIndex();
                writer.AddAttribute("nodeid", node.ID ?? string.Empty);
                if (node.Type != null)
                {
                    writer.AddAttribute("nodeindex", index);
                    writer.AddAttribute("nodetype", node.Type);
                }
                writer.AddAttribute("nodedata", node.NodeData ?? string.Empty);
                string css = node.Nodes.Count > 0 && level > ExpandLevel && !node.Expanded ? "collapsed" : string.Empty;
                if (!string.IsNullOrEmpty(SelectedNodeIndex) && index == SelectedNodeIndex)
                {
                    css = (css + " selected").Trim();
                }
                if (css.Length > 0)
                {
                    writer.AddAttribute("class", css);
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
