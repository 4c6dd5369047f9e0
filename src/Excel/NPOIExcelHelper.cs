using System.IO;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace WebRequestTest
{
    /// <summary>
    /// Writes grids to .xls files with NPOI, without Excel.
    /// </summary>
    public static class NPOIExcelHelper
    {
        /// <summary>
        /// Writes the grid's cells as text to one sheet of a new .xls at path, replacing any file
        /// there. Row 1 holds the first grid row: there is no row of column names, and the grid's
        /// blank new-row line is left out. Empty cells stay empty.
        /// </summary>
        public static void DataGridViewToExcelNoHeaderRow(DataGridView grid, string path)
        {
            HSSFWorkbook book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("Sheet1");
            int rowIndex = 0;
            foreach (DataGridViewRow gridRow in grid.Rows)
            {
                if (gridRow.IsNewRow)
                {
                    continue;
                }
                IRow row = sheet.CreateRow(rowIndex);
                for (int c = 0; c < grid.Columns.Count; c++)
                {
                    object value = gridRow.Cells[c].Value;
                    string text = value == null ? "" : value.ToString();
                    if (text != "")
                    {
                        row.CreateCell(c).SetCellValue(text);
                    }
                }
                rowIndex++;
            }
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                book.Write(stream);
            }
        }
    }
}
