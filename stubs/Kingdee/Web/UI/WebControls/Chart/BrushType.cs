// Stand-in for the charting renderer's brush kinds (Kingdee.Web.UI.WebControls.Chart.BrushType).
namespace Kingdee.Web.UI.WebControls.Chart
{
    public enum BrushType
    {
        LinearGradientBrush,
        HatchBrush
    }
}
