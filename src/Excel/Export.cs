namespace DataGridViewToExcel
{
    /// <summary>
    /// The forms construct one before exporting a grid and use nothing of it; the export itself
    /// is the forms' own ExportExcel.
    /// </summary>
    public class Export
    {
    }
}
