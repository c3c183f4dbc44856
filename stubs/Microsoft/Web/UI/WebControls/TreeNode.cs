// Stand-in for the IE Web Controls tree node (Microsoft.Web.UI.WebControls.TreeNode).
using System;

namespace Microsoft.Web.UI.WebControls
{
    [Serializable]
    public class TreeNode
    {
        private readonly TreeNodeCollection nodes = new TreeNodeCollection();

        public string ID { get; set; }

        public string Text { get; set; }

        /// <summary>Data the page's script reads from the node.</summary>
        public string NodeData { get; set; }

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
    }
}
