using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using DotSpatial.Data;
using DotSpatial.Topology;
using GMap.NET;
using GMap.NET.WindowsForms;
using Map__text.CustomMarkers;

namespace Map__text
{
    /// <summary>
    /// The map window and the program's main window. The tools draw their imported tables here and
    /// join their points with the 小班 polygons opened from the 文件 menu.
    /// </summary>
    public partial class 林业病虫害地理信息系统 : Form
    {
        public GMapOverlay importKmlPointOverlay = new GMapOverlay("importKmlPoint");
        public GMapOverlay importKmlLineOverlay = new GMapOverlay("importKmlLine");
        public GMapOverlay importKmlPolygonOverlay = new GMapOverlay("importKmlPolygon");

        /// <summary>
        /// The 小班 polygon shapefile opened with openshp; null until one is opened.
        /// </summary>
        public FeatureSet shp;

        private GMapOverlay shpOverlay = new GMapOverlay("shp");

        public 林业病虫害地理信息系统()
        {
            InitializeComponent();
            MainMap.Overlays.Add(shpOverlay);
            MainMap.Overlays.Add(importKmlPolygonOverlay);
            MainMap.Overlays.Add(importKmlLineOverlay);
            MainMap.Overlays.Add(importKmlPointOverlay);
            MainMap.Position = new PointLatLng(35, 105);
            MainMap.Zoom = 4;
        }

        /// <summary>
        /// Draws the point table into importKmlPointOverlay; GCJ-02 unless the map is Bing satellite.
        /// </summary>
        public void datatabletopoint(DataTable dt)
        {
            datatabletopoint(dt, !(MainMap.MapProvider is GMap.NET.MapProviders.BingSatelliteMapProvider), importKmlPointOverlay);
        }

        /// <summary>
        /// Draws the line table into importKmlLineOverlay; GCJ-02 unless the map is Bing satellite.
        /// </summary>
        public void datatabletopline(DataTable dt)
        {
            datatabletopline(dt, !(MainMap.MapProvider is GMap.NET.MapProviders.BingSatelliteMapProvider), importKmlLineOverlay);
        }

        /// <summary>
        /// Draws the polygon table into importKmlPolygonOverlay; GCJ-02 unless the map is Bing
        /// satellite.
        /// </summary>
        public void datatabletopolygon(DataTable dt)
        {
            datatabletopolygon(dt, !(MainMap.MapProvider is GMap.NET.MapProviders.BingSatelliteMapProvider), importKmlPolygonOverlay);
        }

        /// <summary>
        /// Replaces the overlay's markers with one GMapMarkerBS per row that has a 经度 and 纬度:
        /// icon from 正常图标链接, tooltip 名称, attributeDr the row, ID the row's index.
        /// toGcj moves WGS-84 coordinates to GCJ-02.
        /// </summary>
        public void datatabletopoint(DataTable dt, bool toGcj, GMapOverlay overlay)
        {
            overlay.Markers.Clear();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                double lng;
                double lat;
                if (!TryParse(dr["经度"], out lng) || !TryParse(dr["纬度"], out lat))
                {
                    continue;
                }
                PointLatLng p = toGcj ? WgsToGcj(lat, lng) : new PointLatLng(lat, lng);
                GMapMarkerBS marker = new GMapMarkerBS(p, dr["正常图标链接"].ToString(), i);
                marker.attributeDr = dr;
                marker.ToolTipText = dr["名称"].ToString();
                overlay.Markers.Add(marker);
            }
            ShowDrawn();
        }

        /// <summary>
        /// Replaces the overlay's routes with one GMapRoute per row whose 坐标 has two points or more.
        /// </summary>
        public void datatabletopline(DataTable dt, bool toGcj, GMapOverlay overlay)
        {
            overlay.Routes.Clear();
            foreach (DataRow dr in dt.Rows)
            {
                List<PointLatLng> points = ParseCoordinates(dr["坐标"].ToString(), toGcj);
                if (points.Count >= 2)
                {
                    overlay.Routes.Add(new GMapRoute(points, dr["名称"].ToString()));
                }
            }
            ShowDrawn();
        }

        /// <summary>
        /// Replaces the overlay's polygons with one GMapPolygon per row whose 坐标 has three points
        /// or more.
        /// </summary>
        public void datatabletopolygon(DataTable dt, bool toGcj, GMapOverlay overlay)
        {
            overlay.Polygons.Clear();
            foreach (DataRow dr in dt.Rows)
            {
                List<PointLatLng> points = ParseCoordinates(dr["坐标"].ToString(), toGcj);
                if (points.Count >= 3)
                {
                    overlay.Polygons.Add(new GMapPolygon(points, dr["名称"].ToString()));
                }
            }
            ShowDrawn();
        }

        /// <summary>
        /// Joins points with the 小班 polygons of shp. Each point (经度 + dx, 纬度 + dy, then to
        /// GCJ-02 when toGcj) that falls in a polygon gives one row: the template's columns filled
        /// from that polygon's attributes, then the point table's columns. A point column whose name
        /// is already taken gets "_点" appended. A point in several polygons takes the first.
        /// </summary>
        public DataTable GetDatatableRowPointInShpPolygonDt(DataTable points, bool toGcj, DataTable template, double dx, double dy)
        {
            DataTable result = template.Clone();
            List<string> pointColumns = new List<string>();
            foreach (DataColumn c in points.Columns)
            {
                string name = c.ColumnName;
                while (result.Columns.Contains(name))
                {
                    name = name + "_点";
                }
                result.Columns.Add(name, c.DataType);
                pointColumns.Add(name);
            }

            foreach (DataRow pr in points.Rows)
            {
                double lng;
                double lat;
                if (!TryParse(pr["经度"], out lng) || !TryParse(pr["纬度"], out lat))
                {
                    continue;
                }
                lng = lng + dx;
                lat = lat + dy;
                if (toGcj)
                {
                    PointLatLng g = WgsToGcj(lat, lng);
                    lat = g.Lat;
                    lng = g.Lng;
                }
                Coordinate c = new Coordinate(lng, lat);
                foreach (Feature f in shp.Features)
                {
                    if (!f.BasicGeometry.Intersects(c))
                    {
                        continue;
                    }
                    DataRow row = result.NewRow();
                    foreach (DataColumn tc in template.Columns)
                    {
                        if (f.DataRow.Table.Columns.Contains(tc.ColumnName))
                        {
                            row[tc.ColumnName] = f.DataRow[tc.ColumnName];
                        }
                    }
                    for (int i = 0; i < points.Columns.Count; i++)
                    {
                        row[pointColumns[i]] = pr[i];
                    }
                    result.Rows.Add(row);
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Opens a 小班 polygon shapefile into shp and draws its polygons in an overlay of their own.
        /// </summary>
        public void openshp(string shpPath)
        {
            shp = FeatureSet.Open(shpPath);
            shpOverlay.Polygons.Clear();
            foreach (Feature f in shp.Features)
            {
                for (int n = 0; n < f.BasicGeometry.NumGeometries; n++)
                {
                    List<PointLatLng> points = new List<PointLatLng>();
                    foreach (Coordinate c in f.BasicGeometry.GetGeometryN(n).Coordinates)
                    {
                        points.Add(new PointLatLng(c.Y, c.X));
                    }
                    GMapPolygon polygon = new GMapPolygon(points, "小班");
                    polygon.Stroke = new System.Drawing.Pen(System.Drawing.Color.DarkGreen, 1);
                    polygon.Fill = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(50, System.Drawing.Color.Green));
                    shpOverlay.Polygons.Add(polygon);
                }
            }
            ShowDrawn();
        }

        /// <summary>
        /// Reads a number written with "." as decimal mark.
        /// </summary>
        private static bool TryParse(object value, out double d)
        {
            return double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        }

        /// <summary>
        /// Reads KML coordinates: "lon,lat[,alt]" tuples separated by white space. Tuples that are
        /// not numbers are skipped.
        /// </summary>
        private static List<PointLatLng> ParseCoordinates(string text, bool toGcj)
        {
            List<PointLatLng> points = new List<PointLatLng>();
            foreach (string tuple in text.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = tuple.Split(',');
                double lng;
                double lat;
                if (parts.Length < 2 || !TryParse(parts[0], out lng) || !TryParse(parts[1], out lat))
                {
                    continue;
                }
                points.Add(toGcj ? WgsToGcj(lat, lng) : new PointLatLng(lat, lng));
            }
            return points;
        }

        /// <summary>
        /// The public WGS-84 to GCJ-02 offset (Krasovsky ellipsoid). Points outside China's
        /// rectangle are left as they are.
        /// </summary>
        private static PointLatLng WgsToGcj(double lat, double lng)
        {
            if (lng < 72.004 || lng > 137.8347 || lat < 0.8293 || lat > 55.8271)
            {
                return new PointLatLng(lat, lng);
            }
            const double a = 6378245.0;
            const double ee = 0.00669342162296594323;
            double x = lng - 105.0;
            double y = lat - 35.0;
            double dLat = -100.0 + 2.0 * x + 3.0 * y + 0.2 * y * y + 0.1 * x * y + 0.2 * Math.Sqrt(Math.Abs(x));
            dLat += (20.0 * Math.Sin(6.0 * x * Math.PI) + 20.0 * Math.Sin(2.0 * x * Math.PI)) * 2.0 / 3.0;
            dLat += (20.0 * Math.Sin(y * Math.PI) + 40.0 * Math.Sin(y / 3.0 * Math.PI)) * 2.0 / 3.0;
            dLat += (160.0 * Math.Sin(y / 12.0 * Math.PI) + 320.0 * Math.Sin(y * Math.PI / 30.0)) * 2.0 / 3.0;
            double dLng = 300.0 + x + 2.0 * y + 0.1 * x * x + 0.1 * x * y + 0.1 * Math.Sqrt(Math.Abs(x));
            dLng += (20.0 * Math.Sin(6.0 * x * Math.PI) + 20.0 * Math.Sin(2.0 * x * Math.PI)) * 2.0 / 3.0;
            dLng += (20.0 * Math.Sin(x * Math.PI) + 40.0 * Math.Sin(x / 3.0 * Math.PI)) * 2.0 / 3.0;
            dLng += (150.0 * Math.Sin(x / 12.0 * Math.PI) + 300.0 * Math.Sin(x / 30.0 * Math.PI)) * 2.0 / 3.0;
            double radLat = lat / 180.0 * Math.PI;
            double magic = Math.Sin(radLat);
            magic = 1 - ee * magic * magic;
            double sqrtMagic = Math.Sqrt(magic);
            dLat = (dLat * 180.0) / ((a * (1 - ee)) / (magic * sqrtMagic) * Math.PI);
            dLng = (dLng * 180.0) / (a / sqrtMagic * Math.Cos(radLat) * Math.PI);
            return new PointLatLng(lat + dLat, lng + dLng);
        }

        /// <summary>
        /// Centres the map on everything drawn and takes the largest zoom that shows it all.
        /// </summary>
        private void ShowDrawn()
        {
            List<PointLatLng> all = new List<PointLatLng>();
            foreach (GMapOverlay o in MainMap.Overlays)
            {
                foreach (GMapMarker m in o.Markers)
                {
                    all.Add(m.Position);
                }
                foreach (GMapRoute r in o.Routes)
                {
                    all.AddRange(r.Points);
                }
                foreach (GMapPolygon pg in o.Polygons)
                {
                    all.AddRange(pg.Points);
                }
            }
            if (all.Count == 0)
            {
                MainMap.Refresh();
                return;
            }
            double minLat = double.MaxValue, maxLat = double.MinValue, minLng = double.MaxValue, maxLng = double.MinValue;
            foreach (PointLatLng p in all)
            {
                minLat = Math.Min(minLat, p.Lat);
                maxLat = Math.Max(maxLat, p.Lat);
                minLng = Math.Min(minLng, p.Lng);
                maxLng = Math.Max(maxLng, p.Lng);
            }
            MainMap.Position = new PointLatLng((minLat + maxLat) / 2, (minLng + maxLng) / 2);
            int margin = 40;
            for (int z = 18; z >= 1; z--)
            {
                MainMap.Zoom = z;
                GPoint topLeft = MainMap.FromLatLngToLocal(new PointLatLng(maxLat, minLng));
                GPoint bottomRight = MainMap.FromLatLngToLocal(new PointLatLng(minLat, maxLng));
                if (topLeft.X >= margin && topLeft.Y >= margin && bottomRight.X <= MainMap.Width - margin && bottomRight.Y <= MainMap.Height - margin)
                {
                    break;
                }
            }
            MainMap.Refresh();
        }

        private void 打开小班图层ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                openshp(openFileDialog1.FileName);
            }
        }

        private void 退出ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void 数据导入查询分析ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WindowsFormsApplication1.数据导入查询分析 f = new WindowsFormsApplication1.数据导入查询分析();
            f.buggis = this;
            f.Show();
        }

        private void 数据导入与融合ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WindowsFormsApplication1.dataImport f = new WindowsFormsApplication1.dataImport();
            f.buggis = this;
            f.Show();
        }

        private void kml转access数据库查询ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WindowsFormsApplication1.kml转access数据库查询 f = new WindowsFormsApplication1.kml转access数据库查询();
            f.buggis = this;
            f.Show();
        }
    }
}
