// Stand-in for the IE Web Controls' list of tree nodes.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Web.UI.WebControls
{
    [Serializable]
    public class TreeNodeCollection : Collection<TreeNode>
    {
        public TreeNodeCollection()
        {
        }

        internal TreeNodeCollection(TreeNode parent)
        {
            Parent = parent;
        }

        /// <summary>The node whose children these are (null for the tree's top level).</summary>
        internal TreeNode Parent { get; private set; }

        protected override void InsertItem(int index, TreeNode item)
        {
            item.Owner = this;
            base.InsertItem(index, item);
        }
    }
}
