using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using EARTHLib;

namespace GoogleEarthApp
{
    /// <summary>
    /// Results of a full-text search. Double-clicking a row shows it in Google Earth (GeApp) or
    /// draws it on the map window (forestgis), whichever the tool set.
    /// </summary>
    public class FullSearchResult : Form
    {
        public DataGridView dataGridView2;
        public ApplicationGEClass GeApp;
        public Map__text.林业病虫害地理信息系统 forestgis;
        /// <summary>
        /// 点数据, 线数据 or 多边形数据: picks the KML writer.
        /// </summary>
        public string tablename;
        public int innertextstartnumber;
        public string inifile;

        public FullSearchResult()
        {
            dataGridView2 = new DataGridView();
            dataGridView2.Dock = DockStyle.Fill;
            dataGridView2.ReadOnly = true;
            dataGridView2.AllowUserToAddRows = false;
            dataGridView2.CellDoubleClick += new DataGridViewCellEventHandler(dataGridView2_CellDoubleClick);
            Controls.Add(dataGridView2);
            ClientSize = new System.Drawing.Size(800, 450);
            Text = "全文搜索结果";
        }

        private void dataGridView2_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || !(dataGridView2.Rows[e.RowIndex].DataBoundItem is DataRowView))
            {
                return;
            }
            DataRow row = ((DataRowView)dataGridView2.Rows[e.RowIndex].DataBoundItem).Row;
            DataTable one = row.Table.Clone();
            one.ImportRow(row);
            ShowRows(one, tablename, inifile, innertextstartnumber, GeApp, forestgis);
        }

        /// <summary>
        /// Writes the rows' KML with the converter's writer for tablename and hands it to geApp
        /// when set (the .kmz for points, as the tools do); draws the rows on map when set.
        /// </summary>
        internal static void ShowRows(DataTable rows, string tablename, string inifile, int innertextstartnumber, ApplicationGEClass geApp, Map__text.林业病虫害地理信息系统 map)
        {
            if (geApp != null)
            {
                string kml = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "aaaabbbbcccc.kml");
                DataGridView grid = new DataGridView();
                grid.DataSource = rows;
                EXCEL转KML高级模式通用版本.Form1 exceltokml = new EXCEL转KML高级模式通用版本.Form1();
                if (tablename == "点数据")
                {
                    exceltokml.createPoint20151213(grid, inifile, kml, innertextstartnumber);
                    kml = Path.ChangeExtension(kml, ".kmz");
                }
                else if (tablename == "线数据")
                {
                    exceltokml.createLine20151208(grid, inifile, kml, innertextstartnumber);
                }
                else
                {
                    exceltokml.createPolygon(grid, inifile, kml, innertextstartnumber);
                }
                geApp.OpenKmlFile(kml, 1);
            }
            if (map != null)
            {
                if (tablename == "点数据")
                {
                    map.datatabletopoint(rows);
                }
                else if (tablename == "线数据")
                {
                    map.datatabletopline(rows);
                }
                else
                {
                    map.datatabletopolygon(rows);
                }
            }
        }
    }
}
