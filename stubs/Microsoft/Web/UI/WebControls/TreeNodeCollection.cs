// Stand-in for the IE Web Controls tree node list (Microsoft.Web.UI.WebControls.TreeNodeCollection).
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Web.UI.WebControls
{
    [Serializable]
    public class TreeNodeCollection : Collection<TreeNode>
    {
    }
}
