using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Ionic.Zip;
using Map__text;
using WindowsFormsApplication1;
using Xunit;

namespace KmlTool.Tests
{
    public class ImportTests : IDisposable
    {
        readonly string dir = new ProgramFolder().Dir;
        readonly string sample = Path.Combine(Application.StartupPath, "data", "样例.kml");
        readonly string temp = Path.Combine(Path.GetTempPath(), "ImportTests");
        readonly 林业病虫害地理信息系统 map = new 林业病虫害地理信息系统();
        readonly List<Form> tools = new List<Form>();

        public ImportTests()
        {
            Directory.CreateDirectory(temp);
        }

        public void Dispose()
        {
            tools.ForEach(t => t.Close());
            map.Close();
        }

        /// <summary>
        /// The three tools, shown with the map window as buggis, as the map's 工具 menu opens them.
        /// </summary>
        Form[] Tools()
        {
            Form[] three = { new 数据导入查询分析 { buggis = map }, new dataImport { buggis = map }, new kml转access数据库查询 { buggis = map } };
            tools.AddRange(three);
            foreach (Form t in three)
            {
                t.Show();
            }
            return three;
        }

        /// <summary>
        /// The point, line and polygon tables the tool's three grids show.
        /// </summary>
        static DataTable[] Grids(Form tool)
        {
            return new[] { "dataGridView1", "dataGridView2", "dataGridView3" }.Select(g => (DataTable)User.Field<DataGridView>(tool, g).DataSource).ToArray();
        }

        DataTable Cached(string file, string table)
        {
            return new AccessDb.AccessDbClass(Path.Combine(dir, "已经导入的数据库", file + ".mdb")).SelectToDataTable("select * from " + table);
        }

        static string[] Rows(DataTable t)
        {
            return t.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)).ToArray();
        }

        /// <summary>
        /// Each tool imports 样例.kml: the grids hold 2 points, 1 line, 1 polygon with the styles of
        /// the StyleMap and the ExtendedData columns; the cache 样例.kml.mdb holds the same three
        /// tables; 数据导入查询分析 and dataImport draw them on the map.
        /// </summary>
        [Fact]
        public void ImportFillsTheGridsAndTheCacheInEachTool()
        {
            foreach (Form tool in Tools())
            {
                new ProgramFolder();
                map.importKmlPointOverlay.Markers.Clear();
                Assert.Equal(new[] { "完成" }, User.Import(tool, sample));
                DataTable[] t = Grids(tool);
                Assert.Equal(new[] { 2, 1, 1 }, t.Select(x => x.Rows.Count));
                DataRow p = t[0].Rows[0];
                Assert.Equal(new[] { "松树A", "115.0", "28.0", "http://maps.google.com/mapfiles/kml/shapes/placemark_circle_highlight.png", "ff0000ff", "ff00ff00", "马尾松" },
                    new[] { "名称", "经度", "纬度", "正常图标链接", "正常图标颜色", "高亮图标颜色", "树种" }.Select(c => p[c].ToString()));
                Assert.Equal("7", t[0].Rows[1]["小班号"]);
                Assert.Equal(Rows(t[0]), Rows(Cached("样例.kml", "点数据")));
                Assert.Equal(Rows(t[1]), Rows(Cached("样例.kml", "线数据")));
                Assert.Equal(Rows(t[2]), Rows(Cached("样例.kml", "多边形数据")));
                Assert.Equal(tool is kml转access数据库查询 ? 0 : 2, map.importKmlPointOverlay.Markers.Count);
            }
            Assert.Single(map.importKmlLineOverlay.Routes);
            Assert.Single(map.importKmlPolygonOverlay.Polygons);
        }

        /// <summary>
        /// A KMZ holding 样例.kml as doc.kml gives each tool the same tables as the KML, cached as
        /// 样例.kmz.mdb.
        /// </summary>
        [Fact]
        public void KmzImportsTheSameAsItsKml()
        {
            string kmz = Path.Combine(temp, "样例.kmz");
            using (ZipFile zip = new ZipFile())
            {
                zip.AddFile(sample, "").FileName = "doc.kml";
                zip.Save(kmz);
            }
            foreach (Form tool in Tools())
            {
                new ProgramFolder();
                User.Import(tool, sample);
                string[][] kml = Grids(tool).Select(Rows).ToArray();
                Assert.Equal(new[] { "完成" }, User.Import(tool, kmz));
                Assert.Equal(kml, Grids(tool).Select(Rows).ToArray());
                Assert.Equal(kml[0], Rows(Cached("样例.kmz", "点数据")));
            }
        }

        /// <summary>
        /// 所有数据库列表: 刷新 lists the cached database; double-clicking it fills a fresh tool's grids
        /// with the imported rows, and 数据导入查询分析 and kml转access数据库查询 hand the matching file of
        /// 已经导入的KML或KMZ文件 to Google Earth.
        /// </summary>
        [Fact]
        public void DoubleClickingACachedDatabaseReloadsIt()
        {
            Form first = Tools()[0];
            User.Import(first, sample);
            string[][] imported = Grids(first).Select(Rows).ToArray();
            string copied = Path.Combine(dir, "已经导入的KML或KMZ文件", "样例.kml");
            File.Copy(sample, copied);
            TextWriter console = Console.Out;
            foreach (Form tool in Tools())
            {
                StringWriter earth = new StringWriter();
                Console.SetOut(earth);
                tool.GetType().GetMethod("button1_Click_1", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tool, new object[] { null, null });
                ListBox list = User.Field<ListBox>(tool, "listBox1");
                Assert.Equal(new[] { Path.Combine(dir, "已经导入的数据库", "样例.kml.mdb") }, list.Items.Cast<string>());
                list.SelectedIndex = 0;
                using (User user = new User())
                {
                    tool.GetType().GetMethod("listBox1_MouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tool, new object[] { null, null });
                    Assert.Equal(new[] { "是否打开当前数据库", "样例.kml" }, user.Messages);
                }
                Console.SetOut(console);
                Assert.Equal(imported, Grids(tool).Select(Rows).ToArray());
                Assert.Equal(tool is dataImport ? "" : "Google Earth: OpenKmlFile " + copied + " (exists)" + Environment.NewLine, earth.ToString());
            }
        }

        /// <summary>
        /// Each tool: double-clicking the database list before 刷新 (nothing listed) asks nothing and
        /// changes nothing.
        /// </summary>
        [Fact]
        public void DoubleClickingTheEmptyDatabaseListDoesNothing()
        {
            Form[] three = Tools();
            foreach (Form tool in new[] { three[2], three[0], three[1] })
            {
                using (User user = new User())
                {
                    tool.GetType().GetMethod("listBox1_MouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tool, new object[] { null, null });
                    Assert.Empty(user.Messages);
                }
                Assert.All(Grids(tool), t => Assert.Null(t));
            }
        }

        /// <summary>
        /// 文件 → 打开kml或kmz in dataImport and kml转access数据库查询 (which reuses the cache silently)
        /// imports on the window's own thread: when the menu item's click returns, 完成 has been
        /// shown and the grids are filled.
        /// </summary>
        [Fact]
        public void OpenMenuImportsBeforeItReturns()
        {
            Form[] three = Tools();
            foreach (Form tool in new[] { three[1], three[2] })
            {
                using (User user = new User(sample))
                {
                    User.Field<ToolStripMenuItem>(tool, "打开kml或kmzToolStripMenuItem").PerformClick();
                    Assert.Equal(new[] { "完成" }, user.Messages);
                }
                Assert.Equal(new[] { 2, 1, 1 }, Grids(tool).Select(x => x.Rows.Count));
            }
        }

        /// <summary>
        /// The two-argument point import of each tool writes each imported point row into 点数据 of
        /// a copy of 经纬度数据.mdb: read back, the 18 columns hold the row's values, the Chinese
        /// description (松材线虫 严重) included. Into a database without 点数据 it shows the insert's
        /// error instead of "ok".
        /// </summary>
        [Fact]
        public void TwoArgumentPointImportStoresTheRowsAsTheyAre()
        {
            Form[] three = Tools();
            foreach (Form tool in new[] { three[2], three[1], three[0] })
            {
                User.Import(tool, sample);
                string mdb = Path.Combine(temp, "点.mdb");
                File.Copy(Path.Combine(dir, "经纬度数据.mdb"), mdb, true);
                using (User user = new User())
                {
                    tool.GetType().GetMethod("pointdatatabletoaccess", new[] { typeof(DataTable), typeof(string) }).Invoke(tool, new object[] { Grids(tool)[0], mdb });
                    Assert.Equal(new[] { "ok" }, user.Messages);
                }
                DataTable stored = new AccessDb.AccessDbClass(mdb).SelectToDataTable("select * from 点数据");
                Assert.Equal(Rows(Grids(tool)[0].DefaultView.ToTable(false, stored.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray())), Rows(stored));
                File.Copy(Path.Combine(dir, "经纬度数据库.mdb"), mdb, true);
                using (User user = new User())
                {
                    tool.GetType().GetMethod("pointdatatabletoaccess", new[] { typeof(DataTable), typeof(string) }).Invoke(tool, new object[] { Grids(tool)[0], mdb });
                    Assert.NotEqual("ok", user.Messages.Single());
                }
            }
        }

        /// <summary>
        /// A MultiGeometry placemark deep in Folders gives a point, a line and a polygon row, each
        /// styled by the placemark's single Style for both normal and highlight.
        /// </summary>
        [Fact]
        public void MultiGeometryPartsTakeTheSingleStyleForBoth()
        {
            string kml = Path.Combine(temp, "多部件.kml");
            File.WriteAllText(kml, "<kml xmlns='http://www.opengis.net/kml/2.2'><Document><Style id='s'><IconStyle><Icon><href>a.png</href></Icon></IconStyle>"
                + "<LineStyle><color>ff0000ff</color></LineStyle><PolyStyle><color>7f00ff00</color></PolyStyle></Style><Folder><Folder><Placemark><name>多部件</name><styleUrl>#s</styleUrl><MultiGeometry>"
                + "<Point><coordinates>115,28</coordinates></Point><LineString><coordinates>115,28 115.1,28.1</coordinates></LineString>"
                + "<Polygon><outerBoundaryIs><LinearRing><coordinates>115,28 115.1,28 115.1,28.1 115,28</coordinates></LinearRing></outerBoundaryIs></Polygon>"
                + "</MultiGeometry></Placemark></Folder></Folder></Document></kml>");
            Form tool = Tools()[1];
            User.Import(tool, kml);
            DataTable[] t = Grids(tool);
            Assert.Equal(new[] { "多部件|115|28||s||s|s|||||a.png|||||a.png", "多部件|115,28 115.1,28.1||s|s|s|ff0000ff||ff0000ff|", "多部件|115,28 115.1,28 115.1,28.1 115,28||s|s|s|ff0000ff||7f00ff00|7f00ff00" },
                t.Select(x => string.Join("|", x.Rows.Cast<DataRow>().Single().ItemArray)));
        }

        /// <summary>
        /// The file changes after its import (one point instead of two). Importing it again, Yes
        /// reads the cache (two points), and kml转access数据库查询 reads it without asking; No deletes
        /// the cache and imports the file anew (one point, cached).
        /// </summary>
        [Fact]
        public void RepeatImportOffersTheCache()
        {
            string kml = Path.Combine(temp, "重复.kml");
            File.Copy(sample, kml, true);
            Form[] three = Tools();
            User.Import(three[0], kml);
            File.WriteAllText(kml, "<kml><Placemark><name>新点</name><Point><coordinates>116,29</coordinates></Point></Placemark></kml>");

            Assert.Equal(new[] { "缓存中有同名文件，是否直接导入?否则删除缓存后导入数据", "完成" }, User.Import(three[0], kml, "Yes"));
            Assert.Equal(2, Grids(three[0])[0].Rows.Count);
            Assert.Equal(new[] { "完成" }, User.Import(three[2], kml));
            Assert.Equal(2, Grids(three[2])[0].Rows.Count);

            Assert.Equal(new[] { "缓存中有同名文件，是否直接导入?否则删除缓存后导入数据", "完成,缩放地图可以看到导入的数据" }, User.Import(three[0], kml, "No"));
            Assert.Equal("新点", Grids(three[0])[0].Rows.Cast<DataRow>().Single()["名称"]);
            Assert.Equal("新点", Cached("重复.kml", "点数据").Rows.Cast<DataRow>().Single()["名称"]);
        }

        [DllImport("libc", SetLastError = true)]
        static extern long readlink(string path, byte[] buffer, long size);

        /// <summary>
        /// The files this process holds open (the targets of /proc/self/fd).
        /// </summary>
        static string[] OpenFiles()
        {
            byte[] buffer = new byte[4096];
            return Directory.GetFiles("/proc/self/fd").Select(fd => Encoding.UTF8.GetString(buffer, 0, (int)Math.Max(0, readlink(fd, buffer, buffer.Length)))).ToArray();
        }

        /// <summary>
        /// After dataImport's import of 样例.kml, nothing holds the cache 样例.kml.mdb open.
        /// </summary>
        [Fact]
        public void DataImportClosesTheCacheAfterTheImport()
        {
            User.Import(Tools()[1], sample);
            Assert.DoesNotContain(Path.Combine(dir, "已经导入的数据库", "样例.kml.mdb"), OpenFiles());
        }

        /// <summary>
        /// dataImport and 数据导入查询分析 with 样例.kml in the cache: openkmlorkmz returns the cached
        /// tables. When the cached database holds no tables, 打开kml或kmz's Yes shows the error and
        /// stops there.
        /// </summary>
        [Fact]
        public void CachedOpenReturnsTheCachedTablesOrStops()
        {
            Form[] three = Tools();
            User.Import(three[2], sample);
            Form[] two = { three[1], three[0] };
            foreach (Form tool in two)
            {
                using (new User(sample))
                {
                    List<DataTable> ldt = (List<DataTable>)tool.GetType().GetMethod("openkmlorkmz").Invoke(tool, null);
                    Assert.Equal(new[] { 2, 1, 1 }, ldt.Select(t => t.Rows.Count));
                }
            }
            File.WriteAllBytes(Path.Combine(dir, "已经导入的数据库", "样例.kml.mdb"), new byte[0]);
            foreach (Form tool in two)
            {
                List<string> messages = User.Import(tool, sample, "Yes");
                Assert.Equal(2, messages.Count);
                Assert.Contains("点数据", messages[1]);
            }
        }

        /// <summary>
        /// 查看 → 查看点数据, 查看线数据, 查看多边形数据, 查看已导入数据库 select the tabs 点数据, 线数据, 多边形数据 and
        /// 所有数据库列表 in each tool.
        /// </summary>
        [Fact]
        public void ViewMenuSwitchesTabs()
        {
            foreach (Form tool in Tools())
            {
                TabControl tabs = User.Field<TabControl>(tool, "tabControl1");
                foreach (string item in new[] { "查看已导入数据库", "查看多边形数据", "查看线数据", "查看点数据" })
                {
                    User.Field<ToolStripMenuItem>(tool, item + "ToolStripMenuItem").PerformClick();
                    Assert.Equal(item.Substring(2).Replace("已导入数据库", "所有数据库列表"), tabs.SelectedTab.Text);
                }
            }
        }
    }
}
