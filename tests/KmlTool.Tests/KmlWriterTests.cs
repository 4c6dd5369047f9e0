using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Ionic.Zip;
using WindowsFormsApplication1;
using Xunit;

namespace KmlTool.Tests
{
    /// <summary>
    /// Double-clicking a grid row writes that row's KML to the tool's tempkml (here in a folder that
    /// does not exist yet) and hands it to Google Earth.
    /// </summary>
    public class KmlWriterTests : IClassFixture<ProgramFolder>
    {
        static readonly XNamespace K = "http://www.opengis.net/kml/2.2";
        readonly string kml = Path.Combine(Application.StartupPath, "已经导入的KML或KMZ文件", Guid.NewGuid().ToString("N"), "a.kml");

        static string[] Values(XContainer kml, string name)
        {
            return kml.Descendants(K + name).Select(e => e.Value).ToArray();
        }

        static DataGridViewCellMouseEventArgs PointClick()
        {
            return new DataGridViewCellMouseEventArgs(0, 0, 0, 0, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
        }

        /// <summary>
        /// kml转access数据库查询, first point row: one Placemark (the blank row the handler adds is
        /// skipped) with name, coordinates, normal and highlight colours and 树种/小班号 in the
        /// description; the .kmz handed to Google Earth holds the same KML.
        /// </summary>
        [Fact]
        public void PointRowGoesToGoogleEarthAsKmz()
        {
            using (kml转access数据库查询 tool = Sample.Imported(new kml转access数据库查询()))
            {
                tool.tempkml = kml;
                string kmz = Path.ChangeExtension(kml, ".kmz");
                Assert.Contains("OpenKmlFile " + kmz + " (exists)", Sample.Earth(() => Sample.Call(tool, "dataGridView1_CellMouseDoubleClick", null, PointClick())));
                XElement placemark = XDocument.Load(kml).Descendants(K + "Placemark").Single();
                Assert.Equal(new[] { "松树A" }, Values(placemark, "name"));
                Assert.Equal(new[] { "115.0,28.0" }, Values(placemark, "coordinates"));
                Assert.Equal(new[] { "松材线虫 严重\n树种: 马尾松\n小班号: 12" }, Values(placemark, "description"));
                Assert.Equal(new[] { "ff0000ff", "ffffffff", "ff00ff00", "ff00ffff" }, Values(XDocument.Load(kml), "color"));
                using (ZipFile zip = ZipFile.Read(kmz))
                using (StreamReader doc = new StreamReader(zip["doc.kml"].OpenReader()))
                {
                    Assert.Equal(File.ReadAllText(kml), doc.ReadToEnd());
                }
            }
        }

        /// <summary>
        /// 数据导入查询分析, line row: name, all vertices and the line style.
        /// </summary>
        [Fact]
        public void LineRowGoesToGoogleEarth()
        {
            using (数据导入查询分析 tool = Sample.Imported(new 数据导入查询分析()))
            {
                tool.tempkml = kml;
                Assert.Contains("OpenKmlFile " + kml + " (exists)", Sample.Earth(() => Sample.Call(tool, "dataGridView2_CellDoubleClick", null, new DataGridViewCellEventArgs(0, 0))));
                XDocument doc = XDocument.Load(kml);
                Assert.Equal(new[] { "林道" }, Values(doc, "name"));
                Assert.Equal(new[] { "114.9,27.9,0 115.1,28.1,0 115.2,28.2,0" }, Values(doc, "coordinates"));
                Assert.Equal(new[] { "ff0000ff", "2", "ff0000ff", "2" }, doc.Descendants(K + "LineStyle").Elements().Select(e => e.Value));
            }
        }

        /// <summary>
        /// dataImport, polygon row: name, ring, outline and fill (dataImport has no Google Earth).
        /// </summary>
        [Fact]
        public void PolygonRowIsWritten()
        {
            using (dataImport tool = Sample.Imported(new dataImport()))
            {
                tool.tempkml = kml;
                Sample.Call(tool, "dataGridView3_CellDoubleClick", null, new DataGridViewCellEventArgs(0, 0));
                XDocument doc = XDocument.Load(kml);
                Assert.Equal(new[] { "小班7" }, Values(doc, "name"));
                Assert.Equal(new[] { "115.1,27.9 115.4,27.9 115.4,28.2 115.1,27.9" }, Values(doc.Descendants(K + "Polygon").Single(), "coordinates"));
                Assert.Equal(new[] { "ff0000ff", "7f00ff00", "ff0000ff", "7f00ff00" }, Values(doc, "color"));
            }
        }

        /// <summary>
        /// Each tool: double-clicking a grid's column header (row -1) or its new-row line writes
        /// nothing and hands nothing to Google Earth.
        /// </summary>
        [Fact]
        public void HeaderAndNewRowDoubleClicksAreIgnored()
        {
            foreach (Form made in new Form[] { new kml转access数据库查询(), new dataImport(), new 数据导入查询分析() })
            {
                using (Form tool = Sample.Imported(made))
                {
                    tool.GetType().GetField("tempkml").SetValue(tool, kml);
                    List<DataTable> ldt = User.Field<List<DataTable>>(tool, "ldt");
                    Assert.Equal("", Sample.Earth(() =>
                    {
                        foreach (int row in new[] { -1, ldt[0].Rows.Count })
                        {
                            Sample.Call(tool, "dataGridView1_CellMouseDoubleClick", null, new DataGridViewCellMouseEventArgs(0, row, 0, 0, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0)));
                        }
                        foreach (int row in new[] { -1, ldt[1].Rows.Count })
                        {
                            Sample.Call(tool, "dataGridView2_CellDoubleClick", null, new DataGridViewCellEventArgs(0, row));
                            Sample.Call(tool, "dataGridView3_CellDoubleClick", null, new DataGridViewCellEventArgs(0, row));
                        }
                    }));
                    Assert.False(File.Exists(kml));
                }
            }
        }

        /// <summary>
        /// Empty 正常图标颜色 and 正常图标链接 cells take 转点设置.ini's values; the ini's icon, a path
        /// beside the ini, is packed into the .kmz.
        /// </summary>
        [Fact]
        public void EmptyStyleCellsTakeTheIniDefaults()
        {
            using (kml转access数据库查询 tool = Sample.Imported(new kml转access数据库查询()))
            {
                tool.tempkml = kml;
                DataRow row = ((DataTable)User.Field<DataGridView>(tool, "dataGridView1").DataSource).Rows[0];
                row["正常图标颜色"] = row["正常图标链接"] = "";
                Sample.Call(tool, "dataGridView1_CellMouseDoubleClick", null, PointClick());
                XElement normal = XDocument.Load(kml).Descendants(K + "IconStyle").First();
                Assert.Equal("ffffffff", Values(normal, "color")[0]);
                Assert.Equal(Path.Combine(Application.StartupPath, "图标/shapes/placemark_circle_highlight.png"), Values(normal, "href")[0]);
                using (ZipFile zip = ZipFile.Read(Path.ChangeExtension(kml, ".kmz")))
                {
                    Assert.True(zip.ContainsEntry("files/placemark_circle_highlight.png"));
                }
            }
        }
    }
}
