// Stand-in for the MindFusion.WebChart flow-chart renderer: writes the HTML image map of a chart's
// image (one rectangle area a box, in the image's pixels), letting CreatingArea change each area.
using System.Drawing;
using System.Globalization;
using System.Text;

namespace MindFusion.WebChart
{
    public class HtmlBuilder
    {
        private readonly FlowChart chart;

        public HtmlBuilder(FlowChart chart)
        {
            this.chart = chart;
        }

        public event AreaEventHandler CreatingArea;

        public string CreateImageMap(string mapName)
        {
            StringBuilder map = new StringBuilder();
            map.Append("<MAP NAME=\"").Append(mapName).Append("\">\n");
            foreach (Box box in chart.Boxes)
            {
                Rectangle r = chart.DocToImage(box.BoundingRect);
                string tag = string.Format(CultureInfo.InvariantCulture,
                    "<AREA SHAPE=\"rect\" COORDS=\"{0},{1},{2},{3}\" HREF=\"{4}\" TITLE=\"{5}\" >",
                    r.Left, r.Top, r.Right, r.Bottom, Quote(box.HyperLink), Quote(box.ToolTip));
                AreaEventArgs e = new AreaEventArgs(box, tag);
                if (CreatingArea != null)
                {
                    CreatingArea(this, e);
                }
                map.Append(e.AreaTag).Append('\n');
            }
            map.Append("</MAP>");
            return map.ToString();
        }

        private static string Quote(string value)
        {
            return (value ?? string.Empty).Replace("\"", "&quot;");
        }
    }
}
