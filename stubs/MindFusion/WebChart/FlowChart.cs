// Stand-in for the MindFusion.WebChart flow-chart renderer: holds a chart's boxes and arrows,
// loaded from the chart's saved text, and draws it as an image with System.Drawing.
// Saved text (LoadFromString):
//   <FlowChart BackColor="#F5F5F5">
//     <Box Id="a" Left="10" Top="10" Width="120" Height="40" Text="..." ToolTip="..." HyperLink="..."
//          Tag="..." FillColor="#DDEEFF" />
//     <Arrow Origin="a" Destination="b" Text="..." />
//   </FlowChart>
// Document units are pixels at ZoomFactor 100.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Xml;

namespace MindFusion.WebChart
{
    public class FlowChart
    {
        private readonly List<Box> boxes = new List<Box>();
        private readonly List<Arrow> arrows = new List<Arrow>();

        public FlowChart()
        {
            BackColor = Color.White;
            AntiAlias = SmoothingMode.Default;
            ZoomFactor = 100;
            DocExtents = new RectangleF(0, 0, 10, 10);
        }

        public List<Box> Boxes
        {
            get { return boxes; }
        }

        public Color BackColor { get; set; }

        public SmoothingMode AntiAlias { get; set; }

        public bool ShowGrid { get; set; }

        /// <summary>Percent: 100 draws one document unit as one pixel.</summary>
        public float ZoomFactor { get; set; }

        /// <summary>The part of the document the image shows.</summary>
        public RectangleF DocExtents { get; set; }

        /// <summary>Replaces the chart by the one saved in the text.</summary>
        public void LoadFromString(string content)
        {
            boxes.Clear();
            arrows.Clear();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(content);
            XmlElement root = doc.DocumentElement;
            if (root.HasAttribute("BackColor"))
            {
                BackColor = ColorTranslator.FromHtml(root.GetAttribute("BackColor"));
            }
            Dictionary<string, Box> byId = new Dictionary<string, Box>();
            foreach (XmlElement e in root.SelectNodes("Box"))
            {
                Box box = new Box();
                box.Id = e.GetAttribute("Id");
                box.BoundingRect = new RectangleF(Number(e, "Left"), Number(e, "Top"), Number(e, "Width"), Number(e, "Height"));
                box.Text = e.GetAttribute("Text");
                box.ToolTip = e.GetAttribute("ToolTip");
                box.HyperLink = e.GetAttribute("HyperLink");
                box.Tag = e.GetAttribute("Tag");
                if (e.HasAttribute("FillColor"))
                {
                    box.FillColor = ColorTranslator.FromHtml(e.GetAttribute("FillColor"));
                }
                boxes.Add(box);
                byId[box.Id] = box;
            }
            foreach (XmlElement e in root.SelectNodes("Arrow"))
            {
                Box origin, destination;
                if (byId.TryGetValue(e.GetAttribute("Origin"), out origin) && byId.TryGetValue(e.GetAttribute("Destination"), out destination))
                {
                    Arrow arrow = new Arrow();
                    arrow.Origin = origin;
                    arrow.Destination = destination;
                    arrow.Text = e.GetAttribute("Text");
                    arrows.Add(arrow);
                }
            }
        }

        private static float Number(XmlElement e, string name)
        {
            string value = e.GetAttribute(name);
            return value.Length == 0 ? 0 : float.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>A rectangle of the image (client) in document units.</summary>
        public RectangleF ClientToDoc(Rectangle rect)
        {
            float scale = ZoomFactor / 100f;
            return new RectangleF(DocExtents.X + rect.X / scale, DocExtents.Y + rect.Y / scale, rect.Width / scale, rect.Height / scale);
        }

        /// <summary>Fits the document to the boxes with a margin around them (no boxes: unchanged).</summary>
        public void FitDocToObjects(float margin)
        {
            if (boxes.Count == 0)
            {
                return;
            }
            RectangleF bounds = boxes[0].BoundingRect;
            foreach (Box box in boxes)
            {
                bounds = RectangleF.Union(bounds, box.BoundingRect);
            }
            bounds.Inflate(margin, margin);
            DocExtents = bounds;
        }

        /// <summary>A document rectangle in the image's pixels.</summary>
        public Rectangle DocToImage(RectangleF rect)
        {
            float scale = ZoomFactor / 100f;
            return Rectangle.Round(new RectangleF((rect.X - DocExtents.X) * scale, (rect.Y - DocExtents.Y) * scale, rect.Width * scale, rect.Height * scale));
        }

        public Bitmap CreateImage()
        {
            float scale = ZoomFactor / 100f;
            int width = Math.Max(1, (int)Math.Ceiling(DocExtents.Width * scale));
            int height = Math.Max(1, (int)Math.Ceiling(DocExtents.Height * scale));
            Bitmap image = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(image))
            using (Font font = new Font(FontFamily.GenericSansSerif, Math.Max(1f, 12f * scale), GraphicsUnit.Pixel))
            using (StringFormat centered = new StringFormat())
            {
                centered.Alignment = StringAlignment.Center;
                centered.LineAlignment = StringAlignment.Center;
                g.SmoothingMode = AntiAlias;
                g.Clear(BackColor);
                if (ShowGrid)
                {
                    using (Pen gridPen = new Pen(Color.Gainsboro))
                    {
                        float step = 20 * scale;
                        for (float x = step; x < width; x += step)
                        {
                            g.DrawLine(gridPen, x, 0, x, height);
                        }
                        for (float y = step; y < height; y += step)
                        {
                            g.DrawLine(gridPen, 0, y, width, y);
                        }
                    }
                }
                using (Pen line = new Pen(Color.DimGray, Math.Max(1f, scale)))
                using (Brush textBrush = new SolidBrush(Color.Black))
                {
                    line.CustomEndCap = new AdjustableArrowCap(4, 4);
                    foreach (Arrow arrow in arrows)
                    {
                        RectangleF from = DocToImage(arrow.Origin.BoundingRect);
                        RectangleF to = DocToImage(arrow.Destination.BoundingRect);
                        PointF start = Edge(from, Center(to));
                        PointF end = Edge(to, Center(from));
                        g.DrawLine(line, start, end);
                        if (arrow.Text.Length > 0)
                        {
                            g.DrawString(arrow.Text, font, textBrush, (start.X + end.X) / 2, (start.Y + end.Y) / 2, centered);
                        }
                    }
                    foreach (Box box in boxes)
                    {
                        Rectangle r = DocToImage(box.BoundingRect);
                        using (Brush fill = new SolidBrush(box.FillColor))
                        {
                            g.FillRectangle(fill, r);
                        }
                        g.DrawRectangle(Pens.DimGray, r);
                        g.DrawString(box.Text, font, textBrush, r, centered);
                    }
                }
            }
            return image;
        }

        private static PointF Center(RectangleF r)
        {
            return new PointF(r.X + r.Width / 2, r.Y + r.Height / 2);
        }

        /// <summary>Where the line from the rectangle's centre towards a point leaves the rectangle.</summary>
        private static PointF Edge(RectangleF r, PointF toward)
        {
            PointF c = Center(r);
            float dx = toward.X - c.X, dy = toward.Y - c.Y;
            if (dx == 0 && dy == 0)
            {
                return c;
            }
            float tx = dx == 0 ? float.MaxValue : (r.Width / 2) / Math.Abs(dx);
            float ty = dy == 0 ? float.MaxValue : (r.Height / 2) / Math.Abs(dy);
            float t = Math.Min(tx, ty);
            return new PointF(c.X + dx * t, c.Y + dy * t);
        }
    }
}
