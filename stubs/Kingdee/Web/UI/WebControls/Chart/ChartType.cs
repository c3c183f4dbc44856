// Stand-in for the charting renderer's chart types (Kingdee.Web.UI.WebControls.Chart.ChartType):
// columns, horizontal bars, lines, areas and pies.
namespace Kingdee.Web.UI.WebControls.Chart
{
    public enum ChartType
    {
        Column,
        Bar,
        Line,
        Area,
        Pie
    }
}
