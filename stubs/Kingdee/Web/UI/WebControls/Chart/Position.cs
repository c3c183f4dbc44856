// Stand-in for the charting renderer's placement of the legend (Kingdee.Web.UI.WebControls.Chart.Position).
namespace Kingdee.Web.UI.WebControls.Chart
{
    public enum Position
    {
        Top,
        Bottom,
        Left,
        Right
    }
}
