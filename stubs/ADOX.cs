// Stand-in for ADOX (Microsoft ADO Extensions for DDL): the tools describe each cache table with
// it before AccessDbHelper.CreateAccessTable creates the table through the Jet stand-in
// (stubs/JetOleDb.cs). Here the description is only kept in memory.
using System.Collections.Generic;

namespace ADOX
{
    public enum DataTypeEnum
    {
        adLongVarWChar = 203
    }

    public class Column
    {
        public string Name;
        public DataTypeEnum Type;
        public int DefinedSize;
    }

    public class ColumnClass : Column
    {
    }

    public class Columns
    {
        readonly List<Column> items = new List<Column>();

        public void Append(Column item, DataTypeEnum type, int definedSize)
        {
            item.Type = type;
            item.DefinedSize = definedSize;
            items.Add(item);
        }
    }

    public class Table
    {
        public Columns Columns = new Columns();
    }

    public class TableClass : Table
    {
    }
}
