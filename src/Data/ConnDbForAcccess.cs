using System.Data;
using System.Data.OleDb;

namespace ACCESS连接类
{
    /// <summary>
    /// Runs SQL on one Access database file. Each call opens its own connection and closes it
    /// again.
    /// </summary>
    public class ConnDbForAcccess
    {
        private string connectionString;

        public ConnDbForAcccess(string path)
        {
            connectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + path;
        }

        /// <summary>
        /// Runs one statement such as an insert.
        /// </summary>
        public void ExeSQL(string sql)
        {
            OleDbConnection connection = new OleDbConnection(connectionString);
            connection.Open();
            try
            {
                new OleDbCommand(sql, connection).ExecuteNonQuery();
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Number of rows the select returns.
        /// </summary>
        public int ReturnSqlResultCount(string sql)
        {
            OleDbConnection connection = new OleDbConnection(connectionString);
            connection.Open();
            try
            {
                return new OleDbDataAdapter(new OleDbCommand(sql, connection)).Fill(new DataTable());
            }
            finally
            {
                connection.Close();
            }
        }
    }
}
