// Stand-in for the outside UI control library's grid column of that name
// (Kingdee.Web.UI.WebControls.RequireGenerateAttributeColumn): a column of KDGrid that shows a data
// field, as ASP.NET's own BoundColumn.
using System.Web.UI.WebControls;

namespace Kingdee.Web.UI.WebControls
{
    public class RequireGenerateAttributeColumn : BoundColumn
    {
    }
}
