// Stand-in for the Jet/ACE OleDb provider (System.Data.OleDb with Microsoft.Jet.OLEDB.4.0 or
// Microsoft.ACE.OLEDB.12.0), which Mono does not implement. The types keep the framework's names
// and namespace, so the program's own copies win over the framework's (CS0436 is suppressed).
// Mono's Mono.Data.Sqlite does the real work: the .mdb file named by "Data Source=" is a SQLite
// database file. Only the members the program calls are here.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Schema rowsets for GetOleDbSchemaTable. Only the column list is supported.
    /// </summary>
    public static class OleDbSchemaGuid
    {
        /// <summary>
        /// The columns of a table (the OLE DB DBSCHEMA_COLUMNS rowset).
        /// </summary>
        public static readonly Guid Columns = new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
    }

    /// <summary>
    /// A connection to one database file. It can be closed, given a new ConnectionString and
    /// opened again. Opening a path that does not exist yet creates an empty database there.
    /// </summary>
    public class OleDbConnection
    {
        private SqliteConnection sqlite;

        public OleDbConnection()
        {
        }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <summary>
        /// An OleDb connection string. Only Data Source is used; Provider and the password are
        /// ignored.
        /// </summary>
        public string ConnectionString { get; set; }

        public void Open()
        {
            DbConnectionStringBuilder oleDb = new DbConnectionStringBuilder();
            oleDb.ConnectionString = ConnectionString;
            // Paths written for Windows use '\', which SQLite does not map.
            string path = oleDb["Data Source"].ToString().Replace('\\', Path.DirectorySeparatorChar);
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = path;
            sqlite = new SqliteConnection(builder.ToString());
            sqlite.Open();
        }

        public void Close()
        {
            if (sqlite != null)
            {
                sqlite.Close();
                sqlite = null;
            }
        }

        public OleDbCommand CreateCommand()
        {
            return new OleDbCommand(null, this);
        }

        /// <summary>
        /// For OleDbSchemaGuid.Columns with restrictions {null, null, table, null}: one row per
        /// column of that table, with COLUMN_NAME and the 1-based ORDINAL_POSITION.
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            if (schema != OleDbSchemaGuid.Columns)
            {
                throw new NotSupportedException("Only OleDbSchemaGuid.Columns is supported.");
            }
            DataTable table = new DataTable("Columns");
            table.Columns.Add("COLUMN_NAME", typeof(string));
            table.Columns.Add("ORDINAL_POSITION", typeof(long));
            using (SqliteCommand command = Sqlite.CreateCommand())
            {
                command.CommandText = "select name, cid from pragma_table_info(?)";
                SqliteParameter tableName = new SqliteParameter();
                tableName.Value = restrictions[2];
                command.Parameters.Add(tableName);
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        table.Rows.Add(reader.GetString(0), reader.GetInt64(1) + 1);
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// The open SQLite connection behind this one.
        /// </summary>
        internal SqliteConnection Sqlite
        {
            get
            {
                if (sqlite == null)
                {
                    throw new InvalidOperationException("The connection is not open.");
                }
                return sqlite;
            }
        }
    }

    /// <summary>
    /// One SQL statement. A '?' in CommandText takes the next parameter by position, as with
    /// OleDb. As with Jet, a parameter's name written bare in the statement (outside quotes) is a
    /// parameter too. The tables' columns are text: bytes bound to them are stored as the UTF-16
    /// text they spell, as Jet stores them.
    /// </summary>
    public class OleDbCommand
    {
        private OleDbConnection connection;

        private OleDbParameterCollection parameters = new OleDbParameterCollection();

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            CommandText = commandText;
            this.connection = connection;
        }

        public string CommandText { get; set; }

        public OleDbParameterCollection Parameters
        {
            get { return parameters; }
        }

        /// <summary>
        /// Runs the statement and returns the number of rows it changed.
        /// </summary>
        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = ToSqlite())
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The same statement and parameter values as a command on the SQLite connection.
        /// </summary>
        internal SqliteCommand ToSqlite()
        {
            SqliteCommand command = connection.Sqlite.CreateCommand();
            // Splitting at single quotes leaves the text outside literals at the even places.
            string[] pieces = CommandText.Split('\'');
            for (int i = 0; i < pieces.Length; i += 2)
            {
                foreach (string name in parameters.Names)
                {
                    if (name != "?")
                    {
                        pieces[i] = Regex.Replace(pieces[i], @"(?<![\w\[])" + Regex.Escape(name) + @"(?![\w\]])", "?");
                    }
                }
            }
            command.CommandText = string.Join("'", pieces);
            foreach (object value in parameters.Values)
            {
                SqliteParameter parameter = new SqliteParameter();
                parameter.Value = value is byte[] ? Encoding.Unicode.GetString((byte[])value) : value;
                command.Parameters.Add(parameter);
            }
            return command;
        }
    }

    /// <summary>
    /// Parameter values of a command, in the order they were added.
    /// </summary>
    public class OleDbParameterCollection
    {
        internal List<object> Values = new List<object>();

        internal List<string> Names = new List<string>();

        /// <summary>
        /// Adds a value for the next '?' or for its name written bare in the statement.
        /// </summary>
        public void AddWithValue(string parameterName, object value)
        {
            Names.Add(parameterName);
            Values.Add(value);
        }

        public void Clear()
        {
            Names.Clear();
            Values.Clear();
        }
    }

    /// <summary>
    /// Reads the rows of a select into a DataTable.
    /// </summary>
    public class OleDbDataAdapter
    {
        private OleDbCommand selectCommand;

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            this.selectCommand = selectCommand;
        }

        /// <summary>
        /// Adds one text column per result column and one row per result row, and returns the
        /// number of rows. Every value arrives as text; NULL stays DBNull.
        /// </summary>
        public int Fill(DataTable table)
        {
            int count = 0;
            using (SqliteCommand command = selectCommand.ToSqlite())
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    table.Columns.Add(reader.GetName(i), typeof(string));
                }
                object[] values = new object[reader.FieldCount];
                while (reader.Read())
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        object value = reader.GetValue(i);
                        values[i] = value is DBNull ? value : Convert.ToString(value, CultureInfo.InvariantCulture);
                    }
                    table.Rows.Add(values);
                    count++;
                }
            }
            return count;
        }
    }
}
