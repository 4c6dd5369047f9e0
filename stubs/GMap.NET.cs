// Stand-in for GMap.NET (the WinForms map control and its markers, routes, polygons, overlays and
// map providers), written from what this program calls. No tiles are loaded (there is no network):
// GMapControl paints its overlays itself on a blank background in Web Mercator pixel coordinates,
// with System.Drawing doing the drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace GMap.NET
{
    /// <summary>
    /// A geographic point in degrees.
    /// </summary>
    [Serializable]
    public struct PointLatLng
    {
        private double lat;
        private double lng;

        public PointLatLng(double lat, double lng)
        {
            this.lat = lat;
            this.lng = lng;
        }

        public double Lat
        {
            get { return lat; }
            set { lat = value; }
        }

        public double Lng
        {
            get { return lng; }
            set { lng = value; }
        }

        public override string ToString()
        {
            return "{Lat=" + lat + ", Lng=" + lng + "}";
        }
    }

    /// <summary>
    /// A point in pixels.
    /// </summary>
    [Serializable]
    public struct GPoint
    {
        private long x;
        private long y;

        public GPoint(long x, long y)
        {
            this.x = x;
            this.y = y;
        }

        public long X
        {
            get { return x; }
            set { x = value; }
        }

        public long Y
        {
            get { return y; }
            set { y = value; }
        }
    }
}

namespace GMap.NET.MapProviders
{
    /// <summary>
    /// Base of the map providers. Providers only tell which map is shown; no tiles are drawn.
    /// </summary>
    public abstract class GMapProvider
    {
    }

    /// <summary>
    /// Plain map with no tiles, in WGS-84 coordinates.
    /// </summary>
    public class EmptyProvider : GMapProvider
    {
    }

    /// <summary>
    /// Bing satellite imagery, which takes WGS-84 coordinates as they are.
    /// </summary>
    public class BingSatelliteMapProvider : GMapProvider
    {
    }
}

namespace GMap.NET.WindowsForms.Markers
{
    /// <summary>
    /// When a marker's tooltip would be shown. The stand-in control shows no tooltips.
    /// </summary>
    public enum MarkerTooltipMode
    {
        OnMouseOver
    }
}

namespace GMap.NET.WindowsForms
{
    using GMap.NET.MapProviders;
    using GMap.NET.WindowsForms.Markers;

    /// <summary>
    /// A marker on the map. The control sets LocalPosition (its position in control pixels plus
    /// Offset) before it calls OnRender.
    /// </summary>
    [Serializable]
    public abstract class GMapMarker : IDisposable
    {
        public PointLatLng Position;
        public Point Offset;
        public Size Size;
        public string ToolTipText;
        public MarkerTooltipMode ToolTipMode;

        /// <summary>
        /// Top-left corner of the marker in control pixels.
        /// </summary>
        [NonSerialized]
        public Point LocalPosition;

        protected GMapMarker(PointLatLng pos)
        {
            Position = pos;
        }

        /// <summary>
        /// Restores what GetObjectData wrote.
        /// </summary>
        protected GMapMarker(SerializationInfo info, StreamingContext context)
        {
            Position = new PointLatLng(info.GetDouble("Lat"), info.GetDouble("Lng"));
            Offset = new Point(info.GetInt32("OffsetX"), info.GetInt32("OffsetY"));
            ToolTipText = info.GetString("ToolTipText");
        }

        public virtual void OnRender(Graphics g)
        {
        }

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Writes the position, offset and tooltip text.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Lat", Position.Lat);
            info.AddValue("Lng", Position.Lng);
            info.AddValue("OffsetX", Offset.X);
            info.AddValue("OffsetY", Offset.Y);
            info.AddValue("ToolTipText", ToolTipText);
        }
    }

    /// <summary>
    /// A line through its points, drawn with Stroke.
    /// </summary>
    public class GMapRoute
    {
        public string Name;
        public readonly List<PointLatLng> Points = new List<PointLatLng>();
        public Pen Stroke = new Pen(Color.FromArgb(200, Color.Blue), 3);

        /// <summary>
        /// The points are copied.
        /// </summary>
        public GMapRoute(IEnumerable<PointLatLng> points, string name)
        {
            Points.AddRange(points);
            Name = name;
        }
    }

    /// <summary>
    /// A closed ring, filled with Fill and outlined with Stroke.
    /// </summary>
    public class GMapPolygon
    {
        public string Name;
        public readonly List<PointLatLng> Points = new List<PointLatLng>();
        public Pen Stroke = new Pen(Color.FromArgb(200, Color.Red), 2);
        public Brush Fill = new SolidBrush(Color.FromArgb(60, Color.Red));

        /// <summary>
        /// The points are copied.
        /// </summary>
        public GMapPolygon(IEnumerable<PointLatLng> points, string name)
        {
            Points.AddRange(points);
            Name = name;
        }
    }

    /// <summary>
    /// A layer of markers, routes and polygons.
    /// </summary>
    public class GMapOverlay
    {
        public string Id;
        public readonly List<GMapMarker> Markers = new List<GMapMarker>();
        public readonly List<GMapRoute> Routes = new List<GMapRoute>();
        public readonly List<GMapPolygon> Polygons = new List<GMapPolygon>();

        public GMapOverlay(string id)
        {
            Id = id;
        }
    }

    /// <summary>
    /// Map control: paints its overlays in order (polygons, routes, then markers of each) on a
    /// blank background. The mouse wheel zooms and dragging with the left button pans.
    /// Call Invalidate or Refresh after changing the overlays.
    /// </summary>
    public class GMapControl : UserControl
    {
        public readonly List<GMapOverlay> Overlays = new List<GMapOverlay>();
        public GMapProvider MapProvider = new EmptyProvider();

        private PointLatLng position = new PointLatLng(0, 0);
        private double zoom = 1;
        private Point dragStart;
        private bool dragging;

        public GMapControl()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        /// <summary>
        /// The point at the centre of the control.
        /// </summary>
        public PointLatLng Position
        {
            get { return position; }
            set
            {
                position = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Zoom level: the world is 256 * 2^Zoom pixels wide. Kept between 1 and 20.
        /// </summary>
        public double Zoom
        {
            get { return zoom; }
            set
            {
                zoom = Math.Max(1, Math.Min(20, value));
                Invalidate();
            }
        }

        /// <summary>
        /// The control pixel where a point is drawn at the current Position and Zoom.
        /// </summary>
        public GPoint FromLatLngToLocal(PointLatLng p)
        {
            double[] w = ToWorld(p);
            double[] c = ToWorld(position);
            return new GPoint((long)Math.Round(w[0] - c[0] + Width / 2.0), (long)Math.Round(w[1] - c[1] + Height / 2.0));
        }

        private double[] ToWorld(PointLatLng p)
        {
            double size = 256 * Math.Pow(2, zoom);
            double lat = Math.Max(-85.05112878, Math.Min(85.05112878, p.Lat));
            double s = Math.Sin(lat * Math.PI / 180);
            double x = (p.Lng + 180) / 360 * size;
            double y = (0.5 - Math.Log((1 + s) / (1 - s)) / (4 * Math.PI)) * size;
            return new double[] { x, y };
        }

        private PointLatLng FromWorld(double x, double y)
        {
            double size = 256 * Math.Pow(2, zoom);
            double lng = x / size * 360 - 180;
            double lat = 90 - 360 * Math.Atan(Math.Exp((y / size - 0.5) * 2 * Math.PI)) / Math.PI;
            return new PointLatLng(lat, lng);
        }

        private PointF[] ToLocal(List<PointLatLng> points)
        {
            PointF[] pts = new PointF[points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                GPoint p = FromLatLngToLocal(points[i]);
                pts[i] = new PointF(p.X, p.Y);
            }
            return pts;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            foreach (GMapOverlay o in Overlays)
            {
                foreach (GMapPolygon pg in o.Polygons)
                {
                    if (pg.Points.Count < 3)
                    {
                        continue;
                    }
                    PointF[] pts = ToLocal(pg.Points);
                    if (pg.Fill != null)
                    {
                        g.FillPolygon(pg.Fill, pts);
                    }
                    if (pg.Stroke != null)
                    {
                        g.DrawPolygon(pg.Stroke, pts);
                    }
                }
                foreach (GMapRoute r in o.Routes)
                {
                    if (r.Points.Count >= 2 && r.Stroke != null)
                    {
                        g.DrawLines(r.Stroke, ToLocal(r.Points));
                    }
                }
                foreach (GMapMarker m in o.Markers)
                {
                    GPoint p = FromLatLngToLocal(m.Position);
                    m.LocalPosition = new Point((int)p.X + m.Offset.X, (int)p.Y + m.Offset.Y);
                    m.OnRender(g);
                }
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            Zoom = Math.Round(zoom) + (e.Delta > 0 ? 1 : -1);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (e.Button == MouseButtons.Left)
            {
                dragging = true;
                dragStart = e.Location;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging)
            {
                double[] c = ToWorld(position);
                Position = FromWorld(c[0] - (e.X - dragStart.X), c[1] - (e.Y - dragStart.Y));
                dragStart = e.Location;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragging = false;
        }
    }
}
