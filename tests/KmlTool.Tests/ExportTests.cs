using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Map__text;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using WindowsFormsApplication1;
using Xunit;

namespace KmlTool.Tests
{
    /// <summary>
    /// Export menus: after an import of 样例.kml, the point export writes the point grid to the
    /// .xls typed into the save dialog; cancelling the dialog writes nothing.
    /// </summary>
    public class ExportTests : IClassFixture<ProgramFolder>, IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "ExportTests" + Guid.NewGuid().ToString("N"));
        readonly 林业病虫害地理信息系统 map = new 林业病虫害地理信息系统();

        public ExportTests()
        {
            Directory.CreateDirectory(dir);
        }

        [Fact]
        public void 数据导入查询分析ExportWritesHeaderAndCells()
        {
            数据导入查询分析 tool = new 数据导入查询分析();
            tool.buggis = map;
            ExportAndCancel(tool, "导出点ToolStripMenuItem1_Click", true);
        }

        [Fact]
        public void Kml转access数据库查询ExportWritesHeaderAndCells()
        {
            ExportAndCancel(new kml转access数据库查询(), "导出点ToolStripMenuItem_Click", true);
        }

        [Fact]
        public void DataImportExportWritesCellsWithoutHeader()
        {
            dataImport tool = new dataImport();
            tool.buggis = map;
            ExportAndCancel(tool, "导出点ToolStripMenuItem1_Click", false);
        }

        /// <summary>
        /// OutDataToExcel of kml转access数据库查询 and 数据导入查询分析 with 52 columns (A to AZ) and 3
        /// rows: the .xls holds the header row and every cell.
        /// </summary>
        [Fact]
        public void OutDataToExcelWritesColumnsAToAZ()
        {
            System.Data.DataTable table = new System.Data.DataTable();
            for (int c = 0; c < 52; c++)
            {
                table.Columns.Add("列" + c);
            }
            for (int r = 0; r < 3; r++)
            {
                table.Rows.Add(table.Columns.Cast<System.Data.DataColumn>().Select(c => r + c.ColumnName).ToArray());
            }
            string xls = Path.Combine(dir, "宽.xls");
            foreach (Action<System.Data.DataTable, string> export in new Action<System.Data.DataTable, string>[] { kml转access数据库查询.OutDataToExcel, 数据导入查询分析.OutDataToExcel })
            {
                export(table, xls);
                ISheet sheet;
                using (FileStream stream = File.OpenRead(xls))
                {
                    sheet = new HSSFWorkbook(stream).GetSheetAt(0);
                }
                Assert.Equal(3, sheet.LastRowNum);
                for (int c = 0; c < 52; c++)
                {
                    Assert.Equal(new[] { "列" + c, "0列" + c, "1列" + c, "2列" + c }, Enumerable.Range(0, 4).Select(r => Text(sheet, r, c)));
                }
            }
        }

        /// <summary>
        /// Imports 样例.kml (copied to a name of the tool's own, so each import is a fresh one),
        /// exports the point grid through the menu item's handler, checks the file, then runs the
        /// handler again and cancels the save dialog.
        /// </summary>
        void ExportAndCancel(Form tool, string handler, bool header)
        {
            tool.Show();
            string kml = Path.Combine(dir, tool.Name + ".kml");
            File.Copy(Path.Combine(Application.StartupPath, "data", "样例.kml"), kml);
            User.Import(tool, kml);
            MethodInfo click = tool.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
            string xls = Path.Combine(dir, "点.xls");
            using (new User(xls))
            {
                click.Invoke(tool, new object[] { null, EventArgs.Empty });
            }
            AssertSheetHolds(xls, User.Field<DataGridView>(tool, "dataGridView1"), header);

            File.Delete(xls);
            using (User user = new User())
            {
                click.Invoke(tool, new object[] { null, EventArgs.Empty });
                Assert.Empty(user.Messages);
            }
            Assert.Empty(Directory.GetFiles(dir, "*.xls"));
            tool.Close();
        }

        static void AssertSheetHolds(string path, DataGridView grid, bool header)
        {
            ISheet sheet;
            using (FileStream stream = File.OpenRead(path))
            {
                sheet = new HSSFWorkbook(stream).GetSheetAt(0);
            }
            int first = header ? 1 : 0;
            for (int c = 0; c < grid.ColumnCount; c++)
            {
                if (header)
                {
                    Assert.Equal(grid.Columns[c].HeaderText, Text(sheet, 0, c));
                }
                for (int r = 0; r < grid.Rows.Count - 1; r++)
                {
                    Assert.Equal(Convert.ToString(grid[c, r].Value), Text(sheet, first + r, c));
                }
            }
            // two points, and no line for the grid's new-row line
            Assert.Equal(first + 1, sheet.LastRowNum);
        }

        static string Text(ISheet sheet, int row, int column)
        {
            ICell cell = sheet.GetRow(row) == null ? null : sheet.GetRow(row).GetCell(column);
            return cell == null ? "" : cell.StringCellValue;
        }

        public void Dispose()
        {
            map.Dispose();
            Directory.Delete(dir, true);
        }
    }
}
