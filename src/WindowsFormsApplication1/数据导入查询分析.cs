/*
 * Imports a KML or KMZ file into three DataTables of points, lines and polygons, shows them in
 * three grids, caches them in one Access database per imported file, and offers searching,
 * single-feature display in Google Earth, map transfer and Excel export. The import methods parse
 * through TabbedXmlExplorerWindow.Open, whose list is read as index 0 points, 1 lines, 2 polygons,
 * and they store that list in ldt and the cache path in currentdatabase. Later handlers read that
 * shared state: the query windows take currentdatabase and its column names, the map items pass
 * ldt entries to buggis, and the full-text searches rebuild tables from the grids. A row
 * double-click copies one row into tempdgv, writes it to tempkml through exceltokml and opens the
 * result in GeApp. buggis is set only through its public field, so whoever creates the form must
 * set it before any import or map item runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ACCESS连接类;
using EXCEL转KML高级模式通用版本;
using KML处理专家;
using photo2kml;
using WindowsFormsApplication7;
using XmlExplorer.Controls;
using EARTHLib;
using ADOX;
using WebRequestTest.Common;
using GoogleEarthApp;
using System.Runtime.InteropServices;

namespace WindowsFormsApplication1
{
    public partial class 数据导入查询分析 : Form
    {
        /// <summary>
        /// Google Earth application object handed to the query and search result windows. It is
        /// replaced by a new instance at load, in openkml and in the point and line double-click
        /// handlers, so a window that took the earlier reference keeps that one.
        /// </summary>
        public ApplicationGEClass GeApp;
        private AutoSizeFormClass asc;
        /// <summary>
        /// Used only as a converter: its point, line and polygon methods turn the rows of tempdgv
        /// into the file at tempkml, using an ini file and a number that is 18 for points and 10
        /// for lines and polygons, the same numbers passed as innertextstartnumber to the query
        /// windows.
        /// </summary>
        EXCEL转KML高级模式通用版本.Form1 exceltokml;
        /// <summary>
        /// Single scratch KML path under the roaming application data folder; every row
        /// double-click overwrites it, so it only ever holds the last clicked feature.
        /// </summary>
        public string tempkml;
        /// <summary>
        /// Writable key under HKEY_CURRENT_USER\SOFTWARE, opened or created during construction;
        /// only its subkey names are read, in the first Load handler.
        /// </summary>
        private Microsoft.Win32.RegistryKey retkey;
        /// <summary>
        /// Drive serial numbers that enable the three logical-query buttons in the first Load
        /// handler; the comparison is exact and case-sensitive.
        /// </summary>
        private string[] usbserailnumberList;
        private SoftReg sr;

        /// <summary>
        /// Win32 ShowWindow; the second Load handler calls it with nCmdShow 0, which hides the
        /// Google Earth main window while the application keeps running.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int ShowWindow(IntPtr hwnd, int nCmdShow);
        /// <summary>
        /// Map form that receives the point, line and polygon tables; every use calls it directly,
        /// so it must be assigned before an import or a map menu item runs.
        /// </summary>
        public Map__text.林业病虫害地理信息系统 buggis;

        /// <summary>
        /// Every field is created before InitializeComponent, so handlers wired there can rely on
        /// ldt, conn and tempdgv being non-null. The registry key is opened or created here, so an
        /// exception from the registry propagates out of the constructor and no form is built.
        /// </summary>
        public 数据导入查询分析()
        {
           
            GeApp = new ApplicationGEClass();
            asc = new AutoSizeFormClass();
            exceltokml = new EXCEL转KML高级模式通用版本.Form1();
            tempkml = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\aaaabbbbcccc.kml";
            retkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE", true).CreateSubKey("soldetro").CreateSubKey("soldetro.INI");
            this.usbserailnumberList = new string[] { "20131230001636C" };
            sr = new SoftReg();
            accessdb = Application.StartupPath + Path.DirectorySeparatorChar + "经纬度数据.mdb";
            ldt=new List<DataTable>();
            conn = new System.Data.OleDb.OleDbConnection();
            tempdgv = new DataGridView();
            InitializeComponent();
            CheckForIllegalCrossThreadCalls = false;// 取消对线程的安全性检测
        }  





        /// <summary>
        /// Read only by the one-argument pointdatatabletoaccess; the imports through
        /// openkmlorkmzfile, openkmlorkmz and openkml write to per-file databases in the 已经导入的数据库
        /// folder instead.
        /// </summary>
        public string accessdb;
        /// <summary>
        /// Path of the cache database that the query windows and GetTableColumn read; it stays null
        /// until an import or a double-click in the database list sets it, and the menu query items
        /// check for that null.
        /// </summary>
        private string currentdatabase; 
      /// <summary>
      /// Current tables in point, line, polygon order. Fresh imports replace the whole list with
      /// the one Open returns, while the cache loads in openkmlorkmzfile and
      /// listBox1_MouseDoubleClick clear and refill the same list object, so a list returned
      /// earlier by openkmlorkmz changes along with them.
      /// </summary>
      public List<DataTable>  ldt;
        /// <summary>
        /// One connection object shared by GetTableColumn and GetTableColumndt; each call
        /// overwrites its connection string, opens it and closes it in finally, so the two calls
        /// must not overlap.
        /// </summary>
        private OleDbConnection conn;
        /// <summary>
        /// dt1 to dt3 are set only when openkmlorkmzfile loads from an existing cache, and then
        /// hold the same three tables that ldt holds.
        /// </summary>
        public DataTable dt1;
        public DataTable dt2;
        public DataTable dt3;

      /// <summary>
      /// Runs first of the two Load handlers. The logical-query buttons start disabled and are
      /// enabled if any drive serial equals an entry of usbserailnumberList, or if any subkey name
      /// under retkey equals the value sr.GetRNum1("3") returns; either check alone is enough, and
      /// further matches only set true again.
      /// </summary>
      private void 数据导入查询分析_Load(object sender, EventArgs e)
      {
            GeApp = new ApplicationGEClass();
          PointSearchBtn.Enabled = false;
          LineSearchBtn.Enabled = false;
          PolygonSearchBtn.Enabled = false;
          GetUSBSerailNumber gn = new GetUSBSerailNumber();
          // Each returned string is compared with every listed serial; an empty array leaves the
          // buttons disabled unless the registry check below matches.
          string[] serialnumber = gn.matchDriveLetterWithSerial();
          foreach (string s in serialnumber)
          {
              foreach (string ss in usbserailnumberList)
              {
                  if (s.Equals(ss))
                  {
                       PointSearchBtn.Enabled = true;
                       LineSearchBtn.Enabled = true;
                       PolygonSearchBtn.Enabled = true; 
                  }
              }
              
          }
          // Only subkey names are compared, with ==, so the text must match exactly, case
          // included.
          foreach (string skey in retkey.GetSubKeyNames())
          {
              if (skey == sr.GetRNum1("3"))
              {
                  PointSearchBtn.Enabled = true;
                  LineSearchBtn.Enabled = true;
                  PolygonSearchBtn.Enabled = true; 
              }
          }
         

      }

        /// <summary>
        /// Reads a KML or KMZ like openkmlorkmzfile, but with no cache check; it shows all three
        /// tables and writes only the point table, into the fixed database accessdb.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            new ConnDbForAcccess(Application.StartupPath + Path.DirectorySeparatorChar + "经纬度数据库.mdb");
            List<DataTable> tables = null;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                TabbedXmlExplorerWindow window = new TabbedXmlExplorerWindow();
                window.WindowState = FormWindowState.Minimized;
                window.Show();
                string tempkmzpath = Application.StartupPath + Path.DirectorySeparatorChar + "tempkmz";
                // A KMZ is extracted into the tempkmz folder beside the program and the last
                // top-level file ending in .kml is parsed.
                if (openFileDialog1.FileName.ToLower().EndsWith(".kmz"))
                {
                    unzip(openFileDialog1.FileName, tempkmzpath);
                    DirectoryInfo dir = new DirectoryInfo(tempkmzpath);
                    foreach (FileInfo f in dir.GetFiles())
                    {
                        if (f.FullName.EndsWith(".kml"))
                        {
                            tempkmzpath = f.FullName;
                        }
                    }
                    tables = window.Open(tempkmzpath, true);
                }
                else if (openFileDialog1.FileName.ToLower().EndsWith(".kml"))
                {
                    tables = window.Open(openFileDialog1.FileName, true);
                }
                dataGridView1.DataSource = tables[0];
                pointdatatabletoaccess(tables[0]);
                dataGridView2.DataSource = tables[1];
                dataGridView3.DataSource = tables[2];
                window.Visible = false;
                MessageBox.Show("完成");
            }
        }

        /// <summary>
        /// Turns the escaped &amp;lt; and &amp;gt; back into angle brackets and leaves every other
        /// entity alone, so "&amp;lt;b&amp;gt;x&amp;amp;y" becomes "&lt;b&gt;x&amp;amp;y".
        /// </summary>
        public string replaceXmlTag(string s)
        {
            string lt = "&lt;";
            string gt = "&gt;";
            s = s.Replace(lt, "<");
            s = s.Replace(gt, ">");
            return s;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL or DataTable.Select
        /// literal: a'b becomes a''b, which both parsers read back as a'b.
        /// </summary>
        private static string escapesql(string value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Wraps a table or column name in brackets and doubles any closing bracket inside it, so
        /// a]b becomes [a]]b] and spaces or symbols in KML field names stay part of the identifier.
        /// </summary>
        private static string quoteidentifier(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Writes each point row into 点数据 of the accessdb database, one ConnDbForAcccess statement
        /// per row. The table needs at least 18 columns in the order of the insert's column list,
        /// because values are taken by position 0 to 17; rows whose first column is blank or
        /// whitespace are skipped.
        /// </summary>
        public void pointdatatabletoaccess(DataTable dt)
        {
            ConnDbForAcccess db = new ConnDbForAcccess(accessdb);
            foreach (DataRow row in dt.Rows)
            {
                if (row[0].ToString().Trim() != "")
                {
                    string values = "";
                    for (int i = 0; i < 18; i++)
                    {
                        // Every value, numbers included, is sent as a quoted text literal; the
                        // loop leaves one trailing comma, which the next line cuts, so 'a','b',
                        // becomes 'a','b'.
                        values += "'" + escapesql(row[i].ToString()) + "',";
                    }
                    values = values.Substring(0, values.Length - 1);
                    db.ExeSQL("insert into 点数据(名称,经度,纬度,描述文本,StyleMapId,StyleMapIdText,NStyleId,HStyleId,正常标签颜色,正常标签大小,正常图标颜色,正常图标大小,正常图标链接,高亮标签颜色,高亮标签大小,高亮图标颜色,高亮图标大小,高亮图标链接) values(" + values + ")");
                }
            }
        }

        /// <summary>
        /// Creates the database file and a table named tablenme with one column per DataTable
        /// column, then inserts every row as text over a Jet 4.0 connection. The columns list gives
        /// both the new table's columns and the insert's column order, and it follows dt.Columns,
        /// so createSQLfromColums can take each row's values by position.
        /// </summary>
        public void datatabletoaccess(DataTable dt, string accessname, string tablenme)
        {
            ADOX.Table table = new ADOX.Table();
            List<string> columns = new List<string>();
            AccessDbHelper.CreateAccessDb(accessname);
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                ADOX.Column column = new ADOX.Column();
                column.Type = ADOX.DataTypeEnum.adLongVarWChar;
                column.Name = dt.Columns[i].ColumnName;
                table.Columns.Append(column, ADOX.DataTypeEnum.adLongVarWChar, 203);
                columns.Add(dt.Columns[i].ColumnName);
            }
            AccessDbHelper.CreateAccessTable(accessname, tablenme, columns);
            OleDbConnection connection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + accessname);
            connection.Open();
            OleDbCommand cmd = connection.CreateCommand();
            foreach (DataRow row in dt.Rows)
            {
                cmd.CommandText = createSQLfromColums(columns, dt, row, tablenme);
                cmd.ExecuteNonQuery();
            }
            connection.Close();
        }

        /// <summary>
        /// Builds one insert statement with bracketed names and escaped, trimmed values taken by
        /// position, so the row needs at least as many fields as there are names. With columns a
        /// and b and a row of x and y, the name loop gives insert into [T]([a],[b], and the
        /// trailing comma is cut; the value loop then gives values('x','y',', and cutting the last
        /// two characters before adding ) yields insert into [T]([a],[b]) values('x','y').
        /// </summary>
        public string createSQLfromColums(List<string> colums, DataTable dt, DataRow dr, string tablenametext)
        {
            string sql = "insert into " + quoteidentifier(tablenametext) + "(";
            foreach (string colum in colums)
            {
                sql = sql + quoteidentifier(colum) + ",";
            }
            sql = sql.Substring(0, sql.Length - 1);
            sql += ") values('";
            for (int i = 0; i < colums.Count; i++)
            {
                sql = sql + escapesql(dr[i].ToString().Trim()) + "','";
            }
            sql = sql.Substring(0, sql.Length - 2);
            sql += ")";
            return sql;
        }

        public void conaccessdb(string accessdbpath)
        {
        }

        /// <summary>
        /// Writes the 18 point columns into 点数据. The description, column 3, is sent as a byte
        /// parameter instead of a text literal.
        /// </summary>
        public void pointdatatabletoaccess(DataTable dt, string accessdbpath)
        {
            // Uses the Jet 4.0 provider on the database at accessdbpath and one command object for
            // every row.
            OleDbConnection connection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + accessdbpath);
            connection.Open();
            OleDbCommand cmd = connection.CreateCommand();
            foreach (DataRow row in dt.Rows)
            {
                // Rows with a blank name are skipped, the same rule as the one-argument overload.
                if (row[0].ToString().Trim() != "")
                {
                    // desTextByte is written unquoted, so Jet reads it as a parameter; OleDb binds
                    // parameters by position, so the single parameter added below fills it
                    // whatever its name.
                    string values = "'" + escapesql(row[0].ToString()) + "','" + escapesql(row[1].ToString()) + "','" + escapesql(row[2].ToString()) + "',desTextByte";
                    // Columns 4 to 17 fill the last fourteen names of the column list in order, so
                    // 3 + 1 + 14 = 18 values for 18 names.
                    for (int i = 4; i < 18; i++)
                    {
                        values += ",'" + escapesql(row[i].ToString()) + "'";
                    }
                    cmd.CommandText = "insert into 点数据(名称,经度,纬度,描述文本,StyleMapId,StyleMapIdText,NStyleId,HStyleId,正常标签颜色,正常标签大小,正常图标颜色,正常图标大小,正常图标链接,高亮标签颜色,高亮标签大小,高亮图标颜色,高亮图标大小,高亮图标链接) values(" + values + ")";
                    // Jet stores text as UTF-16, so the bytes are UTF-16 too.
                    byte[] desTextByte = Encoding.Unicode.GetBytes(row[3].ToString());
                    // The command is reused for every row, so the previous row's parameter is
                    // removed before the new one is added; otherwise parameters from earlier rows
                    // would pile up on it.
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("desTextByte", desTextByte);
                    // A failing row shows its error and ends the import, so "ok" is not shown.
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        connection.Close();
                        return;
                    }
                }
            }
            // Reached only when every row was written; the early return above closes the
            // connection itself.
            connection.Close();
            MessageBox.Show("ok");
        }


        private void 打开kml或kmzToolStripMenuItem_Click(object sender, EventArgs e)
        {
            openkmlorkmzfile(); 
        }
        /// <summary>
        /// Imports a chosen KML or KMZ, keyed by a cache database named as the file name with its
        /// extension plus .mdb, so a.kml and a.kmz get separate caches a.kml.mdb and a.kmz.mdb.
        /// Without a cache the file is parsed, shown and written to a new cache; with one, Yes
        /// loads the three tables from it and No deletes it and parses again. Cancelling the dialog
        /// changes nothing.
        /// </summary>
        public void openkmlorkmzfile()
        {
            openFileDialog1.Filter = "kml&kmz文件|*.kml;*.kmz";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The existence check, the later delete and the path stored in currentdatabase all
                // use this same string: startup folder, the 已经导入的数据库 folder, then the chosen
                // file's name plus .mdb.
                if (!File.Exists(Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + Path.GetFileName(openFileDialog1.FileName) + ".mdb"))
                {
                    // The parser window is shown minimized while Open runs and is hidden once the
                    // tables are back.
                    TabbedXmlExplorerWindow window = new TabbedXmlExplorerWindow();
                    window.WindowState = FormWindowState.Minimized;
                    window.Show();
                    string tempkmzpath = Application.StartupPath + Path.DirectorySeparatorChar + "tempkmz";
                    if (openFileDialog1.FileName.ToLower().EndsWith(".kmz"))
                    {
                        // unzip empties tempkmz first, so only this archive's files are searched;
                        // the loop keeps the last top-level file whose name ends in .kml, matched
                        // case-sensitively, and KML files in sub-folders of the archive are not
                        // looked at.
                        unzip(openFileDialog1.FileName, tempkmzpath);
                        DirectoryInfo dir = new DirectoryInfo(tempkmzpath);
                        FileInfo[] files = dir.GetFiles();
                        foreach (FileInfo f in files)
                        {
                            if (f.FullName.EndsWith(".kml"))
                            {
                                tempkmzpath = f.FullName;
                            }
                        }
                        // Open's list is read as points at 0, lines at 1 and polygons at 2, for
                        // the grids here and for the three cache tables below.
                        ldt = window.Open(tempkmzpath, true);
                    }
                    else if (openFileDialog1.FileName.ToLower().EndsWith(".kml"))
                    {


                        ldt=window.Open(openFileDialog1.FileName, true);
                    }
                   
                    dataGridView1.DataSource = ldt[0];
                    dataGridView2.DataSource = ldt[1];
                    dataGridView3.DataSource = ldt[2];

                    window.Visible = false;
                    currentdatabase = Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + Path.GetFileName(openFileDialog1.FileName) + ".mdb";        
                    // All three tables go into one database file, in polygon, point, line order,
                    // each as its own table; the query windows and every later cache load read
                    // them back under these three names.
                    datatabletoaccess(ldt[2], currentdatabase, "多边形数据");
                    datatabletoaccess(ldt[0], currentdatabase, "点数据");
                    datatabletoaccess(ldt[1], currentdatabase, "线数据");


                    MessageBox.Show("完成");
                }
                else
                {
                    // Yes reuses the cache without parsing the file again; No takes the
                    // delete-and-reparse branch below.
                    if (MessageBox.Show("缓存中有同名文件，是否直接导入?否则删除缓存后导入数据", "是否从缓存中导入", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        try
                        {
                            currentdatabase = Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + Path.GetFileName(openFileDialog1.FileName) + ".mdb";
                            // Clears and refills the current list rather than replacing it, in
                            // point, line, polygon order, the order buggis reads it after this
                            // branch.
                            ldt.Clear();
                            AccessDb.AccessDbClass AD = new AccessDb.AccessDbClass(currentdatabase);
                            dt1 = AD.SelectToDataTable("select * from 点数据");
                            dt2 = AD.SelectToDataTable("select * from 线数据");
                            dt3 = AD.SelectToDataTable("select * from 多边形数据");                                                  
                            dataGridView1.DataSource = dt1;
                            dataGridView2.DataSource = dt2;
                            dataGridView3.DataSource = dt3;
                            ldt.Add(dt1);
                            ldt.Add(dt2);
                            ldt.Add(dt3);
                            MessageBox.Show("完成");

                        }
                        catch (Exception ex)
                        {
                            // A failure in any select leaves ldt empty while the grids keep their
                            // earlier tables, and the return skips buggis; the map menu items then
                            // report that nothing is imported.
                            MessageBox.Show(ex.ToString());
                            return;
                        }
                    }
                    else
                    {
                        // The old cache file is removed before the new one is created, so
                        // datatabletoaccess starts without a file; the rest of this branch repeats
                        // the no-cache import with a different closing message.
                        File.Delete(Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + Path.GetFileName(openFileDialog1.FileName) + ".mdb");
                        TabbedXmlExplorerWindow window = new TabbedXmlExplorerWindow();
                        window.WindowState = FormWindowState.Minimized;
                        window.Show();
                        string tempkmzpath = Application.StartupPath + Path.DirectorySeparatorChar + "tempkmz";
                        if (openFileDialog1.FileName.ToLower().EndsWith(".kmz"))
                        {
                            unzip(openFileDialog1.FileName, tempkmzpath);
                            DirectoryInfo dir = new DirectoryInfo(tempkmzpath);
                            FileInfo[] files = dir.GetFiles();
                            foreach (FileInfo f in files)
                            {
                                if (f.FullName.EndsWith(".kml"))
                                {
                                    tempkmzpath = f.FullName;
                                }
                            }
                            ldt = window.Open(tempkmzpath, true);
                        }
                        else if (openFileDialog1.FileName.ToLower().EndsWith(".kml"))
                        {


                            ldt=window.Open(openFileDialog1.FileName, true);
                        }

                        dataGridView1.DataSource = ldt[0];
                        dataGridView2.DataSource = ldt[1];
                        dataGridView3.DataSource = ldt[2];

                        window.Visible = false;
                        currentdatabase = Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + Path.GetFileName(openFileDialog1.FileName) + ".mdb";        
                        datatabletoaccess(ldt[2], currentdatabase, "多边形数据");
                        datatabletoaccess(ldt[0], currentdatabase, "点数据");
                        datatabletoaccess(ldt[1], currentdatabase, "线数据");

                        MessageBox.Show("完成,缩放地图可以看到导入的数据");
                    }
                }
                // Runs after every branch above but a failed cache load, so ldt must hold all three
                // tables at this point, and buggis must be set before this form is used.
                buggis.datatabletopoint(this.ldt[0]);
                buggis.datatabletopline(this.ldt[1]);
                buggis.datatabletopolygon(this.ldt[2]);
            }
        }
        public void dtPolygonToGMap()
        {}
        /// <summary>
        /// Same import as openkmlorkmzfile, but it reuses the cache without asking and returns ldt.
        /// In the cached case the grids and ldt are filled from the database.
        /// </summary>
        public List<DataTable> openkmlorkmz()
        {
            // Same file filter, cache name rule and import steps as openkmlorkmzfile.
            openFileDialog1.Filter = "kml&kmz文件|*.kml;*.kmz";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                if (!File.Exists(Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + Path.GetFileName(openFileDialog1.FileName) + ".mdb"))
                {
                    TabbedXmlExplorerWindow window = new TabbedXmlExplorerWindow();
                    window.WindowState = FormWindowState.Minimized;
                    window.Show();
                    string tempkmzpath = Application.StartupPath + Path.DirectorySeparatorChar + "tempkmz";
                    if (openFileDialog1.FileName.ToLower().EndsWith(".kmz"))
                    {
                        unzip(openFileDialog1.FileName, tempkmzpath);
                        DirectoryInfo dir = new DirectoryInfo(tempkmzpath);
                        FileInfo[] files = dir.GetFiles();
                        foreach (FileInfo f in files)
                        {
                            if (f.FullName.EndsWith(".kml"))
                            {
                                tempkmzpath = f.FullName;
                            }
                        }
                        ldt = window.Open(tempkmzpath, true);
                    }
                    else if (openFileDialog1.FileName.ToLower().EndsWith(".kml"))
                    {


                        ldt=window.Open(openFileDialog1.FileName, true);
                    }

                    dataGridView1.DataSource = ldt[0];
                    dataGridView2.DataSource = ldt[1];
                    dataGridView3.DataSource = ldt[2];
                    window.Visible = false;
                    currentdatabase = Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + Path.GetFileName(openFileDialog1.FileName) + ".mdb";        
                    datatabletoaccess(ldt[2], currentdatabase, "多边形数据");
                    datatabletoaccess(ldt[0], currentdatabase, "点数据");
                    datatabletoaccess(ldt[1], currentdatabase, "线数据");

                    MessageBox.Show("完成");
                }
                else
                {
                    try
                    {
                        currentdatabase = Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + Path.GetFileName(openFileDialog1.FileName) + ".mdb";
                        AccessDb.AccessDbClass AD = new AccessDb.AccessDbClass(currentdatabase);
                        dataGridView1.DataSource = AD.SelectToDataTable("select * from 点数据");
                        dataGridView3.DataSource = AD.SelectToDataTable("select * from 多边形数据");
                        dataGridView2.DataSource = AD.SelectToDataTable("select * from 线数据");
                        // ldt is rebuilt from the grids' sources in point, line, polygon order,
                        // although the selects above run points, polygons, lines.
                        ldt = new List<DataTable> { (DataTable)dataGridView1.DataSource, (DataTable)dataGridView2.DataSource, (DataTable)dataGridView3.DataSource };
                        MessageBox.Show("完成");
                    }
                    catch
                    {
                        // On failure ldt keeps whatever it held before, and that is what the
                        // method returns.
                        MessageBox.Show("导入数据库失败,请使用excel转kml专家生成正确的文件,并手动删除软件包中已经导入的数据库的相应文件的mdb数据");
                    }
                }
            }
            // A cancelled dialog also returns the current ldt unchanged.
            return ldt;
        }

        /// <summary>
        /// Opens the chosen file in Google Earth, then imports it like openkmlorkmz, reusing an
        /// existing cache without asking. A fresh import also copies the file under its own name
        /// into the 已经导入的KML或KMZ文件 folder, which is where listBox1_MouseDoubleClick looks: a.kmz is
        /// cached as a.kmz.mdb and copied as a.kmz.
        /// </summary>
        public void openkml()
        {
            GeApp = new ApplicationGEClass();
            openFileDialog1.Filter = "kml&kmz文件|*.kml;*.kmz";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {

                // The file goes to Google Earth before the cache check, so it is shown whether the
                // tables then come from parsing or from the cache.
                GeApp.OpenKmlFile(openFileDialog1.FileName, 1); 
                if (!File.Exists(Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + Path.GetFileName(openFileDialog1.FileName) + ".mdb"))
                {


                    TabbedXmlExplorerWindow window = new TabbedXmlExplorerWindow();
                    window.WindowState = FormWindowState.Minimized;
                    window.Show();

                    string tempkmzpath = Application.StartupPath + Path.DirectorySeparatorChar + "tempkmz";
                    if (openFileDialog1.FileName.ToLower().EndsWith(".kmz"))
                    {
                        unzip(openFileDialog1.FileName, tempkmzpath);
                        DirectoryInfo dir = new DirectoryInfo(tempkmzpath);
                        FileInfo[] files = dir.GetFiles();
                        foreach (FileInfo f in files)
                        {
                            if (f.FullName.EndsWith(".kml"))
                            {
                                tempkmzpath = f.FullName;
                            }
                        }
                        ldt = window.Open(tempkmzpath, true); 
                    }
                    else if (openFileDialog1.FileName.ToLower().EndsWith(".kml"))
                    {

                        ldt=window.Open(openFileDialog1.FileName, true);
                    }
                    dataGridView1.DataSource = ldt[0];
                    dataGridView2.DataSource = ldt[1];
                    dataGridView3.DataSource = ldt[2];
                    window.Visible = false;
                    currentdatabase = Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + Path.GetFileName(openFileDialog1.FileName) + ".mdb";
                    datatabletoaccess(ldt[2], currentdatabase, "多边形数据");
                    datatabletoaccess(ldt[0], currentdatabase, "点数据");
                    datatabletoaccess(ldt[1], currentdatabase, "线数据");

                    // File.Copy here does not overwrite, so it throws if that folder already holds
                    // a file of the same name, and the folder must exist.
                    File.Copy(openFileDialog1.FileName, Application.StartupPath + "\\已经导入的KML或KMZ文件\\" + Path.GetFileName(openFileDialog1.FileName));
                    MessageBox.Show("完成");
                }
                else
                {
                    currentdatabase = Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + Path.GetFileName(openFileDialog1.FileName) + ".mdb";
                    AccessDb.AccessDbClass AD = new AccessDb.AccessDbClass(currentdatabase);
                    dataGridView1.DataSource = AD.SelectToDataTable("select * from 点数据");
                    dataGridView3.DataSource = AD.SelectToDataTable("select * from 多边形数据");
                    dataGridView2.DataSource = AD.SelectToDataTable("select * from 线数据");
                    ldt = new List<DataTable> { (DataTable)dataGridView1.DataSource, (DataTable)dataGridView2.DataSource, (DataTable)dataGridView3.DataSource };
                    MessageBox.Show("完成");
                }
               
                
            }
        }
        /// <summary>
        /// Returns an already opened Jet 4.0 connection; the caller owns it and must close it.
        /// </summary>
        public OleDbConnection connectionAccess(string accesspath)
        {
            OleDbConnection conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + accesspath);
            conn.Open();
            return conn;
        }
        private void textBox1_TextChanged(object sender, EventArgs e)
        {

        }

        private void 查看所有数据表ToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void button1_Click_1(object sender, EventArgs e)
        {
            getImportDataBase();
        }
        /// <summary>
        /// Fills the database list with the .mdb files found under the 已经导入的数据库 folder;
        /// listBox1_MouseDoubleClick uses each item's text as the path of a cache database.
        /// </summary>
        public void getImportDataBase()
        {
            myfilesearch s = new myfilesearch();
            s.SearchFileByExtensionReturnFileName(Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库", new string[] { ".mdb" });
            listBox1.DataSource = s.lfilepath;
        }

        /// <summary>
        /// Opens the conditional query window for points on the current cache database, with the
        /// table's column names in table order. The guard checks only the grid, so the grid must
        /// have been filled by a path that also set currentdatabase.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            if (dataGridView1.Rows.Count != 0)
            {
                string[] columns = GetTableColumn(currentdatabase, "点数据", string.Empty);
                // 18 for points, 10 for lines and polygons, the same numbers the row double-click
                // handlers pass to the exceltokml converters.
                GoogleEarthApp.CreateSQL fsobj = new GoogleEarthApp.CreateSQL() { testColumn = columns, GeApp = GeApp, datapath = currentdatabase, tablename = "点数据", innertextstartnumber = 18, inifile = Application.StartupPath + @"\转点设置.ini" };
                fsobj.Show();
            }
            else
            {
                MessageBox.Show("还没有导入要查询的点数据");
            }
        }
        #region 得到access表的所有字段名
        /// <summary>
        /// 得到表的列名
        /// </summary>
        /// <param name="database_path">access文件的路径</param>
        /// <param name="varTableName">表名</param>
        /// <param name="database_password">数据库的密码，没有则为""</param>
        /// <returns>返回表的所有列名</returns>
        public string[] GetTableColumn(string database_path, string varTableName, string database_password)
        {
            // Returns the table's column names in table order. The Columns schema rowset gives one
            // row per column with COLUMN_NAME and a 1-based ORDINAL_POSITION, so a column at
            // position 3 lands in columns[2] whatever order the schema rows arrive in. It opens
            // the shared conn with the ACE 12.0 provider and closes it in finally on success and
            // on failure.
            System.Data.DataTable dt = new System.Data.DataTable();
            try
            {
                conn.ConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + database_path + ";Jet OLEDB:Database Password=" + database_password ?? "";
                conn.Open();
                //得到表的列的架构
                dt = conn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Columns, new object[] { null, null, varTableName, null });
                // The restrictions catalog, schema, table, column are null, null, the table name,
                // null, so only this table's columns come back; an unknown table gives zero rows
                // and an empty array.
                int count = dt.Rows.Count;
                string[] columns = new string[count];
                //  ORDINAL_POSITION字段名对表的这一字段（比如：购物日期）所处的位置
                //  COLUMN_NAME字段名为对表的这一字段（比如：购物日期）进行检索
                int column_name = dt.Columns.IndexOf("COLUMN_NAME");
                int ordinal_position = dt.Columns.IndexOf("ORDINAL_POSITION");

                for (int i = 0; i < count; i++)
                {
                    System.Data.DataRow row = dt.Rows[i];
                    // ORDINAL_POSITION starts at 1, hence the minus one.
                    int pos = Convert.ToInt32(row[ordinal_position]) - 1;
                    columns[pos] = row.ItemArray.GetValue(column_name).ToString();
                }
                return columns;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                conn.Close();
            }
        }
        /// <summary>
        /// 得到表的列名
        /// </summary>
        /// <param name="database_path">access文件的路径</param>
        /// <param name="varTableName">表名</param>
        /// <param name="database_password">数据库的密码，没有则为""</param>
        /// <returns>返回表的所有列名</returns>
        public System.Data.DataTable GetTableColumndt(string database_path, string varTableName, string database_password)
        {
            // Returns the raw Columns schema rows for the table, one per column, in the order the
            // provider gives them. The table is filled before finally closes conn, so it stays
            // usable after the return.
            System.Data.DataTable dt = new System.Data.DataTable();
            try
            {
                conn.ConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + database_path + ";Jet OLEDB:Database Password=" + database_password ?? "";
                conn.Open();
                //得到表的列的架构
                return conn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Columns, new object[] { null, null, varTableName, null });


            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                conn.Close();
            }
        }
        #endregion
        /// <summary>
        /// Polygon version of the point query button, with 10 and the polygon ini file.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            if (dataGridView3.Rows.Count != 0)
            {
                string[] columns = GetTableColumn(currentdatabase, "多边形数据", string.Empty);
                GoogleEarthApp.CreateSQL fsobj = new GoogleEarthApp.CreateSQL()
                {
                    testColumn = columns,
                    GeApp = GeApp,
                    datapath = currentdatabase,
                    tablename = "多边形数据",
                    innertextstartnumber = 10,
                    inifile = Application.StartupPath + @"\转多边形设置.ini"
                };

                fsobj.Show();
            }
            else
            {
                MessageBox.Show("还没有导入要查询的面数据");
            }
        }



        /// <summary>
        /// Grid that is never placed on a form; it only carries a one-row table into the exceltokml
        /// converters.
        /// </summary>
        private DataGridView tempdgv;

        /// <summary>
        /// Shows one polygon in Google Earth: dt.Copy followed by Clear keeps the columns and drops
        /// the rows, the clicked row is added back, and the one-row table goes through tempdgv into
        /// tempkml, which GeApp opens. Unlike the point and line handlers it keeps the current
        /// GeApp.
        /// </summary>
        private void dataGridView3_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            
            DataTable dt = (DataTable)dataGridView3.DataSource;
            // A header click gives RowIndex -1, and the grid's empty new row has an index equal to
            // the table's row count; both return before anything is written.
            if (e.RowIndex < 0 || e.RowIndex >= dt.Rows.Count) return;
            DataTable tempdt = new DataTable();
            tempdt = dt.Copy();
            tempdt.Clear();
            DataRow row = dt.Rows[e.RowIndex];


            tempdt.Rows.Add(row.ItemArray);
            tempdgv.DataSource = tempdt;
            exceltokml.createPolygon(tempdgv, Application.StartupPath + @"\转多边形设置.ini", tempkml, 10);

            GeApp.OpenKmlFile(tempkml, 1);
        }


        #region fasting

        /// <summary>
        /// 以优化速度方式导出Excel
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string ExportToExcelfast(DataTable dt, string path)
        {

            #region 优雅关闭需要保存的excel进程
            // ExportToExcelfast writes the table as tab-separated text in GB2312: one line of
            // column names, then one line per row, each field followed by a tab. Running Excel
            // processes are asked to close first. It returns an empty string on success or a
            // message on failure, and disposes dt in every case, so the caller's table must not be
            // used afterwards.
            KillSpecialExcel();
            #endregion
            string fileName = string.Empty;//保存成功的文件名
            try
            {

                System.IO.StreamWriter sw = new System.IO.StreamWriter(path, false, System.Text.Encoding.GetEncoding("gb2312"));

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    sb.Append(dt.Columns[i].ColumnName.ToString() + "\t");
                }
                sb.Append(Environment.NewLine);

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow row = dt.Rows[i];
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        sb.Append(row[j].ToString() + "\t");
                    }
                    sb.Append(Environment.NewLine);
                }


                sw.Write(sb.ToString());
                sw.Flush();
                sw.Close();
                sw.Dispose();

            }
            catch (Exception ex)
            {
                fileName = "请保存或关闭可能已打开的Excel文件";
            }
            finally
            {
                dt.Dispose();
            }

            return fileName;
        }

        /// <summary>
        /// For each running EXCEL process, asks its main window to close and kills the process when
        /// that request cannot be sent, as when it has no main window; a process whose window
        /// received the request stays running until it closes on its own.
        /// </summary>
        private static void KillSpecialExcel()
        {
            foreach (var process in Process.GetProcessesByName("EXCEL"))
            {
                if (process.HasExited == false)
                {
                    if (process.CloseMainWindow() == false)
                    {
                        process.Kill();
                    }
                    process.Close();
                }
            }
        }
        #endregion

        /// <summary>  
        /// 将DataTable数据导出到Excel2010  
        /// </summary>  
        /// <param name="dtTemp"></param>  
        /// <param name="fileName">*.xls(或者xlsx)完全路径名</param>  
        /// <param name="append">是否追加(默认为false)</param>  
        /// <param name="encoding"></param>  
        public static void Export2Excel(DataTable dtTemp, string fileName, bool append = false, Encoding encoding = null)
        {
            // Export2Excel writes tab-separated text: one header line of the columns, one line per
            // row with each field followed by a tab, and a blank line at the end. With append true
            // the output goes after the file's existing content, so appending twice repeats the
            // header. With no encoding given it uses Encoding.Default.
            if (encoding == null)
            {
                encoding = Encoding.Default;
            }

            using (StreamWriter sw = new StreamWriter(fileName, append, encoding))
            {
                foreach (DataColumn column in dtTemp.Columns)
                {
                    sw.Write(column.ToString());
                    sw.Write('\t');
                }

                sw.Write("\r\n");

                object[] values = new object[dtTemp.Columns.Count];
                foreach (DataRow dr in dtTemp.Rows)
                {
                    foreach (Object item in dr.ItemArray)
                    {
                        sw.Write(item.ToString());
                        sw.Write('\t');
                    }
                    sw.Write("\r\n");
                }

                sw.Write("\r\n");
                sw.Close();
            }
        }

        /// <summary>
        /// Fills one object array of Rows+1 by Columns, header in row 0, and writes it to the sheet
        /// in a single set_Value call instead of cell by cell; for 3 rows and 5 columns the target
        /// range is A1:E4. The header row is made bold, and alerts are turned off so SaveAs
        /// replaces an existing file without asking.
        /// </summary>
        public static void OutDataToExcel(DataTable srcDataTable, string excelFilePath)
        {
            Microsoft.Office.Interop.Excel.Application xlApp = new Microsoft.Office.Interop.Excel.Application();
            object missing = System.Reflection.Missing.Value;
            try
            {
                if (xlApp == null)
                {
                    MessageBox.Show("无法创建Excel对象，可能您的电脑未安装Excel!");
                    return;
                }
                Microsoft.Office.Interop.Excel.Worksheet xlSheet = (Microsoft.Office.Interop.Excel.Worksheet)xlApp.Workbooks.Add(Microsoft.Office.Interop.Excel.XlWBATemplate.xlWBATWorksheet).Worksheets[1];
                xlApp.Visible = false;
                object[,] data = new object[srcDataTable.Rows.Count + 1, srcDataTable.Columns.Count];
                //表头
                for (int i = 0; i < srcDataTable.Columns.Count; i++)
                {
                    data[0, i] = srcDataTable.Columns[i].ColumnName;
                }
                //数据
                if (srcDataTable.Rows.Count > 0)
                {
                    for (int i = 0; i < srcDataTable.Rows.Count; i++)
                    {
                        for (int j = 0; j < srcDataTable.Columns.Count; j++)
                        {
                            data[i + 1, j] = srcDataTable.Rows[i][j];
                        }
                    }
                }
                string startColumn = "A";
                int prefix = (srcDataTable.Columns.Count - 1) / 26;
                // Builds the last column letter from the column count, with at most two letters.
                // For 5 columns prefix is 0 and the letter is 65+5-1, 'E'. For 30 columns prefix
                // is 1, which gives 'A' followed by 65+30-26-1, 'D', so "AD"; 26 gives "Z", 52 "AZ".
                string endColumn = (prefix == 0 ? "" : ((char)(65 + (prefix - 1))).ToString()) + ((char)(65 + srcDataTable.Columns.Count - prefix * 26 - 1)).ToString();
                Microsoft.Office.Interop.Excel.Range range = xlSheet.get_Range(startColumn + "1", endColumn + (srcDataTable.Rows.Count + 1).ToString());
                range.set_Value(Type.Missing, data);
                range.EntireColumn.AutoFit();
                xlSheet.get_Range(startColumn + "1", endColumn + "1").Font.Bold = 1;
                xlApp.DisplayAlerts = false;
                xlApp.AlertBeforeOverwriting = false;
                if (xlSheet != null)
                {
                    xlSheet.SaveAs(excelFilePath, missing, missing, missing, missing, missing, missing, missing, missing, missing);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes the table cell by cell into a new one-sheet workbook, column names in row 1 and
        /// values as text from row 2, then saves a copy under strFileName. rowIndex starts at 1 for
        /// the header and colIndex is reset to 0 before each row because Excel cells are 1-based. A
        /// null table returns before Excel is started.
        /// </summary>
        public static void DataTabletoExcel(DataTable tmpDataTable, string strFileName)
        {
            if (tmpDataTable == null)
                return;
            int rowNum = tmpDataTable.Rows.Count;
            int columnNum = tmpDataTable.Columns.Count;
            int rowIndex = 1;
            int colIndex = 0;
            Microsoft.Office.Interop.Excel.Application ExcelApp = new Microsoft.Office.Interop.Excel.ApplicationClass();

            ExcelApp.DefaultFilePath = "";
            ExcelApp.DisplayAlerts = true;
            ExcelApp.SheetsInNewWorkbook = 1;
            Microsoft.Office.Interop.Excel.Workbook theWorkbook = ExcelApp.Workbooks.Add(true);


            //创建列名的标题
            foreach (DataColumn dc in tmpDataTable.Columns)
            {
                colIndex++;
                ExcelApp.Cells[rowIndex, colIndex] = dc.ColumnName;
            }

            //创建数据并赋值
            for (int i = 0; i < rowNum; i++)
            {
                rowIndex++;
                colIndex = 0;
                for (int j = 0; j < columnNum; j++)
                {
                    colIndex++;
                    ExcelApp.Cells[rowIndex, colIndex] = tmpDataTable.Rows[i][j].ToString();
                }
            }
            //保存工作本和excel
            theWorkbook.SaveCopyAs(strFileName);
        }
        /// <summary>  
        /// 将DataTable数据导出到Excel2010  
        /// </summary>  
        /// <param name="dt"></param>  
        /// <param name="AbosultedFilePath"></param>  
        public static bool ExportToExcel(DataTable dt, string AbosultedFilePath)
        {
            // ExportToExcel writes the table into a new workbook cell by cell, header in row 1 and
            // data from row 2. It then saves a copy, closes and quits Excel, releases the COM
            // object and kills the EXCEL process with the latest start time. It returns false for
            // a null table or a failed save, true otherwise.
            if (dt == null)
            {
                return false;
            }
            Microsoft.Office.Interop.Excel.Application excel;
            Microsoft.Office.Interop.Excel.Workbook xBk;
            Microsoft.Office.Interop.Excel.Worksheet xSt;

            //与DataTable同等大小的Excel
            int rowCount = dt.Rows.Count;

            //要打开的Excel
            excel = new Microsoft.Office.Interop.Excel.Application();
            xBk = excel.Workbooks.Add(Microsoft.Office.Interop.Excel.XlWBATemplate.xlWBATWorksheet);
            xSt = (Microsoft.Office.Interop.Excel.Worksheet)xBk.Worksheets[1];

            //写表头,只有列名
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                //第几行/列
                xSt.Cells[1, i + 1] = dt.Columns[i].ColumnName;
            }

            int rowread = 0;
            //关于进度条
            float percent = 0.0f;

            //核心部分【写真正数据】
            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    switch (dt.Columns[j].ColumnName)
                    {
                        // The switch has only a default branch, so every value of every column
                        // gets a leading apostrophe and Excel keeps it as text, leading zeros
                        // included.
                        default: xSt.Cells[i + 2, j + 1] = "'" + dt.Rows[i][j].ToString(); break;
                    }
                }
                rowread++;
                percent = ((float)(100 * rowread)) / ((float)rowCount);
                // Lets the form process messages between rows during a long export.
                Application.DoEvents();
            }
            int res_colCount = dt.Columns.Count;
            bool saved = true;
            try
            {

                // Marking the workbook saved lets the Close call below run without a save prompt;
                // SaveCopyAs writes the file without changing that flag.
                xBk.Saved = true;
                xBk.SaveCopyAs(AbosultedFilePath);
            }
            catch { saved = false; }
            xBk.Close(Type.Missing, Type.Missing, Type.Missing);
            if (excel != null)
            {
                excel.Workbooks.Close();
                excel.Quit();
                int generation = System.GC.GetGeneration(excel);
                Marshal.ReleaseComObject(excel);
                excel = null;
                System.GC.Collect(generation);
            }
            System.GC.Collect();
            //杀导出Excel的死进程
            Process[] ps = Process.GetProcessesByName("EXCEL");
            // new DateTime() is DateTime.MinValue, so the first process always passes the
            // comparison; the loop ends with id at the latest-started EXCEL process, and only that
            // one is killed if it is still running.
            DateTime startTime = new DateTime();
            //最大启动时间Process
            int id = 0;
            for (int i = 0; i < ps.Length; i++)
            {
                if (startTime < ps[i].StartTime)
                {
                    startTime = ps[i].StartTime;
                    id = i;
                }
            }
            if (ps.Length > 0 && !ps[id].HasExited)
            {
                ps[id].Kill();
            }
            return saved;
        }

        #region kml格式转化为excel格式
        /// <summary>
        /// 把DataTable转换成excel格式
        /// </summary>
        /// <param name="table"></param>
        /// <param name="file"></param>
        public static void DataTableToCSV(DataTable table, string file)
        {
            // DataTableToCSV writes the column names and then the rows, fields joined by commas
            // and lines ended by \n, in the system default encoding, each field as its ToString
            // text. The trailing comma of every line is cut before the newline, so a,b, becomes
            // a,b.
            string title = "";
            FileStream fs = new FileStream(file, System.IO.FileMode.Create);
            StreamWriter sw = new StreamWriter(new BufferedStream(fs), System.Text.Encoding.Default);

            for (int i = 0; i < table.Columns.Count; i++)
            {
                title = title + table.Columns[i].ColumnName + ",";
            }
            title = title.Substring(0, title.Length - 1) + "\n";
            sw.Write(title);

            foreach (DataRow row in table.Rows)
            {
                string line = "";
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    line = line + row[i].ToString() + ",";
                }
                line = line.Substring(0, line.Length - 1) + "\n";
                sw.Write(line);
            }

            sw.Close();
            fs.Close();
        }
        #endregion
        /// <summary>
        /// 将dataGridView中的所有数据导出到指定名称的Excel中
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="myDGV"></param>
        private void ExportExcel(string fileName, DataGridView myDGV)
        {
            // ExportExcel shows its own save dialog, writes the grid's header texts into row 1 and
            // its cell values from row 2 into a new workbook, and saves a copy at the chosen path.
            // String-typed cells get a leading apostrophe so Excel keeps them as text, other types
            // go in as their text, and null cells stay empty.
            string saveFileName = "";
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.DefaultExt = "xls";
            saveDialog.Filter = "Excel文件|*.xls";
            saveDialog.FileName = fileName;
            saveDialog.ShowDialog();
            // A name typed without .xls, such as data, becomes data.xls; one already ending in
            // .xls is kept as is.
            if (saveDialog.FileName.EndsWith(".xls"))
            {
                saveFileName = saveDialog.FileName;
            }
            else
            {
                saveFileName = saveDialog.FileName + ".xls";
            }
            // On cancel, FileName keeps its initial value. An empty name becomes ".xls", which is
            // not an absolute path and so ends the export.
            if (!Path.IsPathRooted(saveFileName)) { return; } //被点了取消  
            Microsoft.Office.Interop.Excel.Application xlApp = new Microsoft.Office.Interop.Excel.ApplicationClass
            (); if (xlApp == null)
            {
                MessageBox.Show("无法创建Excel对象，可能您的机子未安装Excel"); return;
            }
            Microsoft.Office.Interop.Excel.Workbook wBook = xlApp.Workbooks.Add(Microsoft.Office.Interop.Excel.XlWBATemplate.xlWBATWorksheet);
            Microsoft.Office.Interop.Excel.Worksheet wSheet = (Microsoft.Office.Interop.Excel.Worksheet)wBook.Worksheets[1];

            //写列头           
            for (int i = 0; i < myDGV.ColumnCount; i++)
            {
                wSheet.Cells[1, i + 1] = myDGV.Columns[i].HeaderText;
            }



            //写数据           
            for (int j = 0; j < myDGV.Rows.Count; j++)
            {
                for (int k = 0; k < myDGV.ColumnCount; k++)
                {
                    if (myDGV[k, j].Value != null)
                    {
                        if (myDGV[k, j].ValueType == typeof(string))
                        {
                            wSheet.Cells[j + 2, k + 1] = "'" + myDGV[k, j].Value.ToString();
                        }
                        else
                        {
                            wSheet.Cells[j + 2, k + 1] = myDGV[k, j].Value.ToString();
                        }
                    }
                }
                // Lets other window messages run after each row, so the form repaints during a
                // long export.
                Application.DoEvents();
            }




            if (saveFileName != "")
            {
                try
                {
                    //这里必须先设置Saved=true 然后才能用SaveCopyAs
                    wBook.Saved = true;
                    wBook.SaveCopyAs(saveFileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("导出文件时出错,文件可能正被打开！\n" + ex.Message);
                    // On a failed save Excel is quit and no success message is shown.
                    xlApp.Quit();
                    return;
                }
            }
            xlApp.Quit();
            GC.Collect();

            MessageBox.Show("文件： " + saveFileName + " 保存成功", "信息提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void 导出线ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataGridView2.Rows.Count != 0)
            {

                ExportExcel(saveFileDialog1.FileName, dataGridView2);
            }
            else
            {
                MessageBox.Show("还没有打开相应的点数据,请打开kml文件");
            }
        }

        private void 导出点ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridViewToExcel.Export da = new DataGridViewToExcel.Export();
            if (dataGridView1.Rows.Count != 0)
            {

                ExportExcel(saveFileDialog1.FileName, dataGridView1);
            }
            else
            {
                MessageBox.Show("还没有打开相应的点数据,请打开kml文件");
            }
        }

        private void 导出面ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataGridView3.Rows.Count != 0)
            {

                ExportExcel(saveFileDialog1.FileName, dataGridView3);
            }
            else
            {
                MessageBox.Show("还没有打开相应的点数据,请打开kml文件");
            }
        }

        /// <summary>
        /// Point full-text search. With 搜索全部数据 checked, the text is split on ASCII commas and a row
        /// matches when every keyword appears in some cell; otherwise the whole text, commas
        /// included, is matched with LIKE against the first column only. A non-empty result gets
        /// one empty row appended, as the point double-click handler also does before conversion,
        /// and the result window receives the point ini file and 18.
        /// </summary>
        private void button3_Click_1(object sender, EventArgs e)
        {
            if (dataGridView1.Rows.Count != 0)
            {
                FullSearchResult fsr = new FullSearchResult();
                if (this.radioButton2.Checked == true)
                {
                    // 北京,首都 gives two keywords, so a row whose name holds 北京 and whose description
                    // holds 首都 matches; an empty box gives one empty keyword, which every cell
                    // contains, so every row matches.
                    List<DataRow> rowlist = FullTextSearch(GetDgvToTable(dataGridView1), tBoxPointFullSearh.Text.Split(','));
                    DataTable dt = ToDataTable(rowlist);
                    if (dt != null)
                    {
                        // dt is null when nothing matched, so no empty row is added then.
                        dt.Rows.Add();
                    }
                    fsr.dataGridView2.DataSource = dt;

                }
                else
                {
                    DataTable dt = GetDgvToTable(dataGridView1);
                    // DataTable LIKE treats both % and * as wildcards, so either typed in the box
                    // widens the match; an empty box gives '%%', which matches every non-null
                    // name.
                    string expr = dataGridView1.Columns[0].Name + " like " + "'%" + escapesql(tBoxPointFullSearh.Text) + "%'";
                    DataRow[] dr = dt.Select(expr);
                    DataTable dttemp = dt.Clone();
                    for (int i = 0; i < dr.Length; i++)
                        dttemp.ImportRow(dr[i]);
                    if (dr.Length != 0)
                        dttemp.Rows.Add();
                    fsr.dataGridView2.DataSource = dttemp;
                }
                if (fsr.dataGridView2.Rows.Count != 0)
                {
                    fsr.GeApp = GeApp;
                    fsr.tablename = "点数据";
                    fsr.innertextstartnumber = 18;
                    fsr.inifile = Application.StartupPath + @"\转点设置.ini";
                    fsr.Show();
                }
                else
                {
                    MessageBox.Show("没有找到相应的数据");
                }
            }
            else
            {

                MessageBox.Show("还没有导入数据呢");
            }
        }

        /// <summary>
        /// Same two search modes as the point version, without the appended empty row, passing the
        /// line ini file and 10.
        /// </summary>
        private void BtnLineFullSearch_Click(object sender, EventArgs e)
        {
            if (dataGridView2.Rows.Count != 0)
            {
                FullSearchResult fsr = new FullSearchResult();
                if (this.radioButton2.Checked == true)
                {
                    List<DataRow> rowlist = FullTextSearch(GetDgvToTable(dataGridView2), tBoxLineFullSearch.Text.Split(','));
                    DataTable dt = ToDataTable(rowlist);
                    fsr.dataGridView2.DataSource = dt;
                }
                else
                {
                    DataTable dt = GetDgvToTable(dataGridView2);
                    string expr = dataGridView2.Columns[0].Name + " like " + "'%" + escapesql(tBoxLineFullSearch.Text) + "%'";
                    DataRow[] dr = dt.Select(expr);
                    DataTable dttemp = dt.Clone();
                    for (int i = 0; i < dr.Length; i++)
                        dttemp.ImportRow(dr[i]);
                    fsr.dataGridView2.DataSource = dttemp;
                }
                if (fsr.dataGridView2.Rows.Count != 0)
                {
                    fsr.GeApp = GeApp;
                    fsr.tablename = "线数据";
                    fsr.innertextstartnumber = 10;
                    fsr.inifile = Application.StartupPath + @"\转线设置.ini";
                    fsr.Show();
                }
                else
                {
                    MessageBox.Show("没有找到相应的数据");
                }
            }
            else
            {

                MessageBox.Show("还没有导入数据呢");
            }
        }

        /// <summary>
        /// Copies the rows into a new table with the schema of the first row's table; ItemArray is
        /// added by position, so every row must have that layout. Returns null, not an empty table,
        /// when the list is null or empty.
        /// </summary>
        public DataTable ToDataTable(List<DataRow> rows)
        {
            if (rows == null || rows.Count == 0)
                return null;
            DataTable tmp = rows[0].Table.Clone();  // 复制DataRow的表结构
            foreach (DataRow row in rows)
                tmp.Rows.Add(row.ItemArray);  // 将DataRow添加到DataTable中
            return tmp;
        }

        /// <summary>
        /// A row matches when every keyword is contained in at least one of its cells, comparing
        /// their ToString text with case-sensitive, ordinal Contains; different keywords may match
        /// different cells, and DBNull cells compare as empty text.
        /// </summary>
        public static List<DataRow> FullTextSearch(DataTable dataTable, string[] keywords)
        {
            return dataTable.AsEnumerable().Where(
                row => keywords.All(
                    key => row.ItemArray
                        .Select(p => p.ToString())
                        .Any(s => s.Contains(key))
                )).ToList();
        }

        /// <summary>
        /// Rebuilds a table of string columns from what the grid holds, one column per grid column
        /// named by its Name, rows in the grid's current order. Null and DBNull cells become empty
        /// strings, and the grid's new row, when shown, becomes a row of empty strings that only an
        /// empty keyword or pattern matches.
        /// </summary>
        public DataTable GetDgvToTable(DataGridView dgv)
        {
            DataTable dt = new DataTable();
            // 列强制转换
            for (int count = 0; count < dgv.Columns.Count; count++)
            {
                DataColumn dc = new DataColumn(dgv.Columns[count].Name.ToString());
                dt.Columns.Add(dc);
            }
            // 循环行
            for (int count = 0; count < dgv.Rows.Count; count++)
            {
                DataRow dr = dt.NewRow();
                for (int countsub = 0; countsub < dgv.Columns.Count; countsub++)
                {
                    dr[countsub] = Convert.ToString(dgv.Rows[count].Cells[countsub].Value);
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// Same two search modes as the point version, without the appended empty row, passing the
        /// polygon ini file and 10.
        /// </summary>
        private void BtnPolygonFullSearch_Click(object sender, EventArgs e)
        {
            if (dataGridView3.Rows.Count != 0)
            {
                FullSearchResult fsr = new FullSearchResult();
                if (this.radioButton2.Checked == true)
                {
                    List<DataRow> rowlist = FullTextSearch(GetDgvToTable(dataGridView3), tBoxPolygonFullSearch.Text.Split(','));
                    DataTable dt = ToDataTable(rowlist);
                    fsr.dataGridView2.DataSource = dt;

                }
                else
                {
                    DataTable dt = GetDgvToTable(dataGridView3);
                    string expr = dataGridView3.Columns[0].Name + " like " + "'%" + escapesql(tBoxPolygonFullSearch.Text) + "%'";
                    DataRow[] dr = dt.Select(expr);
                    DataTable dttemp = dt.Clone();
                    for (int i = 0; i < dr.Length; i++)
                        dttemp.ImportRow(dr[i]);


                    fsr.dataGridView2.DataSource = dttemp;
                }
                if (fsr.dataGridView2.Rows.Count != 0)
                {
                    fsr.GeApp = GeApp;
                    fsr.tablename = "多边形数据";
                    fsr.innertextstartnumber = 10;
                    fsr.inifile = Application.StartupPath + @"\转多边形设置.ini";
                    fsr.Show();
                }
                else
                {
                    MessageBox.Show("没有找到相应的数据");
                }
            }
            else
            {

                MessageBox.Show("还没有导入数据呢");
            }
        }

        /// <summary>
        /// Shows one point in Google Earth: like the polygon handler it copies the clicked row into
        /// a one-row table, but it adds an empty row after it, starts from a new GeApp, converts
        /// with the point converter and 18, and opens a .kmz beside tempkml rather than tempkml
        /// itself.
        /// </summary>
        private void dataGridView1_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            GeApp = new ApplicationGEClass();
            DataTable dt = (DataTable)dataGridView1.DataSource;
            if (e.RowIndex < 0 || e.RowIndex >= dt.Rows.Count) return;
            DataTable tempdt = new DataTable();
            tempdt = dt.Copy();
            tempdt.Clear();
            DataRow row = dt.Rows[e.RowIndex];
            tempdt.Rows.Add(row.ItemArray);
            tempdt.Rows.Add();
            tempdgv.DataSource = tempdt;
            exceltokml.createPoint20151213(tempdgv, Application.StartupPath + @"\转点设置.ini", tempkml, 18);

            // For a tempkml of X\name.kml this opens X\name.kmz.
            GeApp.OpenKmlFile(Path.GetDirectoryName(tempkml) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(tempkml) + ".kmz", 1); 
        }

        /// <summary>
        /// Line version: the same one-row copy without the extra empty row, a new GeApp, the line
        /// converter with 10, and tempkml itself opened.
        /// </summary>
        private void dataGridView2_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            GeApp = new ApplicationGEClass();
            DataTable dt = (DataTable)dataGridView2.DataSource;
            if (e.RowIndex < 0 || e.RowIndex >= dt.Rows.Count) return;
            DataTable tempdt = new DataTable();
            tempdt = dt.Copy();
            tempdt.Clear();
            DataRow row = dt.Rows[e.RowIndex];


            tempdt.Rows.Add(row.ItemArray);
            tempdgv.DataSource = tempdt;
            exceltokml.createLine20151208(tempdgv, Application.StartupPath + @"\转线设置.ini", tempkml, 10);

            GeApp.OpenKmlFile(tempkml, 1);
        }

        /// <summary>
        /// Line version of the point query button, with 10 and the line ini file.
        /// </summary>
        private void LineSearchBtn_Click(object sender, EventArgs e)
        {
            if (dataGridView2.Rows.Count != 0)
            {
                string[] columns = GetTableColumn(currentdatabase, "线数据", string.Empty);
                GoogleEarthApp.CreateSQL fsobj = new GoogleEarthApp.CreateSQL()
                {
                    testColumn = columns,
                    GeApp = GeApp,
                    datapath = currentdatabase,
                    tablename = "线数据",
                    innertextstartnumber = 10,
                    inifile = Application.StartupPath + @"\转线设置.ini"
                };
                fsobj.Show();
            }
            else
            {
                MessageBox.Show("还没有导入要查询的线数据");
            }
        }

        /// <summary>
        /// Opens another instance of this form that shares the same buggis map form; the new
        /// instance has its own GeApp, tables and cache path.
        /// </summary>
        private void kml定位查询工具ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new 数据导入查询分析 { buggis = buggis }.Show();
        }

        private void 查询点ToolStripMenuItem_Click(object sender, EventArgs e)
        {//转点设置部分
            // These menu items check only that a cache path is set, where the buttons check only
            // that the grid has rows.
            if (currentdatabase == null) { MessageBox.Show("还没有导入要查询的点数据"); return; }
            string[] columns = GetTableColumn(currentdatabase, "点数据", string.Empty);
           GoogleEarthApp.CreateSQL fsobj = new GoogleEarthApp.CreateSQL()
                    {
                        testColumn = columns,
                        GeApp = GeApp,
                        datapath = currentdatabase,
                        tablename = "点数据",
                        innertextstartnumber = 18,
                        inifile = Application.StartupPath + @"\转点设置.ini"
                    };

                
                fsobj.Show();

        }

        private void 查询线ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (currentdatabase == null) { MessageBox.Show("还没有导入要查询的线数据"); return; }
            string[] columns = GetTableColumn(currentdatabase, "线数据", string.Empty);
            GoogleEarthApp.CreateSQL fsobj = new GoogleEarthApp.CreateSQL()
                    {
                        testColumn = columns,
                        GeApp = GeApp,
                        datapath = currentdatabase,
                        tablename = "线数据",
                        innertextstartnumber = 10,
                        inifile = Application.StartupPath + @"\转线设置.ini"
                    };

            
            fsobj.Show();
        }

        private void 查询多边形ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (currentdatabase == null) { MessageBox.Show("还没有导入要查询的面数据"); return; }
            string[] columns = GetTableColumn(currentdatabase, "多边形数据", string.Empty);
            GoogleEarthApp.CreateSQL fsobj = new GoogleEarthApp.CreateSQL()
                      {
                          testColumn = columns,
                          GeApp = GeApp,
                          datapath = currentdatabase,
                          tablename = "多边形数据",
                          innertextstartnumber = 10,
                          inifile = Application.StartupPath + @"\转多边形设置.ini"
                      };

            
            fsobj.Show();
        }

        private void 查看点数据ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Tab indexes follow the order the pages were added: 0 points, 1 lines, 2 polygons, 3
            // the database list, 4 the logical query page.
            tabControl1.SelectedTab = tabControl1.TabPages[0];
        }

        private void 查看线数据ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            tabControl1.SelectedTab = tabControl1.TabPages[1];
        }

        private void 查看多边形数据ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            tabControl1.SelectedTab = tabControl1.TabPages[2];
        }

        private void 查看已导入数据库ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            tabControl1.SelectedTab = tabControl1.TabPages[3];
        }

        private void 数据导入查询分析_SizeChanged(object sender, EventArgs e)
        {
            
        }





        /// <summary>
        /// Loads the three tables of the chosen cache database in point, line, polygon order, then
        /// opens the copied file named as the database less .mdb in Google Earth, .kmz added if found.
        /// </summary>
        private void listBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // An empty list or no selection means no action.
            if (listBox1.SelectedValue == null) return;
            if (MessageBox.Show("是否打开当前数据库", "", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // The item text is used directly as the database path; ldt is cleared and refilled
                // in place in point, line, polygon order, each grid bound right after its table is
                // added.
                currentdatabase = listBox1.SelectedValue.ToString();
                AccessDb.AccessDbClass AD = new AccessDb.AccessDbClass(currentdatabase);
                ldt.Clear();
                ldt.Add( AD.SelectToDataTable("select * from 点数据"));
                dataGridView1.DataSource = ldt[0] ;
                ldt.Add(AD.SelectToDataTable("select * from 线数据"));
                dataGridView2.DataSource = ldt[1];
                ldt.Add(AD.SelectToDataTable("select * from 多边形数据"));
                dataGridView3.DataSource = ldt[2];
                // For ...\已经导入的数据库\a.kmz.mdb the name shown is a.kmz, and the file opened from the
                // 已经导入的KML或KMZ文件 folder is a.kmz.kmz if present, otherwise a.kmz.
                MessageBox.Show(Path.GetFileNameWithoutExtension(currentdatabase));
                if (File.Exists(Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的KML或KMZ文件" + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(currentdatabase) + ".kmz"))
                {
                    GeApp.OpenKmlFile(Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的KML或KMZ文件" + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(currentdatabase) + ".kmz", 1);
                }
                else
                {
                    GeApp.OpenKmlFile(Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的KML或KMZ文件" + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(currentdatabase), 1);
                }
            }
        }

        private void 导出面到地图ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu item bound here reads 导出点到地图 and sends the point table ldt[0]; the count
            // check stops it when nothing has been imported.
            if (ldt.Count == 0) { MessageBox.Show("还没有导入数据呢"); return; }
            buggis.datatabletopoint(this.ldt[0]);
        }

        private void 数据导入查询分析_Load_1(object sender, EventArgs e)
        {
             // Second Load handler, run after the first one has replaced GeApp, so it hides the
             // main window of that new instance; GetMainHwnd's integer result is cast to a window
             // handle.
             ShowWindow((IntPtr)GeApp.GetMainHwnd(), 0);
        }

        private void 导出线到地图ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ldt.Count == 0) { MessageBox.Show("还没有导入数据呢"); return; }
            buggis.datatabletopline(this.ldt[1]);
        }

        private void 导出面到地图ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (ldt.Count == 0) { MessageBox.Show("还没有导入数据呢"); return; }
            buggis.datatabletopolygon(this.ldt[2]);
        }

        private void 导出线ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // saveFileDialog1 is never shown in this class, so its FileName only serves as the
            // name suggested in ExportExcel's own dialog.
            if (dataGridView2.Rows.Count != 0)
            {

                ExportExcel(saveFileDialog1.FileName, dataGridView2);
            }
            else
            {
                MessageBox.Show("还没有打开相应的点数据,请打开kml文件");
            }
        }

        private void 导出点ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            DataGridViewToExcel.Export da = new DataGridViewToExcel.Export();
            if (dataGridView1.Rows.Count != 0)
            {

                ExportExcel(saveFileDialog1.FileName, dataGridView1);
            }
            else
            {
                MessageBox.Show("还没有打开相应的点数据,请打开kml文件");
            }
        }

        private void 导出多边形ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataGridView3.Rows.Count != 0)
            {

                ExportExcel(saveFileDialog1.FileName, dataGridView3);
            }
            else
            {
                MessageBox.Show("还没有打开相应的点数据,请打开kml文件");
            }
        }





        #region 文件操作
        #region 解压压缩文件
        /// <summary>
        /// Deletes savedir with all its contents, then extracts every archive entry into it,
        /// keeping each entry's folder path. Deleting first means extraction never meets an
        /// existing file and the later .kml search sees only this archive; an entry that fails to
        /// extract is skipped and the rest are still extracted.
        /// </summary>
        public void unzip(string zipfilepath, string savedir)
        {

            if (Directory.Exists(savedir))
            {
                DirectoryInfo dirinfo = new DirectoryInfo(savedir);
                dirinfo.Delete(true);
            }
            
            using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(zipfilepath))
            {
                foreach (Ionic.Zip.ZipEntry theEntry in zip)
                {
                    try
                    {
                        theEntry.Extract(savedir);
                    }
                    catch
                    {

                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
