// Stand-in for Internet Explorer WebControls' tree node (Microsoft.Web.UI.WebControls.TreeNode).
namespace Microsoft.Web.UI.WebControls
{
    public class TreeNode
    {
        private readonly TreeNodeCollection nodes = new TreeNodeCollection();

        public string ID { get; set; }

        public string Text { get; set; }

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
