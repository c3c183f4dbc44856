// Stand-in for the charting renderer's data series (Kingdee.Web.UI.WebControls.Chart.Series): its
// name and the chart type it is drawn as (at first the chart's own).
namespace Kingdee.Web.UI.WebControls.Chart
{
    public class Series
    {
        public Series(string name, ChartType type)
        {
            Name = name;
            CType = type;
        }

        public string Name { get; private set; }

        public ChartType CType { get; set; }
    }
}
