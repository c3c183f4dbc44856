// Stand-in for the outside UI control library (Kingdee.ERP.Web.UI.WebControls): a header row of
// the KDXGrid stand-in, declared in markup.
using System.Collections.Generic;
using System.Web.UI;

namespace Kingdee.ERP.Web.UI.WebControls
{
    /// <summary>A header row of a KDXGrid.</summary>
    [ParseChildren(true)]
    public class KDXGridHeader
    {
        private readonly List<KDXGridColumn> columns = new List<KDXGridColumn>();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<KDXGridColumn> Columns
        {
            get { return columns; }
        }
    }
}
