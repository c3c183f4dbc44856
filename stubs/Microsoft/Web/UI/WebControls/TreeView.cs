// Stand-in for the IE Web Controls tree (Microsoft.Web.UI.WebControls.TreeView): renders its
// nodes as nested lists (text, check box, the node's ID and data as attributes), expanded down
// to ExpandLevel, and keeps them across post-backs.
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
                if (node.Nodes.Count > 0 && level > ExpandLevel)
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
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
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
