using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GoogleEarthApp;
using Map__text;
using WindowsFormsApplication1;
using Xunit;

namespace KmlTool.Tests
{
    /// <summary>
    /// A tool holding 样例.kml, imported as the user does it, and ways to drive it.
    /// </summary>
    internal static class Sample
    {
        public static readonly string Db = Path.Combine(Application.StartupPath, "已经导入的数据库", "样例.kml.mdb");

        /// <summary>
        /// Shows the tool with a map window in buggis and imports 样例.kml through its own import
        /// (the user picks the file, then OK); disposing the tool disposes the map and every
        /// window still open.
        /// </summary>
        public static T Imported<T>(T tool) where T : Form
        {
            File.Delete(Db);
            林业病虫害地理信息系统 map = new 林业病虫害地理信息系统();
            tool.GetType().GetField("buggis").SetValue(tool, map);
            tool.Disposed += delegate
            {
                map.Dispose();
                Application.OpenForms.Cast<Form>().ToList().ForEach(f => f.Dispose());
            };
            tool.Show();
            User.Import(tool, Path.Combine(Application.StartupPath, "data", "样例.kml"), "OK");
            return tool;
        }

        /// <summary>
        /// Runs a (private) method of the window, as its event would.
        /// </summary>
        public static void Call(object owner, string name, params object[] args)
        {
            owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(owner, args);
        }

        /// <summary>
        /// What the Google Earth stand-in printed while act ran.
        /// </summary>
        public static string Earth(Action act)
        {
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                act();
            }
            finally
            {
                Console.SetOut(console);
            }
            return printed.ToString();
        }
    }

    public class SearchTests : IClassFixture<ProgramFolder>
    {
        static string[] Names(DataGridView grid)
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[0].Value)).ToArray();
        }

        /// <summary>
        /// 点全文搜索 in kml转access数据库查询: "A" in the name column, then "松树,湿地松" in all
        /// columns (both keywords in a row); each results window shows the matches and the blank row
        /// the tool adds. Double-clicking the found row hands its KML to Google Earth.
        /// </summary>
        [Fact]
        public void PointSearchInBothModesShowsTheRowsAndHandsOneToGoogleEarth()
        {
            using (kml转access数据库查询 tool = Sample.Imported(new kml转access数据库查询()))
            {
                TextBox text = User.Field<TextBox>(tool, "tBoxPointFullSearh");
                text.Text = "A";
                Sample.Call(tool, "button3_Click_1", null, EventArgs.Empty);
                Assert.Equal(new[] { "松树A", "" }, Names(User.Open<FullSearchResult>().Last().dataGridView2));
                User.Field<RadioButton>(tool, "radioButton2").Checked = true;
                text.Text = "松树,湿地松";
                Sample.Call(tool, "button3_Click_1", null, EventArgs.Empty);
                FullSearchResult result = User.Open<FullSearchResult>().Last();
                Assert.Equal(new[] { "松树B", "" }, Names(result.dataGridView2));
                string printed = Sample.Earth(() => Sample.Call(result, "dataGridView2_CellDoubleClick", null, new DataGridViewCellEventArgs(0, 0)));
                string kml = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "aaaabbbbcccc.kml");
                Assert.Contains("OpenKmlFile " + Path.ChangeExtension(kml, ".kmz") + " (exists)", printed);
                Assert.Contains("<name>松树B</name>", File.ReadAllText(kml));
            }
        }

        /// <summary>
        /// dataImport's 面全文搜索 on the name column (column 0, once column 24) finds 小班7, and
        /// double-clicking it draws it on the map; a name nothing has says 没有找到相应的数据 and opens
        /// no window.
        /// </summary>
        [Fact]
        public void PolygonNameSearchDrawsTheRowOnTheMapOrSaysNothingFound()
        {
            using (dataImport tool = Sample.Imported(new dataImport()))
            {
                TextBox text = User.Field<TextBox>(tool, "tBoxPolygonFullSearch");
                text.Text = "小班";
                Sample.Call(tool, "BtnPolygonFullSearch_Click", null, EventArgs.Empty);
                FullSearchResult result = User.Open<FullSearchResult>().Single();
                Assert.Equal(new[] { "小班7" }, Names(result.dataGridView2));
                tool.buggis.importKmlPolygonOverlay.Polygons.Clear();
                Sample.Call(result, "dataGridView2_CellDoubleClick", null, new DataGridViewCellEventArgs(0, 0));
                Assert.Equal("小班7", tool.buggis.importKmlPolygonOverlay.Polygons.Single().Name);
                result.Close();
                text.Text = "松树";
                using (User user = new User())
                {
                    Sample.Call(tool, "BtnPolygonFullSearch_Click", null, EventArgs.Empty);
                    Assert.Equal(new[] { "没有找到相应的数据" }, user.Messages);
                }
                Assert.Empty(User.Open<FullSearchResult>());
            }
        }

        /// <summary>
        /// 逻辑查询 → 查询点 in 数据导入查询分析: 树种 = 湿地'松 (a quote, so it only works as a
        /// parameter) finds 松树B in the cached database, and 显示结果 hands its KML to Google Earth.
        /// </summary>
        [Fact]
        public void LogicQueryFindsTheRowWithAQuotedValueAndHandsItToGoogleEarth()
        {
            using (数据导入查询分析 tool = Sample.Imported(new 数据导入查询分析()))
            {
                new ACCESS连接类.ConnDbForAcccess(Sample.Db).ExeSQL("update 点数据 set 树种 = '湿地''松' where 名称 = '松树B'");
                Sample.Call(tool, "查询点ToolStripMenuItem_Click", null, EventArgs.Empty);
                CreateSQL query = User.Open<CreateSQL>().Single();
                Assert.Equal(1, Run(query, "and", "树种", "=", "湿地'松"));
                Assert.Equal("松树B", ((DataTable)query.dataGridView1.DataSource).Rows[0]["名称"]);
                string printed = Sample.Earth(() => query.btnShow.PerformClick());
                Assert.Contains("aaaabbbbcccc.kmz (exists)", printed);
            }
        }

        /// <summary>
        /// Each condition joins the ones before with the and/or chosen when it is added.
        /// </summary>
        [Fact]
        public void LogicQueryJoinsConditionsWithAndOr()
        {
            using (kml转access数据库查询 tool = Sample.Imported(new kml转access数据库查询()))
            {
                Sample.Call(tool, "查询点ToolStripMenuItem_Click", null, EventArgs.Empty);
                CreateSQL query = User.Open<CreateSQL>().Single();
                Assert.Equal(2, Run(query, "and", "名称", "like", "松树"));
                Assert.Equal(1, Run(query, "and", "树种", "=", "马尾松"));
                Assert.Equal(2, Run(query, "or", "名称", "=", "松树B"));
                Assert.StartsWith("select * from [点数据] where [名称] like ? and [树种] = ? or [名称] = ?", query.textSql.Text);
            }
        }

        /// <summary>
        /// An empty value adds no condition (请输入查询值), and 查询 without a condition runs
        /// nothing (请先添加查询条件).
        /// </summary>
        [Fact]
        public void LogicQueryRefusesAnEmptyValueAndNoCondition()
        {
            using (dataImport tool = Sample.Imported(new dataImport()))
            {
                Sample.Call(tool, "查询线ToolStripMenuItem_Click", null, EventArgs.Empty);
                CreateSQL query = User.Open<CreateSQL>().Single();
                query.textValue.Text = " ";
                using (User user = new User())
                {
                    query.btnAdd.PerformClick();
                    query.btnQuery.PerformClick();
                    Assert.Equal(new[] { "请输入查询值", "请先添加查询条件" }, user.Messages);
                }
                Assert.Equal("", query.textSql.Text);
                Assert.Null(query.dataGridView1.DataSource);
            }
        }

        /// <summary>
        /// The 逻辑查询 menu of each tool before any import: each item says its kind of data is not
        /// imported yet and opens no query window.
        /// </summary>
        [Fact]
        public void QueryMenuBeforeAnImportSaysNothingIsImported()
        {
            using (kml转access数据库查询 query = new kml转access数据库查询())
            using (dataImport import = new dataImport())
            using (数据导入查询分析 analysis = new 数据导入查询分析())
            using (User user = new User())
            {
                string[] said = { "还没有导入要查询的点数据", "还没有导入要查询的线数据", "还没有导入要查询的面数据" };
                foreach (Form tool in new Form[] { query, import, analysis })
                {
                    foreach (string item in new[] { "查询点", "查询线", "查询多边形" })
                    {
                        Sample.Call(tool, item + "ToolStripMenuItem_Click", null, EventArgs.Empty);
                    }
                }
                Assert.Equal(said.Concat(said).Concat(said), user.Messages);
                Assert.Empty(User.Open<CreateSQL>());
            }
        }

        /// <summary>
        /// Adds one condition and runs the query; the number of rows found.
        /// </summary>
        static int Run(CreateSQL query, string join, string column, string op, string value)
        {
            query.comboJoin.SelectedItem = join;
            query.comboColumn.SelectedItem = column;
            query.comboOperator.SelectedItem = op;
            query.textValue.Text = value;
            query.btnAdd.PerformClick();
            query.btnQuery.PerformClick();
            return ((DataTable)query.dataGridView1.DataSource).Rows.Count;
        }
    }
}
