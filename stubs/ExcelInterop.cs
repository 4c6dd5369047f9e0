// Stand-in for Microsoft.Office.Interop.Excel, the COM interface of the Excel program (a host
// program, not rebuilt here). Workbooks, sheets and cells are kept in memory; formatting is
// accepted and changes nothing. SaveAs and SaveCopyAs write a real .xls with NPOI
// (HSSFWorkbook), every cell as text.
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlWBATemplate
    {
        xlWBATWorksheet
    }

    public enum XlHAlign
    {
        xlHAlignCenter
    }

    public enum XlVAlign
    {
        xlVAlignCenter
    }

    public enum XlBordersIndex
    {
        xlEdgeLeft,
        xlEdgeTop,
        xlEdgeBottom,
        xlEdgeRight
    }

    public enum XlBorderWeight
    {
        xlMedium
    }

    /// <summary>
    /// The members of the Excel program. They sit here rather than in Application because a
    /// class cannot have a member named like itself (Application.Application).
    /// </summary>
    public abstract class _Application
    {
        private readonly Workbooks workbooks;

        internal _Application()
        {
            workbooks = new Workbooks();
            SheetsInNewWorkbook = 1;
        }

        public Application Application
        {
            get { return (Application)this; }
        }

        public Workbooks Workbooks
        {
            get { return workbooks; }
        }

        /// <summary>Cells of the active sheet: the first sheet of the workbook added last.</summary>
        public Range Cells
        {
            get { return workbooks.Active.ActiveSheet.Cells; }
        }

        public bool Visible { get; set; }

        public bool DisplayAlerts { get; set; }

        public bool AlertBeforeOverwriting { get; set; }

        public string DefaultFilePath { get; set; }

        /// <summary>Accepted; every new workbook has one sheet.</summary>
        public int SheetsInNewWorkbook { get; set; }

        /// <summary>There is no Excel process to end.</summary>
        public void Quit()
        {
        }
    }

    public class Application : _Application
    {
    }

    public class ApplicationClass : Application
    {
    }

    public class Workbooks
    {
        private readonly List<Workbook> list = new List<Workbook>();

        /// <summary>Adds a workbook with one sheet, whatever the template (true, xlWBATWorksheet).</summary>
        public Workbook Add(object Template)
        {
            Workbook book = new Workbook(this);
            list.Add(book);
            return book;
        }

        /// <summary>The open workbook at a 1-based index.</summary>
        public Workbook this[int index]
        {
            get { return list[index - 1]; }
        }

        /// <summary>Closes every workbook without saving.</summary>
        public void Close()
        {
            list.Clear();
        }

        internal Workbook Active
        {
            get { return list[list.Count - 1]; }
        }

        internal void Remove(Workbook book)
        {
            list.Remove(book);
        }
    }

    public interface _Workbook
    {
        Sheets Worksheets { get; }

        Worksheet ActiveSheet { get; }
    }

    public class Workbook : _Workbook
    {
        private readonly Workbooks owner;
        private readonly Sheets sheets = new Sheets();

        internal Workbook(Workbooks owner)
        {
            this.owner = owner;
            sheets.List.Add(new Worksheet(this));
        }

        public Sheets Worksheets
        {
            get { return sheets; }
        }

        public Worksheet ActiveSheet
        {
            get { return sheets[1]; }
        }

        public bool Saved { get; set; }

        /// <summary>Writes the workbook to an .xls file, replacing any file there.</summary>
        public void SaveCopyAs(string Filename)
        {
            HSSFWorkbook book = new HSSFWorkbook();
            for (int i = 0; i < sheets.List.Count; i++)
            {
                sheets.List[i].WriteTo(book.CreateSheet("Sheet" + (i + 1)));
            }
            using (FileStream stream = new FileStream(Filename, FileMode.Create, FileAccess.Write))
            {
                book.Write(stream);
            }
        }

        /// <summary>Closes the workbook without saving.</summary>
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            owner.Remove(this);
        }
    }

    /// <summary>The sheets of a workbook, 1-based.</summary>
    public class Sheets
    {
        internal readonly List<Worksheet> List = new List<Worksheet>();

        public Worksheet this[int index]
        {
            get { return List[index - 1]; }
        }
    }

    public interface _Worksheet
    {
        Range get_Range(object Cell1, object Cell2);
    }

    public class Worksheet : _Worksheet
    {
        // Excel's limits for an .xls sheet.
        internal const int MaxRows = 65536;
        internal const int MaxColumns = 256;

        private readonly Workbook book;
        private readonly Dictionary<int, Dictionary<int, string>> rows = new Dictionary<int, Dictionary<int, string>>();

        internal Worksheet(Workbook book)
        {
            this.book = book;
        }

        /// <summary>All cells of the sheet; Cells[row, column] is 1-based.</summary>
        public Range Cells
        {
            get { return new Range(this, 1, 1, MaxRows, MaxColumns); }
        }

        /// <summary>The block between two corners, each an A1 reference or a Range.</summary>
        public Range get_Range(object Cell1, object Cell2)
        {
            int row1, column1, row2, column2;
            Corner(Cell1, out row1, out column1);
            Corner(Cell2, out row2, out column2);
            return new Range(this, Math.Min(row1, row2), Math.Min(column1, column2), Math.Max(row1, row2), Math.Max(column1, column2));
        }

        /// <summary>Saves the whole workbook, as Excel does; the other arguments are ignored.</summary>
        public void SaveAs(string Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended,
            object CreateBackup, object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            book.SaveCopyAs(Filename);
        }

        /// <summary>
        /// Stores a value as the text Excel shows: a leading apostrophe is Excel's text marker and
        /// is dropped; null or empty text clears the cell.
        /// </summary>
        internal void SetCell(int row, int column, object value)
        {
            string text = value == null ? "" : value.ToString();
            if (text.StartsWith("'"))
            {
                text = text.Substring(1);
            }
            Dictionary<int, string> cells;
            if (!rows.TryGetValue(row, out cells))
            {
                cells = new Dictionary<int, string>();
                rows.Add(row, cells);
            }
            if (text == "")
            {
                cells.Remove(column);
            }
            else
            {
                cells[column] = text;
            }
        }

        internal void WriteTo(ISheet sheet)
        {
            foreach (KeyValuePair<int, Dictionary<int, string>> row in rows)
            {
                if (row.Value.Count == 0)
                {
                    continue;
                }
                IRow sheetRow = sheet.CreateRow(row.Key - 1);
                foreach (KeyValuePair<int, string> cell in row.Value)
                {
                    sheetRow.CreateCell(cell.Key - 1).SetCellValue(cell.Value);
                }
            }
        }

        private static void Corner(object cell, out int row, out int column)
        {
            Range range = cell as Range;
            if (range != null)
            {
                row = range.Row;
                column = range.Column;
                return;
            }
            // An A1 reference: column letters, then the row number.
            string text = cell.ToString().ToUpperInvariant();
            int i = 0;
            column = 0;
            while (i < text.Length && text[i] >= 'A' && text[i] <= 'Z')
            {
                column = column * 26 + (text[i] - 'A' + 1);
                i++;
            }
            row = int.Parse(text.Substring(i));
        }
    }

    /// <summary>A block of cells on a sheet, from (Row, Column) to (lastRow, lastColumn).</summary>
    public class Range
    {
        private readonly Worksheet sheet;
        private readonly int lastRow;
        private readonly int lastColumn;

        internal readonly int Row;
        internal readonly int Column;

        internal Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
        {
            this.sheet = sheet;
            Row = row;
            Column = column;
            this.lastRow = lastRow;
            this.lastColumn = lastColumn;
        }

        /// <summary>
        /// The cell at a 1-based position inside this range, read as a Range; setting it stores
        /// the value in that cell.
        /// </summary>
        public object this[int RowIndex, int ColumnIndex]
        {
            get
            {
                int row = Row + RowIndex - 1;
                int column = Column + ColumnIndex - 1;
                return new Range(sheet, row, column, row, column);
            }
            set
            {
                sheet.SetCell(Row + RowIndex - 1, Column + ColumnIndex - 1, value);
            }
        }

        /// <summary>Fills the range from a 2-D array (row, column), as far as both reach.</summary>
        public void set_Value(object RangeValueDataType, object RangeValue)
        {
            object[,] values = (object[,])RangeValue;
            int rows = Math.Min(values.GetLength(0), lastRow - Row + 1);
            int columns = Math.Min(values.GetLength(1), lastColumn - Column + 1);
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < columns; c++)
                {
                    sheet.SetCell(Row + r, Column + c, values[r, c]);
                }
            }
        }

        public Range EntireColumn
        {
            get { return new Range(sheet, 1, Column, Worksheet.MaxRows, lastColumn); }
        }

        public Range Columns
        {
            get { return this; }
        }

        /// <summary>Formatting only: changes nothing.</summary>
        public void AutoFit()
        {
        }

        /// <summary>Formatting only: changes nothing.</summary>
        public void Select()
        {
        }

        public object HorizontalAlignment { get; set; }

        public Font Font
        {
            get { return new Font(); }
        }

        public Interior Interior
        {
            get { return new Interior(); }
        }

        public Borders Borders
        {
            get { return new Borders(); }
        }
    }

    /// <summary>Formatting only: values are accepted and change nothing.</summary>
    public class Font
    {
        public object Bold { get; set; }

        public object Size { get; set; }
    }

    /// <summary>Formatting only: values are accepted and change nothing.</summary>
    public class Interior
    {
        public object ColorIndex { get; set; }
    }

    /// <summary>Formatting only: values are accepted and change nothing.</summary>
    public class Borders
    {
        public object LineStyle { get; set; }

        public Border this[XlBordersIndex Index]
        {
            get { return new Border(); }
        }
    }

    /// <summary>Formatting only: values are accepted and change nothing.</summary>
    public class Border
    {
        public object Weight { get; set; }
    }
}
