using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;

namespace XmlExplorer.Controls
{
    /// <summary>
    /// The window the import tools show (minimized, then hidden) while Open reads a KML file into
    /// three tables. The window itself shows nothing.
    /// </summary>
    public class TabbedXmlExplorerWindow : Form
    {
        /// <summary>
        /// The fixed columns of the three tables, in order; the KML writers read rows by them too.
        /// </summary>
        internal static readonly string[] PointColumns = { "名称", "经度", "纬度", "描述文本", "StyleMapId", "StyleMapIdText", "NStyleId", "HStyleId", "正常标签颜色", "正常标签大小", "正常图标颜色", "正常图标大小", "正常图标链接", "高亮标签颜色", "高亮标签大小", "高亮图标颜色", "高亮图标大小", "高亮图标链接" };

        internal static readonly string[] LineColumns = { "名称", "坐标", "描述文本", "StyleMapId", "NStyleId", "HStyleId", "正常线颜色", "正常线宽", "高亮线颜色", "高亮线宽" };

        internal static readonly string[] PolygonColumns = { "名称", "坐标", "描述文本", "StyleMapId", "NStyleId", "HStyleId", "正常线颜色", "正常线宽", "正常填充颜色", "高亮填充颜色" };

        XNamespace ns;

        Dictionary<string, XElement> styles;

        /// <summary>
        /// Reads the KML file at path into {points, lines, polygons}, every column text. Each Point,
        /// LineString and Polygon of each Placemark (at any depth, MultiGeometry parts too) gives a
        /// row; the fixed columns come first, then one column per ExtendedData field name of that
        /// kind, in first-seen order ("" where a row lacks it). Texts are trimmed except the
        /// description, kept as written (CDATA content as is). The namespace is the root element's
        /// (KML 2.2, earth.google.com/kml/2.x or none). flag changes nothing: every caller passes
        /// true. A missing or malformed file throws what File.OpenRead or XDocument.Load throws.
        /// </summary>
        public List<DataTable> Open(string path, bool flag)
        {
            XDocument doc;
            using (FileStream fs = File.OpenRead(path))
            {
                doc = XDocument.Load(fs, LoadOptions.PreserveWhitespace);
            }
            ns = doc.Root.Name.Namespace;
            styles = new Dictionary<string, XElement>();
            foreach (XElement e in doc.Descendants())
            {
                string id = (string)e.Attribute("id");
                if ((e.Name == ns + "Style" || e.Name == ns + "StyleMap") && !string.IsNullOrEmpty(id) && !styles.ContainsKey(id))
                {
                    styles.Add(id, e);
                }
            }

            DataTable points = NewTable("点数据", PointColumns);
            DataTable lines = NewTable("线数据", LineColumns);
            DataTable polygons = NewTable("多边形数据", PolygonColumns);
            Dictionary<string, string> pointFields = new Dictionary<string, string>();
            Dictionary<string, string> lineFields = new Dictionary<string, string>();
            Dictionary<string, string> polygonFields = new Dictionary<string, string>();

            foreach (XElement pm in doc.Descendants(ns + "Placemark"))
            {
                string name = ChildText(pm, "name");
                XElement descElement = pm.Element(ns + "description");
                string desc = descElement == null ? "" : descElement.Value;
                string mapId, mapText, nId, hId;
                XElement n, h;
                ResolveStyles(pm, out mapId, out mapText, out n, out nId, out h, out hId);
                List<KeyValuePair<string, string>> fields = ExtendedFields(pm);

                foreach (XElement g in pm.Descendants())
                {
                    if (g.Name == ns + "Point")
                    {
                        string coords = Coordinates(g);
                        string[] first = coords.Split(' ')[0].Split(',');
                        AddRow(points, pointFields, fields, name, first[0], first.Length > 1 ? first[1] : "", desc, mapId, mapText, nId, hId,
                            ChildText(n, "LabelStyle", "color"), ChildText(n, "LabelStyle", "scale"), ChildText(n, "IconStyle", "color"), ChildText(n, "IconStyle", "scale"), ChildText(n, "IconStyle", "Icon", "href"),
                            ChildText(h, "LabelStyle", "color"), ChildText(h, "LabelStyle", "scale"), ChildText(h, "IconStyle", "color"), ChildText(h, "IconStyle", "scale"), ChildText(h, "IconStyle", "Icon", "href"));
                    }
                    else if (g.Name == ns + "LineString")
                    {
                        AddRow(lines, lineFields, fields, name, Coordinates(g), desc, mapId, nId, hId,
                            ChildText(n, "LineStyle", "color"), ChildText(n, "LineStyle", "width"), ChildText(h, "LineStyle", "color"), ChildText(h, "LineStyle", "width"));
                    }
                    else if (g.Name == ns + "Polygon")
                    {
                        XElement ring = g.Element(ns + "outerBoundaryIs");
                        ring = ring == null ? null : ring.Element(ns + "LinearRing");
                        AddRow(polygons, polygonFields, fields, name, ring == null ? "" : Coordinates(ring), desc, mapId, nId, hId,
                            ChildText(n, "LineStyle", "color"), ChildText(n, "LineStyle", "width"), ChildText(n, "PolyStyle", "color"), ChildText(h, "PolyStyle", "color"));
                    }
                }
            }
            return new List<DataTable> { points, lines, polygons };
        }

        static DataTable NewTable(string tableName, string[] columns)
        {
            DataTable dt = new DataTable(tableName);
            foreach (string c in columns)
            {
                AddColumn(dt, c);
            }
            return dt;
        }

        /// <summary>
        /// Adds a text column whose default is "", so rows already in the table get "" too.
        /// </summary>
        static void AddColumn(DataTable dt, string name)
        {
            DataColumn column = new DataColumn(name, typeof(string));
            column.DefaultValue = "";
            dt.Columns.Add(column);
        }

        /// <summary>
        /// Adds a row of the fixed values, then the ExtendedData fields. columnOf maps a field name to
        /// its column; a new field gets a new column ("" in the rows before), named as the field or,
        /// when a column of that name (case ignored) is already there, with _2, _3... added.
        /// </summary>
        static void AddRow(DataTable dt, Dictionary<string, string> columnOf, List<KeyValuePair<string, string>> fields, params string[] values)
        {
            DataRow row = dt.NewRow();
            row.ItemArray = values;
            foreach (KeyValuePair<string, string> f in fields)
            {
                string column;
                if (!columnOf.TryGetValue(f.Key, out column))
                {
                    column = f.Key;
                    for (int i = 2; dt.Columns.Contains(column); i++)
                    {
                        column = f.Key + "_" + i;
                    }
                    AddColumn(dt, column);
                    columnOf.Add(f.Key, column);
                }
                row[column] = f.Value;
            }
            dt.Rows.Add(row);
        }

        /// <summary>
        /// Styles from the placemark's styleUrl ("#id", or "file#id" looked up by id in this file):
        /// a StyleMap gives its normal and highlight Pair styles (a Pair's styleUrl or inline Style),
        /// mapId its id and mapText its markup; a Style serves both, with mapId its id and mapText "".
        /// With no styleUrl that resolves, an inline Style serves both and mapId is "". Missing
        /// styles give null and "" ids.
        /// </summary>
        void ResolveStyles(XElement pm, out string mapId, out string mapText, out XElement n, out string nId, out XElement h, out string hId)
        {
            mapId = "";
            mapText = "";
            n = Lookup(ChildText(pm, "styleUrl"));
            h = n;
            if (n != null && n.Name == ns + "StyleMap")
            {
                XElement map = n;
                mapId = (string)map.Attribute("id");
                mapText = map.ToString(SaveOptions.DisableFormatting);
                n = null;
                h = null;
                foreach (XElement pair in map.Elements(ns + "Pair"))
                {
                    XElement style = pair.Element(ns + "Style") ?? Lookup(ChildText(pair, "styleUrl"));
                    string key = ChildText(pair, "key");
                    if (key == "normal")
                    {
                        n = style;
                    }
                    else if (key == "highlight")
                    {
                        h = style;
                    }
                }
            }
            else if (n != null)
            {
                mapId = (string)n.Attribute("id");
            }
            else
            {
                n = pm.Element(ns + "Style");
                h = n;
            }
            nId = n == null ? "" : (string)n.Attribute("id") ?? "";
            hId = h == null ? "" : (string)h.Attribute("id") ?? "";
        }

        XElement Lookup(string styleUrl)
        {
            XElement style;
            styles.TryGetValue(styleUrl.Substring(styleUrl.IndexOf('#') + 1), out style);
            return style;
        }

        /// <summary>
        /// ExtendedData fields in document order: Data name/value and SchemaData's SimpleData
        /// name/text, values trimmed. Fields without a name are skipped.
        /// </summary>
        List<KeyValuePair<string, string>> ExtendedFields(XElement pm)
        {
            List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
            XElement ext = pm.Element(ns + "ExtendedData");
            if (ext == null)
            {
                return fields;
            }
            foreach (XElement e in ext.Descendants())
            {
                string name = (string)e.Attribute("name");
                if (string.IsNullOrEmpty(name))
                {
                    continue;
                }
                if (e.Name == ns + "Data")
                {
                    fields.Add(new KeyValuePair<string, string>(name, ChildText(e, "value")));
                }
                else if (e.Name == ns + "SimpleData")
                {
                    fields.Add(new KeyValuePair<string, string>(name, e.Value.Trim()));
                }
            }
            return fields;
        }

        /// <summary>
        /// The element's coordinates text as lon,lat[,alt] tuples joined by single spaces: runs of
        /// whitespace and newlines become one space, and spaces around commas are dropped.
        /// </summary>
        string Coordinates(XElement geometry)
        {
            string text = Regex.Replace(ChildText(geometry, "coordinates"), @"\s*,\s*", ",");
            return string.Join(" ", text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Trimmed text of the element reached from e through the child names given, or "" when e
        /// or any step is missing.
        /// </summary>
        string ChildText(XElement e, params string[] path)
        {
            foreach (string step in path)
            {
                if (e == null)
                {
                    return "";
                }
                e = e.Element(ns + step);
            }
            return e == null ? "" : e.Value.Trim();
        }
    }
}
