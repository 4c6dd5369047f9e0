/*
 * Builds buffer polygons around one or more polylines with DotSpatial, then uses them to export
 * KML or to test whether a point lies near a line. Each constructor only fills lineCoordinate,
 * adding one coordinate list per line, from a coordinate list, KML text, several KML texts or map
 * points. Throughout, Coordinate.X holds longitude and Y holds latitude. Buffers are not cached:
 * every export and every point test rebuilds each line's buffer through
 * getlinebufferPolygon(List<Coordinate>).
 */
using System;
using System.Collections.Generic;

using GMap.NET;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;

using System.Windows.Forms;

using DotSpatial.Topology;
using DotSpatial.Data;
using DotSpatial.Topology.Algorithm;
using DotSpatial.Analysis;
using SharpKml.Dom;
using SharpKml.Base;
using GMap.NET.MapProviders;
using System.Text.RegularExpressions;
using KML处理专家;

namespace 大奇地图
{
    /// <summary>
    /// 线缓冲区
    /// </summary>
    public class linebuffer
    {
        /// <summary>
        /// 单线的坐标列表
        /// </summary>
        public List<GMap.NET.PointLatLng> bufferPolygon = new List<PointLatLng>();

        /// <summary>
        /// Holds one entry per polyline. Every constructor appends to it, and BufferPolygotokml and
        /// isPointInThisLineBuffer iterate over all entries.
        /// </summary>
        public List<List<Coordinate>> lineCoordinate = new List<List<Coordinate>>();

        
        /// <summary>
        /// Buffer width in the coordinates' own units (degrees). Only the Coordinate overload of
        /// getlinebufferPolygon reads it; the PointLatLng overload passes its own literal 0.001.
        /// </summary>
        public double bufferdistance = 0.001;
        /// <summary>
        /// 
        /// </summary>
        /// <param name="lcd">线坐标</param>
        public linebuffer(List<Coordinate> lcd)
        {
            lineCoordinate.Add(lcd);
        }

        /// <summary>
        /// 根据已知kml文件生成
        /// </summary>
        /// <param name="kmltext"></param>
        public linebuffer(string kmltext)
        {
            // The pattern only matches an opening tag written exactly as <Placemark>, so a
            // Placemark with attributes is skipped. Singleline lets the lazy .*? cross line breaks
            // and stop at the first closing tag.
            Regex rPlacemark = new Regex(@"<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection mcPlacemarkCollection = rPlacemark.Matches(kmltext);
            foreach (Match mcPlacemark in mcPlacemarkCollection)
            {
                string placemarkstr = mcPlacemark.Groups[1].Value.ToString();
                Regex rLineString = new Regex(@"<LineString>(.*?)</LineString>", RegexOptions.Singleline);
                // Only placemarks that contain a LineString are kept; any other placemark adds
                // nothing.
                if (rLineString.Matches(placemarkstr).Count != 0)
                {
                    List<Coordinate> cols = new List<Coordinate>();
                    Regex r = new Regex(@"<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                    MatchCollection mc = r.Matches(placemarkstr);

                    Regex rname = new Regex(@"<name>(.*?)</name>", RegexOptions.Multiline);rname.Matches(placemarkstr);
                   
                    foreach (Match m in mc)
                    {
                        // Splitting on each character of Environment.NewLine leaves empty pieces
                        // between CR and LF. The empty check below discards these, along with the
                        // gaps from doubled spaces.
                        foreach (string s in m.Groups[1].Value.ToString().Trim().Split(Environment.NewLine.ToCharArray()))
                        {
                            string[] sarr = s.Split(' ');

                            for (int i = 0; i < sarr.Length; i++)
                            {
                                if (sarr[i].ToString() != "")
                                {
                                    string[] newarr = sarr[i].Split(',');
                                    Coordinate c = new Coordinate(Convert.ToDouble(newarr[0]), Convert.ToDouble(newarr[1]));
                                    cols.Add(c);
                                }
                            }
                        }


                    }

                    // All coordinates blocks inside one placemark are merged into a single line.
                    lineCoordinate.Add(cols);
                }
            }
        }
        public linebuffer(List<string> kmltextList)
        {
            // Applies the same parsing as the single-text constructor to each text in turn, so
            // lines from all texts gather in one list.
            foreach(string kmltext in kmltextList)
            {
                Regex rPlacemark = new Regex(@"<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
                MatchCollection mcPlacemarkCollection = rPlacemark.Matches(kmltext);
                foreach (Match mcPlacemark in mcPlacemarkCollection)
                {
                    string placemarkstr = mcPlacemark.Groups[1].Value.ToString();
                    Regex rLineString = new Regex(@"<LineString>(.*?)</LineString>", RegexOptions.Singleline);
                    if (rLineString.Matches(placemarkstr).Count != 0)
                    {
                        List<Coordinate> cols = new List<Coordinate>();
                        Regex r = new Regex(@"<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                        MatchCollection mc = r.Matches(placemarkstr);

                        Regex rname = new Regex(@"<name>(.*?)</name>", RegexOptions.Multiline); rname.Matches(placemarkstr);

                        foreach (Match m in mc)
                        {
                            foreach (string s in m.Groups[1].Value.ToString().Trim().Split(Environment.NewLine.ToCharArray()))
                            {
                                string[] sarr = s.Split(' ');

                                for (int i = 0; i < sarr.Length; i++)
                                {
                                    if (sarr[i].ToString() != "")
                                    {
                                        string[] newarr = sarr[i].Split(',');
                                        Coordinate c = new Coordinate(Convert.ToDouble(newarr[0]), Convert.ToDouble(newarr[1]));
                                        cols.Add(c);
                                    }
                                }
                            }


                        }

                        lineCoordinate.Add(cols);
                    }
                }
            }
        }
        public linebuffer(List<PointLatLng> plls)
        {
            List<Coordinate> cols = new List<Coordinate>();
            foreach (PointLatLng p in plls)
            {
                // PointLatLng stores latitude first, so the values are swapped to keep X as
                // longitude.
                Coordinate c = new Coordinate(p.Lng,p.Lat);
                cols.Add(c);
            }

            lineCoordinate.Add(cols);

        }

        /// <summary>
        /// 获取线范围内的缓冲区
        /// </summary>
        /// <param name="plls"></param>
        /// <returns></returns>
        public GMapPolygon getlinebufferPolygon(List<PointLatLng> plls)
        {
            FeatureSet fs = new FeatureSet(FeatureType.Line);
            FeatureSet fsbuffer = new FeatureSet();

            List<Coordinate> cols = new List<Coordinate>();
            foreach (PointLatLng p in plls)
            {
                Coordinate c = new Coordinate(p.Lng, p.Lat);
                cols.Add(c);
            }

            DotSpatial.Topology.LineString ls=new DotSpatial.Topology.LineString(cols);

            fs.AddFeature(ls);

            // Unlike the Coordinate overload, this one fixes the width at 0.001 whatever
            // bufferdistance holds.
            DotSpatial.Analysis.Buffer.AddBuffer(fs, 0.001, fsbuffer, null);

            List<double> xList = new List<double>();
            List<double> yList = new List<double>();

             // fsbuffer.Vertex is a flat array of interleaved x,y values: even indices are
             // longitudes and odd ones are latitudes. For example, [116.1, 39.9, 116.2, 39.95]
             // gives the points (39.9, 116.1) and (39.95, 116.2).
             for (int i = 0; i < fsbuffer.Vertex.Length; i++)
            {
                if (i % 2 == 0)
                {
                    xList.Add(fsbuffer.Vertex[i]);
                }
                else
                {
                    yList.Add(fsbuffer.Vertex[i]);
                }
            }

            GMapPolygon gmap = new GMapPolygon(bufferPolygon, "buffer");
            for (int i = 0; i < xList.Count; i++)
            {
                var point = new GMap.NET.PointLatLng();
                point.Lat = yList[i];
                point.Lng = xList[i];
                gmap.Points.Add(point);
            }

            return gmap;
        }

        /// <summary>
        /// 获取线范围内的缓冲区
        /// </summary>
        /// <param name="cl"></param>
        /// <returns></returns>
        public List<Coordinate> getlinebufferPolygonCoordinates(List<Coordinate> cl)
        {
            List<Coordinate> cl1 = new List<Coordinate>();
            // Resolves to the List<Coordinate> overload, so the width comes from bufferdistance.
            // The loop then turns the result back into X = longitude, Y = latitude.
            GMap.NET.WindowsForms.GMapPolygon buffer = getlinebufferPolygon(cl);
            foreach (GMap.NET.PointLatLng p in buffer.Points)
            {
                Coordinate c = new Coordinate(p.Lng, p.Lat);
                cl1.Add(c);
            }

            return cl1;
        }

        /// <summary>
        /// 多边形导出kml
        /// </summary>
        public string BufferPolygotokml()
        {
            Document doc = new Document();
            //style
            byte alpha = 150;
            byte b = 150;
            byte g = 150;
            byte r = 100;
            // One shared style for all placemarks. Each placemark refers to it by the relative URL
            // #randomColorIcon, so this Id and the StyleUrl below must stay in step.
            Style newStyle = new Style();
            newStyle.Id = "randomColorIcon";
            newStyle.Polygon = new PolygonStyle();
            newStyle.Polygon.ColorMode = ColorMode.Normal;
            // The arguments go in alpha, blue, green, red order, matching KML's aabbggrr colour
            // layout. An alpha of 150 out of 255 makes the fill semi-transparent.
            newStyle.Polygon.Color = new Color32(alpha, b, g, r);

            doc.AddStyle(newStyle);

            foreach (List<Coordinate> cl in lineCoordinate)
            {
                SharpKml.Dom.Placemark placemarkpolygon = new SharpKml.Dom.Placemark();
                SharpKml.Dom.Polygon polygon2 = new SharpKml.Dom.Polygon();
                polygon2.OuterBoundary = new OuterBoundary();
                polygon2.OuterBoundary.LinearRing = new SharpKml.Dom.LinearRing();
                polygon2.OuterBoundary.LinearRing.Coordinates = new SharpKml.Dom.CoordinateCollection();


                // Each line's buffer is rebuilt here. SharpKml's Vector takes latitude first, so
                // c.Y comes before c.X, with altitude 0.
                foreach (Coordinate c in getlinebufferPolygonCoordinates(cl))
                {
                    polygon2.OuterBoundary.LinearRing.Coordinates.Add(new SharpKml.Base.Vector(c.Y, c.X, 0));

                }

                placemarkpolygon.Geometry = polygon2;

                placemarkpolygon.StyleUrl = new Uri("#randomColorIcon", UriKind.Relative);

                doc.AddFeature(placemarkpolygon);
                
            }

            Kml kml = new Kml();
            kml.Feature = doc;

            Serializer serializer = new Serializer();
            // Serialize writes the output into serializer.Xml, so Xml is read only after this
            // call.
            serializer.Serialize(kml);

            return serializer.Xml;
        }

        /// <summary>
        /// 点是否在线缓冲内
        /// </summary>
        /// <returns></returns>
        public bool isPointInThisLineBuffer(Coordinate c)
        {
            bool res = false;

            // The loop does not stop at the first hit. The result is true when the point lies in
            // the buffer ring of any line, and false when lineCoordinate is empty.
            foreach (List<Coordinate> cl in lineCoordinate)
            {
                if (CgAlgorithms.IsPointInRing(c, getlinebufferPolygonCoordinates(cl)))
                {
                    res = true;
                }
            }

            return res;
        }
        public bool isPointInThisLineBuffer(PointLatLng p)
        {
            // Longitude goes to X to match the stored line coordinates.
            Coordinate c = new Coordinate(p.Lng, p.Lat);
            bool res = false;

            foreach (List<Coordinate> cl in lineCoordinate)
            {
                if (CgAlgorithms.IsPointInRing(c, getlinebufferPolygonCoordinates(cl)))
                {
                    res = true;
                }
            }

            return res;
        }

        public bool isPointInThisLineBuffer(double xlng, double ylat)
        {
            // Arguments are longitude then latitude, matching the X and Y of the stored lines.
            Coordinate c = new Coordinate(xlng, ylat);
            bool res = false;

            foreach (List<Coordinate> cl in lineCoordinate)
            {
                if (CgAlgorithms.IsPointInRing(c, getlinebufferPolygonCoordinates(cl)))
                {
                    res = true;
                }
            }

            return res;
        }

        /// <summary>
        /// 获取线范围内的缓冲区
        /// </summary>
        /// <param name="cl"></param>
        /// <returns></returns>
        public GMapPolygon getlinebufferPolygon(List<Coordinate> cl)
        {
            FeatureSet fs = new FeatureSet(FeatureType.Line);
            FeatureSet fsbuffer = new FeatureSet();

            DotSpatial.Topology.LineString ls = new DotSpatial.Topology.LineString(cl);

            fs.AddFeature(ls);

            // bufferdistance is in the same units as the coordinates, so the default 0.001 is a
            // width in degrees.
            DotSpatial.Analysis.Buffer.AddBuffer(fs, bufferdistance, fsbuffer, null);

            List<double> xList = new List<double>();
            List<double> yList = new List<double>();

            // Uses the same interleaved x,y unpacking as the PointLatLng overload. The two
            // overloads differ only in their input type and in where the buffer width comes from.
            for (int i = 0; i < fsbuffer.Vertex.Length; i++)
            {
                if (i % 2 == 0)
                {
                    xList.Add(fsbuffer.Vertex[i]);
                }
                else
                {
                    yList.Add(fsbuffer.Vertex[i]);
                }
            }

            GMapPolygon gmap = new GMapPolygon(bufferPolygon, "buffer");
            for (int i = 0; i < xList.Count; i++)
            {
                var point = new GMap.NET.PointLatLng();
                point.Lat = yList[i];
                point.Lng = xList[i];
                gmap.Points.Add(point);
            }

            return gmap;
        }
    }
}
