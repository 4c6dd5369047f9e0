/*
 * Imports KML or KMZ data as three tables (points, lines, polygons), shows them in three grids and
 * keeps each imported file in its own Access database, ready for reloading, logical queries,
 * full-text search, map previews and Excel export. An import asks for a file, unzips a KMZ with
 * unzip, parses the KML through an explorer window into ldt, binds the grids and writes each table
 * with datatabletoaccess; an existing database is read back instead. currentdatabase names the
 * active database for the query windows and GetTableColumn, while searches, previews and exports
 * read ldt or the grids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Data.OleDb;
using System.Threading;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.Management;
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using DataTable = System.Data.DataTable;
using Application = System.Windows.Forms.Application;





namespace WindowsFormsApplication1
{
    public partial class kml转access数据库查询 : Form
    {
        #region 全局变量
        /// <summary>
        /// The EARTHLib application object that opens KML on the map. Load, openkml and the point
        /// and line double-click handlers replace it with a new instance, and every query and
        /// result window opened here is handed the current one.
        /// </summary>
        public EARTHLib.ApplicationGEClass GeApp = new EARTHLib.ApplicationGEClass();
        KML处理专家.AutoSizeFormClass asc = new KML处理专家.AutoSizeFormClass();//窗体自适应类
        
        /// <summary>
        /// Supplies the createPolygon, createPoint20151213 and createLine20151208 writers that turn
        /// the one-row copy in tempdgv into KML at tempkml for the double-click previews.
        /// </summary>
        EXCEL转KML高级模式通用版本.Form1 exceltokml = new EXCEL转KML高级模式通用版本.Form1();

        /// <summary>
        /// Preview output path in the roaming application-data folder; every double-click preview
        /// passes this same path to its writer.
        /// </summary>
        public string tempkml = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\aaaabbbbcccc.kml";
        /// <summary>
        /// Opens HKCU\SOFTWARE for writing and creates the soldetro\soldetro.INI subkeys if they
        /// are missing. The Load handler reads the subkey names from it.
        /// </summary>
        Microsoft.Win32.RegistryKey retkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE", true).CreateSubKey("soldetro").CreateSubKey("soldetro.INI");
        /// <summary>
        /// Drive serials that unlock the three logical-query buttons in Load; each entry is
        /// compared by exact string equality with the serials reported for the attached drives.
        /// </summary>
        private string[] usbserailnumberList = new string[1] { "20131230001636C" };
        /// <summary>
        /// Load compares the value returned by sr.GetRNum1("3") with the subkey names under retkey,
        /// and a match also unlocks the logical-query buttons.
        /// </summary>
        photo2kml.SoftReg sr = new photo2kml.SoftReg();
        /// <summary>
        /// Target of the 导出面到地图 menu item, whose handler calls datatabletopoint on it, so it has to
        /// be assigned by whoever shows this form before that item is used, or the call throws
        /// NullReferenceException.
        /// </summary>
        public Map__text.林业病虫害地理信息系统 buggis;
        /// <summary>
        /// Fixed database next to the executable, used only by the one-argument
        /// pointdatatabletoaccess. The import paths write instead to a per-file database under
        /// 已经导入的数据库.
        /// </summary>
        public string accessdb = System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "经纬度数据.mdb";
        /// <summary>
        /// Path of the active per-file .mdb. It stays null until an import, a reload of an existing
        /// database or a list-box pick sets it; the logical-query menu items test it for null, and
        /// GetTableColumn and the query windows open this path.
        /// </summary>
        private string currentdatabase;//用来储存actice过程中的数据库
        /// <summary>
        /// Holds the three tables in the order points, lines, polygons, matching dataGridView1 to
        /// dataGridView3. Some paths replace the list object and others clear and refill it in
        /// place, so a caller holding an earlier reference may see either the old tables or the new
        /// ones.
        /// </summary>
        public List<DataTable> ldt = new List<DataTable>();//用来储存数据列表
        
        /// <summary>
        /// Shared by GetTableColumn and GetTableColumndt: each call overwrites its connection
        /// string, opens it and closes it in finally, so the two must not run at the same time.
        /// </summary>
        private OleDbConnection conn = new OleDbConnection();// 用来打开access库连接字符串;
        /// <summary>
        /// Off-screen grid that only carries the single selected row to the exceltokml writers.
        /// </summary>
        DataGridView tempdgv = new DataGridView(); 
        /// <summary>
        /// Set by the reload branch of openkmlorkmzfile, which also binds the grids to these tables
        /// and adds them to ldt.
        /// </summary>
        public DataTable dt1;
        public DataTable dt2;
        public DataTable dt3;
        #endregion

        #region 构造函数

        /// <summary>
        /// Builds the designer controls first, then turns off the WinForms cross-thread access
        /// check. The property is static, so it holds for every control in the process, not only
        /// this form.
        /// </summary>
        public kml转access数据库查询()
        {
            InitializeComponent();
            //设置窗体检测
            Control.CheckForIllegalCrossThreadCalls = false;
        }
        #endregion

        #region 方法
        /// <summary>  
        /// 解压ZIP压缩文件  
        /// </summary>  
        /// <param name="zipfilepath">压缩资源路径</param>  
        /// <param name="savedir">解压缩到文件路径</param>  
        public void unzip(string zipfilepath, string savedir)
        {
            // The earlier extraction folder is deleted with all its contents, so a stale .kml from
            // a previous archive cannot be picked up by the callers, which take the last .kml they
            // find in this folder.
            if (System.IO.Directory.Exists(savedir))
            {
                DirectoryInfo dri = new DirectoryInfo(savedir);
                dri.Delete(true);

            }

            // The base path gets a trailing separator so the prefix test below cannot accept a
            // sibling folder. For savedir C:\app\tempkmz the base is C:\app\tempkmz\, and an entry
            // resolving to C:\app\tempkmz2\a.kml does not start with it.
            string baseDir = Path.GetFullPath(savedir);
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseDir += Path.DirectorySeparatorChar;
            }

            // The archive is disposed by the using block once all entries have been processed.
            using (Ionic.Zip.ZipFile zp = Ionic.Zip.ZipFile.Read(zipfilepath))
            {
                foreach (Ionic.Zip.ZipEntry ze in zp)
                {
                    // Each entry is extracted on its own; an exception for one entry is caught and
                    // ignored, and the loop goes on with the next.
                    try
                    {
                        // Combining with the entry name and normalising with GetFullPath resolves
                        // any .. parts. An entry named ../x.kml resolves to the folder above the
                        // base, fails the prefix test and is skipped.
                        string target = Path.GetFullPath(Path.Combine(baseDir, ze.FileName));
                        if (!target.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        // Extract writes the entry under savedir using its own relative path, so
                        // files in archive subfolders land in matching subfolders, which the
                        // callers' GetFiles on the top folder does not list.
                        ze.Extract(savedir);
                    }
                    catch { }
                }
                
            }
        }

        /// <summary>
        /// Imports a chosen KML or KMZ like openkmlorkmzfile, but binds the grids and inserts only
        /// the point rows into the fixed database accessdb; no per-file database is made and
        /// currentdatabase is left as it was. The dialog filter is not set here, so whatever filter
        /// the dialog last had applies.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            string path1 = System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "经纬度数据库.mdb";
            ACCESS连接类.ConnDbForAcccess cda1 = new ACCESS连接类.ConnDbForAcccess(path1);
            
            // This local list hides the field ldt, so the field keeps whatever it held before.
            List<DataTable> ldt = null;
            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The explorer window parses the KML; Open with true returns the tables, of which
                // the grids take the first three. It is shown minimised while parsing and hidden,
                // not closed, afterwards.
                XmlExplorer.Controls.TabbedXmlExplorerWindow tr = new XmlExplorer.Controls.TabbedXmlExplorerWindow();
                tr.WindowState = FormWindowState.Minimized;
                tr.Show();
                string tempkmzpath = System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "tempkmz";
                // The extension test lowercases the name first, so .KMZ and .Kml are matched as
                // well.
                if (openFileDialog1.FileName.ToLower().EndsWith(".kmz"))
                {
                    unzip(this.openFileDialog1.FileName, tempkmzpath);
                    DirectoryInfo dirInfo = new DirectoryInfo(tempkmzpath);
                    FileInfo[] fileinfo = dirInfo.GetFiles();
                    foreach (FileInfo fi in fileinfo)
                    {
                        // This test is case-sensitive and the last matching file wins; if the
                        // archive holds no .kml at the top level, tempkmzpath still names the
                        // folder when it is passed to Open.
                        if (fi.FullName.EndsWith(".kml"))
                        {
                            tempkmzpath = fi.FullName;
                        }

                    }
                    ldt = tr.Open(tempkmzpath, true);

                }
                else if (this.openFileDialog1.FileName.ToLower().EndsWith(".kml"))
                {
                    ldt = tr.Open(this.openFileDialog1.FileName, true);
                }
                // Needs ldt to have been filled by one of the two branches with at least three
                // tables; the point table also goes to pointdatatabletoaccess, which writes every
                // row with a non-blank name.
                this.dataGridView1.DataSource = ldt[0];
                pointdatatabletoaccess(ldt[0]);
                this.dataGridView2.DataSource = ldt[1];
                this.dataGridView3.DataSource = ldt[2];
                tr.Visible = false;
                System.Windows.Forms.MessageBox.Show("完成");

            }
           
        }
        /// <summary>
        /// 把字符串里的xml标记转换成 <> 
        /// </summary>
        /// <param name="s">用于转换的字符串</param>
        /// <returns>转换后的字符串</returns>
        public string replaceXmlTag(string s)
        {
            // Only the escaped angle brackets are turned back; other entities such as &amp; stay
            // as they are. For example &lt;b&gt;x&lt;/b&gt; becomes <b>x</b>.
            string s1 = @"&lt;";
            string s2 = @"&gt;";
            s = s.Replace(s1, "<");
            s = s.Replace(s2, ">");

            return s;
        }
        //把单元格的值转换成可以写进SQL字符串的文本
        private static string escapeSql(object value)
        {
            // Doubles each single quote so the text can sit between quotes in a SQL literal:
            // O'Neil becomes O''Neil. A DBNull cell gives an empty string.
            return value.ToString().Replace("'", "''");
        }
        //创建数据库表格然后插入数据
        public void pointdatatabletoaccess(DataTable dt)
        {
            // Inserts each point row into the 点数据 table of accessdb, one ExeSQL call per row. Rows
            // whose first column, the name, is blank after trimming are skipped; the others must
            // have at least 18 columns in the order the insert lists.
            ACCESS连接类.ConnDbForAcccess cda = new ACCESS连接类.ConnDbForAcccess(accessdb);

            foreach (DataRow item in dt.Rows)
            {
                if (item[0].ToString().Trim() != "")
                {
                    // Values map by position: item[0] goes to 名称, item[1] to 经度, and so on up to
                    // item[17] for 高亮图标链接, so the table's column order must match this list.
                    cda.ExeSQL("insert into 点数据(名称,经度,纬度,描述文本,StyleMapId,StyleMapIdText,NStyleId,HStyleId,正常标签颜色,正常标签大小,正常图标颜色,正常图标大小,正常图标链接,高亮标签颜色,高亮标签大小,高亮图标颜色,高亮图标大小,高亮图标链接) values('" + escapeSql(item[0]) + "','" + escapeSql(item[1]) + "','" + escapeSql(item[2]) + "','" + escapeSql(item[3]) + "','" + escapeSql(item[4]) + "','" + escapeSql(item[5]) + "','" + escapeSql(item[6]) + "','" + escapeSql(item[7]) + "','" + escapeSql(item[8]) + "','" + escapeSql(item[9]) + "','" + escapeSql(item[10]) + "','" + escapeSql(item[11]) + "','" + escapeSql(item[12]) + "','" + escapeSql(item[13]) + "','" + escapeSql(item[14]) + "','" + escapeSql(item[15]) + "','" + escapeSql(item[16]) + "','" + escapeSql(item[17]) + "')");
                }
            }
        }
        //把数据库表格里新建字段
        public void datatabletoaccess(DataTable dt, String accessname, String tablenme)
        {
            // Creates the database file and a table named tablenme whose columns are the
            // DataTable's column names, then inserts every row over one Jet connection. The import
            // paths call it three times on the same path, once per geometry table.
            ADOX.Table TblAdd = new ADOX.TableClass();
            //创建数据库表格名字和段名称保存到列表
            List<string> colums = new List<string>();
            //创建数据库
            WebRequestTest.Common.AccessDbHelper.CreateAccessDb(accessname);


            // Column names are collected in DataTable order; createSQLfromColums reads row values
            // by the same positions, so the two orders have to stay aligned.
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                ADOX.Column Clm_Text = new ADOX.ColumnClass();
                Clm_Text.Type = ADOX.DataTypeEnum.adLongVarWChar;
                Clm_Text.Name = dt.Columns[i].ColumnName;
                TblAdd.Columns.Append(Clm_Text, ADOX.DataTypeEnum.adLongVarWChar, 203);
                colums.Add(dt.Columns[i].ColumnName);
            }
            //创建新表格到数据库
            WebRequestTest.Common.AccessDbHelper.CreateAccessTable(accessname, tablenme, colums);
            //创建数据库连接
            OleDbConnection cnn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + accessname);
            // Inserts use the Jet 4.0 provider, while GetTableColumn reads the schema of the same
            // files through ACE 12.0.
            cnn.Open();
            //创建数据库插入命令
            OleDbCommand Cmm_AddRecord = cnn.CreateCommand();
            //插入命令    
            foreach (DataRow dr in dt.Rows)
            {
                // Every row is inserted, blank ones included. An exception from an insert
                // propagates to the import, which then stops with the earlier rows already
                // written.
                Cmm_AddRecord.CommandText = createSQLfromColums(colums, dt, dr, tablenme);
                Cmm_AddRecord.ExecuteNonQuery();
            }
            cnn.Close();
        }
        public string createSQLfromColums(List<string> colums, DataTable dt, DataRow dr, string tablenametext)
        {
            // The column list ends with a comma, which the first Substring removes before the
            // bracket is closed; the values end with ',' and the second Substring removes its last
            // two characters. For columns 名称,经度 and a row holding A'B and ' 1 ', the result is
            // insert into T(名称,经度) values('A''B','1').
            string sql = "insert into " + tablenametext + "(";
            foreach (string item in colums)
            {
                sql += item + ",";

            }
            sql = sql.Substring(0, sql.Length - 1);
            sql += ") values('";
            for (int i = 0; i < colums.Count; i++)
            {
                // Values are taken by index, trimmed and quote-doubled; DBNull becomes an empty
                // string.
                sql += dr[i].ToString().Trim().Replace("'", "''") + "','";
            }
            sql = sql.Substring(0, sql.Length - 2);

            sql += ")";
            return sql;
        }
        //打开数据库连接
        public void conaccessdb(string accessdbpath)
        {

        }
        //创建数据库表格然后插入数据
        public void pointdatatabletoaccess(DataTable dt, String accessdbpath)
        {
            // Variant of the point insert that opens its own Jet connection to accessdbpath and
            // reuses one command for all rows. The description in column 3 is not put in the text;
            // it is sent as a parameter holding its UTF-16 bytes.
            System.Data.OleDb.OleDbConnection DbConn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + accessdbpath);
            DbConn.Open();
            OleDbCommand cmm = DbConn.CreateCommand();
            foreach (DataRow item in dt.Rows)
            {
                if (item[0].ToString().Trim() != "")
                {
                    // Jet treats the unknown name desTextByte in the values list as a parameter,
                    // and OleDb binds parameters by position, so the single parameter added below
                    // fills it.
                    cmm.CommandText = "insert into 点数据(名称,经度,纬度,描述文本,StyleMapId,StyleMapIdText,NStyleId,HStyleId,正常标签颜色,正常标签大小,正常图标颜色,正常图标大小,正常图标链接,高亮标签颜色,高亮标签大小,高亮图标颜色,高亮图标大小,高亮图标链接) values('" + escapeSql(item[0]) + "','" + escapeSql(item[1]) + "','" + escapeSql(item[2]) + "',desTextByte,'" + escapeSql(item[4]) + "','" + escapeSql(item[5]) + "','" + escapeSql(item[6]) + "','" + escapeSql(item[7]) + "','" + escapeSql(item[8]) + "','" + escapeSql(item[9]) + "','" + escapeSql(item[10]) + "','" + escapeSql(item[11]) + "','" + escapeSql(item[12]) + "','" + escapeSql(item[13]) + "','" + escapeSql(item[14]) + "','" + escapeSql(item[15]) + "','" + escapeSql(item[16]) + "','" + escapeSql(item[17]) + "')";
                    // Encoding.Unicode gives UTF-16 little-endian bytes, two per character for
                    // text such as 点A, which becomes 4 bytes.
                    byte[] destByte = System.Text.Encoding.Unicode.GetBytes(item[3].ToString());
                    
                    // The command is reused for every row, so the previous row's parameter is
                    // removed before the new one is added; without this the parameters would pile
                    // up and no longer match the single placeholder.
                    cmm.Parameters.Clear();
                    cmm.Parameters.AddWithValue("desTextByte", destByte);
                    // A failed insert shows its error and ends the import, so ok is not shown.
                    try
                    {
                        cmm.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        DbConn.Close();
                        return;
                    }
                }
            }
            DbConn.Close();
            // Shown only after every row has been written.
            MessageBox.Show("ok");


        }
        /// <summary>
        /// List<DataRow>类型转换DataTable类型
        /// </summary>
        /// <param name="rows"></param>
        /// <returns></returns>
        public DataTable ToDataTable(List<DataRow> rows)
        {
            // An empty or null list gives null rather than an empty table, so callers must test
            // the result before using it, as the point full-text search does.
            if (rows == null || rows.Count == 0)
            {
                return null;
            }
            // The schema is copied from the first row's table, so all rows are taken to share it.
            // Rows are added by their value arrays because a DataRow can belong to only one table.
            DataTable tmp = rows[0].Table.Clone(); // 复制DataRow的表结构
            foreach (DataRow row in rows)
            {
                tmp.Rows.Add(row.ItemArray); // 将DataRow添加到DataTable中
            }
            return tmp;
        }
        /// <summary>
        /// 全文搜索
        /// </summary>
        /// <param name="dataTable">母体</param>
        /// <param name="keywords">关键字</param>
        /// <returns></returns>
        public static List<DataRow> FullTextSearch(DataTable dataTable, string[] keywords)
        {
            // A row matches when every keyword is a substring of at least one of its cells:
            // keywords are ANDed, cells ORed. With 北京 and 首都, a row with cells 北京市 and 首都圈
            // matches, one with only 北京市 does not. Matching is ordinal and case-sensitive,
            // keywords are not trimmed, and an empty keyword, as from an empty box or a trailing
            // comma, is found in any cell.
            return (from row in dataTable.AsEnumerable() // 获取表中所有数据行
                    where keywords.All(key => row.ItemArray.Select(p => p.ToString()) // 获取该行的所有单元格
                                                  .Any(s => s.Contains(key))) // 查询所有关键字是否都被某个单元格包含
                    select row).ToList(); // 转换成List<DataRow>类型 
        }
        //把datagridview中的数据保存到datatable同中
        public DataTable GetDgvToTable(DataGridView dgv)
        {
            //实例化一个DataTable
            DataTable dt = new DataTable();
            //为DataTable添加列.这里列名等于dgv.Columns[c].Name
            for (int c = 0; c < dgv.Columns.Count; c++)
            {
                // Columns are named after the grid columns' Name, and each cell is stored as text;
                // a null cell becomes an empty string through Convert.ToString.
                DataColumn dc = new DataColumn(dgv.Columns[c].Name.ToString());
                dt.Columns.Add(dc);
            }
            // Rows.Count also counts the grid's blank new-row line, since the grids keep the
            // default AllowUserToAddRows, so the copy ends with a row of empty strings.
            for (int r = 0; r < dgv.Rows.Count; r++)
            {
                //实例化一个行,让行等于dt的新行
                DataRow dr = dt.NewRow();
                //这句就是取得dgv里面的值了,
                for (int d = 0; d < dgv.Columns.Count; d++)
                {
                    dr[d] = Convert.ToString(dgv.Rows[r].Cells[d].Value);
                }
                //为行赋值完成
                dt.Rows.Add(dr);
                //添加行到表中 
            }
            return dt;

        }
        #endregion
        #region 窗口代码
        /// <summary>
        /// Rebuilds GeApp, disables the three logical-query buttons, then enables them when either
        /// check passes: an attached drive's serial equals an entry of usbserailnumberList, or a
        /// subkey under retkey has the name sr.GetRNum1("3") returns. Neither check disables the
        /// buttons again, and the 逻辑查询 menu items are not touched here.
        /// </summary>
        private void kml转access数据库查询_Load(object sender, EventArgs e)
        {
            GeApp = new EARTHLib.ApplicationGEClass();
            PointSearchBtn.Enabled = false;
            LineSearchBtn.Enabled = false;
            PolygonSearchBtn.Enabled = false;
            // matchDriveLetterWithSerial supplies the strings compared with each listed serial by
            // exact Equals.
            WindowsFormsApplication7.GetUSBSerailNumber gun = new WindowsFormsApplication7.GetUSBSerailNumber();
            foreach (string item in gun.matchDriveLetterWithSerial())
            {
                foreach (string item1 in usbserailnumberList)
                {
                    if (item.Equals(item1))
                    {
                        PointSearchBtn.Enabled = true;
                        LineSearchBtn.Enabled = true;
                        PolygonSearchBtn.Enabled = true;
                    }
                }
            }
            foreach (string ss1 in retkey.GetSubKeyNames())
            {
                if (ss1 == sr.GetRNum1("3"))
                {
                    PointSearchBtn.Enabled = true;
                    LineSearchBtn.Enabled = true;
                    PolygonSearchBtn.Enabled = true;
                }
            }

        }
        #endregion
        #region 打开KML文件代码
        private void 打开kml或kmzToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog and the import run on the window's own thread, which owns the dialog,
            // the grids and ldt.
            openkmlorkmzfile();
        }
       
        /// <summary>
        /// Main import path. The database name is the source file name, extension included, plus
        /// .mdb under 已经导入的数据库: roads.kmz maps to roads.kmz.mdb, so roads.kml and roads.kmz get
        /// separate databases, while a file of the same name from another folder reuses the
        /// existing one.
        /// </summary>
        public void openkmlorkmzfile()
        {
            openFileDialog1.Filter = "kml&kmz文件|*.kml;*.kmz";
            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // When that database is missing the file is parsed and written; otherwise the
                // three tables are read back from it and the parse is skipped.
                if (!File.Exists(System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + System.IO.Path.GetFileName(this.openFileDialog1.FileName) + ".mdb"))
                {
                    XmlExplorer.Controls.TabbedXmlExplorerWindow tr = new XmlExplorer.Controls.TabbedXmlExplorerWindow();
                    tr.WindowState = FormWindowState.Minimized;
                    tr.Show();
                    string tempkmzpath = System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "tempkmz";
                    if (openFileDialog1.FileName.ToLower().EndsWith(".kmz"))
                    {
                        unzip(this.openFileDialog1.FileName, tempkmzpath);
                        DirectoryInfo dirInfo = new DirectoryInfo(tempkmzpath);
                        FileInfo[] fileinfo = dirInfo.GetFiles();
                        foreach (FileInfo fi in fileinfo)
                        {
                            if (fi.FullName.EndsWith(".kml"))
                            {
                                tempkmzpath = fi.FullName;
                            }

                        }
                        // Assigning the parsed list replaces the ldt object, so the grids and ldt
                        // share these new tables.
                        ldt =tr.Open(tempkmzpath, true);

                    }
                    else if (this.openFileDialog1.FileName.ToLower().EndsWith(".kml"))
                    {
                        ldt = tr.Open(this.openFileDialog1.FileName, true);
                    }
                    this.dataGridView1.DataSource = ldt[0];
                    this.dataGridView2.DataSource = ldt[1];
                    this.dataGridView3.DataSource = ldt[2];
                    tr.Visible = false;
                    currentdatabase = Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + System.IO.Path.GetFileName(this.openFileDialog1.FileName) + ".mdb";
                    // The polygon table is written first, then points, then lines; each call
                    // creates its table in the same database file.
                    datatabletoaccess(ldt[2], currentdatabase, "多边形数据");
                    datatabletoaccess(ldt[0], currentdatabase, "点数据");
                    datatabletoaccess(ldt[1], currentdatabase, "线数据");
                    // Reached only when all three writes succeed; an exception in any of them
                    // propagates out of the handler.
                    System.Windows.Forms.MessageBox.Show("完成");

                }
                else
                {
                    try
                    {
                        
                        currentdatabase = Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + System.IO.Path.GetFileName(this.openFileDialog1.FileName) + ".mdb";
                        // This branch clears and refills the existing list rather than replacing
                        // it, in the order points, lines, polygons, so ldt indexes stay aligned
                        // with the grids.
                        ldt.Clear();
                        
                        AccessDb.AccessDbClass acdc = new AccessDb.AccessDbClass(currentdatabase);
                        dt1 = acdc.SelectToDataTable("select * from 点数据");
                        dt2 = acdc.SelectToDataTable("select * from 线数据");
                        dt3 = acdc.SelectToDataTable("select * from 多边形数据");
                        dataGridView1.DataSource = dt1;
                        dataGridView2.DataSource = dt2;
                        dataGridView3.DataSource = dt3;
                        ldt.Add(dt1);
                        ldt.Add(dt2);
                        ldt.Add(dt3);
                        System.Windows.Forms.MessageBox.Show("完成");
                    }
                    catch(Exception ee)
                    {
                        // Any failure to open or read the database shows the full exception text
                        // and leaves ldt empty or partly filled.
                        System.Windows.Forms.MessageBox.Show(ee.ToString());
                    }
                }




            }
        }

        public void dtPolygonToGMap()
        {

        }


        /// <summary>
        /// Same import as openkmlorkmzfile, run on the calling thread. When the database already
        /// exists, the grids and the returned ldt are refilled from it.
        /// </summary>
        public List<DataTable> openkmlorkmz()
        {
            openFileDialog1.Filter = "kml&kmz文件|*.kml;*.kmz";
            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {

                if (!File.Exists(System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + System.IO.Path.GetFileName(this.openFileDialog1.FileName) + ".mdb"))
                {
                    XmlExplorer.Controls.TabbedXmlExplorerWindow tr = new XmlExplorer.Controls.TabbedXmlExplorerWindow();
                    tr.WindowState = FormWindowState.Minimized;
                    tr.Show();
                    string tempkmzpath = System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "tempkmz";
                    if (openFileDialog1.FileName.ToLower().EndsWith(".kmz"))
                    {
                        unzip(this.openFileDialog1.FileName, tempkmzpath);
                        DirectoryInfo dirInfo = new DirectoryInfo(tempkmzpath);
                        FileInfo[] fileinfo = dirInfo.GetFiles();
                        foreach (FileInfo fi in fileinfo)
                        {
                            if (fi.FullName.EndsWith(".kml"))
                            {
                                tempkmzpath = fi.FullName;
                            }

                        }
                        ldt = tr.Open(tempkmzpath, true);

                    }
                    else if (this.openFileDialog1.FileName.ToLower().EndsWith(".kml"))
                    {
                        ldt = tr.Open(this.openFileDialog1.FileName, true);
                    }
                    this.dataGridView1.DataSource = ldt[0];
                    this.dataGridView2.DataSource = ldt[1];
                    this.dataGridView3.DataSource = ldt[2];
                    tr.Visible = false;
                    currentdatabase = Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + System.IO.Path.GetFileName(this.openFileDialog1.FileName) + ".mdb";

                    datatabletoaccess(ldt[2], currentdatabase, "多边形数据");
                    datatabletoaccess(ldt[0], currentdatabase, "点数据");
                    datatabletoaccess(ldt[1], currentdatabase, "线数据");
                    System.Windows.Forms.MessageBox.Show("完成");

                }
                else
                {
                    try
                    {



                        currentdatabase = Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + System.IO.Path.GetFileName(this.openFileDialog1.FileName) + ".mdb";
                        AccessDb.AccessDbClass acdc = new AccessDb.AccessDbClass(currentdatabase);
                        dataGridView1.DataSource = acdc.SelectToDataTable("select * from 点数据");
                        // The grids are filled points, polygons, lines, but ldt is then built from
                        // them in the order points, lines, polygons, the same order as elsewhere.
                        dataGridView3.DataSource = acdc.SelectToDataTable("select * from 多边形数据");
                        dataGridView2.DataSource = acdc.SelectToDataTable("select * from 线数据");
                        // The list is rebuilt from the grids' DataSource, so it holds the very
                        // tables the grids show.
                        ldt = new List<DataTable> { (DataTable)dataGridView1.DataSource, (DataTable)dataGridView2.DataSource, (DataTable)dataGridView3.DataSource };
                        System.Windows.Forms.MessageBox.Show("完成");
                    }
                    catch
                    {
                        // On failure the user is told to remove the stale .mdb by hand; some grids
                        // may already show new tables while ldt keeps its earlier value.
                        System.Windows.Forms.MessageBox.Show("导入数据库失败,请使用excel转kml专家生成正确的文件,并手动删除软件包中已经导入的数据库的相应文件的mdb数据");
                    }

                }




            }
            // A cancelled dialog returns ldt unchanged, possibly an empty list.
            return ldt;
        }
        /// <summary>
        /// Like openkmlorkmz, but first opens the chosen file in a new GeApp, and after a first
        /// import also copies the source file to 已经导入的KML或KMZ文件, where listBox1_MouseDoubleClick
        /// looks for it later. It has no try block, so reading errors propagate.
        /// </summary>
        public void openkml()
        {
            GeApp = new EARTHLib.ApplicationGEClass();
            this.openFileDialog1.Filter = "kml&kmz文件|*.kml;*.kmz";
            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                GeApp.OpenKmlFile(openFileDialog1.FileName, 1);
                if (!File.Exists(System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + System.IO.Path.GetFileName(this.openFileDialog1.FileName) + ".mdb"))
                {
                  
                    XmlExplorer.Controls.TabbedXmlExplorerWindow tr = new XmlExplorer.Controls.TabbedXmlExplorerWindow();
                    tr.WindowState = FormWindowState.Minimized;
                    tr.Show();

                    string tempkmzpath = System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "tempkmz";
                    if (openFileDialog1.FileName.ToLower().EndsWith(".kmz"))
                    {
                        unzip(this.openFileDialog1.FileName, tempkmzpath);
                        DirectoryInfo dirInfo = new DirectoryInfo(tempkmzpath);
                        FileInfo[] fileinfo = dirInfo.GetFiles();
                        foreach (FileInfo fi in fileinfo)
                        {
                            if (fi.FullName.EndsWith(".kml"))
                            {
                                tempkmzpath = fi.FullName;
                            }

                        }
                        ldt = tr.Open(tempkmzpath, true);

                    }
                    else if (this.openFileDialog1.FileName.ToLower().EndsWith(".kml"))
                    {
                        ldt = tr.Open(this.openFileDialog1.FileName, true);
                    }
                    this.dataGridView1.DataSource = ldt[0];
                    this.dataGridView2.DataSource = ldt[1];
                    this.dataGridView3.DataSource = ldt[2];
                    tr.Visible = false;
                    currentdatabase = Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + System.IO.Path.GetFileName(this.openFileDialog1.FileName) + ".mdb";

                    datatabletoaccess(ldt[2], currentdatabase, "多边形数据");
                    datatabletoaccess(ldt[0], currentdatabase, "点数据");
                    datatabletoaccess(ldt[1], currentdatabase, "线数据");
                    string sourcefile = this.openFileDialog1.FileName;
                    string desfile = System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的KML或KMZ文件" + Path.DirectorySeparatorChar + System.IO.Path.GetFileName(this.openFileDialog1.FileName);
                    // File.Copy without overwrite throws if a file of that name already exists in
                    // the target folder or the folder is missing; by then the database has already
                    // been written.
                    File.Copy(sourcefile, desfile);
                    System.Windows.Forms.MessageBox.Show("完成");

                }
                else
                {
                    currentdatabase = Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库" + Path.DirectorySeparatorChar + System.IO.Path.GetFileName(this.openFileDialog1.FileName) + ".mdb";

                    AccessDb.AccessDbClass acdc = new AccessDb.AccessDbClass(currentdatabase);
                    dataGridView1.DataSource = acdc.SelectToDataTable("select * from 点数据");
                    dataGridView3.DataSource = acdc.SelectToDataTable("select * from 多边形数据");
                    dataGridView2.DataSource = acdc.SelectToDataTable("select * from 线数据");
                    ldt = new List<DataTable> { (DataTable)dataGridView1.DataSource, (DataTable)dataGridView2.DataSource, (DataTable)dataGridView3.DataSource };
                    System.Windows.Forms.MessageBox.Show("完成");
                }




            }
        }
        #endregion
        #region 一些自定义的函数
        public OleDbConnection connectionAccess(string accesspath)
        {
            // Returns an open Jet connection; the caller owns it and has to close it.
            System.Data.OleDb.OleDbConnection DbConn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + accesspath);

            DbConn.Open();
            return DbConn;
        }
        #endregion
        #region 打开数据库功能
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
        }
        private void 查看所有数据表ToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Refresh button of the database-list tab.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {

            getImportDataBase();
        }
        public void getImportDataBase()
        {
            KML处理专家.myfilesearch filesearch = new KML处理专家.myfilesearch();
            // Collects the .mdb files under 已经导入的数据库 and binds the list box to the result; the
            // double-click handler then uses the selected entry as the path of the database to
            // open.
            filesearch.SearchFileByExtensionReturnFileName(Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的数据库", new string[] { ".mdb" });
            listBox1.DataSource = filesearch.lfilepath;



        }
        /// <summary>
        /// Point logical-query button. It checks the point grid rather than currentdatabase: before
        /// anything is bound the grid has no columns and no rows, so a count of zero means no point
        /// data.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            
            if (dataGridView1.Rows.Count != 0)
            {
                
                GoogleEarthApp.CreateSQL cs = new GoogleEarthApp.CreateSQL();
                // The query window receives the column names of 点数据 in table order, read from
                // currentdatabase through GetTableColumn.
                cs.testColumn = GetTableColumn(currentdatabase, "点数据", "");
                cs.GeApp = GeApp;
                cs.datapath = currentdatabase;
                cs.tablename = "点数据";
                // Points use 18 here, lines and polygons 10; each matches the last argument given
                // to the exceltokml writer for that geometry in the double-click handlers.
                cs.innertextstartnumber = 18;
                cs.inifile = System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "转点设置.ini";
                cs.Show();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("还没有导入要查询的点数据");
            }
        }
        public string[] GetTableColumn(string database_path, string varTableName, string database_password)
        {

            DataTable table = new DataTable();
            try
            {
                // The password goes into the Jet OLEDB:Database Password property of an ACE 12.0
                // connection string; every caller here passes an empty one.
                conn.ConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + database_path + ";Jet OLEDB:Database Password=" + database_password ?? "";
                conn.Open();
                // Restrictions for the Columns schema are catalog, schema, table and column, so
                // only the table name is filtered. An unknown table gives no rows and an empty
                // array.
                table = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, varTableName, null });
                int length = table.Rows.Count;
                string[] list = new string[length];
                int index_column_name = table.Columns.IndexOf("COLUMN_NAME");
                int index_ordinal_position = table.Columns.IndexOf("ORDINAL_POSITION");
                for (int i = 0; i < length; i++)
                {
                    DataRow row = table.Rows[i];
                    // Schema rows need not come in column order, so each name is stored at its
                    // ORDINAL_POSITION minus one: position 1 lands at index 0.
                    int ordinal_position = Convert.ToInt32(row[index_ordinal_position]) - 1;
                    list[ordinal_position] = row.ItemArray.GetValue(index_column_name).ToString();
                }

                return list;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The shared connection is closed whether the read succeeded or not.
                conn.Close();
            }
        }

        /// <summary>
        /// Returns the raw Columns schema rows for the table, unordered, over the same shared
        /// connection.
        /// </summary>
        public DataTable GetTableColumndt(string database_path, string varTableName, string database_password)
        {
            
            DataTable table = new DataTable();
            try
            {
                conn.ConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + database_path + ";Jet OLEDB:Database Password=" + database_password ?? "";
                conn.Open();
                table = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, varTableName, null });
                return table;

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
        /// Polygon logical-query button; same set-up as the point button with the polygon table, 10
        /// and 转多边形设置.ini.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            if (dataGridView3.Rows.Count != 0)
            {
               
                GoogleEarthApp.CreateSQL cs = new GoogleEarthApp.CreateSQL();
                cs.testColumn = GetTableColumn(currentdatabase, "多边形数据", "");
                cs.GeApp = GeApp;
                cs.datapath = currentdatabase;
               
                cs.tablename = "多边形数据";
                cs.innertextstartnumber = 10;
                //初始化ini文件
                cs.inifile = System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "转多边形设置.ini";
                
                cs.Show();
                
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("还没有导入要查询的面数据");
            }
        }
        #endregion
        #region 双击datagridview的相应行直接生成kml+


        /// <summary>
        /// Previews one polygon: the clicked row is copied into a one-row table, written to tempkml
        /// by createPolygon and opened in the current GeApp, which unlike in the point and line
        /// handlers is not replaced first.
        /// </summary>
        private void dataGridView3_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on the header row, index -1, and on the blank new-row line are ignored.
            if (e.RowIndex < 0 || dataGridView3.Rows[e.RowIndex].IsNewRow)
            {
                return;
            }
            DataTable dt = (DataTable)dataGridView3.DataSource;
            //获取选定单行后的datatable
            DataTable dt_new = new DataTable(); //创建datatable
            // Copy then Clear keeps the schema but drops all rows, leaving a table ready for the
            // one copied row.
            dt_new = dt.Copy(); //复制dt的结构到dt_new
            dt_new.Clear();//清空dt_new的数据
            // The grid row index is used as the table row index, so the grid must show rows in
            // table order.
            DataRow oDataRow = dt.Rows[e.RowIndex];//获取被选定行
            dt_new.Rows.Add(oDataRow.ItemArray);//添加被选定行
            tempdgv.DataSource = dt_new;
            exceltokml.createPolygon(tempdgv, Application.StartupPath + Path.DirectorySeparatorChar + "转多边形设置.ini", tempkml, 10);
            GeApp.OpenKmlFile(tempkml, 1);

        }
        #endregion
        #region 双击datagridview的相应添加+


        private void dataGridView1_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0 || dataGridView1.Rows[e.RowIndex].IsNewRow)
            {
                return;
            }
            // The point preview starts a new GeApp before opening its result.
            GeApp = new EARTHLib.ApplicationGEClass();
            DataTable dt = (DataTable)dataGridView1.DataSource;
            //获取选定单行后的datatable
            DataTable dt_new = new DataTable(); //创建datatable
            dt_new = dt.Copy(); //复制dt的结构到dt_new
            dt_new.Clear();//清空dt_new的数据
            DataRow oDataRow = dt.Rows[e.RowIndex];//获取被选定行
            dt_new.Rows.Add(oDataRow.ItemArray);//添加被选定行


            //空行问题  
            dt_new.Rows.Add();

            // The one-row copy is followed by a blank row before it reaches createPoint20151213,
            // as the point full-text search also does with its results.
            tempdgv.DataSource = dt_new;
            exceltokml.createPoint20151213(tempdgv, Application.StartupPath + Path.DirectorySeparatorChar + "转点设置.ini", tempkml, 18);
            // Opens the file with tempkml's folder and base name but the .kmz extension, instead
            // of tempkml itself.
            GeApp.OpenKmlFile(Path.GetDirectoryName(tempkml) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(tempkml) + ".kmz", 1);//点tempkml反而无法加载
        }
        #endregion
        #region 双击datagridview的相应添加-
        /// <summary>
        /// Line preview: new GeApp, one-row copy of the clicked line, written by createLine20151208
        /// with 转线设置.ini and opened from tempkml.
        /// </summary>
        private void dataGridView2_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || dataGridView2.Rows[e.RowIndex].IsNewRow)
            {
                return;
            }
            GeApp = new EARTHLib.ApplicationGEClass();
            DataTable dt = (DataTable)dataGridView2.DataSource;
            //获取选定单行后的datatable
            DataTable dt_new = new DataTable(); //创建datatable
            dt_new = dt.Copy(); //复制dt的结构到dt_new
            dt_new.Clear();//清空dt_new的数据
            DataRow oDataRow = dt.Rows[e.RowIndex];//获取被选定行
            dt_new.Rows.Add(oDataRow.ItemArray);//添加被选定行
            tempdgv.DataSource = dt_new;
            exceltokml.createLine20151208(tempdgv, Application.StartupPath + Path.DirectorySeparatorChar + "转线设置.ini", tempkml, 10);
            GeApp.OpenKmlFile(tempkml, 1);

        }
        #endregion
        #region 逻辑查询功能
        /// <summary>
        /// Line logical-query button; opens the query window on 线数据 with 10 and 转线设置.ini when the
        /// line grid holds data.
        /// </summary>
        private void LineSearchBtn_Click(object sender, EventArgs e)
        {
            if (dataGridView2.Rows.Count != 0)
            {

                GoogleEarthApp.CreateSQL cs = new GoogleEarthApp.CreateSQL();
                cs.testColumn = GetTableColumn(currentdatabase, "线数据", "");
                cs.GeApp = GeApp;
                cs.datapath = currentdatabase;
                cs.tablename = "线数据";
                cs.innertextstartnumber = 10;
                cs.inifile = System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "转线设置.ini";
               
                cs.Show();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("还没有导入要查询的线数据");
            }
        }
        #endregion
        #region 查询的功能
        /// <summary>
        /// Opens a fresh instance of this form, with its own tables, grids and currentdatabase.
        /// </summary>
        private void kml定位查询工具ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            kml转access数据库查询 kmltoaccess = new kml转access数据库查询();
            kmltoaccess.Show();
        }
        #endregion
        #region 逻辑查询
        /// <summary>
        /// Menu counterpart of the point button; it tests currentdatabase for null instead of the
        /// grid, so it opens once any database is active, even if the grid is empty.
        /// </summary>
        private void 查询点ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (currentdatabase == null)
            {
                System.Windows.Forms.MessageBox.Show("还没有导入要查询的点数据");
                return;
            }
            GoogleEarthApp.CreateSQL cs = new GoogleEarthApp.CreateSQL();
            cs.testColumn = GetTableColumn(currentdatabase, "点数据", "");
            cs.GeApp = GeApp;
            cs.datapath = currentdatabase;
            cs.tablename = "点数据";
            cs.innertextstartnumber = 18;
            cs.inifile = System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "转点设置.ini";
            cs.Show();
        }

        /// <summary>
        /// Menu counterpart of the line button, gated on currentdatabase.
        /// </summary>
        private void 查询线ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (currentdatabase == null)
            {
                System.Windows.Forms.MessageBox.Show("还没有导入要查询的线数据");
                return;
            }
            GoogleEarthApp.CreateSQL cs = new GoogleEarthApp.CreateSQL();
            cs.testColumn = GetTableColumn(currentdatabase, "线数据", "");
            cs.GeApp = GeApp;
            cs.datapath = currentdatabase;
            cs.tablename = "线数据";
            cs.innertextstartnumber = 10;
            cs.inifile = System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "转线设置.ini";

            cs.Show();
        }

        /// <summary>
        /// Menu counterpart of the polygon button, gated on currentdatabase.
        /// </summary>
        private void 查询多边形ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (currentdatabase == null)
            {
                System.Windows.Forms.MessageBox.Show("还没有导入要查询的面数据");
                return;
            }
            GoogleEarthApp.CreateSQL cs = new GoogleEarthApp.CreateSQL();
            cs.testColumn = GetTableColumn(currentdatabase, "多边形数据", "");
            cs.GeApp = GeApp;
            cs.datapath = currentdatabase;

            cs.tablename = "多边形数据";
            cs.innertextstartnumber = 10;
            //初始化ini文件
            cs.inifile = System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "转多边形设置.ini";

            cs.Show();
        }
        #endregion
        #region 查看
        /// <summary>
        /// Tab indexes follow the designer's order: 0 points, 1 lines, 2 polygons, 3 database list;
        /// the logical-query tab at 4 has no menu entry.
        /// </summary>
        private void 查看点数据ToolStripMenuItem_Click(object sender, EventArgs e)
        {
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
        #endregion
        #region 生成epl3的功能
        #region 生成epl3的功能
        /// <summary>
        /// Opens a previously imported database chosen in the list and shows its stored map file.
        /// </summary>
        private void listBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (listBox1.SelectedValue == null)
            {
                return;
            }
            // Yes opens the selected database; No leaves the current one.
            DialogResult dialogResult = MessageBox.Show("是否打开当前数据库", "", MessageBoxButtons.YesNo);
            if (dialogResult == DialogResult.Yes)
            {
                // currentdatabase now names the chosen file, so later queries and column lookups
                // use it.
                currentdatabase = listBox1.SelectedValue.ToString();
                AccessDb.AccessDbClass acdc = new AccessDb.AccessDbClass(currentdatabase);
                // ldt is cleared and refilled in place, and each grid is bound right after its
                // table is added, so ldt[0] to ldt[2] exist when used.
                ldt.Clear();
                ldt.Add(acdc.SelectToDataTable("select * from 点数据"));
                dataGridView1.DataSource = ldt[0];
                ldt.Add(acdc.SelectToDataTable("select * from 线数据"));
                dataGridView2.DataSource = ldt[1];
                ldt.Add(acdc.SelectToDataTable("select * from 多边形数据"));
                dataGridView3.DataSource = ldt[2];

                MessageBox.Show(System.IO.Path.GetFileNameWithoutExtension(currentdatabase));

                // The database's base name keeps the source extension: roads.kmz.mdb gives
                // roads.kmz. The first test therefore looks for roads.kmz.kmz; when that is
                // missing, the else branch opens roads.kmz, the copy openkml stored.
                if (File.Exists(System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的KML或KMZ文件" + Path.DirectorySeparatorChar + System.IO.Path.GetFileNameWithoutExtension(currentdatabase) + ".kmz"))
                {
                    GeApp.OpenKmlFile(System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的KML或KMZ文件" + Path.DirectorySeparatorChar + System.IO.Path.GetFileNameWithoutExtension(currentdatabase) + ".kmz", 1);
                }
                else
                {
                    GeApp.OpenKmlFile(System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "已经导入的KML或KMZ文件" + Path.DirectorySeparatorChar + System.IO.Path.GetFileNameWithoutExtension(currentdatabase), 1);
                }



            }



        }
        #endregion

        #endregion
        private void kml转access数据库查询_SizeChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Exports the line grid to .xls; saveFileDialog1.FileName only seeds the name shown in
        /// ExportExcel's own dialog.
        /// </summary>
        private void 导出线ToolStripMenuItem_Click(object sender, EventArgs e)
        {

            #region 导出线的功能

            if (dataGridView2.Rows.Count != 0)
            {

                ExportExcel(saveFileDialog1.FileName,dataGridView2);

            }
            else
            {
                MessageBox.Show("还没有打开相应的点数据,请打开kml文件");

            }
           
            #endregion
        }

        /// <summary>
        /// Exports the point grid through ExportExcel when it holds data.
        /// </summary>
        private void 导出点ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            #region 导出点的功能
            DataGridViewToExcel.Export export = new DataGridViewToExcel.Export();
            if (dataGridView1.Rows.Count != 0)
            {

                ExportExcel(saveFileDialog1.FileName, dataGridView1);

            }
            else
            {
                MessageBox.Show("还没有打开相应的点数据,请打开kml文件");

            }
          
            #endregion
        }

        /// <summary>
        /// Writes a table to a new one-sheet workbook in a single range assignment: a 2-D array of
        /// Rows+1 by Columns holds the header names in row 0 and the cell values below, and the
        /// sheet is saved with SaveAs. Errors are rethrown to the caller.
        /// </summary>
        public static void OutDataToExcel(System.Data.DataTable srcDataTable, string excelFilePath)
        {
            try
            {
                //建立Excel对象  
                Microsoft.Office.Interop.Excel.Application excel = new ApplicationClass();

                // Type.Missing fills the optional COM arguments of SaveAs.
                object Nothing = Type.Missing;

                if (excel == null)
                {

                    MessageBox.Show("无法创建Excel对象，可能您的电脑未安装Excel!");
                    return;
                }
                else
                {
                    Worksheet worksheet = (Worksheet)excel.Workbooks.Add(XlWBATemplate.xlWBATWorksheet).Worksheets[1];// 指定要操作的Sheet，一般情况下，只有个Sheet的
                    excel.Visible = false;//禁止显示Excel
                    object[,] objData = new object[srcDataTable.Rows.Count + 1, srcDataTable.Columns.Count];//定义数组的长、宽

                    //为Excel赋列名
                    for (int i = 0; i < srcDataTable.Columns.Count; i++)
                    {
                        objData[0, i] = srcDataTable.Columns[i].ColumnName;
                    }
                    //为Excel赋值
                    if (srcDataTable.Rows.Count > 0)
                    {
                        for (int i = 0; i < srcDataTable.Rows.Count; i++)
                        {
                            for (int j = 0; j < srcDataTable.Columns.Count; j++)
                            {
                                objData[i + 1, j] = srcDataTable.Rows[i][j];
                            }
                        }
                    }
                    String strBeginCharColumn = "A";//Excel起始列
                    // Turns the column count into the last column letters. For 30 columns k is 1,
                    // giving prefix A and letter 65+30-26-1 = D, so AD; for 26 columns k is 0 and
                    // the letter is Z. Valid through 702 columns (ZZ).
                    int k = (srcDataTable.Columns.Count - 1) / 26;
                    String strEndCharColumn = (k == 0 ? "" : ((char)(65 + k - 1)).ToString()) + ((char)(65 + srcDataTable.Columns.Count - k * 26 - 1)).ToString();//Excel结尾列
                    // The range spans A1 to the last column on row Rows+1, exactly the size of the
                    // array.
                    Range range = worksheet.get_Range(strBeginCharColumn + "1", strEndCharColumn + (srcDataTable.Rows.Count + 1).ToString());//要操作的Excel中的单元格，从A1开始，从起始行到结尾行，结尾列
                    range.set_Value(Missing.Value, objData);//对Excel赋值
                    range.EntireColumn.AutoFit();//自动调整列宽
                    worksheet.get_Range(strBeginCharColumn + "1", strEndCharColumn + "1").Font.Bold=1;//加粗Excel第一行
                    
                    // With alerts off and no overwrite warning, SaveAs replaces an existing file
                    // without asking.
                    excel.DisplayAlerts = false;//不显示任何警告信息。如果为true那么在关闭是会出现类似“文件已修改，是否保存”的提示
                    excel.AlertBeforeOverwriting = false;//在替换文件之前不发出警告
                    if (worksheet != null)//保存excel
                    {
                       
                            worksheet.SaveAs(excelFilePath, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing); //将文件保存到指定路径
                       
                    }
                }
            }

            catch (Exception ex)
            {
                throw ex;
            }

        }


        /// <summary>
        /// Writes cell by cell into a new workbook, saves a copy to the path, closes Excel and
        /// releases the COM object. Returns false for a null table or when saving throws, true
        /// otherwise.
        /// </summary>
        public static bool ExportToExcel(DataTable dt, string AbosultedFilePath)
        {

            if (dt == null)
            {
                return false;
            }

            Microsoft.Office.Interop.Excel.Application Excel = new ApplicationClass();

            Microsoft.Office.Interop.Excel.Workbook book = Excel.Workbooks.Add(XlWBATemplate.xlWBATWorksheet);
            Microsoft.Office.Interop.Excel.Worksheet sheet = (Microsoft.Office.Interop.Excel.Worksheet)(book.Worksheets[1]);

            int rowCount = dt.Rows.Count;
            int index = 0;

            //列写入  
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                sheet.Cells[1, i + 1] = dt.Columns[i].ColumnName;

            }

            //行写入  
            for (int j = 0; j < dt.Rows.Count; j++)
            {


                for (int k = 0; k < dt.Columns.Count; k++)
                {
                    // Data starts at row 2 under the header, and each value gets a leading quote
                    // so Excel keeps it as text.
                    sheet.Cells[j + 2, k + 1] = "'" + dt.Rows[j][k].ToString();
                    Range r = (Range)sheet.Cells[j + 2, k + 1];

                }

                index++;

                float fs = (float)(100 * index) / dt.Rows.Count;

                // DoEvents lets the window process messages after each row, so the form stays
                // responsive and can take other clicks during the export.
                System.Windows.Forms.Application.DoEvents();

            }

            int nColWidth = dt.Columns.Count;




            bool saved = true;
            try//出错概率比较大,出错是因文件已存在  
            {
                // Marking the book saved before SaveCopyAs means closing it below does not prompt
                // about unsaved changes.
                book.Saved = true;
                book.SaveCopyAs(AbosultedFilePath);

            }
            catch//文件已存在,直接跳出 请插入断点跟进  
            {
                saved = false;
            }

            book.Close(Type.Missing, Type.Missing, Type.Missing); //如果用的是实例化Excel(new Excel.Application()),则爆出错误(文件为只读文件?),如用GC彻底释放Excel程序 注释此句即可  

            if (Excel != null)
            {
                Excel.Workbooks.Close();

                Excel.Quit();

                // The generation is read before the reference is released, so the collection below
                // targets the generation the wrapper was in.
                int generation = GC.GetGeneration(Excel);

                Marshal.ReleaseComObject(Excel);

                Excel = null;

                GC.Collect(generation);

            }

            GC.Collect();



            // 符合条件则直接杀进程出现频率较高的进程,针对某一EXCEL进程而并非所有EXCEL进程均关闭  
            System.Diagnostics.Process[] ps = System.Diagnostics.Process.GetProcessesByName("EXCEL");

            // new DateTime() is DateTime.MinValue, so the first process always sets the start
            // time.
            DateTime startTime = new DateTime();  //最晚开启的进程将其杀掉,只需要掉用此exe一次足以  

            int m = 0;

            for (int i = 0; i < ps.Length; i++)
            {
                if (startTime < ps[i].StartTime)
                {
                    startTime = ps[i].StartTime;
                    m = i;

                }

            }

            //其余残余进程如果不为关闭状态则杀掉,调用一次杀一个,  
            if (ps.Length > 0 && ps[m].HasExited == false)
            {
                ps[m].Kill();

            }

            return saved;
        }


        /// <summary>
        /// 不调用EXCEL保存EXCEL文件,导出速度较快!(无析构函数而调用系统资源,故无法关闭进程)
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string ExportToExcelfast(DataTable dt, string path)
        {

            // Closes or kills every running EXCEL process first, then writes the table as
            // tab-separated text in GB2312 instead of going through Excel. Returns an empty string
            // on success and a message otherwise.
            KillSpecialExcel();  //杀指定进程名称的进程(因以下导出方法无法杀掉,则需要杀指定的进程名称的进程)  

            string Msg = string.Empty;                                          //返回值为错误信息,如果为Empty则保存成功  

            try
            {


                // Overwrites the file. Every field, the last one included, is followed by a tab,
                // and each row ends with Environment.NewLine.
                StreamWriter sw = new StreamWriter(path, false, Encoding.GetEncoding("gb2312"));

                StringBuilder stb = new StringBuilder();

                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    stb.Append(dt.Columns[i].ColumnName.ToString() + "\t");
                }
                stb.Append(Environment.NewLine);
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    DataRow dr = dt.Rows[j];
                    for (int k = 0; k < dt.Columns.Count; k++)
                    {
                        stb.Append(dr[k].ToString() + "\t");
                    }
                    stb.Append(Environment.NewLine);
                }

                sw.Write(stb.ToString());

                sw.Flush();

                sw.Close();
                sw.Dispose();

            }
            catch
            {
                Msg = "请保存或关闭可能已打开的Excel文件";
            }
            finally
            {
                // The caller's table is disposed whether or not the write succeeded.
                dt.Dispose();
            }
            return Msg;

        }


        //方法和保存与ExportToExcelfast对应 一起用 ,需要手动添加引用 Excel,注意Excel的版本引用,不一定是image_Dll,可以添加一个菜单触发此方法(C#现有本地EXCEL关闭几率较大)  
        private static void KillSpecialExcel()  //杀死那些无法杀死的,需要手动添加Excel引用  
        {
            // For each running EXCEL process, CloseMainWindow asks it to close; when that cannot
            // be sent, as when it has no main window, the process is killed. Close only frees this
            // Process object.
            foreach (System.Diagnostics.Process p in System.Diagnostics.Process.GetProcessesByName("EXCEL"))
            {
                if (p.HasExited == false)
                {
                    if (!p.CloseMainWindow())
                    {  //关闭前台进程，会出现提示框，产生阻塞时调用。   

                        p.Kill();

                    }

                    p.Close();

                }
            }
        }


        /// <summary>  
        /// datatable写入到excel  
        /// </summary>  
        /// <param name="dtTemp">data table</param>  
        /// <param name="fileName">excel文件路径</param>  
        /// <param name="append">追加模式</param>  
        /// <param name="encoding">编码：gd2312</param>  
        public static void Export2Excel(DataTable dtTemp, string fileName, bool append = false, Encoding encoding = null)
        {
            // Without an encoding, Encoding.Default, the system's ANSI code page, is used.
            if (encoding == null)
            {
                encoding = Encoding.Default;
            }
            // With append true, the header and rows go after the existing text; the extra blank
            // line written at the end separates one call's table from the next.
            using (var sw = new StreamWriter(fileName, append, encoding))
            {
                foreach (DataColumn dc in dtTemp.Columns)
                {

                    // Writes the header from each DataColumn's ToString, its name for a plain
                    // column, followed by a tab.
                    sw.Write(dc.ToString());
                    sw.Write('\t');
                }
                sw.Write("\r\n");
                var values = new object[dtTemp.Columns.Count];



                foreach (DataRow dr in dtTemp.Rows)
                {
                    foreach (var item in dr.ItemArray)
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
        /// Fills the first sheet of a new workbook through the application's Cells: header names on
        /// row 1, then each table row below as text, and saves a copy to strFileName. A null table
        /// does nothing.
        /// </summary>
        public static void DataTabletoExcel(DataTable tmpDataTable, string strFileName)
        {
            if (tmpDataTable == null)
                return;
            int rowNum = tmpDataTable.Rows.Count;
            int columnNum = tmpDataTable.Columns.Count;
            int rowIndex = 1;
            int columnIndex = 0;
            // excel应用程序.   
            Microsoft.Office.Interop.Excel.Application xlApp = new Microsoft.Office.Interop.Excel.ApplicationClass();
            xlApp.DefaultFilePath = "";
            xlApp.DisplayAlerts = true;
            xlApp.SheetsInNewWorkbook = 1;
            Microsoft.Office.Interop.Excel.Workbook xlBook = xlApp.Workbooks.Add(true);
            //写入字段  
            foreach (DataColumn col in tmpDataTable.Columns)
            {
                columnIndex++;
                xlApp.Cells[rowIndex, columnIndex] = col.ColumnName;
            }
            //写记录  
            for (int i = 0; i < rowNum; i++)
            {
                rowIndex++;
                columnIndex = 0;
                for (int j = 0; j < columnNum; j++)
                {
                    columnIndex++;
                    xlApp.Cells[rowIndex, columnIndex] = tmpDataTable.Rows[i][j].ToString();
                }
            }
            //保存文件  
            xlBook.SaveCopyAs(strFileName);

        }

        /// <summary> 
        /// DataTable导出到Csv文档， 
        /// </summary> 
        /// <param name="table">DataTable</param> 
        /// <param name="file">导出路径(包括文件名与扩展名)</param> 
        public static void DataTableToCSV(System.Data.DataTable table, string file)
        {
            // Writes a comma-separated file in the system default encoding with \n line ends.
            // Values are written as they are, without quoting, and the trailing comma of each line
            // is trimmed.
            string title = "";    //列标题 

            FileStream fs = new FileStream(file, FileMode.Create);

            StreamWriter sw = new StreamWriter(new BufferedStream(fs), System.Text.Encoding.Default);

            for (int i = 0; i < table.Columns.Count; i++)
            {
                title += table.Columns[i].ColumnName + ",";
            }
            title = title.Substring(0, title.Length - 1) + "\n";
            sw.Write(title);
            //写出各行数据  
            foreach (DataRow row in table.Rows)
            {
                string line = "";
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    line += row[i].ToString() + ",";
                }
                line = line.Substring(0, line.Length - 1) + "\n";
                sw.Write(line);
            }
            sw.Close();
            fs.Close();
        }
        /// <summary>
        /// Shows its own save dialog, then writes the grid's headers and cell values into a new
        /// workbook through Excel and saves a copy to the chosen path.
        /// </summary>
        private void ExportExcel(string fileName, DataGridView myDGV)
        {
            string saveFileName = "";
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.DefaultExt = "xls";
            saveDialog.Filter = "Excel文件|*.xls";
            saveDialog.FileName = fileName;
            saveDialog.ShowDialog();
            // A missing .xls suffix is added: roads becomes roads.xls, roads.xls stays as it is.
            if (saveDialog.FileName.EndsWith(".xls"))
                saveFileName = saveDialog.FileName;
            else
                saveFileName = saveDialog.FileName + ".xls";
            // A path that is not absolute is treated as cancel. Cancelling leaves an empty name,
            // which becomes .xls, so the method returns.
            if (!Path.IsPathRooted(saveFileName)) return; //被点了取消  
            Microsoft.Office.Interop.Excel.Application xlApp = new Microsoft.Office.Interop.Excel.ApplicationClass();
            if (xlApp == null)
            {
                MessageBox.Show("无法创建Excel对象，可能您的机子未安装Excel");
                return;
            }
            Microsoft.Office.Interop.Excel.Workbooks workbooks = xlApp.Workbooks;
            Microsoft.Office.Interop.Excel.Workbook workbook = workbooks.Add(Microsoft.Office.Interop.Excel.XlWBATemplate.xlWBATWorksheet);
            Microsoft.Office.Interop.Excel.Worksheet worksheet = (Microsoft.Office.Interop.Excel.Worksheet)workbook.Worksheets[1];//取得sheet1  
            //写入标题  
            for (int i = 0; i < myDGV.ColumnCount; i++)
            {
                // Headers come from HeaderText, so the captions the user sees are exported, not
                // the column Name.
                worksheet.Cells[1, i + 1] = myDGV.Columns[i].HeaderText;
            }
            //写入数值  
            for (int r = 0; r < myDGV.Rows.Count; r++)
            {
                for (int i = 0; i < myDGV.ColumnCount; i++)
                {
                    //Excel 写入ID一直是加1为什么？是因为第一行写有标题  
                    if (myDGV[i,r].Value != null)
                    {
                        // Null cells are skipped, which also leaves out the blank new-row line.
                        // String values get a leading quote so Excel stores them as text; other
                        // types are written as their text.
                        if (myDGV[i, r].ValueType == typeof(string))
                        {
                            worksheet.Cells[r + 2, i + 1] = "'" + myDGV[i, r].Value.ToString();//Excel 数据前不显示小绿三角提示'  
                        }
                        else
                        {
                            worksheet.Cells[r + 2, i + 1] = myDGV[i, r].Value.ToString();
                        }

                    }

                }
                // DoEvents after each row keeps the window responsive during the export.
                System.Windows.Forms.Application.DoEvents();
            }
            if (saveFileName != "")
            {
                try
                {
                    workbook.Saved = true;
                    workbook.SaveCopyAs(saveFileName);

                }

                catch (Exception ex)
                {
                    MessageBox.Show("导出文件时出错,文件可能正被打开！\n" + ex.Message);
                    // On a failed save Excel is quit before returning, so the success message is
                    // not shown.
                    xlApp.Quit();
                    return;
                }

            }
            xlApp.Quit();
            GC.Collect();
            MessageBox.Show("文件： " + saveFileName + " 保存成功", "信息提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void 导出面ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            #region 导出面的功能
            if (dataGridView3.Rows.Count != 0)
            {

                ExportExcel(saveFileDialog1.FileName, dataGridView3);

            }
            else
            {
                MessageBox.Show("还没有打开相应的点数据,请打开kml文件");

            }
           
            #endregion
        }

        /// <summary>
        /// Point full-text search. With 搜索全部数据 checked, the box is split on commas and
        /// FullTextSearch keeps rows matching every keyword in any cell; otherwise the whole box
        /// text is matched as one substring of the first column. Matches go to a new result window
        /// with the point settings.
        /// </summary>
        private void button3_Click_1(object sender, EventArgs e)
        {
            if (dataGridView1.Rows.Count != 0)
            {
                GoogleEarthApp.FullSearchResult fsr = new GoogleEarthApp.FullSearchResult();
                if (radioButton2.Checked)
                {
                    // The search runs on a text copy of the grid, which includes the blank new-row
                    // line, so an empty keyword also matches that line.
                    List<DataRow> rows = FullTextSearch(GetDgvToTable(dataGridView1), tBoxPointFullSearh.Text.Split(','));
                    DataTable dt = ToDataTable(rows);
                    //空行问题  
                    if (dt != null)
                    {
                        // A blank row is appended to non-empty results, as the point preview does
                        // before writing.
                        dt.Rows.Add();
                    }
                    fsr.dataGridView2.DataSource = dt;
                }
                else
                {
                    DataTable oldTable = GetDgvToTable(dataGridView1);
                    // Builds a DataTable.Select filter. For column 名称 and box text 北'京 it is 名称
                    // like '%北''京%'; commas are not treated as separators in this mode.
                    string strWhere = dataGridView1.Columns[0].Name + " like '%" + tBoxPointFullSearh.Text.Replace("'", "''") + "%'";
                    DataRow[] dataRows = oldTable.Select(strWhere);
                    // Clone copies only the schema; ImportRow then copies each match in.
                    DataTable newDt = oldTable.Clone();
                    for (int i = 0; i < dataRows.Length; i++)
                    {
                        newDt.ImportRow(dataRows[i]);
                    }
                    if (dataRows.Length != 0)
                    {
                        newDt.Rows.Add();
                    }
                    fsr.dataGridView2.DataSource = newDt;
                }
                // The result window is set up and shown only when its grid reports rows; otherwise
                // a not-found message appears.
                if (fsr.dataGridView2.Rows.Count != 0)
                {
                    fsr.GeApp = GeApp;
                    fsr.tablename = "点数据";
                    fsr.innertextstartnumber = 18;
                    //初始化ini文件
                    fsr.inifile = System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "转点设置.ini";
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
        /// Line version of the full-text search; unlike the point search, no blank row is appended
        /// to the results.
        /// </summary>
        private void BtnLineFullSearch_Click(object sender, EventArgs e)
        {
            if (dataGridView2.Rows.Count != 0)
            {
                GoogleEarthApp.FullSearchResult fsr = new GoogleEarthApp.FullSearchResult();
                if (radioButton2.Checked)
                {
                    List<DataRow> rows = FullTextSearch(GetDgvToTable(dataGridView2), tBoxLineFullSearch.Text.Split(','));
                    fsr.dataGridView2.DataSource = ToDataTable(rows);
                }
                else
                {
                    DataTable oldTable = GetDgvToTable(dataGridView2);
                    // Same first-column LIKE filter as the point search, with single quotes
                    // doubled.
                    string strWhere = dataGridView2.Columns[0].Name + " like '%" + tBoxLineFullSearch.Text.Replace("'", "''") + "%'";
                    DataRow[] dataRows = oldTable.Select(strWhere);
                    DataTable newDt = oldTable.Clone();
                    for (int i = 0; i < dataRows.Length; i++)
                    {
                        newDt.ImportRow(dataRows[i]);
                    }

                    fsr.dataGridView2.DataSource = newDt;
                }
                if (fsr.dataGridView2.Rows.Count != 0)
                {
                    fsr.GeApp = GeApp;
                    fsr.tablename = "线数据";
                    fsr.innertextstartnumber = 10;
                    fsr.inifile = System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "转线设置.ini";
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
        /// Polygon version of the full-text search, with the polygon table, 10 and 转多边形设置.ini, and
        /// no appended blank row.
        /// </summary>
        private void BtnPolygonFullSearch_Click(object sender, EventArgs e)
        {
            if (dataGridView3.Rows.Count != 0)
            {
                GoogleEarthApp.FullSearchResult fsr = new GoogleEarthApp.FullSearchResult();
                if (radioButton2.Checked)
                {
                    List<DataRow> rows = FullTextSearch(GetDgvToTable(dataGridView3), tBoxPolygonFullSearch.Text.Split(','));
                    fsr.dataGridView2.DataSource = ToDataTable(rows);
                }
                else
                {
                    DataTable oldTable = GetDgvToTable(dataGridView3);
                    string strWhere = dataGridView3.Columns[0].Name + " like '%" + tBoxPolygonFullSearch.Text.Replace("'", "''") + "%'";
                    DataRow[] dataRows = oldTable.Select(strWhere);
                    DataTable newDt = oldTable.Clone();
                    for (int i = 0; i < dataRows.Length; i++)
                    {
                        newDt.ImportRow(dataRows[i]);
                    }

                    fsr.dataGridView2.DataSource = newDt;
                }
                if (fsr.dataGridView2.Rows.Count != 0)
                {
                    fsr.GeApp = GeApp;
                    fsr.tablename = "多边形数据";
                    fsr.innertextstartnumber = 10;
                    //初始化ini文件
                    fsr.inifile = System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "转多边形设置.ini";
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
        /// Passes ldt[0], which every import path fills with the table shown in the point grid, to
        /// buggis.datatabletopoint; an empty ldt shows a message instead.
        /// </summary>
        private void 导出面到地图ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ldt.Count == 0) { MessageBox.Show("还没有导入数据呢"); return; }
            buggis.datatabletopoint(ldt[0]);
        }
    }
}
