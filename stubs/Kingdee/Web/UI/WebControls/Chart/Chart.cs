// Stand-in for the charting renderer Kingdee.Web.UI.WebControls.Chart.Chart (outside library): draws
// with System.Drawing what its caller set up: the background brush, the top caption, the legend
// (after InitLegend), the coordinate with its captions, grid and scale (after InitCoordinate), and
// the series (after InitSharp), each as its chart type, with the labels its entities show.
// Data: object[rows, columns]; row 0 holds the category names (from column 1), column 0 the series
// names (from row 1), the other cells the values (text or numbers; an empty or unreadable one counts 0).
// A Pie chart draws its first series as slices of a pie; a Bar chart draws every series as horizontal
// bars; the other charts draw each series as its own type (Line, Area, or else columns).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

namespace Kingdee.Web.UI.WebControls.Chart
{
    public class Chart
    {
        private const int Gap = 6;
        private static readonly Color[] Palette =
        {
            Color.SteelBlue, Color.IndianRed, Color.SeaGreen, Color.Goldenrod,
            Color.MediumPurple, Color.DarkOrange, Color.CadetBlue, Color.Sienna
        };

        private readonly int width;
        private readonly int height;
        private readonly ChartType chartType;
        private bool legendReady;
        private bool coordinateReady;
        private bool sharpReady;
        private double min;
        private double max;

        public Chart(int width, int height, ChartType chartType, ref object[,] data)
        {
            this.width = width;
            this.height = height;
            this.chartType = chartType;
            int rows = data.GetLength(0);
            int columns = data.GetLength(1);
            string[] categories = new string[rows > 0 ? Math.Max(0, columns - 1) : 0];
            for (int c = 0; c < categories.Length; c++)
            {
                categories[c] = Text(data[0, c + 1]);
            }
            Series[] series = new Series[Math.Max(0, rows - 1)];
            double[,] values = new double[series.Length, categories.Length];
            for (int s = 0; s < series.Length; s++)
            {
                series[s] = new Series(columns > 0 ? Text(data[s + 1, 0]) : string.Empty, chartType);
                for (int c = 0; c < categories.Length; c++)
                {
                    double value;
                    double.TryParse(Text(data[s + 1, c + 1]), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                    values[s, c] = value;
                }
            }
            Sharp = new Sharp2D(series, categories, values);
            FontStyle = new Font(FontFamily.GenericSansSerif, 9f);
            TopCaption = new Caption();
            Legend = new Legend();
            Coordinate = new Coordinate();
        }

        public Sharp2D Sharp { get; private set; }

        /// <summary>The font of every text that has none of its own.</summary>
        public Font FontStyle { get; set; }

        /// <summary>The names under the horizontal axis.</summary>
        public Font XFont { get; set; }

        /// <summary>The names beside the vertical axis.</summary>
        public Font YFont { get; set; }

        /// <summary>The labels of the entities.</summary>
        public Font ZFont { get; set; }

        public Font TopCaptionFont { get; set; }

        public Font LegendFont { get; set; }

        /// <summary>The background (none: white).</summary>
        public KDBrush BackBrush { get; set; }

        public Caption TopCaption { get; private set; }

        public Legend Legend { get; private set; }

        /// <summary>The axes: XCaption under the horizontal one, YCaption above the vertical one.</summary>
        public Coordinate Coordinate { get; private set; }

        public void InitLegend()
        {
            legendReady = true;
        }

        public void InitCoordinate()
        {
            coordinateReady = true;
        }

        public void InitSharp()
        {
            Sharp.CreateEntities();
            sharpReady = true;
        }

        public MemoryStream SaveToMemory(ImageFormat format)
        {
            MemoryStream stream = new MemoryStream();
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    Draw(g);
                }
                bitmap.Save(stream, format);
            }
            stream.Position = 0;
            return stream;
        }

        private void Draw(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle all = new Rectangle(0, 0, width, height);
            using (Brush back = BackBrush == null ? new SolidBrush(Color.White) : BackBrush.Create(all))
            {
                g.FillRectangle(back, all);
            }
            Rectangle area = Rectangle.Inflate(all, -Gap, -Gap);
            if (!string.IsNullOrEmpty(TopCaption.Info))
            {
                Font font = TopCaption.FontStyle ?? TopCaptionFont ?? FontStyle;
                SizeF size = g.MeasureString(TopCaption.Info, font);
                g.DrawString(TopCaption.Info, font, Brushes.Black, area.Left + (area.Width - size.Width) / 2, area.Top);
                area = Cut(area, Position.Top, (int)Math.Ceiling(size.Height) + Gap);
            }
            if (legendReady)
            {
                area = DrawLegend(g, area);
            }
            if (chartType == ChartType.Pie)
            {
                if (sharpReady)
                {
                    DrawPie(g, area);
                }
                return;
            }
            Scale();
            if (coordinateReady)
            {
                area = DrawCoordinate(g, area);
            }
            if (sharpReady && area.Width > 0 && area.Height > 0)
            {
                if (chartType == ChartType.Bar)
                {
                    DrawBars(g, area);
                }
                else
                {
                    DrawVertical(g, area);
                }
            }
        }

        #region 图例
        private Rectangle DrawLegend(Graphics g, Rectangle area)
        {
            string[] names = chartType == ChartType.Pie ? Sharp.Categories : SeriesNames();
            if (names.Length == 0)
            {
                return area;
            }
            Font font = LegendFont ?? FontStyle;
            int line = (int)Math.Ceiling(font.GetHeight(g));
            int[] widths = new int[names.Length];
            int total = 0, widest = 0;
            for (int i = 0; i < names.Length; i++)
            {
                widths[i] = line + 4 + (int)Math.Ceiling(g.MeasureString(names[i], font).Width);
                total += widths[i] + (i > 0 ? Gap : 0);
                widest = Math.Max(widest, widths[i]);
            }
            bool across = Legend.Align == Position.Top || Legend.Align == Position.Bottom;
            int size = across ? line + Gap : widest + Gap;
            Rectangle band = Band(area, Legend.Align, size);
            int x = across ? band.Left + (band.Width - total) / 2 : band.Left + (Legend.Align == Position.Right ? Gap : 0);
            int y = across ? band.Top + (Legend.Align == Position.Bottom ? Gap : 0) : band.Top + (band.Height - names.Length * (line + 2)) / 2;
            for (int i = 0; i < names.Length; i++)
            {
                using (Brush brush = new SolidBrush(Palette[i % Palette.Length]))
                {
                    g.FillRectangle(brush, x, y + 2, line - 4, line - 4);
                }
                g.DrawString(names[i], font, Brushes.Black, x + line, y);
                if (across)
                {
                    x += widths[i] + Gap;
                }
                else
                {
                    y += line + 2;
                }
            }
            return Cut(area, Legend.Align, size);
        }

        private string[] SeriesNames()
        {
            string[] names = new string[Sharp.MSeries.Length];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = Sharp.MSeries[i].Name;
            }
            return names;
        }
        #endregion

        #region 坐标
        /// <summary>The value range, from 0 or below to 0 or above, widened to whole steps.</summary>
        private void Scale()
        {
            min = 0;
            max = 0;
            foreach (double value in Sharp.Values)
            {
                min = Math.Min(min, value);
                max = Math.Max(max, value);
            }
            if (max == min)
            {
                max = min + 1;
            }
            double step = Step();
            min = Math.Floor(min / step) * step;
            max = Math.Ceiling(max / step) * step;
        }

        /// <summary>About a fifth of the range: 1, 2 or 5 times a power of ten.</summary>
        private double Step()
        {
            double raw = (max - min) / 5;
            double power = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double f = raw / power;
            return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * power;
        }

        /// <summary>Draws captions, scale, grid and axes; returns the plot area inside the axes.</summary>
        private Rectangle DrawCoordinate(Graphics g, Rectangle area)
        {
            bool horizontal = chartType == ChartType.Bar;
            Font xFont = XFont ?? FontStyle;
            Font yFont = YFont ?? FontStyle;
            Caption yCaption = Coordinate.YCaption;
            if (!string.IsNullOrEmpty(yCaption.Info))
            {
                Font font = yCaption.FontStyle ?? FontStyle;
                g.DrawString(yCaption.Info, font, Brushes.Black, area.Left, area.Top);
                area = Cut(area, Position.Top, (int)Math.Ceiling(font.GetHeight(g)) + Gap);
            }
            Caption xCaption = Coordinate.XCaption;
            if (!string.IsNullOrEmpty(xCaption.Info))
            {
                Font font = xCaption.FontStyle ?? FontStyle;
                SizeF size = g.MeasureString(xCaption.Info, font);
                g.DrawString(xCaption.Info, font, Brushes.Black, area.Left + (area.Width - size.Width) / 2, area.Bottom - size.Height);
                area = Cut(area, Position.Bottom, (int)Math.Ceiling(size.Height) + Gap);
            }
            double step = Step();
            int steps = (int)Math.Round((max - min) / step);
            string[] scale = new string[steps + 1];
            for (int i = 0; i <= steps; i++)
            {
                scale[i] = (min + i * step).ToString("0.##", CultureInfo.InvariantCulture);
            }
            string[] left = horizontal ? Sharp.Categories : scale;
            int leftWidth = 0;
            foreach (string text in left)
            {
                leftWidth = Math.Max(leftWidth, (int)Math.Ceiling(g.MeasureString(text, yFont).Width));
            }
            area = Cut(area, Position.Left, leftWidth + Gap);
            area = Cut(area, Position.Bottom, (int)Math.Ceiling(xFont.GetHeight(g)) + Gap);
            area = Cut(area, Position.Right, Gap);
            if (area.Width <= 0 || area.Height <= 0)
            {
                return area;
            }
            using (Pen grid = new Pen(Color.FromArgb(200, 200, 200)))
            {
                for (int i = 0; i <= steps; i++)
                {
                    double value = min + i * step;
                    if (horizontal)
                    {
                        float x = ValueX(area, value);
                        g.DrawLine(grid, x, area.Top, x, area.Bottom);
                        DrawCentered(g, scale[i], xFont, x, area.Bottom + Gap / 2 + xFont.GetHeight(g) / 2);
                    }
                    else
                    {
                        float y = ValueY(area, value);
                        g.DrawLine(grid, area.Left, y, area.Right, y);
                        SizeF size = g.MeasureString(scale[i], yFont);
                        g.DrawString(scale[i], yFont, Brushes.Black, area.Left - Gap / 2 - size.Width, y - size.Height / 2);
                    }
                }
            }
            int n = Sharp.Categories.Length;
            for (int c = 0; c < n; c++)
            {
                string name = Sharp.Categories[c];
                if (horizontal)
                {
                    float y = area.Top + (c + 0.5f) * area.Height / n;
                    SizeF size = g.MeasureString(name, yFont);
                    g.DrawString(name, yFont, Brushes.Black, area.Left - Gap / 2 - size.Width, y - size.Height / 2);
                }
                else
                {
                    DrawCentered(g, name, xFont, area.Left + (c + 0.5f) * area.Width / n, area.Bottom + Gap / 2 + xFont.GetHeight(g) / 2);
                }
            }
            g.DrawLine(Pens.Black, area.Left, area.Top, area.Left, area.Bottom);
            g.DrawLine(Pens.Black, area.Left, area.Bottom, area.Right, area.Bottom);
            return area;
        }

        private float ValueY(Rectangle plot, double value)
        {
            return (float)(plot.Bottom - (value - min) / (max - min) * plot.Height);
        }

        private float ValueX(Rectangle plot, double value)
        {
            return (float)(plot.Left + (value - min) / (max - min) * plot.Width);
        }
        #endregion

        #region 图形
        /// <summary>Columns, lines and areas over the categories from left to right.</summary>
        private void DrawVertical(Graphics g, Rectangle plot)
        {
            int n = Sharp.Categories.Length;
            if (n == 0)
            {
                return;
            }
            float slot = plot.Width / (float)n;
            int columns = 0;
            foreach (Series series in Sharp.MSeries)
            {
                if (series.CType != ChartType.Line && series.CType != ChartType.Area)
                {
                    columns++;
                }
            }
            float barWidth = slot * 0.7f / Math.Max(1, columns);
            float zero = ValueY(plot, 0);
            // 面积在下，柱在中，线在上
            for (int s = 0; s < Sharp.MSeries.Length; s++)
            {
                if (Sharp.MSeries[s].CType == ChartType.Area)
                {
                    PointF[] points = new PointF[n + 2];
                    for (int c = 0; c < n; c++)
                    {
                        points[c + 1] = new PointF(plot.Left + (c + 0.5f) * slot, ValueY(plot, Sharp.Values[s, c]));
                    }
                    points[0] = new PointF(points[1].X, zero);
                    points[n + 1] = new PointF(points[n].X, zero);
                    Color color = Palette[s % Palette.Length];
                    using (Brush brush = new SolidBrush(Color.FromArgb(160, color)))
                    using (Pen pen = new Pen(color))
                    {
                        g.FillPolygon(brush, points);
                        g.DrawPolygon(pen, points);
                    }
                }
            }
            int column = 0;
            for (int s = 0; s < Sharp.MSeries.Length; s++)
            {
                ChartType type = Sharp.MSeries[s].CType;
                if (type == ChartType.Line || type == ChartType.Area)
                {
                    continue;
                }
                using (Brush brush = new SolidBrush(Palette[s % Palette.Length]))
                {
                    for (int c = 0; c < n; c++)
                    {
                        float x = plot.Left + c * slot + slot * 0.15f + column * barWidth;
                        float y = ValueY(plot, Sharp.Values[s, c]);
                        g.FillRectangle(brush, x, Math.Min(y, zero), barWidth, Math.Abs(zero - y));
                    }
                }
                column++;
            }
            for (int s = 0; s < Sharp.MSeries.Length; s++)
            {
                if (Sharp.MSeries[s].CType == ChartType.Line)
                {
                    PointF[] points = new PointF[n];
                    for (int c = 0; c < n; c++)
                    {
                        points[c] = new PointF(plot.Left + (c + 0.5f) * slot, ValueY(plot, Sharp.Values[s, c]));
                    }
                    using (Pen pen = new Pen(Palette[s % Palette.Length], 2f))
                    using (Brush brush = new SolidBrush(Palette[s % Palette.Length]))
                    {
                        if (n > 1)
                        {
                            g.DrawLines(pen, points);
                        }
                        foreach (PointF point in points)
                        {
                            g.FillEllipse(brush, point.X - 3, point.Y - 3, 6, 6);
                        }
                    }
                }
            }
            column = 0;
            for (int s = 0; s < Sharp.MSeries.Length; s++)
            {
                ChartType type = Sharp.MSeries[s].CType;
                bool isColumn = type != ChartType.Line && type != ChartType.Area;
                for (int c = 0; c < n; c++)
                {
                    float x = isColumn ? plot.Left + c * slot + slot * 0.15f + (column + 0.5f) * barWidth : plot.Left + (c + 0.5f) * slot;
                    DrawLabel(g, Sharp.Entities[s, c], x, ValueY(plot, Sharp.Values[s, c]) - 8);
                }
                if (isColumn)
                {
                    column++;
                }
            }
        }

        /// <summary>Horizontal bars, the categories from top to bottom.</summary>
        private void DrawBars(Graphics g, Rectangle plot)
        {
            int n = Sharp.Categories.Length;
            int count = Sharp.MSeries.Length;
            if (n == 0 || count == 0)
            {
                return;
            }
            float slot = plot.Height / (float)n;
            float barHeight = slot * 0.7f / count;
            float zero = ValueX(plot, 0);
            for (int s = 0; s < count; s++)
            {
                using (Brush brush = new SolidBrush(Palette[s % Palette.Length]))
                {
                    for (int c = 0; c < n; c++)
                    {
                        float y = plot.Top + c * slot + slot * 0.15f + s * barHeight;
                        float x = ValueX(plot, Sharp.Values[s, c]);
                        g.FillRectangle(brush, Math.Min(x, zero), y, Math.Abs(x - zero), barHeight);
                        Entity entity = Sharp.Entities[s, c];
                        if (entity.ShowInfo)
                        {
                            Font font = ZFont ?? FontStyle;
                            g.DrawString(entity.Label, font, Brushes.Black, Math.Max(x, zero) + 2, y + (barHeight - font.GetHeight(g)) / 2);
                        }
                    }
                }
            }
        }

        /// <summary>The first series as slices from StartAngle clockwise; a slice moves Offset pixels out.</summary>
        private void DrawPie(Graphics g, Rectangle area)
        {
            if (Sharp.MSeries.Length == 0)
            {
                return;
            }
            double total = 0;
            for (int c = 0; c < Sharp.Categories.Length; c++)
            {
                total += Math.Max(0, Sharp.Values[0, c]);
            }
            float radius = Math.Min(area.Width, area.Height) / 2f * 0.85f * Sharp.Zoom;
            if (total <= 0 || radius <= 0)
            {
                return;
            }
            PointF center = new PointF(area.Left + area.Width / 2f, area.Top + area.Height / 2f);
            float angle = Sharp.StartAngle;
            for (int c = 0; c < Sharp.Categories.Length; c++)
            {
                double value = Sharp.Values[0, c];
                if (value <= 0)
                {
                    continue;
                }
                float sweep = (float)(value / total * 360);
                Entity entity = Sharp.Entities[0, c];
                double middle = (angle + sweep / 2) * Math.PI / 180;
                float dx = (float)(Math.Cos(middle) * entity.Offset);
                float dy = (float)(Math.Sin(middle) * entity.Offset);
                using (Brush brush = new SolidBrush(Palette[c % Palette.Length]))
                {
                    g.FillPie(brush, center.X - radius + dx, center.Y - radius + dy, 2 * radius, 2 * radius, angle, sweep);
                    g.DrawPie(Pens.White, center.X - radius + dx, center.Y - radius + dy, 2 * radius, 2 * radius, angle, sweep);
                }
                float reach = radius * 0.65f + entity.Offset;
                DrawLabel(g, entity, center.X + (float)(Math.Cos(middle) * reach), center.Y + (float)(Math.Sin(middle) * reach));
                angle += sweep;
            }
        }

        private void DrawLabel(Graphics g, Entity entity, float x, float y)
        {
            if (entity.ShowInfo)
            {
                DrawCentered(g, entity.Label, ZFont ?? FontStyle, x, y);
            }
        }
        #endregion

        private static void DrawCentered(Graphics g, string text, Font font, float x, float y)
        {
            SizeF size = g.MeasureString(text, font);
            g.DrawString(text, font, Brushes.Black, x - size.Width / 2, y - size.Height / 2);
        }

        /// <summary>The strip of size pixels along one side of area.</summary>
        private static Rectangle Band(Rectangle area, Position side, int size)
        {
            switch (side)
            {
                case Position.Top: return new Rectangle(area.Left, area.Top, area.Width, size);
                case Position.Bottom: return new Rectangle(area.Left, area.Bottom - size, area.Width, size);
                case Position.Left: return new Rectangle(area.Left, area.Top, size, area.Height);
                default: return new Rectangle(area.Right - size, area.Top, size, area.Height);
            }
        }

        /// <summary>What is left of area without the strip of size pixels along one side.</summary>
        private static Rectangle Cut(Rectangle area, Position side, int size)
        {
            switch (side)
            {
                case Position.Top: return new Rectangle(area.Left, area.Top + size, area.Width, area.Height - size);
                case Position.Bottom: return new Rectangle(area.Left, area.Top, area.Width, area.Height - size);
                case Position.Left: return new Rectangle(area.Left + size, area.Top, area.Width - size, area.Height);
                default: return new Rectangle(area.Left, area.Top, area.Width - size, area.Height);
            }
        }

        private static string Text(object value)
        {
            return value == null ? string.Empty : value.ToString().Trim();
        }
    }
}
