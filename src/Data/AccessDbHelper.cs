using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;

namespace WebRequestTest.Common
{
    /// <summary>
    /// Creates Access database files and tables.
    /// </summary>
    public static class AccessDbHelper
    {
        /// <summary>
        /// Creates the folder and an empty database at path. An existing file is left as it is.
        /// </summary>
        public static void CreateAccessDb(string path)
        {
            if (File.Exists(path))
            {
                return;
            }
            string folder = Path.GetDirectoryName(path);
            if (folder != "")
            {
                Directory.CreateDirectory(folder);
            }
            // Opening a database path that does not exist yet creates the empty file.
            OleDbConnection connection = new OleDbConnection(ConnectionString(path));
            connection.Open();
            connection.Close();
        }

        /// <summary>
        /// Creates table with one long text column per name in columns, in that order. Fails if
        /// the table already exists.
        /// </summary>
        public static void CreateAccessTable(string path, string table, List<string> columns)
        {
            List<string> definitions = new List<string>();
            foreach (string column in columns)
            {
                definitions.Add("[" + column + "] longtext");
            }
            // Names cannot be parameters, so they are bracketed.
            string sql = "create table [" + table + "] (" + string.Join(", ", definitions) + ")";
            OleDbConnection connection = new OleDbConnection(ConnectionString(path));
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

        private static string ConnectionString(string path)
        {
            return "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + path;
        }
    }
}
