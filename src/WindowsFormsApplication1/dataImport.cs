/*
 * Imports KML and KMZ files into per-file Access databases and lets the user view, query, search,
 * map and export the data. A KMZ is unpacked into a scratch folder first.
 * TabbedXmlExplorerWindow.Open turns the .kml into tables read as points, lines and polygons at
 * indexes 0, 1 and 2. These are shown in dataGridView1 to dataGridView3 and written to an .mdb
 * under 已经导入的数据库. The fields ldt and currentdatabase are set by an import or by opening a cached
 * .mdb, and the query, search, map and fusion handlers read them, so an import must come first.
 * Exports go through Excel interop, NPOIExcelHelper or delimited text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ADOX;
using ACCESS连接类;
using GoogleEarthApp;
using KML处理专家;
using XmlExplorer.Controls;
using Excel = Microsoft.Office.Interop.Excel;
using EXCEL转KML高级模式通用版本;
using DataGridViewToExcel;
using System.Data.OleDb;
using WebRequestTest;
using WindowsFormsApplication7;
using Ionic.Zip;
using Map__text;
using DotSpatial.Data;
using photo2kml;


namespace WindowsFormsApplication1
{
    public partial class dataImport : Form
    {
        AutoSizeFormClass asc = new AutoSizeFormClass();
        /// <summary>
        /// Generates the one-row KML previews in the grid double-click handlers; all three kinds of
        /// preview are written to the same tempkml path.
        /// </summary>
        EXCEL转KML高级模式通用版本.Form1 exceltokml = new EXCEL转KML高级模式通用版本.Form1();
        /// <summary>
        /// Fixed file in the user's roaming AppData folder; every grid double-click overwrites it
        /// with the KML of the clicked row only.
        /// </summary>
        public string tempkml = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)+"\\aaaabbbbcccc.kml";
        /// <summary>
        /// Runs at construction: it opens HKCU\SOFTWARE for writing and creates the two nested
        /// subkeys, or opens them if present, so constructing the form needs write access there.
        /// dataImport_Load compares the names of this key's subkeys with sr.GetRNum1("3").
        /// </summary>
        Microsoft.Win32.RegistryKey retkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE",true).CreateSubKey("txzdqrj").CreateSubKey("txzdqrj.INI");
        /// <summary>
        /// Drive serial numbers compared by exact, case-sensitive string equality in
        /// dataImport_Load; any match enables the three query buttons.
        /// </summary>
        string[] usbserailnumberList = { "20131230001636C"};
        SoftReg sr = new SoftReg();
        /// <summary>
        /// Map form the imported tables are drawn on. It is not assigned anywhere in this class, so
        /// the creator must set it before openkmlorkmzfile finishes a dialog or any map,
        /// query-button, search or fusion action runs.
        /// </summary>
        public Map__text.林业病虫害地理信息系统 buggis;
        /// <summary>
        /// Fixed database written only by the one-argument pointdatatabletoaccess; the per-file
        /// imports write their own .mdb files instead.
        /// </summary>
        public string accessdb = Application.StartupPath + Path.DirectorySeparatorChar + "经纬度数据.mdb";
        /// <summary>
        /// Full path of the .mdb holding the current data, e.g. &lt;startup&gt;\已经导入的数据库\a.kmz.mdb.
        /// It stays null until an import or a list double-click, and the 逻辑查询 menu handlers test
        /// for that null.
        /// </summary>
        string currentdatabase;
        /// <summary>
        /// Current tables in fixed order: 0 points, 1 lines, 2 polygons. Import paths either
        /// replace the list with the one Open returns or clear and refill it in place; the map
        /// handlers only check that it is not empty.
        /// </summary>
        public List<DataTable> ldt = new List<DataTable>();
        /// <summary>
        /// One connection shared by GetTableColumn and GetTableColumndt: each call overwrites its
        /// ConnectionString, opens it and closes it again in finally.
        /// </summary>
        OleDbConnection conn = new OleDbConnection();
        /// <summary>
        /// Off-screen grid that carries a one-row table into exceltokml, whose create methods take
        /// a DataGridView rather than a DataTable.
        /// </summary>
        DataGridView tempdgv = new DataGridView();
        /// <summary>
        /// Filled only by the load-from-cache branch of openkmlorkmzfile, alongside ldt.
        /// </summary>
        public DataTable dt1;
        public DataTable dt2;
        public DataTable dt3;
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int ShowWindow(IntPtr hwnd, int nCmdShow);

        public dataImport()
        {
            InitializeComponent();
            // This static setting is process-wide: it turns off the WinForms check that throws
            // when a control is touched from a thread other than its creator. The change affects
            // every form in the process, not only this one.
            Control.CheckForIllegalCrossThreadCalls = false;
        }

        /// <summary>
        /// kmz解压
        /// </summary>
        /// <param name="zipfilepath"></param>
        /// <param name="savedir"></param>
        public void   unzip(string zipfilepath,string savedir)
        {
            // The whole scratch folder is deleted first so files from an earlier KMZ cannot be
            // picked up, since callers list this folder and take the last .kml they find.
            if (Directory.Exists(savedir))
            {
                DirectoryInfo di = new DirectoryInfo(savedir);
                di.Delete(true);

            }
            
            // Entry names in the archive are decoded as UTF-8, so non-ASCII names extract under
            // their real names.
            ReadOptions ro= new ReadOptions();
            ro.Encoding=Encoding.UTF8;
            using (ZipFile zip = ZipFile.Read(zipfilepath,ro))
              {
                  
                  foreach (ZipEntry z in zip)
                  {
                      z.AlternateEncoding = Encoding.UTF8;
                      try
                      {
                          // Entries whose resolved path would land outside savedir, such as
                          // ..\x.kml, are skipped instead of extracted.
                          if (!IsInsideFolder(savedir, z.FileName))
                          {
                              continue;
                          }
                          z.Extract(savedir);
                      }
                      catch
                      {
                          // An entry that fails to extract is dropped silently; the caller then
                          // simply sees fewer files in the folder.
                          continue;
                      }

                  }
              }
        }


        /// <summary>
        /// Both paths are resolved and compared by prefix. Example: baseDir C:\app\tempkmz gives
        /// basePath C:\app\tempkmz\. Entry doc.kml resolves to C:\app\tempkmz\doc.kml and passes,
        /// while ..\doc.kml resolves to C:\app\doc.kml and fails. The appended separator stops a
        /// sibling such as C:\app\tempkmz2 from matching, and case is ignored as in Windows paths.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string entryName)
        {
            string basePath = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string target = Path.GetFullPath(Path.Combine(baseDir, entryName));
            return target.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Imports a KML or KMZ picked in openFileDialog1 and stores only the point table, in the
        /// fixed accessdb, through the one-argument pointdatatabletoaccess; lines and polygons are
        /// shown but not stored.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            ACCESS连接类.ConnDbForAcccess Conn22 = new ConnDbForAcccess(Application.StartupPath + Path.DirectorySeparatorChar + "经纬度数据库.mdb");//连接"经纬度数据库.mdb"数据库文件，

            // This local hides the field ldt, so an import here does not change what the map and
            // fusion handlers read.
            List<DataTable> ldt = null;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
               TabbedXmlExplorerWindow txew = new TabbedXmlExplorerWindow();
                txew.WindowState = FormWindowState.Minimized;

                txew.Show();//在主界面运行时而不是在load中

                //zip解压文件
                string savedir = Application.StartupPath + Path.DirectorySeparatorChar + "tempkmz";
                if (openFileDialog1.FileName.ToLower().EndsWith(".kmz"))
                {
                    unzip(openFileDialog1.FileName, savedir);
                    DirectoryInfo dif = new DirectoryInfo(savedir);
                    // savedir turns from the folder into the path of a .kml. When several exist,
                    // the last one enumerated wins; when none exists, it stays the folder path and
                    // Open is given a directory.
                    foreach (FileInfo f1 in dif.GetFiles())
                    {
                        if (f1.FullName.EndsWith(".kml"))
                        {
                            savedir = f1.FullName;
                        }
                    }
                    ldt = txew.Open(savedir, true);

                }
                else if (openFileDialog1.FileName.ToLower().EndsWith(".kml"))
                {
                   ldt = txew.Open(openFileDialog1.FileName, true);
                }

                // Assumes Open returned three tables in point, line, polygon order; ldt stays null
                // when the name ends in neither .kml nor .kmz.
                dataGridView1.DataSource = ldt[0];
                pointdatatabletoaccess(ldt[0]);
                dataGridView2.DataSource = ldt[1];
                dataGridView3.DataSource = ldt[2];

                txew.Visible = false;
                MessageBox.Show("完成");
            }

            


        }
        /// <summary>
        /// 将文本中的&amp;lt;和&amp;gt;替换成尖括号
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public string replaceXmlTag(string s)
        {
            string old1 = "&lt;";
            string old2 = "&gt;";
            // Only these two entities are decoded, e.g. "&lt;b&gt;" becomes "<b>". "&amp;" is left
            // as it is.
            s = s.Replace(old1, "<");
            s = s.Replace(old2, ">");
            return s;
        }

        /// <summary>
        /// Doubles each single quote so the value fits inside a '...' SQL literal: it's becomes
        /// it''s. DBNull prints as an empty string.
        /// </summary>
        private static string SqlText(object value)
        {
            return value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Inserts each row of dt into 点数据 of accessdb. dt must have at least 18 columns in the
        /// order of the column list, and rows whose first cell is blank after trimming are skipped.
        /// A new ConnDbForAcccess is made on every call.
        /// </summary>
        public void pointdatatabletoaccess(DataTable dt)
        {
            ACCESS连接类.ConnDbForAcccess Conn22 = new ConnDbForAcccess(accessdb);//连接"经纬度数据.mdb"数据库文件，

            foreach (DataRow dr in dt.Rows)
            {
                if (dr[0].ToString().Trim() != "")
                {
                Conn22.ExeSQL("insert into 点数据(名称,经度,纬度,描述文本,StyleMapId,StyleMapIdText,NStyleId,HStyleId,正常标签颜色,正常标签大小,正常图标颜色,正常图标大小,正常图标链接,高亮标签颜色,高亮标签大小,高亮图标颜色,高亮图标大小,高亮图标链接) values('" + SqlText(dr[0]) + "','" + SqlText(dr[1]) + "','" + SqlText(dr[2]) + "','" + SqlText(dr[3]) + "','" + SqlText(dr[4]) + "','" + SqlText(dr[5]) + "','" + SqlText(dr[6]) + "','" + SqlText(dr[7]) + "','" + SqlText(dr[8]) + "','" + SqlText(dr[9]) + "','" + SqlText(dr[10]) + "','" + SqlText(dr[11]) + "','" + SqlText(dr[12]) + "','" + SqlText(dr[13]) + "','" + SqlText(dr[14]) + "','" + SqlText(dr[15]) + "','" + SqlText(dr[16]) + "','" + SqlText(dr[17]) + "')");
                }

            }
        }

        /// <summary>
        /// Creates the .mdb file and a table named tablenme with dt's column names, then inserts
        /// every row as text through one Jet connection. openkmlorkmzfile calls it three times on
        /// the same file, once per table.
        /// </summary>
        public void datatabletoaccess(DataTable dt,string accessname,string tablenme)
        {
           
            WebRequestTest.Common.AccessDbHelper.CreateAccessDb(accessname);
            System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + accessname);
            Table table = new TableClass();
            List<string> Colums = new List<string>();
            //添加表结构
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                // Each column is described as long Unicode text, and its name goes into Colums,
                // which is the column list CreateAccessTable receives.
                Column col = new ColumnClass();
                 col.Type = ADOX.DataTypeEnum.adLongVarWChar;
                 col.Name =dt.Columns[i].ColumnName;
                 table.Columns.Append(col, ADOX.DataTypeEnum.adLongVarWChar, 203);
                 Colums.Add(dt.Columns[i].ColumnName);
                
                }
                WebRequestTest.Common.AccessDbHelper.CreateAccessTable(accessname, tablenme, Colums);

            // The connection is opened only after CreateAccessTable returns, so the inserts run
            // against the new table.
            conn.Open();         //表结构创建好以后，可以创建生成器，插入数据了。。。

             OleDbCommand cmd = conn.CreateCommand();
            foreach (DataRow dr in dt.Rows)
            {
                // One command is reused; its text is rebuilt for every row with the values
                // inlined, and no parameters are set.
                cmd.CommandText = createSQLfromColums(Colums, dt, dr, tablenme);
                
                cmd.ExecuteNonQuery();
            }//end foreach
            conn.Close();

        }

        /// <summary>
        /// Builds an INSERT with every value quoted as text and matched to colums by position.
        /// Example: colums [名称, 经度] and a row ("a ", "b"). The name loop gives "insert into
        /// T(名称,经度,", trimmed to "...经度", then ") values('" is added. The value loop appends "a','"
        /// and "b','"; the trailing ",'" is cut and ")" added, giving insert into T(名称,经度)
        /// values('a','b'). Values are trimmed and quote-doubled.
        /// </summary>
        public  string createSQLfromColums(List<string> colums, DataTable dt, DataRow dr, string tablenametext)
        {
            string insertsql = "insert into " + tablenametext + "(";

            foreach (string s in colums)
            {
                insertsql += s + ",";
            }
            insertsql = insertsql.Substring(0, insertsql.Length - 1);
            insertsql += ") values('";
            for (int i = 0; i < colums.Count; i++)
            {
                insertsql += SqlText(dr[i].ToString().Trim()) + "','";
            }
            insertsql = insertsql.Substring(0, insertsql.Length - 2);
            insertsql += ")";
            return insertsql;
        }


        public void conaccessdb(string accessdbpath)
        {
        }

        /// <summary>
        /// 将数据表insert的数据库中
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="accessdbpath"></param>
        public void pointdatatabletoaccess(DataTable dt, string accessdbpath)
        {
            string conn = @"Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + accessdbpath;
            OleDbConnection dbConn = new OleDbConnection(conn);
            dbConn.Open();
            OleDbCommand myCommand = dbConn.CreateCommand();


            foreach (DataRow dr in dt.Rows)
            {
                if (dr[0].ToString().Trim() != "")
                {
                    // desTextByte is neither a column nor a literal, so Jet takes it as a
                    // parameter placeholder, and the single parameter bound below fills it by
                    // position.
                    myCommand.CommandText = "insert into 点数据(名称,经度,纬度,描述文本,StyleMapId,StyleMapIdText,NStyleId,HStyleId,正常标签颜色,正常标签大小,正常图标颜色,正常图标大小,正常图标链接,高亮标签颜色,高亮标签大小,高亮图标颜色,高亮图标大小,高亮图标链接) values('" + SqlText(dr[0]) + "','" + SqlText(dr[1]) + "','" + SqlText(dr[2]) + "',desTextByte,'" + SqlText(dr[4]) + "','" + SqlText(dr[5]) + "','" + SqlText(dr[6]) + "','" + SqlText(dr[7]) + "','" + SqlText(dr[8]) + "','" + SqlText(dr[9]) + "','" + SqlText(dr[10]) + "','" + SqlText(dr[11]) + "','" + SqlText(dr[12]) + "','" + SqlText(dr[13]) + "','" + SqlText(dr[14])+ "','" + SqlText(dr[15])+ "','" + SqlText(dr[16])+ "','" + SqlText(dr[17])+ "')";
                    // UTF-16 bytes, the form in which Jet stores text, so any character is kept.
                    byte[] bytedestxt = System.Text.Encoding.Unicode.GetBytes(dr[3].ToString());
                    // Cleared on every row so exactly one parameter is bound for the one
                    // placeholder; otherwise the list would grow by one per row.
                    myCommand.Parameters.Clear();
                    myCommand.Parameters.AddWithValue("desTextByte", bytedestxt);
                    
                    try
                    {
                        myCommand.ExecuteNonQuery();
                    }
                    catch (Exception e1)
                    {
                        // A failed insert stops the import and shows why; "ok" is not shown.
                        MessageBox.Show(e1.Message);
                        dbConn.Close();
                        return;
                    }

                }
               
            }
            dbConn.Close();

            MessageBox.Show("ok");
        }
        /// <summary>
        /// list to datatable
        /// </summary>
        /// <param name="rows"></param>
        /// <returns></returns>
        public DataTable ToDataTable(List<DataRow> rows)
        {
            if (rows == null || rows.Count == 0) return null;
            // use a clone to keep the original as it is.
            DataTable tmp = rows[0].Table.Clone();
            foreach (DataRow r in rows)
            {
                tmp.Rows.Add(r.ItemArray);
            }
            return tmp;
        }
        //传入datatable和一个查询条件列表，返回在datatable中完成全文搜索结果返回结果  
        public static List<DataRow> FullTextSearch(DataTable dataTable, string[] keywords)
        {
            var queryTest = from row in dataTable.AsEnumerable()
                                // search each keyword in parameters
                            where keywords.All(key =>
                                // compare to each item  
                                row.ItemArray.Select(p => p.ToString()).Any(s => s.Contains(key)))
                            select row;
            return queryTest.ToList<DataRow>();
        }


        /// <summary>
        /// Copies the grid into a new all-string table whose columns take the grid columns' Name;
        /// null cells become "". When the grid shows its new-row line, that line is copied too, as
        /// a row of empty strings.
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
        /// The three query buttons start disabled. They are enabled when any drive serial equals an
        /// entry of usbserailnumberList, or when any subkey of retkey is named sr.GetRNum1("3");
        /// either check alone is enough. The 逻辑查询 menu items are not touched here.
        /// </summary>
        private void dataImport_Load(object sender, EventArgs e)
        {
            PointSearchBtn.Enabled = false;
            LineSearchBtn.Enabled = false;
            PolygonSearchBtn.Enabled = false;

            GetUSBSerailNumber u8 = new GetUSBSerailNumber();
            foreach (string s in u8.matchDriveLetterWithSerial())
            {
                foreach (string s1 in usbserailnumberList)
                {
                    if (s.Equals(s1))
                    {
                        PointSearchBtn.Enabled = true;
                        LineSearchBtn.Enabled = true;
                        PolygonSearchBtn.Enabled = true;
                    }
                }

            }
           
            Microsoft.Win32.RegistryKey rk = retkey;
            string[] ss = rk.GetSubKeyNames();
            foreach (string s in ss)
            {
                if (s == sr.GetRNum1("3"))
                {
                    PointSearchBtn.Enabled = true;
                    LineSearchBtn.Enabled = true;
                    PolygonSearchBtn.Enabled = true;
                }
            }
        }

        private void 打开kml或kmzToolStripMenuItem_Click(object sender, EventArgs e)
        {
            openkmlorkmzfile();
        }

        //导入一个kml或kmz文件，首先判断是否已经存在导入的数据库，如果存在直接导入，不存在，则提示缓存中可能已经存在相应的数据直接导入或是删除后
        public void openkmlorkmzfile()
        {
            // Each path below sets currentdatabase and ldt, then draws the tables on buggis. The
            // cache file is keyed by file name only: C:\x\a.kmz and D:\y\a.kmz both map to
            // <startup>\已经导入的数据库\a.kmz.mdb. Without a cache file the source is parsed and stored.
            // With one, Yes reloads from it and No deletes it and re-imports. Cancelling the
            // dialog does nothing.
            OpenFileDialog filedialog = new OpenFileDialog();
            filedialog.Filter = "kml&kmz文件|*.kml;*.kmz";

            if (filedialog.ShowDialog() == DialogResult.OK)
            {
                if (!File.Exists(Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + Path.GetFileName(filedialog.FileName)+".mdb"))
                {
                    TabbedXmlExplorerWindow txew = new TabbedXmlExplorerWindow();
                    txew.WindowState = FormWindowState.Minimized;
                    txew.Show();//在主界面运行时而不是在load中

                    //zip解压文件
                    string savedir = Application.StartupPath + Path.DirectorySeparatorChar + "tempkmz";
                    if (filedialog.FileName.ToLower().EndsWith(".kmz"))
                    {
                        unzip(filedialog.FileName, savedir);
                        DirectoryInfo dif = new DirectoryInfo(savedir);
                        foreach (FileInfo f1 in dif.GetFiles())
                        {
                            if (f1.FullName.EndsWith(".kml"))
                            {
                                savedir = f1.FullName;
                            }
                        }
                        // ldt is replaced by the list Open returns, so the previous tables are
                        // dropped.
                        ldt = txew.Open(savedir, true);

                    }
                    else if (filedialog.FileName.ToLower().EndsWith(".kml"))
                    {
                        ldt = txew.Open(filedialog.FileName, true);
                    }

                    dataGridView1.DataSource = ldt[0];
                    
                    dataGridView2.DataSource = ldt[1];
                    dataGridView3.DataSource = ldt[2];

                    txew.Visible = false;
                    currentdatabase = Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + Path.GetFileName(filedialog.FileName) + ".mdb";
                    // Tables are written polygon, point, line into one .mdb under the names 多边形数据,
                    // 点数据 and 线数据, which the reload branches and query handlers read back.
                    datatabletoaccess(ldt[2], currentdatabase, "多边形数据");
                    datatabletoaccess(ldt[0], currentdatabase, "点数据");
                    datatabletoaccess(ldt[1], currentdatabase, "线数据");

                    MessageBox.Show("完成");

                }
                else
                    if(MessageBox.Show("缓存中有同名文件，是否直接导入?否则删除缓存后导入数据","是否从缓存中导入",MessageBoxButtons.YesNo)==DialogResult.Yes)
                {
                    try
                    {
                        currentdatabase = Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + Path.GetFileName(filedialog.FileName) + ".mdb";
                        // Cleared in place and refilled in point, line, polygon order, so anything
                        // holding this same list object sees the reload.
                        ldt.Clear();

                        AccessDb.AccessDbClass acdb = new AccessDb.AccessDbClass(currentdatabase);
                        dt1 = acdb.SelectToDataTable("select * from 点数据");
                        dt2 = acdb.SelectToDataTable("select * from 线数据");
                        dt3 = acdb.SelectToDataTable("select * from 多边形数据");
                        dataGridView1.DataSource = dt1;
                        dataGridView2.DataSource = dt2;
                        dataGridView3.DataSource = dt3;
                        ldt.Add(dt1);
                        ldt.Add(dt2);
                        ldt.Add(dt3);

                        MessageBox.Show("完成");
                    }
                    catch (Exception e1)
                    {

                        // A reload failure shows the full exception and returns before the map
                        // drawing below.
                        MessageBox.Show(e1.ToString());
                        return;
                    }
                }
                else
                {
                    // Removes the cached .mdb so datatabletoaccess below builds it afresh.
                    File.Delete(Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + Path.GetFileName(filedialog.FileName) + ".mdb");

                    TabbedXmlExplorerWindow txew = new TabbedXmlExplorerWindow();
                    txew.WindowState = FormWindowState.Minimized;
                    txew.Show();//在主界面运行时而不是在load中

                    //zip解压文件
                    string savedir = Application.StartupPath + Path.DirectorySeparatorChar + "tempkmz";
                    if (filedialog.FileName.ToLower().EndsWith(".kmz"))
                    {
                        unzip(filedialog.FileName, savedir);
                        DirectoryInfo dif = new DirectoryInfo(savedir);
                        foreach (FileInfo f1 in dif.GetFiles())
                        {
                            if (f1.FullName.EndsWith(".kml"))
                            {
                                savedir = f1.FullName;
                            }
                        }
                        ldt = txew.Open(savedir, true);

                    }
                    else if (filedialog.FileName.ToLower().EndsWith(".kml"))
                    {
                        ldt = txew.Open(filedialog.FileName, true);
                    }

                    dataGridView1.DataSource = ldt[0];

                    dataGridView2.DataSource = ldt[1];
                    dataGridView3.DataSource = ldt[2];

                    txew.Visible = false;
                    currentdatabase = Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + Path.GetFileName(filedialog.FileName) + ".mdb";
                    datatabletoaccess(ldt[2], currentdatabase, "多边形数据");
                    datatabletoaccess(ldt[0], currentdatabase, "点数据");
                    datatabletoaccess(ldt[1], currentdatabase, "线数据");

                    MessageBox.Show("完成");
                }
                // Reached after every branch that does not return. The three tables go to their
                // import overlays; the boolean is false when the map uses BingSatelliteMapProvider
                // and true otherwise.
                if (buggis.MainMap.MapProvider is GMap.NET.MapProviders.BingSatelliteMapProvider)
                {
                    buggis.datatabletopoint(ldt[0],false, buggis.importKmlPointOverlay);
                    buggis.datatabletopline(ldt[1],false, buggis.importKmlLineOverlay);
                    buggis.datatabletopolygon(ldt[2],false, buggis.importKmlPolygonOverlay);
                }
                else
                {
                    buggis.datatabletopoint(ldt[0],true, buggis.importKmlPointOverlay);
                    buggis.datatabletopline(ldt[1],true, buggis.importKmlLineOverlay);
                    buggis.datatabletopolygon(ldt[2],true, buggis.importKmlPolygonOverlay);
                }

            }

        }

        public void dtPolygonToGMap()
        {
        }

        /// <summary>
        /// Follows the same import and cache rules as openkmlorkmzfile, but an existing cache is
        /// reloaded without asking, nothing is drawn on the map, and the field ldt is returned. If
        /// the dialog is cancelled or the reload fails, the previous ldt comes back unchanged.
        /// </summary>
        public  List<DataTable> openkmlorkmz()
        {

            openFileDialog1.Filter = "kml&kmz文件|*.kml;*.kmz";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                if (!File.Exists(Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + Path.GetFileName(openFileDialog1.FileName) + ".mdb"))
                {
                    TabbedXmlExplorerWindow txew = new TabbedXmlExplorerWindow();
                    txew.WindowState = FormWindowState.Minimized;
                    txew.Show();//在主界面运行时而不是在load中

                    //zip解压文件
                    string savedir = Application.StartupPath + Path.DirectorySeparatorChar + "tempkmz";
                    if (openFileDialog1.FileName.ToLower().EndsWith(".kmz"))
                    {
                        unzip(openFileDialog1.FileName, savedir);
                        DirectoryInfo dif = new DirectoryInfo(savedir);
                        foreach (FileInfo f1 in dif.GetFiles())
                        {
                            if (f1.FullName.EndsWith(".kml"))
                            {
                                savedir = f1.FullName;
                            }
                        }
                        ldt = txew.Open(savedir, true);

                    }
                    else if (openFileDialog1.FileName.ToLower().EndsWith(".kml"))
                    {
                        ldt = txew.Open(openFileDialog1.FileName, true);
                    }

                    dataGridView1.DataSource = ldt[0];

                    dataGridView2.DataSource = ldt[1];
                    dataGridView3.DataSource = ldt[2];

                    txew.Visible = false;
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


                        AccessDb.AccessDbClass acdb = new AccessDb.AccessDbClass(currentdatabase);
                        dataGridView1.DataSource = acdb.SelectToDataTable("select * from 点数据");
                        dataGridView3.DataSource = acdb.SelectToDataTable("select * from 多边形数据");

                        dataGridView2.DataSource = acdb.SelectToDataTable("select * from 线数据");
                        // The grids were filled point, polygon, line, but the list is built in the
                        // fixed point, line, polygon order.
                        ldt = new List<DataTable> { (DataTable)dataGridView1.DataSource, (DataTable)dataGridView2.DataSource, (DataTable)dataGridView3.DataSource };
                        
                        MessageBox.Show("完成");
                    }
                    catch
                    {
                        MessageBox.Show("导入数据库失败,请使用excel转kml专家生成正确的文件,并手动删除软件包中已经导入的数据库的相应文件的mdb数据");
                    }

                
               
                }
                
                
            }
            return ldt;

        }
        /// <summary>
        /// Works like openkmlorkmz but returns nothing and has no try/catch around the reload. A
        /// fresh import also copies the source file into 已经导入的KML或KMZ文件.
        /// </summary>
        public void openkml()
        {
            openFileDialog1.Filter = "kml&kmz文件|*.kml;*.kmz";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                if (!File.Exists(Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + Path.GetFileName(openFileDialog1.FileName) + ".mdb"))
                {
                    TabbedXmlExplorerWindow txew = new TabbedXmlExplorerWindow();
                    txew.WindowState = FormWindowState.Minimized;
                    txew.Show();//在主界面运行时而不是在load中

                    //zip解压文件
                    string savedir = Application.StartupPath + Path.DirectorySeparatorChar + "tempkmz";
                    if (openFileDialog1.FileName.ToLower().EndsWith(".kmz"))
                    {
                        unzip(openFileDialog1.FileName, savedir);
                        DirectoryInfo dif = new DirectoryInfo(savedir);
                        foreach (FileInfo f1 in dif.GetFiles())
                        {
                            if (f1.FullName.EndsWith(".kml"))
                            {
                                savedir = f1.FullName;
                            }
                        }
                        ldt = txew.Open(savedir, true);

                    }
                    else if (openFileDialog1.FileName.ToLower().EndsWith(".kml"))
                    {
                        ldt = txew.Open(openFileDialog1.FileName, true);
                    }

                    dataGridView1.DataSource = ldt[0];

                    dataGridView2.DataSource = ldt[1];
                    dataGridView3.DataSource = ldt[2];

                    txew.Visible = false;
                    currentdatabase = Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + Path.GetFileName(openFileDialog1.FileName) + ".mdb";
                    datatabletoaccess(ldt[2], currentdatabase, "多边形数据");
                    datatabletoaccess(ldt[0], currentdatabase, "点数据");
                    datatabletoaccess(ldt[1], currentdatabase, "线数据");
                    string path = openFileDialog1.FileName;
                    // The folder must exist, and File.Copy throws if a file of that name is
                    // already there; by then the .mdb has already been written and the 完成 message
                    // is skipped.
                    File.Copy(path, Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的KML或KMZ文件" + Path.DirectorySeparatorChar + Path.GetFileName(openFileDialog1.FileName));

                    MessageBox.Show("完成");

                }
                else
                {
                    currentdatabase = Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + Path.GetFileName(openFileDialog1.FileName) + ".mdb";


                    AccessDb.AccessDbClass acdb = new AccessDb.AccessDbClass(currentdatabase);
                    dataGridView1.DataSource = acdb.SelectToDataTable("select * from 点数据");
                    dataGridView3.DataSource = acdb.SelectToDataTable("select * from 多边形数据");
                    
                    dataGridView2.DataSource = acdb.SelectToDataTable("select * from 线数据");
                    ldt = new List<DataTable> { (DataTable)dataGridView1.DataSource, (DataTable)dataGridView2.DataSource, (DataTable)dataGridView3.DataSource };

                    MessageBox.Show("完成");
                }
            }
        }

        /// <summary>
        /// 连接access数据库
        /// </summary>
        /// <param name="accesspath"></param>
        /// <returns></returns>
        public OleDbConnection connectionAccess(string accesspath)
        {
            string conn = @"Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + accesspath;
            OleDbConnection dbConn = new OleDbConnection(conn);

            dbConn.Open();
            return dbConn;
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
        /// Lists the .mdb files of the import folder and binds them to listBox1.
        /// listBox1_MouseDoubleClick then uses SelectedValue.ToString() as the database path.
        /// </summary>
        public void getImportDataBase()
        {
            myfilesearch fsh = new myfilesearch();
            fsh.SearchFileByExtensionReturnFileName(Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库", new string[] { ".mdb" });
            listBox1.DataSource = fsh.lfilepath;
        }

        /// <summary>
        /// Opens the query window on 点数据 of currentdatabase, passing 18 and 转点设置.ini, the same
        /// values the point double-click and point search use; lines and polygons use 10 and their
        /// own .ini. A filled point grid is required.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            if (dataGridView1.Rows.Count != 0)
            {
                CreateSQL cs = new CreateSQL();
                cs.testColumn = GetTableColumn(currentdatabase, "点数据", "");
                cs.datapath = currentdatabase;
                cs.tablename = "点数据";
                cs.innertextstartnumber = 18;
                cs.inifile = Application.StartupPath + "\\转点设置.ini";
                cs.ForestGis = buggis;
             
                cs.Show();
            }
            else
            {
                MessageBox.Show("还没有导入要查询的点数据");
            }

      
        }

        /// <summary>
        /// Reads the table's column schema and places each name at ORDINAL_POSITION - 1, so the
        /// array follows table order whatever order the schema rows come in. Example: a schema row
        /// (经度, 2) lands at index 1. It opens through the ACE 12.0 provider, while the imports
        /// write through Jet 4.0, and closes the shared conn in finally.
        /// </summary>
        public  string[] GetTableColumn(string database_path, string varTableName, string database_password)
        {
            DataTable dt = new DataTable();

            try
            {
                //building connection with Access DB
                conn.ConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source="
                                        + database_path + ";Jet OLEDB:Database Password="
                                        + database_password ?? "";
                conn.Open();
                //get the columns of the table
                dt = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, varTableName, null });

                int columncount = dt.Rows.Count;

                string[] colarry = new string[columncount];

                int col_nameIndex = dt.Columns.IndexOf("COLUMN_NAME");
                int col_ordIndex = dt.Columns.IndexOf("ORDINAL_POSITION");
                for (int i = 0; i < columncount; i++)
                {
                    DataRow dr = dt.Rows[i];
                    int ord_position = Convert.ToInt32(dr[col_ordIndex]) - 1;
                    colarry[ord_position] = dr.ItemArray.GetValue(col_nameIndex).ToString();

                }
                return colarry;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                //Release resource
                conn.Close();
            }
        }
        /// <summary>
        /// Uses the same shared-connection handling as GetTableColumn but returns the raw schema
        /// table.
        /// </summary>
        public  DataTable GetTableColumndt(string database_path, string varTableName, string database_password)
        {
            DataTable dt = new DataTable();

            try
            {
                //building connection with Access DB
                conn.ConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source="
                                        + database_path + ";Jet OLEDB:Database Password="
                                        + database_password ?? "";
                conn.Open();
                //get the columns of the table
                dt = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, varTableName, null });

                return dt;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                //Release resource
                conn.Close();
            }
        }
        /// <summary>
        /// Polygon counterpart of button3_Click; it sets both buggis and ForestGis on CreateSQL.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            if (dataGridView3.Rows.Count != 0)
            {
                CreateSQL cs = new CreateSQL();
                cs.testColumn = GetTableColumn(currentdatabase, "多边形数据", "");
                cs.datapath = currentdatabase;
                cs.buggis = buggis;
                cs.tablename = "多边形数据";
                cs.innertextstartnumber = 10;
                cs.inifile = Application.StartupPath + "\\转多边形设置.ini";
                cs.ForestGis = buggis;

                cs.Show();
            }
            else
            {
                MessageBox.Show("还没有导入要查询的面数据");
            }
        }

        private void dataGridView3_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            DataTable dt = (DataTable)dataGridView3.DataSource;
            if (e.RowIndex < 0 || e.RowIndex >= dt.Rows.Count) return;
            DataTable dt1 = new DataTable();
            // Copy duplicates every row only for Clear to drop them; what remains is the column
            // schema, so the ItemArray added below lines up column by column.
            dt1 = dt.Copy();
            dt1.Clear();
            // Rows[e.RowIndex] indexes the DataTable, which matches the grid row only while the
            // grid is unsorted. A header or new-row double-click returns above.
            DataRow dr1 = dt.Rows[e.RowIndex];
            dt1.Rows.Add(dr1.ItemArray);

            tempdgv.DataSource =dt1;
            // Writes the single row as KML to tempkml, using 转多边形设置.ini and the same 10 the
            // polygon query passes.
            exceltokml.createPolygon(tempdgv, Application.StartupPath + Path.DirectorySeparatorChar + "转多边形设置.ini", tempkml, 10);


        }

        /// <summary>
        /// Point preview, built like the polygon one, but a blank row follows the clicked row, as
        /// in the point search results; the line and polygon previews add none. It uses 18 and
        /// 转点设置.ini.
        /// </summary>
        private void dataGridView1_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataTable dt = (DataTable)dataGridView1.DataSource;
            if (e.RowIndex < 0 || e.RowIndex >= dt.Rows.Count) return;
            DataTable dt1 = new DataTable();
            dt1 = dt.Copy();
            dt1.Clear();
            // As in the polygon handler, the grid row index is used directly as the DataTable row
            // index.
            DataRow dr1 = dt.Rows[e.RowIndex];
            dt1.Rows.Add(dr1.ItemArray);
            dt1.Rows.Add();
            tempdgv.DataSource = dt1;
            exceltokml.createPoint20151213(tempdgv, @Application.StartupPath + Path.DirectorySeparatorChar + "转点设置.ini", tempkml, 18);

        }

        /// <summary>
        /// Line preview with 转线设置.ini and 10, and no blank row.
        /// </summary>
        private void dataGridView2_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            DataTable dt = (DataTable)dataGridView2.DataSource;
            if (e.RowIndex < 0 || e.RowIndex >= dt.Rows.Count) return;
            DataTable dt1 = new DataTable();
            dt1 = dt.Copy();
            dt1.Clear();
            DataRow dr1 = dt.Rows[e.RowIndex];
            dt1.Rows.Add(dr1.ItemArray);
            tempdgv.DataSource = dt1;

  
            exceltokml.createLine20151208(tempdgv, Application.StartupPath + Path.DirectorySeparatorChar + "转线设置.ini", tempkml, 10);
            
        }

        /// <summary>
        /// Line counterpart of the query buttons; unlike the polygon button it sets only ForestGis
        /// on CreateSQL.
        /// </summary>
        private void LineSearchBtn_Click(object sender, EventArgs e)
        {
            if (dataGridView2.Rows.Count != 0)
            {
                CreateSQL cs = new CreateSQL();
                cs.testColumn = GetTableColumn(currentdatabase, "线数据", "");
                cs.datapath = currentdatabase;
                cs.tablename = "线数据";
                cs.innertextstartnumber = 10;
                cs.inifile = Application.StartupPath + "\\转线设置.ini";
                cs.ForestGis = buggis;

                cs.Show();
            }
            else
            {
                MessageBox.Show("还没有导入要查询的线数据");
            }
        }

        /// <summary>
        /// Opens a fresh dataImport whose buggis is not set and whose fields start empty.
        /// </summary>
        private void kml定位查询工具ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            dataImport t1 = new dataImport();
            t1.Show();
        }

        /// <summary>
        /// Menu version of the point query button: it requires currentdatabase rather than a filled
        /// grid and passes no map form to CreateSQL.
        /// </summary>
        private void 查询点ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (currentdatabase == null)
            { MessageBox.Show("还没有导入要查询的点数据"); return; }
            CreateSQL showit = new CreateSQL();
            showit.testColumn = GetTableColumn(currentdatabase, "点数据", "");
            showit.tablename = "点数据";
            showit.innertextstartnumber = 18;
            showit.datapath = currentdatabase;
            showit.inifile = Application.StartupPath + "\\转点设置.ini";
            showit.Show();
        }

        private void 查询线ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (currentdatabase == null)
            { MessageBox.Show("还没有导入要查询的线数据"); return; }
            CreateSQL showit = new CreateSQL();
            showit.testColumn = GetTableColumn(currentdatabase, "线数据", "");
            showit.tablename = "线数据";
            showit.innertextstartnumber =10;
            showit.datapath = currentdatabase;
            showit.inifile = Application.StartupPath + "\\转线设置.ini";
       
            showit.Show();
        }

        private void 查询多边形ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (currentdatabase == null)
            { MessageBox.Show("还没有导入要查询的面数据"); return; }
            CreateSQL showit = new CreateSQL();
            showit.testColumn = GetTableColumn(currentdatabase, "多边形数据", "");
            showit.tablename = "多边形数据";
            showit.innertextstartnumber = 10;
            showit.datapath = currentdatabase;
            showit.inifile = Application.StartupPath + "\\转多边形设置.ini";
          
            showit.Show();
        }

        private void 查看点数据ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Tab indexes follow the order pages were added to tabControl1: 0 tabPage1, 1
            // tabPage2, 2 tabPage3, 3 tabPage5, 4 tabPage6, 5 tabPage4.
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
            // Index 3 is tabPage5, the page holding listBox1 and the refresh button, not tabPage4.
            tabControl1.SelectedTab = tabControl1.TabPages[3];
        }

        /// <summary>
        /// Opens the selected cached .mdb as the current data. ldt is cleared in place and refilled
        /// point, line, polygon, each table bound to its grid, and the file name without extension
        /// is shown. Nothing is drawn on the map here.
        /// </summary>
        private void listBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (listBox1.SelectedValue == null) return;
            if (MessageBox.Show("是否打开当前数据库", "", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                currentdatabase = listBox1.SelectedValue.ToString();
                AccessDb.AccessDbClass acdb = new AccessDb.AccessDbClass(currentdatabase);
                ldt.Clear();
                ldt.Add(acdb.SelectToDataTable("select * from 点数据"));
                dataGridView1.DataSource = ldt[0];
               
                ldt.Add(acdb.SelectToDataTable("select * from 线数据"));
                dataGridView2.DataSource = ldt[1];
           
                ldt.Add(acdb.SelectToDataTable("select * from 多边形数据"));
                dataGridView3.DataSource = ldt[2];
               MessageBox.Show(  Path.GetFileNameWithoutExtension(currentdatabase));
            }

        }

        private void dataImport_SizeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Writes dataGridView2 to a user-chosen .xls through Excel interop, offering
        /// saveFileDialog1.FileName as the suggested name.
        /// </summary>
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
            Export ep1 = new Export();
            if (dataGridView1.Rows.Count != 0)
            { ExportExcel(saveFileDialog1.FileName, dataGridView1); }
            else
            {
                MessageBox.Show("还没有打开相应的点数据,请打开kml文件");
            }

        }


       /// <summary>
       /// Builds a two-dimensional array with the header in row 0 and the data below, then writes
       /// it to the sheet in one set_Value call instead of cell by cell. Errors are rethrown to the
       /// caller.
       /// </summary>
       public  static void OutDataToExcel(DataTable srcDataTable, string excelFilePath)
        {
            Excel.Application xlApp = new Excel.Application();
            object misValue = System.Reflection.Missing.Value;

            try
            {
                if (xlApp == null)
                {
                    MessageBox.Show("无法创建Excel对象，可能您的电脑未安装Excel!");
                    return;
                }
                Excel._Workbook workBook = xlApp.Workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet) ;
                Excel.Worksheet workSheet = (Excel.Worksheet)workBook.Worksheets[1];

                xlApp.Visible = false;
                object[,] objData = new object[srcDataTable.Rows.Count + 1, srcDataTable.Columns.Count];

                //写入字段
                for (int i = 0; i < srcDataTable.Columns.Count; i++)
                {
                    objData[0, i] = srcDataTable.Columns[i].ColumnName;
                }
                //写入数值
                if (srcDataTable.Rows.Count > 0)
                {
                    for (int r = 0; r < srcDataTable.Rows.Count; r++)
                    {
                        for (int i = 0; i < srcDataTable.Columns.Count; i++)
                        {
                            objData[r + 1, i] = srcDataTable.Rows[r][i];
                        }
                        // Lets the UI process pending messages once per row during long copies.
                        System.Windows.Forms.Application.DoEvents();
                    }
                }

                //根据设定的值设置起始XY坐标
                string colIndex = "A";
                int cols = srcDataTable.Columns.Count;
                int tmpint = (cols - 1) / 26;
                // Example: 18 columns give tmpint 0 and endcol R. 28 columns give tmpint 1, first
                // letter A and second letter char(65 + 28 - 26 - 1) = B, so AB. The two-letter
                // form reaches 702 columns, ZZ.
                string endcol = (tmpint == 0 ? "" : ((char)(65 + tmpint - 1)) + "") + ((char)(65 + cols - tmpint * 26 - 1)) + "";
                //选择写入区域
                Excel.Range CopyRange = workSheet.get_Range(colIndex + "1", endcol + (srcDataTable.Rows.Count + 1));
                //写入到Excel中
                CopyRange.set_Value(Type.Missing, objData);
                //设置列宽自动调整
                CopyRange.EntireColumn.AutoFit();
                //设置列顶部为粗体格式
                workSheet.get_Range(colIndex + "1", endcol + "1").Font.Bold = true;

                // Turned off so SaveAs overwrites an existing file without a prompt.
                xlApp.DisplayAlerts = false;
                xlApp.AlertBeforeOverwriting = false;

                //文件另存为
                if (workSheet != null)
                {
                    workSheet.SaveAs(excelFilePath, misValue, misValue, misValue, misValue, misValue, misValue, misValue,
                        misValue, misValue);
                }
            }

            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes the table cell by cell, prefixing every value with an apostrophe so Excel keeps
        /// it as text: 0123 stays 0123. Returns false for a null table or when SaveCopyAs fails. It
        /// then quits Excel, releases the COM object and forces a collection.
        /// </summary>
        public static bool ExportToExcel(DataTable dt, string AbosultedFilePath)
        {
            if (dt == null) return false;
            Excel.Application objExcel = new Excel.ApplicationClass();
            Excel.Workbook objWorkbook = objExcel.Workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
            Excel.Worksheet objsheet = (Excel.Worksheet)objWorkbook.Worksheets[1];
            int rowCount = dt.Rows.Count;
            int count = 0;
            for (int j = 0; j < dt.Columns.Count; j++)
            {
                objsheet.Cells[1, j + 1] = dt.Columns[j].ColumnName;
                
            }
            for (int i = 0; i < dt.Rows.Count; i++)
            {

                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    objsheet.Cells[i + 2, j + 1] = "'" + dt.Rows[i][j].ToString();//字符输出设置  
                    Excel.Range range1 = (Excel.Range)objsheet.Cells[i + 2, j + 1];
                }
                count++;
                // With zero rows the loop body never runs, so this division is never by zero.
                int percent = (100 * count) / rowCount;
                System.Windows.Forms.Application.DoEvents();
            }
            int ColumnCount = dt.Columns.Count;
            bool saved = true;

            try
            {
                objWorkbook.Saved = true;
                objWorkbook.SaveCopyAs(AbosultedFilePath);
            }
            catch
            {
                saved = false;
            }
            objWorkbook.Close();
            if (objExcel != null)  
            {
                objExcel.Workbooks.Close();
                objExcel.Quit();
               int generation= GC.GetGeneration(objExcel);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(objExcel);
                objExcel = null;
                GC.Collect(generation);
            }
            GC.Collect();
            // The EXCEL process with the latest StartTime is then killed if it is still running.
            // startTime starts at DateTime.MinValue, so the first process always takes the lead,
            // and m stays 0 when there is only one.
            Process[] aProcess = Process.GetProcessesByName("EXCEL");
            DateTime startTime = new DateTime();
            int m = 0;
            for (int i = 0; i < aProcess.Length; i++)
            {
                if (startTime < aProcess[i].StartTime)
                {
                    startTime = aProcess[i].StartTime;
                    m = i;
                }
                
               
            }
            if(aProcess.Length > 0 && !aProcess[m].HasExited)
            aProcess[m].Kill();
            return saved;
        }
        /// <summary>
        /// Closes or kills every running EXCEL process first, then writes a tab-separated text file
        /// in GB2312, each value followed by a tab. Returns "" on success or a message on failure,
        /// and disposes the caller's table in every case.
        /// </summary>
        public static string ExportToExcelfast(DataTable dt, string path)
        {
            KillSpecialExcel();
            string error = string.Empty;

            try
            {
                System.IO.StreamWriter sw = new StreamWriter(path, false, Encoding.GetEncoding("gb2312"));
                StringBuilder data = new StringBuilder();
                //写出列名称
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    data.Append(dt.Columns[i].ColumnName.ToString() + "\t");
                }
                data.Append(Environment.NewLine);
                //写出各行数据
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr = dt.Rows[i];
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        data.Append(dr[j].ToString() + "\t");
                    }
                    data.Append(Environment.NewLine);
                }
                sw.Write(data.ToString());
                sw.Flush();
                sw.Close();
                sw.Dispose();
            }
            catch (Exception)
            {
                error = "请保存或关闭可能已打开的Excel文件";
            }
            finally
            {
                dt.Dispose();
            }
            return error;
        }

        /// <summary>
        /// 将进程中的EXCEL强行关闭
        /// </summary>
        private static void KillSpecialExcel()
        {
            Process[] processes = Process.GetProcessesByName("EXCEL");
            foreach (Process TheProcess in processes)
            {
                if (!TheProcess.HasExited)
                {
                    if (!TheProcess.CloseMainWindow())
                    {
                        TheProcess.Kill();
                    }

                    TheProcess.Close();
                }
            }
        }

        /// <summary>
        /// DataTable导出Excel
        /// </summary>
        /// <param name="dtTemp"></param>
        /// <param name="fileName"></param>
        /// <param name="append"></param>
        /// <param name="encoding"></param>
        public static void Export2Excel(DataTable dtTemp, string fileName, bool append = false,
            Encoding encoding = null)
        {
            if (encoding == null) encoding = Encoding.Default;

            using (StreamWriter sw = new StreamWriter(fileName, append, encoding))
            {
                // 写列名
                foreach (DataColumn col in dtTemp.Columns)
                {
                    sw.Write(col.ToString());
                    sw.Write('\t');
                }
                sw.Write("\r\n");

                object[] objs = new object[dtTemp.Columns.Count];

                //写内容
                foreach (DataRow row in dtTemp.Rows)
                {
                    foreach (object obj in row.ItemArray)
                    {
                        sw.Write(obj.ToString());
                        sw.Write('\t');
                    }
                    sw.Write("\r\n");
                }

                //尾部加一个换行
                sw.Write("\r\n");

                sw.Close();
            }
        }

        /// <summary>
        /// 将DataTable的数据转到Excel表格中
        /// </summary>
        /// <param name="tmpDataTable">临时DataTable</param>
        /// <param name="strFileName">保存Excel文件名</param>
        public static void DataTabletoExcel(DataTable tmpDataTable,string strFileName)
        {
            if (tmpDataTable == null)
                return;
            int rowNum=tmpDataTable.Rows.Count;
            int columnNum=tmpDataTable.Columns.Count;
            int rowIndex=1;
            int columnIndex=0;

            #region 创建一个Execel应用程序，并将DataTable数据转入到Excel应用程序中

            // 启动Excel
            Excel.Application excel = new Excel.Application();
            excel.DefaultFilePath = "";
            excel.DisplayAlerts = true;
            excel.SheetsInNewWorkbook = 1;

            Excel.Workbook workbookData = excel.Workbooks.Add(true);


            // 添加表头
            foreach (DataColumn col in tmpDataTable.Columns)
            {
                columnIndex++;
                excel.Cells[rowIndex, columnIndex] = col.ColumnName;
            }

            // 添加数据
            for (int i = 0; i < rowNum; i++)
            {
                rowIndex++;
                columnIndex = 0;
                for (int j = 0; j < columnNum; j++)
                {
                    columnIndex++;
                    excel.Cells[rowIndex, columnIndex] = tmpDataTable.Rows[i][j].ToString();
                }
            }

            //保存Excell工作表
            try
            {
                workbookData.SaveCopyAs(strFileName);
                
            }
            catch (Exception)
            {
                return;
            }
            #endregion
        }
       

               /// <summary>
               /// Writes comma-separated text: a header of column names, then one line per row,
               /// each ending in "\n", in the system code page. Values are written exactly as they
               /// are, without quotes or escaping.
               /// </summary>
               public static void DataTableToCSV(DataTable table, string file)
        {
            //Header
            string title = "";
            FileStream fs = new FileStream(@file, FileMode.Create);
            StreamWriter sw = new StreamWriter(new BufferedStream(fs), System.Text.Encoding.Default);
            for (int i = 0; i < table.Columns.Count; i++)
            {
                title += table.Columns[i].ColumnName + ",";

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



        /// <summary>
        /// Writes the grid to an .xls through Excel interop, with header texts in row 1. The dialog
        /// result is not read: .xls is appended when missing, and a name with no drive colon ends
        /// the call. For example, Cancel with an empty suggestion leaves ".xls".
        /// </summary>
        private void ExportExcel(string fileName, DataGridView myDGV)
        {
            string saveFileName = "";
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.DefaultExt = "xls";
            saveDialog.Filter = "Excel文件|*.xls";
            saveDialog.FileName = fileName;
            saveDialog.ShowDialog();
            if (saveDialog.FileName.EndsWith(".xls")) { saveFileName = saveDialog.FileName; }
            else
                saveFileName = saveDialog.FileName + ".xls";
            if (saveFileName.IndexOf(":") < 0) return; //被点了取消
            Excel.Application xlApp = new Excel.ApplicationClass(); 
            
            if (xlApp == null)
            {
                MessageBox.Show("无法创建Excel对象，可能您的机子未安装Excel");
                return;
            }
            
            Excel.Workbooks workbooks = xlApp.Workbooks;
            Excel.Workbook workbook = workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
            Excel.Worksheet worksheet = (Excel.Worksheet)workbook.Worksheets[1];//取得sheet1
                                                                               //写入标题                    
            for (int i = 0; i < myDGV.ColumnCount; i++)
            {
                worksheet.Cells[1, i + 1] = myDGV.Columns[i].HeaderText;
            }
            //写入数值
            for (int r = 0; r < myDGV.Rows.Count; r++)
            {
                for (int i = 0; i < myDGV.ColumnCount; i++)
                {
                    if (myDGV[i, r].Value != null)
                    {
                        // String cells get a leading apostrophe so Excel stores them as text; null
                        // cells are left blank.
                        if (myDGV[i, r].ValueType == typeof(string))
                        {
                            worksheet.Cells[r + 2, i + 1] = "'" + myDGV[i, r].Value.ToString();
                        }
                        else
                        {
                            worksheet.Cells[r + 2, i + 1] = myDGV[i, r].Value.ToString();
                        }
                    }
                }
                Application.DoEvents();
            }
            if (saveFileName != "")
            {
                try
                {
                     workbook.Saved = true;
                     workbook.SaveCopyAs(saveFileName);
                     MessageBox.Show("文件： " + saveFileName + " 保存成功", "信息提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
           
                }
                catch (Exception ex)
                {
                    
                    
                    MessageBox.Show("导出文件时出错,文件可能正被打开！\n" + ex.Message);
                }
            }
            // Excel is quit whether or not the save succeeded.
            xlApp.Quit();
            GC.Collect();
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
        /// Point full-text search. With radioButton2, every comma-separated keyword must appear
        /// somewhere in a row; otherwise the whole text is matched with LIKE against the first
        /// column only. Both modes search a copy rebuilt from dataGridView1, and results open in
        /// FullSearchResult with the point settings.
        /// </summary>
        private void button3_Click_1(object sender, EventArgs e)
        {
            if (dataGridView1.Rows.Count != 0)
            {
               FullSearchResult fsr = new FullSearchResult();
                  if(radioButton2.Checked)
                  {
                      var result = FullTextSearch(GetDgvToTable(dataGridView1), tBoxPointFullSearh.Text.Split(','));//调用转换方法传参数
                      DataTable dta = ToDataTable(result);//转成dt
                      // A blank row follows the matches, as in the point preview. A null result
                      // from ToDataTable means no match and gets no row.
                      if (dta != null)
                      dta.Rows.Add();
                  fsr.dataGridView2.DataSource =dta;
                    
                }
                else
                {
                     DataTable dta = GetDgvToTable(dataGridView1);//转成dt
                     // Example: text 北京 and a first column 名称 give 名称 like '%北京%', with quotes
                     // doubled for the filter syntax. An empty text gives '%%', which matches
                     // every row.
                     string strFilter = dataGridView1.Columns[0].Name+" like '%"+tBoxPointFullSearh.Text.Replace("'", "''")+"%'";
                    DataRow[] drs = dta.Select(strFilter);
                    DataTable dt1 = dta.Clone();
                    for (int i = 0; i < drs.Length; i++)
                    {
                        dt1.ImportRow(drs[i]);
                    }
                    if (drs.Length != 0)
                    dt1.Rows.Add();
                    fsr.dataGridView2.DataSource = dt1;
                }

                  if (fsr.dataGridView2.Rows.Count != 0)
                  {
                      fsr.tablename = "点数据";
                      fsr.innertextstartnumber = 18;
                      fsr.inifile = Application.StartupPath + "\\转点设置.ini";

                      fsr.forestgis = buggis;

                      fsr.Show();


                     
                  }
                       
                else
                {
                    MessageBox.Show("没有找到相应的数据");
                }

            }
            else
            { MessageBox.Show("还没有导入数据呢"); }

        }

        /// <summary>
        /// Line version of the point search, with the same two modes, 转线设置.ini and 10; no blank row
        /// is appended.
        /// </summary>
        private void BtnLineFullSearch_Click(object sender, EventArgs e)
        {
            if (dataGridView2.Rows.Count != 0)
            {

                FullSearchResult fsr = new FullSearchResult();
                if (radioButton2.Checked)
                {
                    var result = FullTextSearch(GetDgvToTable(dataGridView2), tBoxLineFullSearch.Text.Split(','));//调用转换方法传参数
                    DataTable dta = ToDataTable(result);//转成dt
                        fsr.dataGridView2.DataSource = dta;
                }
                else
                {
                    DataTable dta = GetDgvToTable(dataGridView2);//转成dt
                    string strFilter = dataGridView2.Columns[0].Name + " like '%" + tBoxLineFullSearch.Text.Replace("'", "''") + "%'";
                    DataRow[] drs = dta.Select(strFilter);
                    DataTable dt1 = dta.Clone();
                    for (int i = 0; i < drs.Length; i++)
                    {
                        dt1.ImportRow(drs[i]);
                    }
                    fsr.dataGridView2.DataSource = dt1;
                }
                if (fsr.dataGridView2.Rows.Count != 0)
                {
                    fsr.tablename = "线数据";
                    fsr.innertextstartnumber = 10;
                    fsr.inifile = Application.StartupPath + "\\转线设置.ini";
                    fsr.forestgis = buggis;

                    fsr.Show();
                }
                else
                {
                    MessageBox.Show("没有找到相应的数据");
                }

            }
            else
            { MessageBox.Show("还没有导入数据呢"); }

        }

        /// <summary>
        /// Polygon version of the search, using 转多边形设置.ini and 10, also without a blank row.
        /// </summary>
        private void BtnPolygonFullSearch_Click(object sender, EventArgs e)
        {
            if (dataGridView3.Rows.Count != 0)
            {

                FullSearchResult fsr = new FullSearchResult();
                if (radioButton2.Checked)
                {
                    var result = FullTextSearch(GetDgvToTable(dataGridView3), tBoxPolygonFullSearch.Text.Split(','));//调用转换方法传参数
                    DataTable dta = ToDataTable(result);//转成dt
                    fsr.dataGridView2.DataSource = dta;
                }
                else
                {
                    DataTable dta = GetDgvToTable(dataGridView3);//转成dt
                    string strFilter = dataGridView3.Columns[0].Name + " like '%" + tBoxPolygonFullSearch.Text.Replace("'", "''") + "%'";
                    DataRow[] drs = dta.Select(strFilter);
                    DataTable dt1 = dta.Clone();
                    for (int i = 0; i < drs.Length; i++)
                    {
                        dt1.ImportRow(drs[i]);
                    }
                    fsr.dataGridView2.DataSource = dt1;
                }
                if (fsr.dataGridView2.Rows.Count != 0)
                {
                    fsr.tablename = "多边形数据";
                    fsr.innertextstartnumber = 10;
                    fsr.inifile = Application.StartupPath + "\\转多边形设置.ini";
                    fsr.forestgis = buggis;

                    fsr.Show();
                }
                else
                {
                    MessageBox.Show("没有找到相应的数据");
                }

            }
            else
            { MessageBox.Show("还没有导入数据呢"); }

        }

        /// <summary>
        /// Draws the point table, index 0, on importKmlPointOverlay with the flag false whatever
        /// the map provider; only an empty ldt is checked.
        /// </summary>
        private void 导出面到地图ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ldt.Count == 0) { MessageBox.Show("还没有导入数据呢"); return; }
            
            buggis.datatabletopoint(ldt[0],false,buggis.importKmlPointOverlay);
        }

        private void 导出线到地图ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ldt.Count == 0) { MessageBox.Show("还没有导入数据呢"); return; }
          // Line table, index 1, goes to importKmlLineOverlay with the same false flag.
          buggis.datatabletopline(ldt[1],false, buggis.importKmlLineOverlay);
        }

        private void 导出面到地图ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (ldt.Count == 0) { MessageBox.Show("还没有导入数据呢"); return; }
            // Polygon table, index 2, goes to importKmlPolygonOverlay with the same false flag.
            buggis.datatabletopolygon(ldt[2],false, buggis.importKmlPolygonOverlay);
        }

        /// <summary>
        /// Saves dataGridView2 through the NPOIExcelHelper path.
        /// </summary>
        private void 导出线ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (dataGridView2.Rows.Count != 0)
            {
                ExportExcel(dataGridView2);
            }
            else
            {
                MessageBox.Show("还没有打开相应的点数据,请打开kml文件");
            }
        }

        private void 导出点ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            Export ep1 = new Export();
            if (dataGridView1.Rows.Count != 0)
            { ExportExcel(dataGridView1); }
            else
            {
                MessageBox.Show("还没有打开相应的点数据,请打开kml文件");
            }
        }
        /// <summary>
        /// Asks for a file name, adds .xls when missing, and passes the grid and path to
        /// NPOIExcelHelper.DataGridViewToExcelNoHeaderRow. Cancel does nothing; the success message
        /// follows any normal return from the helper.
        /// </summary>
        private void ExportExcel(DataGridView dtv)
        {
            string saveFileName = "";
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.DefaultExt = "xls";
            saveDialog.Filter = "Excel文件|*.xls";
            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                if (saveDialog.FileName.EndsWith(".xls")) { saveFileName = saveDialog.FileName; }
                else
                    saveFileName = saveDialog.FileName + ".xls";
                NPOIExcelHelper.DataGridViewToExcelNoHeaderRow(dtv, saveFileName);
                MessageBox.Show("文件： " + saveFileName + " 保存成功", "信息提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void 导出多边形ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            
                if (dataGridView3.Rows.Count != 0)
                {
                    ExportExcel(dataGridView3);
                }
                else
                {
                    MessageBox.Show("还没有打开相应的点数据,请打开kml文件");
                }
       
        }

        /// <summary>
        /// Passes the point table ldt[0] and an empty copy of buggis.shp.DataTable's schema to
        /// GetDatatableRowPointInShpPolygonDt, then shows the returned table in dataGridView4.
        /// Unlike the map handlers, it does not check whether ldt is empty.
        /// </summary>
        private void 点数据与小班数据融合ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataTable dttemp = buggis.shp.DataTable.Clone();
            DataTable rtn= buggis.GetDatatableRowPointInShpPolygonDt(ldt[0], false, dttemp, 0.000686645508, 0.0001642875245);
            dataGridView4.DataSource = rtn;


        }

        /// <summary>
        /// Exports the fusion result in dataGridView4 through the NPOI path.
        /// </summary>
        private void 导出融合数据ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Export ep1 = new Export();
            if (dataGridView4.Rows.Count != 0)
            { ExportExcel(dataGridView4); }
            else
            {
                MessageBox.Show("还没有打开相应的点数据,请打开kml文件");
            }
        }
    }
}
