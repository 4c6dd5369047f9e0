/*
 * Runs the KML conversion library, the line buffer, the circle and tile helpers, the file search
 * and the icon pickers against the shipped 样例.kml and against small inline KML strings. The sample
 * is read once as text, and each converter takes that text, not a path. Tests that write to Access
 * each work on their own copy of the shipped 经纬度数据库.mdb. Results are flattened to string arrays,
 * either table rows joined by "|" or the trimmed contents of each coordinates element, so one
 * Assert.Equal checks the content and the order at once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GMap.NET;
using WindowsApplication1;
using Xunit;

namespace KmlTool.Tests
{
    public class LibraryTests
    {
        /// <summary>
        /// Static and read once for the class; every test passes this raw KML text straight to the
        /// converters.
        /// </summary>
        static readonly string Sample = File.ReadAllText(Path.Combine(Application.StartupPath, "data", "样例.kml"));

        /// <summary>
        /// A copy of the shipped 经纬度数据库.mdb in a temp folder.
        /// </summary>
        static string CopyOfDatabase()
        {
            // A Guid name gives each call a fresh file, so tests do not see each other's inserts;
            // the shipped database is only the copy source.
            string db = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mdb");
            File.Copy(Path.Combine(Application.StartupPath, "经纬度数据库.mdb"), db);
            return db;
        }

        static string[] Rows(string db, string table)
        {
            // A row such as (1, "a", 115, 28, 12, "no") becomes "1|a|115|28|12|no", so a table
            // compares as an ordered string array.
            return new AccessDb.AccessDbClass(db).SelectToDataTable("select * from " + table).Rows.Cast<DataRow>()
                .Select(r => string.Join("|", r.ItemArray)).ToArray();
        }

        [Fact]
        public void KmlPointsToMif()
        {
            string symbol = Environment.NewLine + "    Symbol (35,0,12)" + Environment.NewLine;
            // Each sample point gives a "Point lon lat" line followed by the same Symbol line; the
            // sample holds two points, 115.0 28.0 and 115.3 28.3.
            Assert.Equal("Point 115.0 28.0" + symbol + "Point 115.3 28.3" + symbol, new KML转换类().kmlpointtomif(Sample));
        }

        [Fact]
        public void KmlPointsToOneLineString()
        {
            // Only the tail is checked: both points join one tessellated LineString, each with
            // altitude 0 appended and a trailing space before the closing tag.
            Assert.EndsWith("<LineString><tessellate>1</tessellate><coordinates>115.0,28.0,0 115.3,28.3,0 </coordinates></LineString></Placemark></Document></kml>",
                new KML转换类().kmlpointtoline(Sample));
        }

        [Fact]
        public void KmlPointsIntoAccess()
        {
            string db = CopyOfDatabase();
            new KML转换类().kmlpointtoaccess(Sample, db);
            // The two sample points give two rows in 经纬度数据.
            Assert.Equal(2, new ACCESS连接类.ConnDbForAcccess(db).ReturnSqlResultCount("select * from 经纬度数据"));
        }

        [Fact]
        public void LineBufferHoldsPointsNearTheLineOnly()
        {
            大奇地图.linebuffer buffer = new 大奇地图.linebuffer(Sample);
            // 115.1,28.1 is a vertex of the sample line (114.9,27.9 to 115.1,28.1 to 115.2,28.2),
            // while 115.1,28.0 is 0.1 degrees south of it.
            Assert.True(buffer.isPointInThisLineBuffer(115.1, 28.1));
            Assert.False(buffer.isPointInThisLineBuffer(115.1, 28.0));
        }

        [Fact]
        public void CirclePolygonRing()
        {
            // The radius 0.01 shows up as a 0.01-degree offset from the centre (30, 120).
            var ring = 大奇地图.CirclePolygon.CreateCircle(new PointLatLng(30, 120), 0.01, "c", System.Drawing.Color.Red, 1, System.Drawing.Color.Blue).Points;
            Assert.Equal(100000, ring.Count);
            // Point 0 lies due north at latitude 30.01, and point 25000, a quarter of the 100000,
            // lies due east at longitude 120.01; both are checked to 9 decimal places.
            Assert.Equal(30.01, ring[0].Lat, 9);
            Assert.Equal(120.01, ring[25000].Lng, 9);
        }

        [Fact]
        public void GoogleTileToBaiduAtZoom10()
        {
            Assert.Equal(202, 大奇地图.GoogleToBaidu.googleToBaiduX(430, 10));
            Assert.Equal(63, 大奇地图.GoogleToBaidu.googleToBaiduY(200, 10));
        }

        [Fact]
        public void FileSearchByExtensionWalksSubfolders()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            File.WriteAllText(Path.Combine(dir, "a.kml"), "");
            File.WriteAllText(Path.Combine(dir, "sub", "b.kml"), "");
            File.WriteAllText(Path.Combine(dir, "c.txt"), "");
            KML处理专家.myfilesearch search = new KML处理专家.myfilesearch();
            // b.kml sits in the subfolder, so the search must recurse; c.txt is skipped because
            // its extension is not listed; a.kml in the top folder comes first.
            search.SearchFileByExtension(dir, new[] { ".kml" });
            Assert.Equal(new[] { "a.kml", "b.kml" }, search.lfileinfo.Select(f => f.Name));
        }

        /// <summary>
        /// Each picker lists the shipped icon; choosing it and pressing 确定 puts it on its opener.
        /// </summary>
        [Fact]
        public void IconPickerSetsTheOpenersIcon()
        {
            string icon = Path.Combine(Application.StartupPath, "图标", "shapes", "placemark_circle_highlight.png");
            EXCEL转KML通用版本.Form2 opener = new EXCEL转KML通用版本.Form2();
            KMLPOINTDIALOGABC.IconSetting picker = new KMLPOINTDIALOGABC.IconSetting();
            picker.GetForm(opener);
            Choose(picker);
            // The chosen image's Tag holds its full path, so comparing the Tag with the icon path
            // shows which file was picked.
            Assert.Equal(icon, opener.NormalIcon.BackgroundImage.Tag);

            Map__text.layerSetting layer = new Map__text.layerSetting();
            Choose(new KMLPOINTDIALOGABC.图标配制 { mylayer = layer });
            Assert.Equal(icon, layer.b_icon.BackgroundImage.Tag);
        }

        static void Choose(Form picker)
        {
            picker.Show();
            // The first item is the shipped icon; it is both focused and selected before button1
            // (确定) is pressed.
            ListViewItem item = User.Field<ListView>(picker, "listView1").Items[0];
            item.Focused = true;
            item.Selected = true;
            User.Field<Button>(picker, "button1").PerformClick();
            // A successful pick hides the picker.
            Assert.False(picker.Visible);
        }

        /// <summary>
        /// A 3-part coordinate keeps its altitude, a 2-part one gets altitude 0; a line buffer
        /// takes either.
        /// </summary>
        [Fact]
        public void TwoAndThreePartCoordinates()
        {
            string db = CopyOfDatabase();
            new KML转换类().kmlpointtoaccess("<Placemark><name>a</name><Point><coordinates>115,28,12</coordinates></Point></Placemark>"
                + "<Placemark><name>b</name><Point><coordinates>115.3,28.3</coordinates></Point></Placemark>", db);
            // Rows are numbered from 1; a keeps its altitude 12, b gets 0, and both end in the
            // column "no".
            Assert.Equal(new[] { "1|a|115|28|12|no", "2|b|115.3|28.3|0|no" }, Rows(db, "经纬度数据"));

            string line = "<Placemark><LineString><coordinates>115,28 115.1,28</coordinates></LineString></Placemark>";
            // 115.05,28 is the midpoint of the line, so it must be inside the buffer built from
            // the string and from the one-item list alike.
            Assert.True(new 大奇地图.linebuffer(line).isPointInThisLineBuffer(115.05, 28));
            Assert.True(new 大奇地图.linebuffer(new List<string> { line }).isPointInThisLineBuffer(115.05, 28));

            // The Excel sheets take 2-part coordinates too (the sample's ring has them).
            new KML转换类().kmllinetoexcel(line);
            // Neither Excel call has an assertion; the test passes as long as both return without
            // throwing.
            new KML转换类().kmllinearringtoexcel(Sample);
        }

        /// <summary>
        /// Two lines and two rings: each gives its own segments only, and each MIF record starts
        /// on a line of its own.
        /// </summary>
        [Fact]
        public void TwoLinesAndTwoRingsStaySeparate()
        {
            string kml = "<Placemark><name>路线一</name><LineString><coordinates>115.1,28.1,0 115.2,28.15,0 115.3,28.1,0</coordinates></LineString></Placemark>"
                + "<Placemark><name>路线二</name><LineString><coordinates>116.1,29.1,5 116.2,29.2,5</coordinates></LineString></Placemark>"
                + "<Placemark><name>小班一</name><Polygon><outerBoundaryIs><LinearRing><coordinates>115,28,0 115.1,28,0 115.1,28.1,0 115,28,0</coordinates></LinearRing></outerBoundaryIs></Polygon></Placemark>"
                + "<Placemark><name>小班二</name><Polygon><outerBoundaryIs><LinearRing><coordinates>116,29,0 116.1,29,0 116.1,29.1,0 116,29.1,0 116,29,0</coordinates></LinearRing></outerBoundaryIs></Polygon></Placemark>";
            // Each line is split into consecutive vertex pairs: 3 vertices give 2 segments and 2
            // give 1, and no segment joins the end of 路线一 to the start of 路线二.
            Assert.Equal(new[] { "115.1,28.1,0 115.2,28.15,0", "115.2,28.15,0 115.3,28.1,0", "116.1,29.1,5 116.2,29.2,5" },
                Coordinates(new KML转换类().kmllinetomanylines(kml)));
            // The closed rings of 4 and 5 points give 3 and 4 segments, including the closing pair
            // back to the first point.
            Assert.Equal(new[] { "115,28,0 115.1,28,0", "115.1,28,0 115.1,28.1,0", "115.1,28.1,0 115,28,0",
                "116,29,0 116.1,29,0", "116.1,29,0 116.1,29.1,0", "116.1,29.1,0 116,29.1,0", "116,29.1,0 116,29,0" },
                Coordinates(new KML转换类().kmllinearringtomanylines(kml)));

            KML转换类 convert = new KML转换类();
            string pen = "    Pen (3,2,2105599)" + Environment.NewLine;
            // Each line becomes "Pline n" with its vertex count, then one "lon lat" row per vertex
            // with the altitude dropped, then the Pen line.
            Assert.Equal(convert.miffilehead + "Pline 3" + Environment.NewLine + "115.1 28.1" + Environment.NewLine + "115.2 28.15" + Environment.NewLine
                + "115.3 28.1" + Environment.NewLine + pen + "Pline 2" + Environment.NewLine + "116.1 29.1" + Environment.NewLine + "116.2 29.2" + Environment.NewLine + pen,
                convert.kmllinetomif(kml));
        }

        /// <summary>
        /// Coordinates written one tuple per line: a ring gives every point but the closing one,
        /// and a MIF record takes every vertex with their count.
        /// </summary>
        [Fact]
        public void OneTuplePerLine()
        {
            string ring = "<Placemark><Polygon><outerBoundaryIs><LinearRing><coordinates>\n115,28,0\n115.1,28,0\n115.1,28.1,0\n115,28,0\n</coordinates></LinearRing></outerBoundaryIs></Polygon></Placemark>";
            // The ring lists 4 points, the last repeating the first, so 3 are expected.
            Assert.Equal(new[] { "115,28,0", "115.1,28,0", "115.1,28.1,0" }, Coordinates(new KML转换类().kmllinearringtopoint(ring)));

            KML转换类 convert = new KML转换类();
            string nl = Environment.NewLine;
            Assert.Equal(convert.miffilehead + "Pline 3" + nl + "114.9 27.9" + nl + "115.1 28.1" + nl + "115.2 28.2" + nl + "    Pen (3,2,2105599)" + nl, convert.kmllinetomif(Sample));
            // The Region's count of 4 includes the closing point, and the Pen and Brush lines
            // follow the vertices.
            Assert.Equal(convert.miffilehead + "Region  1 " + nl + "  4" + nl + "115 28" + nl + "115.1 28" + nl + "115.1 28.1" + nl + "115 28" + nl
                + "    Pen (3,2,2105599)" + nl + "    Brush (2,16728128,16777215)" + nl, new KML转换类().kmllinearringtomif(ring));
        }

        /// <summary>
        /// A conversion run twice on the same converter, after the others, gives what it gives on
        /// a new one.
        /// </summary>
        [Fact]
        public void RepeatedConversionsStartEmpty()
        {
            // Each lambda runs the same converter method on the sample text, so any state one call
            // leaves behind would show up in the next call's result.
            Func<KML转换类, string>[] conversions = { c => c.kmlpointtoline(Sample), c => c.kmlpointtoLinearRing(Sample), c => c.kmlpointtomanyline(Sample),
                c => c.kmlpointtomif(Sample), c => c.kmlpointto3D(Sample, "m.dae"), c => c.kmllinetopoint(Sample), c => c.kmllinearringtopoint(Sample),
                c => c.kmllinetomif(Sample), c => c.kmllinearringtomif(Sample), c => c.kmllinetomanylines(Sample) };
            KML转换类 used = new KML转换类();
            foreach (Func<KML转换类, string> convert in conversions)
            {
                convert(used);
                // The arguments are evaluated left to right, so by the comparison the used
                // converter has run this conversion twice, after every earlier one.
                Assert.Equal(convert(new KML转换类()), convert(used));
            }
        }

        /// <summary>
        /// An empty cell in a text column is exported as an empty cell.
        /// </summary>
        [Fact]
        public void GridWithEmptyTextCellToExcel()
        {
            DataGridView grid = new DataGridView();
            grid.Columns.Add("名称", "名称");
            grid.Columns[0].CellTemplate.ValueType = typeof(string); // a text cell's type in .NET Framework; Mono gives object
            grid.Rows.Add(new object[] { null });
            Assert.True(new KML转换类().ExportDataGridview(grid, false));
        }

        static string[] Coordinates(string kml)
        {
            // The lazy group stops at the first closing tag, so each coordinates element gives its
            // own match; "." does not match a line break, so only elements written on one line are
            // caught.
            return Regex.Matches(kml, "<coordinates>(.*?)</coordinates>").Cast<Match>().Select(m => m.Groups[1].Value.Trim()).ToArray();
        }

        /// <summary>
        /// An unnamed point is stored with an empty name, an unnamed line as 无.
        /// </summary>
        [Fact]
        public void PlacemarkWithoutName()
        {
            string db = CopyOfDatabase();
            KML转换类 convert = new KML转换类();
            convert.kmlpointtoaccess("<Placemark><Point><coordinates>115,28,0</coordinates></Point></Placemark>", db);
            convert.kmllinetoaccess("<Placemark><LineString><coordinates>115,28,0 115.1,28,0</coordinates></LineString></Placemark>", db);
            // The unnamed point is stored with an empty name between the row number and its
            // coordinates.
            Assert.Equal(new[] { "1||115|28|0|no" }, Rows(db, "经纬度数据"));
            // The unnamed line gets 无 both in its name column and in its last column, with its
            // coordinates kept as written.
            Assert.Equal(new[] { "无|115,28,0 115.1,28,0|无" }, Rows(db, "线数据"));
        }
    }
}
