// Stand-in for the IE Web Controls' base of tree nodes (Microsoft.Web.UI.WebControls.BaseChildNode).
using System;

namespace Microsoft.Web.UI.WebControls
{
    [Serializable]
    public abstract class BaseChildNode
    {
        public string ID { get; set; }
    }
}
