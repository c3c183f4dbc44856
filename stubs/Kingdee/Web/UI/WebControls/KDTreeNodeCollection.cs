// Stand-in for the outside UI control library's tree node list.
using System;
using System.Collections.ObjectModel;

namespace Kingdee.Web.UI.WebControls
{
    [Serializable]
    public class KDTreeNodeCollection : Collection<KDTreeNode>
    {
    }
}
