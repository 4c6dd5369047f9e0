// Stand-in for DotSpatial (Topology, Data, Analysis), written from what this program calls.
// Geometry work (buffers, point-in-polygon, point-in-ring) is done by NetTopologySuite; shapefiles
// (.shp with its .dbf) are read by NetTopologySuite.IO.Esri.Shapefile.
using System;
using System.Collections.Generic;
using System.Data;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Dbf;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using NetTopologySuite.IO.Esri.Shapefiles.Readers;
using Nts = NetTopologySuite.Geometries;

namespace DotSpatial.Topology
{
    /// <summary>
    /// A vertex: X is the longitude (or easting), Y the latitude (or northing).
    /// </summary>
    public class Coordinate
    {
        public double X;
        public double Y;
        public double Z;

        public Coordinate(double x, double y)
        {
            X = x;
            Y = y;
            Z = double.NaN;
        }

        public Coordinate(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    /// <summary>
    /// A geometry held as a NetTopologySuite geometry.
    /// </summary>
    public class Geometry
    {
        internal readonly Nts.Geometry NtsGeometry;

        internal Geometry(Nts.Geometry nts)
        {
            NtsGeometry = nts;
        }

        /// <summary>
        /// All vertices; for a polygon the outer ring comes first, then the holes.
        /// </summary>
        public IList<Coordinate> Coordinates
        {
            get
            {
                List<Coordinate> list = new List<Coordinate>();
                foreach (Nts.Coordinate c in NtsGeometry.Coordinates)
                {
                    list.Add(new Coordinate(c.X, c.Y));
                }
                return list;
            }
        }

        /// <summary>
        /// Number of parts (polygons of a multipolygon); 1 for a single geometry.
        /// </summary>
        public int NumGeometries
        {
            get { return NtsGeometry.NumGeometries; }
        }

        public Geometry GetGeometryN(int n)
        {
            return new Geometry(NtsGeometry.GetGeometryN(n));
        }

        /// <summary>
        /// True when the point lies inside the geometry or on its boundary.
        /// </summary>
        public bool Intersects(Coordinate c)
        {
            return NtsGeometry.Intersects(new Nts.Point(c.X, c.Y));
        }
    }

    public class LineString : Geometry
    {
        public LineString(IEnumerable<Coordinate> coordinates)
            : base(new Nts.LineString(ToNts(coordinates)))
        {
        }

        private static Nts.Coordinate[] ToNts(IEnumerable<Coordinate> coordinates)
        {
            List<Nts.Coordinate> list = new List<Nts.Coordinate>();
            foreach (Coordinate c in coordinates)
            {
                list.Add(new Nts.Coordinate(c.X, c.Y));
            }
            return list.ToArray();
        }
    }
}

namespace DotSpatial.Topology.Algorithm
{
    public static class CgAlgorithms
    {
        /// <summary>
        /// True when p lies inside the closed ring (given as its vertices, first = last).
        /// </summary>
        public static bool IsPointInRing(Coordinate p, IList<Coordinate> ring)
        {
            Nts.Coordinate[] pts = new Nts.Coordinate[ring.Count];
            for (int i = 0; i < ring.Count; i++)
            {
                pts[i] = new Nts.Coordinate(ring[i].X, ring[i].Y);
            }
            return NetTopologySuite.Algorithm.PointLocation.IsInRing(new Nts.Coordinate(p.X, p.Y), pts);
        }
    }
}

namespace DotSpatial.Data
{
    using DotSpatial.Topology;

    public enum FeatureType
    {
        Unspecified,
        Point,
        Line,
        Polygon
    }

    /// <summary>
    /// One feature of a FeatureSet: its geometry and its row of attributes.
    /// </summary>
    public class Feature
    {
        public Geometry BasicGeometry;
        public DataRow DataRow;
    }

    /// <summary>
    /// Features with an attribute table holding one row per feature, in the same order.
    /// </summary>
    public class FeatureSet
    {
        public FeatureType FeatureType;
        public readonly List<Feature> Features = new List<Feature>();
        public DataTable DataTable = new DataTable();

        public FeatureSet()
        {
            FeatureType = FeatureType.Unspecified;
        }

        public FeatureSet(FeatureType featureType)
        {
            FeatureType = featureType;
        }

        /// <summary>
        /// Adds the geometry as a new feature with an empty attribute row.
        /// </summary>
        public Feature AddFeature(Geometry geometry)
        {
            Feature f = new Feature();
            f.BasicGeometry = geometry;
            f.DataRow = DataTable.NewRow();
            DataTable.Rows.Add(f.DataRow);
            Features.Add(f);
            return f;
        }

        /// <summary>
        /// The vertices of all features as x0, y0, x1, y1, ...
        /// </summary>
        public double[] Vertex
        {
            get
            {
                List<double> v = new List<double>();
                foreach (Feature f in Features)
                {
                    foreach (Nts.Coordinate c in f.BasicGeometry.NtsGeometry.Coordinates)
                    {
                        v.Add(c.X);
                        v.Add(c.Y);
                    }
                }
                return v.ToArray();
            }
        }

        /// <summary>
        /// Reads a shapefile (.shp with its .dbf beside it). DataTable gets one column per .dbf field
        /// (Character as string, Numeric without decimals as long, Numeric and Float as double,
        /// Date as DateTime, Logical as bool) and one row per feature.
        /// </summary>
        public static FeatureSet Open(string path)
        {
            FeatureSet fs = new FeatureSet();
            ShapeType shapeType = Shapefile.GetShapeType(path);
            if (shapeType.IsPolygon())
            {
                fs.FeatureType = FeatureType.Polygon;
            }
            else if (shapeType.IsPolyLine())
            {
                fs.FeatureType = FeatureType.Line;
            }
            else if (shapeType.IsPoint())
            {
                fs.FeatureType = FeatureType.Point;
            }
            using (ShapefileReader reader = Shapefile.OpenRead(path))
            {
                foreach (DbfField field in reader.Fields)
                {
                    fs.DataTable.Columns.Add(field.Name, ColumnType(field));
                }
                while (reader.Read())
                {
                    Feature f = new Feature();
                    f.BasicGeometry = new Geometry(reader.Geometry);
                    f.DataRow = fs.DataTable.NewRow();
                    foreach (DbfField field in reader.Fields)
                    {
                        if (field.Value != null)
                        {
                            f.DataRow[field.Name] = Convert.ChangeType(field.Value, fs.DataTable.Columns[field.Name].DataType);
                        }
                    }
                    fs.DataTable.Rows.Add(f.DataRow);
                    fs.Features.Add(f);
                }
            }
            return fs;
        }

        private static Type ColumnType(DbfField field)
        {
            switch (field.FieldType)
            {
                case DbfType.Numeric:
                    return field.NumericScale == 0 ? typeof(long) : typeof(double);
                case DbfType.Float:
                    return typeof(double);
                case DbfType.Date:
                    return typeof(DateTime);
                case DbfType.Logical:
                    return typeof(bool);
                default:
                    return typeof(string);
            }
        }
    }
}

namespace DotSpatial.Analysis
{
    using DotSpatial.Data;
    using DotSpatial.Topology;

    public static class Buffer
    {
        /// <summary>
        /// Adds to result one feature per source feature: its buffer at the given distance, in the
        /// source's coordinate units. progress is not used.
        /// </summary>
        public static void AddBuffer(FeatureSet source, double distance, FeatureSet result, object progress)
        {
            foreach (Feature f in source.Features)
            {
                result.AddFeature(new Geometry(f.BasicGeometry.NtsGeometry.Buffer(distance)));
            }
        }
    }
}
