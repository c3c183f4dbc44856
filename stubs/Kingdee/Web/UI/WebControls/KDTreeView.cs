// Stand-in for the outside UI control library's tree (Kingdee.Web.UI.WebControls.KDTreeView):
// renders its nodes as nested lists (text, link, check box, the node's ID and data as attributes),
// expanded down to ExpandLevel, and keeps them across post-backs.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Kingdee.Web.UI.WebControls
{
    public class KDTreeView : WebControl
    {
        private KDTreeNodeCollection nodes = new KDTreeNodeCollection();

        public KDTreeView() : base(HtmlTextWriterTag.Div)
        {
            CssClass = "kdtreeview";
        }

        public KDTreeNodeCollection Nodes
        {
            get { return nodes; }
        }

        /// <summary>Levels shown expanded (a node's own Expanded opens it too).</summary>
        public int ExpandLevel { get; set; }

        public string ImagesPath { get; set; }

        public string BehaviorPath { get; set; }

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
            if (pair.Second is KDTreeNodeCollection)
            {
                nodes = (KDTreeNodeCollection)pair.Second;
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            RenderNodes(writer, nodes, 1);
        }

        private void RenderNodes(HtmlTextWriter writer, KDTreeNodeCollection list, int level)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            foreach (KDTreeNode node in list)
            {
                writer.AddAttribute("nodeid", node.ID ?? string.Empty);
                writer.AddAttribute("nodedata", node.NodeData ?? string.Empty);
                if (node.HasChildNodes && !(node.Expanded || level <= ExpandLevel))
                {
                    writer.AddAttribute("class", "collapsed");
                }
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                if (node.CheckBox)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
                    writer.AddAttribute(HtmlTextWriterAttribute.Value, node.ID ?? string.Empty);
                    if (node.Checked)
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
                    }
                    writer.RenderBeginTag(HtmlTextWriterTag.Input);
                    writer.RenderEndTag();
                }
                string image = node.HasChildNodes ? node.ImageUrl : (node.LeafImageUrl ?? node.ImageUrl);
                if (!string.IsNullOrEmpty(image))
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Src, (ImagesPath ?? string.Empty) + image);
                    writer.AddAttribute(HtmlTextWriterAttribute.Alt, string.Empty);
                    writer.RenderBeginTag(HtmlTextWriterTag.Img);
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
                    writer.WriteEncodedText(node.Text ?? string.Empty);
                    writer.RenderEndTag();
                }
                else
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Span);
                    writer.WriteEncodedText(node.Text ?? string.Empty);
                    writer.RenderEndTag();
                }
                if (node.HasChildNodes)
                {
                    RenderNodes(writer, node.Nodes, level + 1);
                }
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }
    }
}
