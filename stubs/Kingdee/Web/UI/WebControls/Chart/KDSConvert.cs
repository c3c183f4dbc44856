// Stand-in for the charting renderer's conversions (Kingdee.Web.UI.WebControls.Chart.KDSConvert):
// names (any case) to chart types, gradient directions, hatch styles and legend positions; an
// unknown name throws ArgumentException.
using System;
using System.Drawing.Drawing2D;

namespace Kingdee.Web.UI.WebControls.Chart
{
    public class KDSConvert
    {
        public static ChartType ToChartType(string name)
        {
            return (ChartType)Parse(typeof(ChartType), name);
        }

        public static LinearGradientMode ToChangeMode(string name)
        {
            return (LinearGradientMode)Parse(typeof(LinearGradientMode), name);
        }

        public static HatchStyle ToHatchStyle(string name)
        {
            return (HatchStyle)Parse(typeof(HatchStyle), name);
        }

        public static Position ToPosition(string name)
        {
            return (Position)Parse(typeof(Position), name);
        }

        private static object Parse(Type type, string name)
        {
            name = name == null ? string.Empty : name.Trim();
            foreach (string known in Enum.GetNames(type))
            {
                if (string.Equals(known, name, StringComparison.OrdinalIgnoreCase))
                {
                    return Enum.Parse(type, known);
                }
            }
            throw new ArgumentException("Unknown " + type.Name + ": " + name);
        }
    }
}
