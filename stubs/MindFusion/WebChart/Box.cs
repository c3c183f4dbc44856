// Stand-in for the MindFusion.WebChart flow-chart renderer: a box of the chart (its place, caption,
// colour, tool tip, link and the application's tag).
using System.Drawing;

namespace MindFusion.WebChart
{
    public class Box
    {
        public Box()
        {
            Text = string.Empty;
            ToolTip = string.Empty;
            HyperLink = string.Empty;
            Tag = string.Empty;
            FillColor = Color.White;
        }

        public string Id { get; set; }

        /// <summary>Place and size in document units (pixels at ZoomFactor 100).</summary>
        public RectangleF BoundingRect { get; set; }

        public string Text { get; set; }

        public string ToolTip { get; set; }

        public string HyperLink { get; set; }

        /// <summary>The application's data of the box (a string when loaded from a chart).</summary>
        public object Tag { get; set; }

        public Color FillColor { get; set; }
    }
}
