// Stand-in for the MindFusion.WebChart flow-chart renderer: the image-map area HtmlBuilder is about
// to write for a box; the handler may replace the tag.
using System;

namespace MindFusion.WebChart
{
    public class AreaEventArgs : EventArgs
    {
        public AreaEventArgs(Box item, string areaTag)
        {
            Item = item;
            AreaTag = areaTag;
        }

        public Box Item { get; private set; }

        /// <summary>The HTML of the area (&lt;AREA SHAPE=... COORDS=... HREF=... ...&gt;).</summary>
        public string AreaTag { get; set; }
    }
}
