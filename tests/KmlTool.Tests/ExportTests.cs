using System;
using System.IO;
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
