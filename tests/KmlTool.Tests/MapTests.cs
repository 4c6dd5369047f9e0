using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.WindowsForms;
using Map__text;
using Map__text.CustomMarkers;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using NPOI.HSSF.UserModel;
using WindowsFormsApplication1;
using Xunit;

namespace KmlTool.Tests
{
    /// <summary>
    /// The map window as the tools use it: 样例.kml imported through a tool opened from the map's 工具
    /// menu, drawn, and joined with a 小班 shapefile opened from its 文件 menu.
    /// </summary>
    public class MapTests : IClassFixture<ProgramFolder>, IDisposable
    {
        // 样例.kml's points (115.0, 28.0) and (115.3, 28.3) moved to GCJ-02, as coordtransform's
        // wgs84togcj02 gives them (it gives 116.41024449916938, 39.91640428150164 for 116.404, 39.915).
        static readonly PointLatLng[] Gcj = { new PointLatLng(27.9966934047971, 115.00507736284692), new PointLatLng(28.29672328495894, 115.30519715107157) };
        static readonly PointLatLng[] Wgs = { new PointLatLng(28.0, 115.0), new PointLatLng(28.3, 115.3) };

        readonly 林业病虫害地理信息系统 map = new 林业病虫害地理信息系统();

        /// <summary>
        /// Opens the tool from the map's 工具 menu item and imports 样例.kml with its own method.
        /// </summary>
        T Import<T>(string menuItem) where T : Form
        {
            map.Show();
            User.Field<ToolStripMenuItem>(map, menuItem).PerformClick();
            T tool = User.Open<T>().Last();
            File.Delete(Path.Combine(Application.StartupPath, "已经导入的数据库", "样例.kml.mdb"));
            User.Import(tool, Path.Combine(Application.StartupPath, "data", "样例.kml"));
            return tool;
        }

        public void Dispose()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                f.Close();
            }
        }

        static void Click(Form tool, params string[] items)
        {
            foreach (string item in items)
            {
                User.Field<ToolStripMenuItem>(tool, item).PerformClick();
            }
        }

        static void AssertAt(PointLatLng[] expected, List<GMapMarker> markers)
        {
            Assert.Equal(expected.Length, markers.Count);
            for (int i = 0; i < expected.Length; i++)
            {
                Assert.Equal(expected[i].Lat, markers[i].Position.Lat, 9);
                Assert.Equal(expected[i].Lng, markers[i].Position.Lng, 9);
            }
        }

        /// <summary>
        /// 数据导入查询分析 draws its import through the one-argument calls: GCJ-02 on the default map;
        /// its 导入数据到地图 items draw again, WGS-84 as it is once the map is Bing satellite.
        /// </summary>
        [Fact]
        public void ImportAndDrawItemsFollowTheGcjRule()
        {
            数据导入查询分析 tool = Import<数据导入查询分析>("数据导入查询分析ToolStripMenuItem");
            AssertAt(Gcj, map.importKmlPointOverlay.Markers);
            GMapMarkerBS first = (GMapMarkerBS)map.importKmlPointOverlay.Markers[0];
            Assert.Equal("松树A", first.attributeDr["名称"]);
            Assert.Equal(3, map.importKmlLineOverlay.Routes.Single().Points.Count);
            Assert.Equal(4, map.importKmlPolygonOverlay.Polygons.Single().Points.Count);

            map.MainMap.MapProvider = new BingSatelliteMapProvider();
            Click(tool, "导出面到地图ToolStripMenuItem", "导出线到地图ToolStripMenuItem", "导出面到地图ToolStripMenuItem1");
            AssertAt(Wgs, map.importKmlPointOverlay.Markers);
            Assert.Equal(27.9, map.importKmlLineOverlay.Routes.Single().Points[0].Lat, 9);
            Assert.Equal(115.1, map.importKmlPolygonOverlay.Polygons.Single().Points[0].Lng, 9);
        }

        /// <summary>
        /// Each tool's 导入数据到地图 items before any import say so and draw nothing.
        /// </summary>
        [Fact]
        public void DrawItemsBeforeAnImportSayNothingIsImported()
        {
            string[] three = { "导出面到地图ToolStripMenuItem", "导出线到地图ToolStripMenuItem", "导出面到地图ToolStripMenuItem1" };
            using (User user = new User())
            {
                Click(new 数据导入查询分析 { buggis = map }, three);
                Click(new dataImport { buggis = map }, three);
                Click(new kml转access数据库查询 { buggis = map }, three[0]);
                Assert.Equal(Enumerable.Repeat("还没有导入数据呢", 7), user.Messages);
            }
            Assert.Empty(map.importKmlPointOverlay.Markers);
        }

        /// <summary>
        /// dataImport's 导入数据到地图 items pass false: after an import drawn in GCJ-02 they draw the
        /// points, the line and the polygon again at their WGS-84 places.
        /// </summary>
        [Fact]
        public void DataImportDrawItemsDrawWgs84()
        {
            dataImport tool = Import<dataImport>("数据导入与融合ToolStripMenuItem");
            AssertAt(Gcj, map.importKmlPointOverlay.Markers);
            Click(tool, "导出面到地图ToolStripMenuItem", "导出线到地图ToolStripMenuItem", "导出面到地图ToolStripMenuItem1");
            AssertAt(Wgs, map.importKmlPointOverlay.Markers);
            Assert.Contains(map.MainMap.Overlays.SelectMany(o => o.Routes), r => r.Points[0].Lat == 27.9);
            Assert.Equal(27.9, map.importKmlPolygonOverlay.Polygons.Single().Points[0].Lat, 9);
        }

        /// <summary>
        /// A 小班 shapefile with two squares, opened from the map's 文件 → 打开小班图层. Square 99 holds
        /// no point; square 12 holds 松树A only once it is moved by fusion's (dx, dy).
        /// </summary>
        void OpenXiaoban()
        {
            string shp = Path.Combine(Path.GetTempPath(), "小班.shp");
            GeometryFactory g = new GeometryFactory();
            Shapefile.WriteAllFeatures(new[] { Square(g, 116, 29, "99"), Square(g, 115.0005, 28.0001, "12") }, shp);
            map.Show();
            using (new User(shp))
            {
                User.Field<ToolStripMenuItem>(map, "打开小班图层ToolStripMenuItem").PerformClick();
            }
        }

        static Feature Square(GeometryFactory g, double x, double y, string id)
        {
            Coordinate[] ring = { new Coordinate(x, y), new Coordinate(x + 0.1, y), new Coordinate(x + 0.1, y + 0.1), new Coordinate(x, y + 0.1), new Coordinate(x, y) };
            return new Feature(g.CreatePolygon(ring), new AttributesTable { { "小班号", id }, { "面积", 1.5 } });
        }

        /// <summary>
        /// 点数据与小班数据融合 fills 点与小班数据融合 with one row per point inside a 小班: the 小班's
        /// columns, then the point's, with the clashing 小班号 as 小班号_点.
        /// </summary>
        [Fact]
        public void FusionJoinsPointsWithTheirXiaoban()
        {
            OpenXiaoban();
            dataImport tool = Import<dataImport>("数据导入与融合ToolStripMenuItem");
            Click(tool, "点数据与小班数据融合ToolStripMenuItem");
            DataTable fused = (DataTable)User.Field<DataGridView>(tool, "dataGridView4").DataSource;
            DataRow row = fused.Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "12", 1.5, "松树A" }, new[] { row[0], row[1], row[2] });
            Assert.Equal("12", row["小班号_点"]);
            Assert.Equal(2 + tool.ldt[0].Columns.Count, fused.Columns.Count);
            string xls = Path.Combine(Path.GetTempPath(), "融合.xls");
            File.Delete(xls);
            using (new User(xls))
            {
                Click(tool, "导出融合数据ToolStripMenuItem");
            }
            Assert.Equal("松树A", new HSSFWorkbook(File.OpenRead(xls)).GetSheetAt(0).GetRow(0).GetCell(2).StringCellValue);
        }

        /// <summary>
        /// Rows whose coordinates are empty are left out, without an error: no marker, no polygon,
        /// no fused row.
        /// </summary>
        [Fact]
        public void RowsWithEmptyCoordinatesAreSkipped()
        {
            OpenXiaoban();
            dataImport tool = Import<dataImport>("数据导入与融合ToolStripMenuItem");
            tool.ldt[0].Rows[0]["经度"] = "";
            tool.ldt[2].Rows[0]["坐标"] = "";
            Click(tool, "导出面到地图ToolStripMenuItem", "导出面到地图ToolStripMenuItem1", "点数据与小班数据融合ToolStripMenuItem");
            AssertAt(new[] { Wgs[1] }, map.importKmlPointOverlay.Markers);
            Assert.Empty(map.importKmlPolygonOverlay.Polygons);
            Assert.Empty(((DataTable)User.Field<DataGridView>(tool, "dataGridView4").DataSource).Rows);
        }
    }
}
