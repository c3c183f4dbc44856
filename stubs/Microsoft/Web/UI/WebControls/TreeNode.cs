// Stand-in for the IE Web Controls tree node (Microsoft.Web.UI.WebControls.TreeNode).
using System;

namespace Microsoft.Web.UI.WebControls
{
    [Serializable]
    public class TreeNode : BaseChildNode
    {
        private readonly TreeNodeCollection nodes;

        public TreeNode()
        {
            nodes = new TreeNodeCollection(this);
        }

        public string Text { get; set; }

        /// <summary>Data the page's script reads from the node.</summary>
        public string NodeData { get; set; }

        /// <summary>The node's type name, for the page's script.</summary>
        public string Type { get; set; }

        public bool CheckBox { get; set; }

        public string NavigateUrl { get; set; }

        /// <summary>Frame the link opens in.</summary>
        public string Target { get; set; }

        public string ImageUrl { get; set; }

        /// <summary>Whether the node's children show.</summary>
        public bool Expanded { get; set; }

        public TreeNodeCollection Nodes
        {
            get { return nodes; }
        }

        /// <summary>The collection holding this node (null until added).</summary>
        internal TreeNodeCollection Owner { get; set; }

        /// <summary>The node's position in the tree: child indexes from the root joined by dots ("0.2.1").</summary>
        public string GetNodeIndex()
        {
            if (Owner == null)
            {
                return string.Empty;
            }
            string index = Owner.IndexOf(this).ToString();
            return Owner.Parent == null ? index : Owner.Parent.GetNodeIndex() + "." + index;
        }
    }
}
