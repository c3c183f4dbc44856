// Stand-in for the outside UI control library's tree node (Kingdee.Web.UI.WebControls.KDTreeNode).
using System;

namespace Kingdee.Web.UI.WebControls
{
    [Serializable]
    public class KDTreeNode
    {
        private readonly KDTreeNodeCollection nodes = new KDTreeNodeCollection();

        public string ID { get; set; }

        public string Text { get; set; }

        /// <summary>Data the page's script reads from the node.</summary>
        public string NodeData { get; set; }

        public bool CheckBox { get; set; }

        public bool Checked { get; set; }

        public bool Expanded { get; set; }

        public string ImageUrl { get; set; }

        public string LeafImageUrl { get; set; }

        public string NavigateUrl { get; set; }

        public string Target { get; set; }

        public KDTreeNodeCollection Nodes
        {
            get { return nodes; }
        }

        public bool HasChildNodes
        {
            get { return nodes.Count > 0; }
        }
    }
}
