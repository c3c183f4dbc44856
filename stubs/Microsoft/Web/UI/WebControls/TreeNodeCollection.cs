// Stand-in for Internet Explorer WebControls' node list (Microsoft.Web.UI.WebControls.TreeNodeCollection).
using System.Collections.ObjectModel;

namespace Microsoft.Web.UI.WebControls
{
    public class TreeNodeCollection : Collection<TreeNode>
    {
    }
}
