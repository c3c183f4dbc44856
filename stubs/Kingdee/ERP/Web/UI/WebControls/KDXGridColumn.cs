// Stand-in for the outside UI control library (Kingdee.ERP.Web.UI.WebControls): a column of a
// KDXGrid header row, declared in markup.
namespace Kingdee.ERP.Web.UI.WebControls
{
    /// <summary>A column of a KDXGrid header row.</summary>
    public class KDXGridColumn
    {
        public string Caption { get; set; }

        /// <summary>Choice list of the column's cells (written on the header cell).</summary>
        public string Param { get; set; }

        public string CellStyle { get; set; }

        public string HeadStyle { get; set; }

        /// <summary>Whether the column's cells are edited in the grid (as their value).</summary>
        public bool Editable { get; set; }
    }
}
