using System.Data;
using System.Data.OleDb;

namespace AccessDb
{
    /// <summary>
    /// Reads tables of one Access database file.
    /// </summary>
    public class AccessDbClass
    {
        private string connectionString;

        public AccessDbClass(string path)
        {
            connectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + path;
        }

        /// <summary>
        /// The rows of the select, every column as text.
        /// </summary>
        public DataTable SelectToDataTable(string sql)
        {
            OleDbConnection connection = new OleDbConnection(connectionString);
            connection.Open();
            try
            {
                DataTable table = new DataTable();
                new OleDbDataAdapter(new OleDbCommand(sql, connection)).Fill(table);
                return table;
            }
            finally
            {
                connection.Close();
            }
        }
    }
}
