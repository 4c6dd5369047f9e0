// Stand-in for SharpKml, the KML object model and serializer. It holds only the members that
// src/大奇地图/linebuffer.cs (BufferPolygotokml) calls; System.Xml's XmlWriter writes the KML 2.2.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using SharpKml.Dom;

namespace SharpKml.Base
{
    /// <summary>
    /// A point given latitude first; KML writes it as longitude,latitude,altitude.
    /// </summary>
    public class Vector
    {
        public Vector(double latitude, double longitude, double altitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }

        internal string ToKml()
        {
            return Longitude.ToString("R", CultureInfo.InvariantCulture) + ","
                + Latitude.ToString("R", CultureInfo.InvariantCulture) + ","
                + Altitude.ToString("R", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// A colour with alpha; KML writes it as aabbggrr hex.
    /// </summary>
    public class Color32
    {
        private readonly byte red;
        private readonly byte green;
        private readonly byte blue;
        private readonly byte alpha;

        public Color32(byte alpha, byte blue, byte green, byte red)
        {
            this.red = red;
            this.green = green;
            this.blue = blue;
            this.alpha = alpha;
        }

        internal string ToKml()
        {
            return alpha.ToString("x2") + blue.ToString("x2") + green.ToString("x2") + red.ToString("x2");
        }
    }

    /// <summary>
    /// Turns a Kml element into its XML text.
    /// </summary>
    public class Serializer
    {
        /// <summary>
        /// The text of the last Serialize call.
        /// </summary>
        public string Xml { get; private set; }

        /// <summary>
        /// This stub accepts only a Kml root, while SharpKml's Serialize takes any Element, so a
        /// Document or Placemark cannot be serialized on its own here.
        /// </summary>
        public void Serialize(Kml kml)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (StringWriter text = new Utf8StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(text, settings))
                {
                    writer.WriteStartDocument();
                    kml.Write(writer);
                    writer.WriteEndDocument();
                }
                Xml = text.ToString();
            }
        }

        /// <summary>
        /// Makes the declaration say utf-8, the encoding the text is normally saved in.
        /// </summary>
        private class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding
            {
                get { return new UTF8Encoding(false); }
            }
        }
    }
}

namespace SharpKml.Dom
{
    using SharpKml.Base;

    /// <summary>
    /// A KML element that writes itself.
    /// </summary>
    public abstract class Element
    {
        internal const string Namespace = "http://www.opengis.net/kml/2.2";

        internal abstract void Write(XmlWriter writer);
    }

    /// <summary>
    /// The root kml element.
    /// </summary>
    public class Kml : Element
    {
        public Feature Feature { get; set; }

        internal override void Write(XmlWriter writer)
        {
            writer.WriteStartElement("kml", Namespace);
            if (Feature != null)
            {
                Feature.Write(writer);
            }
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// A Document or a Placemark.
    /// </summary>
    public abstract class Feature : Element
    {
    }

    /// <summary>
    /// Holds styles, then features, in the order they were added.
    /// </summary>
    public class Document : Feature
    {
        private readonly List<Style> styles = new List<Style>();
        private readonly List<Feature> features = new List<Feature>();

        public void AddStyle(Style style)
        {
            styles.Add(style);
        }

        public void AddFeature(Feature feature)
        {
            features.Add(feature);
        }

        internal override void Write(XmlWriter writer)
        {
            writer.WriteStartElement("Document", Namespace);
            foreach (Style style in styles)
            {
                style.Write(writer);
            }
            foreach (Feature feature in features)
            {
                feature.Write(writer);
            }
            writer.WriteEndElement();
        }
    }

    public class Placemark : Feature
    {
        public Geometry Geometry { get; set; }

        public Uri StyleUrl { get; set; }

        internal override void Write(XmlWriter writer)
        {
            writer.WriteStartElement("Placemark", Namespace);
            if (StyleUrl != null)
            {
                writer.WriteElementString("styleUrl", Namespace, StyleUrl.OriginalString);
            }
            if (Geometry != null)
            {
                Geometry.Write(writer);
            }
            writer.WriteEndElement();
        }
    }

    public class Style : Element
    {
        public string Id { get; set; }

        public PolygonStyle Polygon { get; set; }

        internal override void Write(XmlWriter writer)
        {
            writer.WriteStartElement("Style", Namespace);
            if (Id != null)
            {
                writer.WriteAttributeString("id", Id);
            }
            if (Polygon != null)
            {
                Polygon.Write(writer);
            }
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Only Normal is defined in this stub, while SharpKml's ColorMode also has Random, so code
    /// that sets a random colour mode will not compile against this stub.
    /// </summary>
    public enum ColorMode
    {
        Normal
    }

    /// <summary>
    /// Written as PolyStyle.
    /// </summary>
    public class PolygonStyle : Element
    {
        public Color32 Color { get; set; }

        public ColorMode? ColorMode { get; set; }

        internal override void Write(XmlWriter writer)
        {
            writer.WriteStartElement("PolyStyle", Namespace);
            if (Color != null)
            {
                writer.WriteElementString("color", Namespace, Color.ToKml());
            }
            if (ColorMode.HasValue)
            {
                writer.WriteElementString("colorMode", Namespace, ColorMode.Value.ToString().ToLowerInvariant());
            }
            writer.WriteEndElement();
        }
    }

    public abstract class Geometry : Element
    {
    }

    public class Polygon : Geometry
    {
        public OuterBoundary OuterBoundary { get; set; }

        internal override void Write(XmlWriter writer)
        {
            writer.WriteStartElement("Polygon", Namespace);
            if (OuterBoundary != null)
            {
                OuterBoundary.Write(writer);
            }
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Written as outerBoundaryIs.
    /// </summary>
    public class OuterBoundary : Element
    {
        public LinearRing LinearRing { get; set; }

        internal override void Write(XmlWriter writer)
        {
            writer.WriteStartElement("outerBoundaryIs", Namespace);
            if (LinearRing != null)
            {
                LinearRing.Write(writer);
            }
            writer.WriteEndElement();
        }
    }

    public class LinearRing : Geometry
    {
        public CoordinateCollection Coordinates { get; set; }

        internal override void Write(XmlWriter writer)
        {
            writer.WriteStartElement("LinearRing", Namespace);
            if (Coordinates != null)
            {
                Coordinates.Write(writer);
            }
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Written as coordinates, one point a line.
    /// </summary>
    public class CoordinateCollection : Element
    {
        private readonly List<Vector> points = new List<Vector>();

        public void Add(Vector point)
        {
            points.Add(point);
        }

        internal override void Write(XmlWriter writer)
        {
            List<string> parts = new List<string>();
            foreach (Vector point in points)
            {
                parts.Add(point.ToKml());
            }
            writer.WriteElementString("coordinates", Namespace, string.Join("\n", parts));
        }
    }
}
