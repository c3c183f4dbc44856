// Stand-in for the charting renderer's brush (Kingdee.Web.UI.WebControls.Chart.KDBrush): a gradient
// (white to Color, in direction CMode) or hatch (HStyle in Color on white) brush.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Kingdee.Web.UI.WebControls.Chart
{
    public class KDBrush
    {
        public KDBrush(BrushType type, Color color)
        {
            Type = type;
            Color = color;
            CMode = LinearGradientMode.Horizontal;
            HStyle = HatchStyle.Cross;
        }

        public BrushType Type { get; private set; }

        public Color Color { get; private set; }

        public LinearGradientMode CMode { get; set; }

        public HatchStyle HStyle { get; set; }

        /// <summary>The System.Drawing brush that fills rect.</summary>
        internal Brush Create(Rectangle rect)
        {
            if (Type == BrushType.LinearGradientBrush)
            {
                return new LinearGradientBrush(rect, Color.White, Color, CMode);
            }
            return new HatchBrush(HStyle, Color, Color.White);
        }
    }
}
