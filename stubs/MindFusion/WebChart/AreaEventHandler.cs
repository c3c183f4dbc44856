// Stand-in for the MindFusion.WebChart flow-chart renderer: handler of HtmlBuilder.CreatingArea.
namespace MindFusion.WebChart
{
    public delegate void AreaEventHandler(object sender, AreaEventArgs e);
}
