/*
 * Converts KML text into Excel sheets, MIF records, rebuilt KML and Access rows, and exports
 * DataView or DataGridView contents to Excel or to an HTML table file. Each KML converter scans
 * every <Placemark>…</Placemark> block with regular expressions and keeps only blocks holding the
 * wanted geometry tag (Point, LineString or LinearRing). It then pulls out <coordinates>, <name>
 * and <description> and splits coordinate tuples on commas and whitespace. Most converters build
 * their output in instance fields that they clear when they start, so one instance should not run
 * two conversions at once. The line and ring segment converters turn shapes into point placemarks
 * and feed them back through kmlpointtomanylinenohead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Collections;
using System.Text.RegularExpressions;
using Excel=Microsoft.Office.Interop.Excel;

namespace WindowsApplication1
{
    class KML转换类
    {
        /// <summary>
        /// Set by kmlpointtomif for each point placemark in turn, so after a call they hold the
        /// name, longitude text and latitude text of the last point it processed.
        /// </summary>
        public string mifname, miflongtitude, miflatitude;
        public string mif;
        /// <summary>
        /// Accumulates kmlpointtomif's point records. It is reset to null at the start of each call
        /// and is also that method's return value.
        /// </summary>
        public string mif1;
        public string mif2;
        public string mif3;
        /// <summary>
        /// Application used only by pointtoexcel. It is created on that method's first call and
        /// kept between calls. Most other methods declare a local named excel1, which hides this
        /// field inside those methods.
        /// </summary>
        Excel.Application excel1;
        /// <summary>
        /// Name and description of the placemark being handled by kmlpointtoaccess or kmlpointto3D.
        /// A missing name becomes an empty string and a missing description becomes "no".
        /// </summary>
        string nametxt, descriptiontxt;
        /// <summary>
        /// Next 序号 value for kmlpointtoaccess. It is set from the table's count plus one and
        /// advanced once per inserted row.
        /// </summary>
        int number;
        /// <summary>
        /// Coordinate text that kmlpointtoline and kmlpointtoLinearRing place between a KML head
        /// constant and an end constant. Tuples are separated by single spaces, with one trailing
        /// space.
        /// </summary>
        public string linepointclect;
        /// <summary>
        /// Writes the view into a new, visible Excel workbook: title in B2, column names in row 4
        /// from column B, one row per view row from row 5, then a shaded total row labelled 合计. For
        /// 3 columns and 2 rows the table covers B4:D7, and the total row is row 7. Rows follow the
        /// view's order and filter, while columns come from the underlying table. The workbook is
        /// left open and unsaved for the user.
        /// </summary>
        public void OutputExcel1(System.Data.DataView dv, string str)
        {
            // The column counter starts at 1 and is incremented before each write, so the first
            // column lands in column 2 (B). The row counter starts on the header row and is
            // likewise incremented before each data row.
            int m_nRow = 4;
            int m_nCol = 1;            
              // Each call starts a new Excel instance with one workbook. m_xlApp.Cells addresses
              // that workbook's active sheet, the same sheet held in m_xlSheet, so writes through
              // either reach the same cells.
              Excel.Application m_xlApp = new Excel.Application();
              Excel._Worksheet m_xlSheet = (Excel._Worksheet)m_xlApp.Workbooks.Add(true).ActiveSheet;

            
            foreach (System.Data.DataColumn dc in dv.Table.Columns)
            {
                m_nCol++;
                m_xlApp.Cells[4, m_nCol] = dc.ColumnName;
                m_xlSheet.get_Range(m_xlApp.Cells[4, m_nCol], m_xlApp.Cells[4, m_nCol]).HorizontalAlignment = Excel.XlVAlign.xlVAlignCenter;
            }

            foreach (System.Data.DataRowView dataRowView in dv)
            {
                m_nRow++;
                // Reset so each data row starts again at column 2, under the matching header.
                m_nCol = 1;
                foreach (System.Data.DataColumn dc in dv.Table.Columns)
                {
                    m_nCol++;
                    // Dates are written as yyyy-MM-dd text after parsing the value's string form.
                    // A DBNull value gives an empty string, which Convert.ToDateTime rejects with
                    // a FormatException, stopping the export partway with Excel already open.
                    if (dc.DataType == System.Type.GetType("System.DateTime"))
                    {
                        m_xlApp.Cells[m_nRow, m_nCol] = System.Convert.ToDateTime(dataRowView[dc.ColumnName].ToString()).ToString("yyyy-MM-dd");
                       
                        m_xlSheet.get_Range(m_xlApp.Cells[m_nRow, m_nCol], m_xlApp.Cells[m_nRow, m_nCol]).HorizontalAlignment = Excel.XlVAlign.xlVAlignCenter;
                    }
                    //设置String类型的单元格格式，且使其水平居中
                    else if (dc.DataType == System.Type.GetType("System.String"))
                    {
                        // The apostrophe prefix makes Excel store the cell as text, so
                        // numeric-looking strings are not converted. The apostrophe itself is not
                        // shown in the cell.
                        m_xlApp.Cells[m_nRow, m_nCol] = "'" + dataRowView[dc.ColumnName].ToString();
                        m_xlSheet.get_Range(m_xlApp.Cells[m_nRow, m_nCol], m_xlApp.Cells[m_nRow, m_nCol]).HorizontalAlignment = Excel.XlVAlign.xlVAlignCenter;
                    }
                    else
                    {
                        // All other types, numbers included, are written as their ToString text
                        // and left for Excel to interpret.
                        m_xlApp.Cells[m_nRow, m_nCol] = dataRowView[dc.ColumnName].ToString();
                    }
                }
            }              
            // The total row sits directly under the last data row. With an empty view it is row 5,
            // right under the headers.
            int totalrow = m_nRow + 1;
            int totalcol = 2;
                 
            m_xlApp.Cells[totalrow, 2] = "合计";                      
            m_xlSheet.get_Range(m_xlApp.Cells[totalrow, 2], m_xlApp.Cells[totalrow, 2]).HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
            // After the loops, m_nCol holds the last column index, which is 1 plus the column
            // count. The shaded range therefore runs from B to the table's last column.
            m_xlSheet.get_Range(m_xlApp.Cells[totalrow, totalcol], m_xlApp.Cells[totalrow, m_nCol]).Select();
            m_xlSheet.get_Range(m_xlApp.Cells[totalrow, totalcol], m_xlApp.Cells[totalrow, m_nCol]).Interior.ColorIndex = 19;
                      
            // The title goes in B2 in bold at size 22. Row 2 from B to the last column then gets
            // alignment value 7.
            m_xlApp.Cells[2, 2] = str;
            m_xlSheet.get_Range(m_xlApp.Cells[2, 2], m_xlApp.Cells[2, 2]).Font.Bold = true;
            m_xlSheet.get_Range(m_xlApp.Cells[2, 2], m_xlApp.Cells[2, 2]).Font.Size = 22;
            // Columns are fitted to the block from the header row down to the total row. The title
            // in row 2 lies outside that range.
            m_xlSheet.get_Range(m_xlApp.Cells[4, 2], m_xlApp.Cells[totalrow, m_nCol]).Select();
            m_xlSheet.get_Range(m_xlApp.Cells[4, 2], m_xlApp.Cells[totalrow, m_nCol]).Columns.AutoFit();
            m_xlSheet.get_Range(m_xlApp.Cells[2, 2], m_xlApp.Cells[2, m_nCol]).Select();
            m_xlSheet.get_Range(m_xlApp.Cells[2, 2], m_xlApp.Cells[2, m_nCol]).HorizontalAlignment = 7;    
           
            // Every cell of the table block gets a continuous border first. The four outer edges
            // of the block are then set to medium weight.
            m_xlSheet.get_Range(m_xlApp.Cells[4, 2], m_xlApp.Cells[totalrow, m_nCol]).Borders.LineStyle = 1;
            m_xlSheet.get_Range(m_xlApp.Cells[4, 2], m_xlApp.Cells[totalrow, 2]).Borders[Excel.XlBordersIndex.xlEdgeLeft].Weight
= Excel.XlBorderWeight.xlMedium;
            m_xlSheet.get_Range(m_xlApp.Cells[4, 2], m_xlApp.Cells[4, m_nCol]).Borders[Excel.XlBordersIndex.xlEdgeTop].Weight
= Excel.XlBorderWeight.xlMedium;
            m_xlSheet.get_Range(m_xlApp.Cells[4, m_nCol], m_xlApp.Cells[totalrow, m_nCol]).Borders[Excel.XlBordersIndex.xlEdgeRight].Weight
= Excel.XlBorderWeight.xlMedium;
            m_xlSheet.get_Range(m_xlApp.Cells[totalrow, 2], m_xlApp.Cells[totalrow, m_nCol]).Borders[Excel.XlBordersIndex.xlEdgeBottom].Weight
= Excel.XlBorderWeight.xlMedium;
            // Excel is made visible only after all cells are filled.
            m_xlApp.Visible = true;
            
        }
       ///***********将datagridview数据导出到导出excel详细***************   

         /// <summary>
         /// 导出指定GridView到XLS
         /// </summary>
         /// <param name="dgv">要导出的GridView</param>
         /// <param name="m_strFilename">导出文件的保存路径,需自行加入文件类型,如:.xls</param>
         /// <param name="m_strTitle">表格标题</param>
         /// <param name="m_stringFormat">按文本格式输出的列序号</param>
         public static void GridViewToExecl(DataGridView dgv, string m_strFilename, string m_strTitle, List<int> m_stringFormat)
         {
             // A null grid, or one with no rows, returns silently, writing no file and showing no
             // message.
             if (dgv == null || dgv.Rows.Count <= 0)
                 return;
             try
             {
                 // The output is an HTML document holding a single table, not a binary workbook.
                 // The file name passed in decides how it is opened.
                 StringBuilder strHtml = new StringBuilder();
                 strHtml.Append("<head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"></head>");
                 strHtml.Append("<table width='100%' border='1' cellpadding='5' cellspacing='1'>");
                 // The title cell spans every column, so the first table row holds only the title
                 // and the second holds the header texts.
                 strHtml.Append("<tr><th colspan=" + dgv.Columns.Count + ">" + m_strTitle + "</th></tr>");
                 strHtml.Append("<tr bgcolor='#FF8000'>");
                 for (int i = 0; i < dgv.Columns.Count; i++)
                 {
                     strHtml.Append("<th>" + dgv.Columns[i].HeaderText + "</th>");
                 }
                 strHtml.Append("</tr>");
                 // dgv.Rows.Count includes the new-row line when the grid allows adding rows. Its
                 // cells are null, so it becomes an empty table row.
                 for (int j = 0; j < dgv.Rows.Count; j++)
                 {
                     strHtml.Append("<tr>");
                     for (int k = 0; k < dgv.Columns.Count; k++)
                     {
                         
                         // A cell gets the Excel text number format only when its value is a
                         // string and its column index is in m_stringFormat. The && stops before
                         // Contains for non-strings, so a null list throws only at the first
                         // string cell, and the catch below handles it. Null values give empty
                         // cells; other values use ToString.
                         string s = "<td " + (dgv.Rows[j].Cells[k].Value is string && m_stringFormat.Contains(k) ? " style=\"vnd.ms-excel.numberformat: @\"" : "") + ">" + (dgv.Rows[j].Cells[k].Value == null ? "" : dgv.Rows[j].Cells[k].Value.ToString()) + "</td>";
                         strHtml.Append(s);
                     }
                     strHtml.Append("</tr>");
                 }
                 strHtml.Append("</table>");

                 // Encoding.UTF8.GetBytes adds no byte-order mark, so the charset comes only from
                 // the meta tag written first. Any existing file at the path is overwritten.
                 System.IO.File.WriteAllBytes(m_strFilename, System.Text.Encoding.UTF8.GetBytes(strHtml.ToString()));
             }
             catch (Exception ex)
             {
                 // Any failure, including a bad path, is shown in a message box and then
                 // swallowed. The caller cannot tell whether the file was written.
                 MessageBox.Show("导出数据过程中发生错误，描述: " + Environment.NewLine + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
             }

         }
         /// <summary>
         ///  dataGridView数据导出为Excel
         /// </summary>
         /// <param name="gridView"></param>
         /// <param name="isShowExcle"></param>
         /// <returns></returns>
         public bool ExportDataGridview(DataGridView gridView, bool isShowExcle)
         {
             // A grid with no rows returns false before Excel starts. A null grid throws here.
             if (gridView.Rows.Count == 0)
                 return false;

             // Excel starts with a fresh workbook, and excel.Cells writes into its active sheet.
             // The workbook is neither saved nor closed, and Excel keeps running after the method
             // returns.
             Excel.Application excel = new Excel.ApplicationClass();
             excel.Application.Workbooks.Add(true);
             excel.Visible = isShowExcle;   
             //生成字段名称  
             for (int i = 0; i < gridView.ColumnCount; i++)
             {  
                 // Header texts go in row 1: grid column i goes to sheet column i + 1.
                 excel.Cells[1, i + 1] = gridView.Columns[i].HeaderText;  
             }  
             //填充数据   
             for (int i = 0; i < gridView.RowCount - 1; i++)
             {  
                 // The outer loop stops one short of RowCount, so the grid's last row is never
                 // written. Grid row i goes to sheet row i + 2, directly below the headers.
                 for (int j = 0; j < gridView.ColumnCount; j++)
                 {  
                     // The test uses the cell's ValueType, which is its declared type, not the
                     // runtime type of the value it holds.
                     if (gridView[j, i].ValueType == typeof(string))
                     {  
                         // A leading apostrophe makes Excel store the value as text, so "0123"
                         // keeps its leading zero. An empty (null) value gives an empty cell.
                         excel.Cells[i + 2, j + 1] = "'" + gridView[j, i].Value;  
                     }  
                     else {  
                         // Other values are passed to Excel as objects rather than as text.
                         excel.Cells[i + 2, j + 1] = gridView[j, i].Value;            
                     }  
                 }  
             }
             // True only means the sheet was filled. Nothing is saved.
             return true;
         }


        ///***********将KML点导出到excel***************   
        public void kmlpointtoexcel(string kmltext)
        {
            // row counts the sheet rows already written, starting at 0, so row 0 is sheet row 1.
            // It advances once per coordinates element, not once per placemark.
            int row = 0;
            Excel.Application excel1 = new Excel.ApplicationClass();
            excel1.Application.Workbooks.Add(true);
            excel1.Visible = true;

            // With Singleline, '.' crosses newlines, so a placemark or point spanning several
            // lines still matches. The lazy .*? stops at the first closing tag. Only bare
            // <Placemark> and <Point> tags match, not tags that carry attributes.
            Regex rgPlacemark = new Regex(@"<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            Regex rgPoint = new Regex(@"<Point>(.*?)</Point>", RegexOptions.Singleline);
            foreach (Match placemark in rgPlacemark.Matches(kmltext))
            {
                string placemarktxt = placemark.Groups[1].Value.ToString();
                // Placemarks without a Point, such as lines or rings, are skipped.
                if (rgPoint.Matches(placemarktxt).Count == 0)
                {
                    continue;
                }
                // These use Multiline instead of Singleline, so '.' does not cross a newline. A
                // coordinates or name element split over lines is not found, and the placemark
                // then writes only its name.
                MatchCollection coordinates = new Regex(@"<coordinates>(.*?)</coordinates>", RegexOptions.Multiline).Matches(placemarktxt);
                MatchCollection names = new Regex(@"<name>(.*?)</name>", RegexOptions.Multiline).Matches(placemarktxt);
                // The name goes on the row of the placemark's first coordinates element. If the
                // placemark has no coordinates element, row does not advance and the next
                // placemark overwrites that name.
                excel1.Cells[row + 1, 1] = names.Count != 0 ? names[0].Groups[1].Value.ToString() : "";
                foreach (Match coordinate in coordinates)
                {
                    // A tuple like 114.91,39.21,50 puts longitude in column B, latitude in C and
                    // altitude in D. A tuple without a comma throws IndexOutOfRangeException on
                    // parts[1]. Spaces around the values are kept in the cell text.
                    string[] parts = coordinate.Groups[1].Value.Split(',');
                    excel1.Cells[row + 1, 2] = parts[0];
                    excel1.Cells[row + 1, 3] = parts[1];
                    if (parts.Length > 2)
                    {
                        excel1.Cells[row + 1, 4] = parts[2];
                    }
                    row++;
                }
            }
        }

        /// <summary>
        /// Uses the same sheet layout as the one-argument overload, but Excel runs hidden. The
        /// sheet is saved to xlsfilename, and Excel is then closed and quit, so nothing stays open.
        /// </summary>
        public void kmlpointtoexcel(string kmltext,string xlsfilename)
        {
            int m = 0;
            Excel.Application excel1 = new Excel.ApplicationClass();
            excel1.Application.Workbooks.Add(true);
            excel1.Visible = false;    

            Regex rgPlacemark = new Regex(@"<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection MatchPlacemark = rgPlacemark.Matches(kmltext);

            string matchtxt;
            Regex rgPoint = new Regex(@"<Point>(.*?)</Point>", RegexOptions.Singleline);
            foreach (Match reMPlacemark in MatchPlacemark)
            {
                matchtxt = reMPlacemark.Groups[1].Value.ToString();
                if (rgPoint.Matches(matchtxt).Count != 0)
                {
                    Regex rgc = new Regex(@"<coordinates>(.*?)</coordinates>", RegexOptions.Multiline);

                    MatchCollection matchc = rgc.Matches(matchtxt);
                    Regex rgn = new Regex(@"<name>(.*?)</name>", RegexOptions.Multiline);

                    MatchCollection matchn = rgn.Matches(matchtxt);
                    if (matchn.Count != 0)
                    {
                        excel1.Cells[m + 1, 1] = matchn[0].Groups[1].Value.ToString();
                    }
                    else
                    {
                        excel1.Cells[m + 1, 1] = "";
                    }
                    foreach (Match reMC in matchc)
                    {
                        string[] coordinatearray = reMC.Groups[1].Value.Split(',');
                        
                        // Only tuples of exactly 2 or 3 parts are written. A tuple with any other
                        // count still uses up a row through m++, leaving columns B to D of that
                        // row empty.
                        if (coordinatearray.Length == 2)
                        {
                            
                            excel1.Cells[m + 1, 2] = coordinatearray[0];
                            excel1.Cells[m + 1, 3] = coordinatearray[1];
                        }
                        if (coordinatearray.Length == 3)
                        {
                            excel1.Cells[m + 1, 2] = coordinatearray[0];
                            excel1.Cells[m + 1, 3] = coordinatearray[1];
                            excel1.Cells[m + 1, 4] = coordinatearray[2];
                        }
                        m++;
                    }
                }
            }
            Excel.Workbook workbook = excel1.Workbooks[1];
            Excel.Worksheet worksheet = (Excel.Worksheet)workbook.ActiveSheet;

            // Alerts are turned off so that closing the unsaved workbook below does not ask
            // whether to save it.
            excel1.DisplayAlerts = false;//直接关闭不会弹出警告保存的警告框
            excel1.AlertBeforeOverwriting = false;
            // SaveCopyAs writes the file but leaves the workbook itself marked unsaved. That is
            // why the alerts must be off before Close.
            workbook.SaveCopyAs(xlsfilename);
            excel1.Workbooks.Close();//关闭excel
            workbook = null;
            //直接退出excel  
            excel1.Quit();


        }
        /// <summary>
        /// This writes to the shared excel1 field rather than a new instance; the first call starts
        /// it. i is the 1-based sheet row, and columns 1 to 4 take the name, longitude, latitude
        /// and altitude.
        /// </summary>
        public void pointtoexcel(int i,string name,string longtitude,string latitude,string atitude)
        {
            if (excel1 == null) excel1 = new Excel.ApplicationClass();
            // Excel is made visible on every call, so rows appear as they are written.
            excel1.Visible = true;
            excel1.Cells[i, 1] = name;
            excel1.Cells[i, 2] = longtitude;
            excel1.Cells[i, 3] = latitude;
            excel1.Cells[i, 4] = atitude;
        }

        ///*******将KML点转换为mif文件********
        public string kmlpointtomif(string kmltext)
        {
            // += on a null string concatenates as if the string were empty, so the first record
            // needs no special case.
            mif1 = null;
            Regex rgPlacemark = new Regex(@"<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection MatchPlacemark = rgPlacemark.Matches(kmltext);
            string matchtxt;
            Regex rgPoint = new Regex(@"<Point>(.*?)</Point>", RegexOptions.Singleline);
            foreach (Match reMPlacemark in MatchPlacemark)
            {
                matchtxt = reMPlacemark.Groups[1].Value.ToString();
                if (rgPoint.Matches(matchtxt).Count != 0)
                {
                    Regex rgc = new Regex(@"<coordinates>(.*?)</coordinates>", RegexOptions.Multiline);
                    MatchCollection matchc = rgc.Matches(matchtxt);

                    Regex rgn = new Regex(@"<name>(.*?)</name>", RegexOptions.Multiline);
                    MatchCollection matchn = rgn.Matches(matchtxt);
                    if (matchn.Count != 0)
                    {
                        mifname = matchn[0].Groups[1].Value.ToString();
                    }
                    else
                    {
                        mifname = "";
                    }
                    // The loop keeps only the last coordinates element of the placemark. If none
                    // matches on a single line, the longitude and latitude from the previous point
                    // are reused for this record, or null for the first point.
                    foreach (Match reMC in matchc)
                    {
                        string[] coordinatearray = reMC.Groups[1].Value.Split(',');
                       
                        // Any altitude is dropped. A tuple without a comma throws on
                        // coordinatearray[1].
                        miflongtitude = coordinatearray[0];
                        miflatitude = coordinatearray[1];
                        
                    }
                    // Each point placemark adds its record, so the method returns every point's
                    // text, or null when no point is found.
                    mif1 += pointtomif(mifname, miflongtitude, miflatitude);
                }
            }
            // The records carry no MIF header, because miffilehead is not added here.
            return mif1;
        }



        /// <summary>
        /// Builds a MIF Text record: the quoted name, then a text box from (lon, lat) to (lon, lat
        /// + 0.0010), then the font line. For latitude 39.21 the box's upper edge is about 39.211.
        /// The latitude is parsed and printed with the current culture. The record has no final
        /// newline, so any record appended after it needs one.
        /// </summary>
        public string pointnametomif(string name, string longtitude, string latitude)
        {
            return "Text" + Environment.NewLine + "    \"" + name+"\"" + Environment.NewLine + "    " + longtitude + " " + latitude + " " + longtitude + " " + (Convert.ToDouble(latitude)+0.0010).ToString() + Environment.NewLine + "    Font (\"Tahoma\",0,0,0)";
        }
      

        /// <summary>
        /// Builds a MIF Point record from the longitude and latitude text as given, followed by the
        /// symbol line. It ends with a newline, so records can be concatenated directly, as
        /// kmlpointtomif does.
        /// </summary>
        public string pointtomif(string name,string longtitude,string latitude)
        {
            return "Point " + longtitude + " " + latitude + Environment.NewLine + "    Symbol (35,0,12)" + Environment.NewLine;
        }
        /// <summary>
        /// Produces the same text as pointtomif followed by pointnametomif: a point record, then a
        /// text record whose box starts at the point. Like pointnametomif, it ends without a
        /// newline.
        /// </summary>
        public string pointtomifall(string name, string longtitude, string latitude)
        {
            string pointtomif =  "Point " + longtitude + " " + latitude + Environment.NewLine + "    Symbol (35,0,12)" + Environment.NewLine;

            string namemid = "Text" + Environment.NewLine + "    \"" + name + "\"" + Environment.NewLine + "    " + longtitude + " " + latitude + " " + longtitude + " " + (Convert.ToDouble(latitude) + 0.0010).ToString() + Environment.NewLine + "    Font (\"Tahoma\",0,0,0)";
            return pointtomif + namemid;
        }

        /// <summary>
        /// Doubles each apostrophe so a value can sit inside a single-quoted SQL literal; for
        /// example, a'b becomes a''b. A null value becomes an empty string.
        /// </summary>
        private static string sqltext(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        ///*******将KML点转换为Access数据库********
        public void kmlpointtoaccess(string kmltext, string accessname)
        {
            // Opens the Access database at accessname through ACCESS连接类.ConnDbForAcccess. Every
            // insert below goes through this one object, one row per point coordinate tuple.
            ACCESS连接类.ConnDbForAcccess cmd = new ACCESS连接类.ConnDbForAcccess(accessname);
            // The first 序号 is the value ReturnSqlResultCount gives for the table, plus one. With
            // 10 existing rows, new rows are numbered 11, 12 and so on.
            number = cmd.ReturnSqlResultCount("select * from 经纬度数据") + 1;
 
            int m = 0;
         
            Regex rgPlacemark = new Regex(@"<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection MatchPlacemark = rgPlacemark.Matches(kmltext);

            string matchtxt;
            Regex rgPoint = new Regex(@"<Point>(.*?)</Point>", RegexOptions.Singleline);
            foreach (Match reMPlacemark in MatchPlacemark)
            {
                matchtxt = reMPlacemark.Groups[1].Value.ToString();
                if (rgPoint.Matches(matchtxt).Count != 0)
                {
                    Regex rgc = new Regex(@"<coordinates>(.*?)</coordinates>", RegexOptions.Multiline);

                    MatchCollection matchc = rgc.Matches(matchtxt);
                    //描述文本。对于地标，这是大头钉上的说明。
                    Regex rgn = new Regex(@"<name>(.*?)</name>", RegexOptions.Multiline);

                    MatchCollection matchn = rgn.Matches(matchtxt);
                    Regex rgdes = new Regex(@"<description>(.*?)</description>", RegexOptions.Multiline);
                    MatchCollection matchdes =rgdes.Matches(matchtxt);

                    if (matchn.Count != 0)
                    {
                        nametxt = matchn[0].Groups[1].Value.ToString();
                       
                    }
                    else
                    {
                        nametxt = "";
                    }
                    if (matchdes.Count != 0)
                    {
                        descriptiontxt = matchdes[0].Groups[1].Value.ToString();
                    }
                    else
                    {
                        // A missing description is stored as "no". The line and ring Access
                        // methods use 无 instead.
                        descriptiontxt = "no";
                    }
                    

                    foreach (Match reMC in matchc)
                    {
                        // Tuples with 3 parts store their altitude, and 2-part tuples store '0'.
                        // Tuples with any other part count insert nothing and leave number
                        // unchanged, so 序号 advances only for rows actually inserted.
                        string[] coordinatearray = reMC.Groups[1].Value.Split(',');
                        
                        if (coordinatearray.Length == 3)
                        {
                            // Every value, 序号 included, is written as a quoted string literal.
                            cmd.ExeSQL("insert into 经纬度数据(序号,名称,经度,纬度,高程,描述文本) values('" + number.ToString() + "','" + sqltext(nametxt) + "','" + sqltext(coordinatearray[0]) + "','" + sqltext(coordinatearray[1]) + "','" + sqltext(coordinatearray[2]) + "','" + sqltext(descriptiontxt) + "')");
                            m++;
                            number++;
                        }
                        if (coordinatearray.Length == 2)
                        {
                            cmd.ExeSQL("insert into 经纬度数据(序号,名称,经度,纬度,高程,描述文本) values('" + number.ToString() + "','" + sqltext(nametxt) + "','" + sqltext(coordinatearray[0]) + "','" + sqltext(coordinatearray[1]) + "','0','" + sqltext(descriptiontxt) + "')");
                            m++;
                            number++;
                        }
                    }

                }
            }
           
        }

         
        ///***********************KML转换为 单线段********************************

        //KML转换到 LineString线

        //线kml可视化：
            //<?xml version="1.0" encoding="UTF-8"?>
            //<kml xmlns="http://www.opengis.net/kml/2.2">
            // <Placemark>
            //      <LineString>
            //          <altitudeMode>relativeToGround</altitudeMode>
            //          <coordinates>-1.2821,51.6778,20 -1.3515,51.6994,147
            //                10 -1.8612,51.6713,146
            //                10</coordinates>
            //      </LineString>
            // </Placemark>
            //</kml> 
       
        public const string kmlsinglelinehead = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><kml xmlns=\"http://www.opengis.net/kml/2.2\" xmlns:gx=\"http://www.google.com/kml/ext/2.2\" xmlns:kml=\"http://www.opengis.net/kml/2.2\" xmlns:atom=\"http://www.w3.org/2005/Atom\"><Document><name>KmlFile</name><Style id=\"s_ylw-pushpin_hl\"><IconStyle><scale>1.3</scale><Icon><href>http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png</href></Icon><hotSpot x=\"20\" y=\"2\" xunits=\"pixels\" yunits=\"pixels\"/></IconStyle><LineStyle><color>ff00ffff</color><width>3</width></LineStyle></Style><StyleMap id=\"m_ylw-pushpin\"><Pair><key>normal</key><styleUrl>#s_ylw-pushpin</styleUrl></Pair><Pair><key>highlight</key><styleUrl>#s_ylw-pushpin_hl</styleUrl></Pair></StyleMap><Style id=\"s_ylw-pushpin\"><IconStyle><scale>1.1</scale><Icon>\t<href>http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png</href></Icon><hotSpot x=\"20\" y=\"2\" xunits=\"pixels\" yunits=\"pixels\"/></IconStyle><LineStyle><color>ff00ffff</color><width>3</width></LineStyle></Style><Placemark><name>未命名路径</name><styleUrl>#m_ylw-pushpin</styleUrl><LineString><tessellate>1</tessellate><coordinates>";
        /// <summary>
        /// Joins every point of the KML, in placemark order, into one LineString and returns a full
        /// KML document: kmlsinglelinehead, the coordinates, then kmlsinglelineend. Points 1,2,5
        /// and 3,4 give the coordinates text "1,2,0 3,4,0 ". With no points, the LineString has
        /// empty coordinates.
        /// </summary>
        public string kmlpointtoline(string kmltext)
        {
            int count = 0;
            linepointclect = "";

            Excel.ApplicationClass excel1 = new Excel.ApplicationClass();
            excel1.Application.Workbooks.Add(true);
            excel1.Visible = true;

            Regex rgPlacemark = new Regex(@"<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection MatchPlacemark = rgPlacemark.Matches(kmltext);

            string matchtxt;
            Regex rgPoint = new Regex(@"<Point>(.*?)</Point>", RegexOptions.Singleline);
            foreach (Match reMPlacemark in MatchPlacemark)
            {
                matchtxt = reMPlacemark.Groups[1].Value.ToString();
                // Only placemarks containing a Point contribute. Lines and rings in the same text
                // are ignored.
                if (rgPoint.Matches(matchtxt).Count != 0)
                {
                    Regex rgc = new Regex(@"<coordinates>(.*?)</coordinates>", RegexOptions.Multiline);

                    MatchCollection matchc = rgc.Matches(matchtxt);

                    foreach (Match reMC in matchc)
                    {
                        // A tuple without a comma throws IndexOutOfRangeException on
                        // coordinatearray[1].
                        string[] coordinatearray = reMC.Groups[1].Value.Split(',');

                        count++;

                        // The altitude is forced to 0, whatever the source had. linepointclect is
                        // an instance field, cleared at the start of each call.
                        linepointclect = linepointclect + coordinatearray[0] + "," + coordinatearray[1] + "," + "0"+" ";
                        
                    }
                }
            }
            return kmlsinglelinehead + linepointclect + kmlsinglelineend;
        }
        /// <summary>
        /// Closes the coordinates, LineString, Placemark, Document and kml elements that
        /// kmlsinglelinehead leaves open.
        /// </summary>
        public const string kmlsinglelineend = "</coordinates></LineString></Placemark></Document></kml>";

        //单地块kml构成：

        //<?xml version="1.0" encoding="UTF-8"?>
        //    <kml xmlns="http://www.opengis.net/kml/2.2">
        //    <Placemark>
        //        <name>Unnamed Path</name>
        //        <Style><LineStyle><color>ff00ffff</color><width>3</width></LineStyle></Style>
        //        <LinearRing>
        //            <tessellate>1</tessellate>
        //            <coordinates>长 经, 纬度, 高度(米，可选)
        //                长 经, 纬度, 高度(米，可选)</coordinates>
        //        </LinearRing>
        //    </Placemark>
        //    </kml> 
        ///******************kml LinearRing转换为地块********************** 

        public const string kmlLinearRinghead = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><kml xmlns=\"http://www.opengis.net/kml/2.2\" xmlns:gx=\"http://www.google.com/kml/ext/2.2\" xmlns:kml=\"http://www.opengis.net/kml/2.2\" xmlns:atom=\"http://www.w3.org/2005/Atom\"><Document><name>KmlFile</name><Style id=\"s_ylw-pushpin_hl\"><IconStyle><scale>1.3</scale><Icon><href>http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png</href></Icon><hotSpot x=\"20\" y=\"2\" xunits=\"pixels\" yunits=\"pixels\"/></IconStyle><LineStyle><color>ff00ffff</color><width>3</width></LineStyle></Style><StyleMap id=\"m_ylw-pushpin\"><Pair><key>normal</key><styleUrl>#s_ylw-pushpin</styleUrl></Pair><Pair><key>highlight</key><styleUrl>#s_ylw-pushpin_hl</styleUrl></Pair></StyleMap><Style id=\"s_ylw-pushpin\"><IconStyle><scale>1.1</scale><Icon>\t<href>http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png</href></Icon><hotSpot x=\"20\" y=\"2\" xunits=\"pixels\" yunits=\"pixels\"/></IconStyle><LineStyle><color>ff00ffff</color><width>3</width></LineStyle></Style><Placemark><name>未命名路径</name><styleUrl>#m_ylw-pushpin</styleUrl><LinearRing><tessellate>1</tessellate><coordinates>";
        /// <summary>
        /// Closes the elements left open by kmlLinearRinghead, in the same order as
        /// kmlsinglelineend.
        /// </summary>
        public const string kmlLinearRingend = "</coordinates></LinearRing></Placemark></Document></kml>";
        /// <summary>
        /// The first point's coordinate text, which kmlpointtoLinearRing repeats at the end to
        /// close the ring.
        /// </summary>
        public string fistpoint;
        /// <summary>
        /// Segment placemarks built by kmlpointtomanyline or kmlpointtomanylinenohead.
        /// </summary>
        public string lineclect;
        /// <summary>
        /// Coordinate strings of the points, in placemark order. Each adjacent pair becomes one
        /// segment.
        /// </summary>
        private ArrayList linearray = new ArrayList();

        
        /// <summary>
        /// Joins every point into one LinearRing and closes it by repeating the first point's
        /// coordinates at the end, so points A, B, C give "A B C A". Coordinates are copied whole,
        /// altitude included. With no points, the ring is empty.
        /// </summary>
        public string kmlpointtoLinearRing(string kmltext)
        {
            int count = 0;
            linepointclect = "";
            fistpoint = "";
            Excel.ApplicationClass excel1 = new Excel.ApplicationClass();
            excel1.Application.Workbooks.Add(true);
            excel1.Visible = true;
            Regex rgPlacemark = new Regex(@"<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection MatchPlacemark = rgPlacemark.Matches(kmltext);
            string matchtxt;
            Regex rgPoint = new Regex(@"<Point>(.*?)</Point>", RegexOptions.Singleline);
            foreach (Match reMPlacemark in MatchPlacemark)
            {
                matchtxt = reMPlacemark.Groups[1].Value.ToString();
                if (rgPoint.Matches(matchtxt).Count != 0)
                {
                    Regex rgc = new Regex(@"<coordinates>(.*?)</coordinates>", RegexOptions.Multiline);

                    MatchCollection matchc = rgc.Matches(matchtxt);
                    // count numbers the point placemarks, so only the first one sets fistpoint. If
                    // that placemark has no single-line coordinates element, matchc[0] throws
                    // ArgumentOutOfRangeException.
                    count++;
                    if (count == 1)
                    {
                        fistpoint = matchc[0].Groups[1].Value.ToString();
                    }
                    foreach (Match reMC in matchc)
                    {
                       // Each coordinate is copied as it is, altitude included, with a trailing
                       // space as separator. This shares the linepointclect field with
                       // kmlpointtoline; each call clears it first.
                       linepointclect = linepointclect + reMC.Groups[1].Value.ToString()+" ";
                        
                    }
                }
            }
            // fistpoint follows the trailing space of the last tuple, so the closing repeat forms
            // its own tuple.
            return kmlLinearRinghead + linepointclect + fistpoint + kmlLinearRingend;
        }

        ///******************KML点转换为 多线段--模式1主要用于将外取的excel格式的数据转换为KMl格式将折线连接起来*****************
        
        public string kmlpointtomanyline(string kmltext)
        {
            // linearray and lineclect are cleared per call, so only this text's segments are returned.
            linearray.Clear();
            lineclect = "";
            // Each point's coordinates text is collected in order into linearray, and each
            // adjacent pair then becomes one two-point line placemark. n points give n − 1
            // segments; four points give P1–P2, P2–P3 and P3–P4. With fewer than two points, the
            // document's folder is empty.
            Regex rgPlacemark = new Regex(@"<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection MatchPlacemark = rgPlacemark.Matches(kmltext);

            string matchtxt;
            Regex rgPoint = new Regex(@"<Point>(.*?)</Point>", RegexOptions.Singleline);
            foreach (Match reMPlacemark in MatchPlacemark)
            {
                matchtxt = reMPlacemark.Groups[1].Value.ToString();
                if (rgPoint.Matches(matchtxt).Count != 0)
                {
                    Regex rgc = new Regex(@"<coordinates>(.*?)</coordinates>", RegexOptions.Multiline);

                    MatchCollection matchc = rgc.Matches(matchtxt);

                    foreach (Match reMC in matchc)
                    {
                         linearray.Add(reMC.Groups[1].Value.ToString());
                    }
                }
            }
          // Each pair's text is passed to creatsimpleline with style URL #m_ylw-pushpin, an id
          // that kmlmanylinehead defines, and the returned text is appended.
          读取EXCEL.creatsimplepointarray creatline1 = new 读取EXCEL.creatsimplepointarray();
          for (int i = 0; i < linearray.Count - 1; i++)
          {
              string line = linearray[i].ToString() + " " + linearray[i + 1].ToString();
              lineclect += creatline1.creatsimpleline("", "fff", "#m_ylw-pushpin", line);
              
          }
          // kmlmanylinehead opens a Document and a Folder, and kmlmanylineend closes them.
          return kmlmanylinehead + lineclect + kmlmanylineend;
        }
        public string kmlpointtomanylinenohead(string kmltext)
        {
     
            // Pairs points the same way as kmlpointtomanyline, but uses style URL #yellow4 and
            // adds no wrapper. kmllinetomanylines and kmllinearringtomanylines call it once per
            // shape and collect the results in line, not lineclect, because this method clears
            // lineclect and linearray on every call.
            linearray.Clear();
            lineclect = "";
            Regex rgPlacemark = new Regex(@"<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection MatchPlacemark = rgPlacemark.Matches(kmltext);

            string matchtxt;
            Regex rgPoint = new Regex(@"<Point>(.*?)</Point>", RegexOptions.Singleline);
            foreach (Match reMPlacemark in MatchPlacemark)
            {
                matchtxt = reMPlacemark.Groups[1].Value.ToString();
                if (rgPoint.Matches(matchtxt).Count != 0)
                {
                    Regex rgc = new Regex(@"<coordinates>(.*?)</coordinates>", RegexOptions.Multiline);

                    MatchCollection matchc = rgc.Matches(matchtxt);

                    foreach (Match reMC in matchc)
                    {
                        linearray.Add(reMC.Groups[1].Value.ToString());
                    }
                }
            }
            读取EXCEL.creatsimplepointarray creatline1 = new 读取EXCEL.creatsimplepointarray();
            for (int i = 0; i < linearray.Count - 1; i++)
            {
                string line = linearray[i].ToString() + " " + linearray[i + 1].ToString();
                // The callers in this class supply the #yellow4 style by adding
                // cr.yellow4linestyle to their document head.
                lineclect += creatline1.creatsimpleline("", "fff", "#yellow4", line);

            }
            
            // Only the placemarks for this text's points are returned, with no document wrapper,
            // so the result can be embedded in another KML body.
            return lineclect;
            

        }

        /// <summary>
        /// A field rather than a constant, so it can be changed at run time. It must be paired with
        /// kmlmanylineend, which closes the Folder, Document and kml elements it opens.
        /// </summary>
        public string kmlmanylinehead = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><kml xmlns=\"http://www.opengis.net/kml/2.2\" xmlns:gx=\"http://www.google.com/kml/ext/2.2\" xmlns:kml=\"http://www.opengis.net/kml/2.2\" xmlns:atom=\"http://www.w3.org/2005/Atom\"><Document><name>KmlFile</name><Style id=\"s_ylw-pushpin\"><IconStyle><scale>1.1</scale><Icon><href>http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png</href></Icon><hotSpot x=\"20\" y=\"2\" xunits=\"pixels\" yunits=\"pixels\"/></IconStyle><LineStyle><color>ff00ffff</color><width>3</width></LineStyle></Style><StyleMap id=\"m_ylw-pushpin\"><Pair><key>normal</key><styleUrl>#s_ylw-pushpin</styleUrl></Pair><Pair><key>highlight</key><styleUrl>#s_ylw-pushpin_hl</styleUrl></Pair></StyleMap><Style id=\"s_ylw-pushpin_hl\"><IconStyle><scale>1.3</scale><Icon><href>http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png</href></Icon><hotSpot x=\"20\" y=\"2\" xunits=\"pixels\" yunits=\"pixels\"/></IconStyle><LineStyle><color>ff00ffff</color><width>3</width></LineStyle></Style><Folder><name>临时位置</name><open>1</open>";
        public string kmlmanylineend = "</Folder></Document></kml>";

        /// <summary>
        /// Counts &lt;Point&gt;…&lt;/Point&gt; pairs anywhere in the text, not placemarks. Tags
        /// with attributes are not counted. Two point placemarks give 2.
        /// </summary>
        public int numberofpoint(string kmltext)
        {
            Regex rgPoint = new Regex(@"<Point>(.*?)</Point>", RegexOptions.Singleline);
            return rgPoint.Matches(kmltext).Count;
         }

        /// <summary>
        /// Counts &lt;LineString&gt;…&lt;/LineString&gt; pairs the same way as numberofpoint.
        /// </summary>
        public int numberofline(string kmltext)
        {
            Regex rgLine = new Regex(@"<LineString>(.*?)</LineString>", RegexOptions.Singleline);
            return rgLine.Matches(kmltext).Count;
        }

        /// <summary>
        /// Counts &lt;LinearRing&gt;…&lt;/LinearRing&gt; pairs the same way. A shape holding
        /// several rings counts each of them.
        /// </summary>
        public int numberoflinearring(string kmltext)
        {
            Regex rgLinearRing = new Regex(@"<LinearRing>(.*?)</LinearRing>", RegexOptions.Singleline);
            return rgLinearRing.Matches(kmltext).Count;
        }
     

        
        
        ///*********KML点铺设3D模型***************
        public const string modekmlhead = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><kml xmlns=\"http://www.opengis.net/kml/2.2\" xmlns:gx=\"http://www.google.com/kml/ext/2.2\" xmlns:kml=\"http://www.opengis.net/kml/2.2\" xmlns:atom=\"http://www.w3.org/2005/Atom\"><Folder><name>";
        /// <summary>
        /// One model placemark is built from these pieces in order: modeplacemarkhead, name,
        /// modelnameend, longitude, modemid, latitude, modelinkhead, model path, then an ending
        /// such as modelinkend or modelinkend1. Each piece closes the element the previous one left
        /// open.
        /// </summary>
        public const string modeplacemarkhead = "<Placemark><name>";
        
       
        public const string modelnameend = "</name><Style id=\"default\"></Style><Model id=\"model_5\"><altitudeMode>relativeToGround</altitudeMode><Location><longitude>";
        public const string modemid = "</longitude><latitude>";
        public const string modelinkhead = "</latitude><altitude>0</altitude></Location><Orientation id=\"model_5\"><heading>0</heading><tilt>0</tilt><roll>0</roll></Orientation><Scale id=\"model_5\"><x>1</x><y>1</y><z>1</z></Scale><Link><href>";
        public const string modelinkend = "</href></Link><ResourceMap></ResourceMap></Model></Placemark>";
        public const string modekmlend = "</Folder></kml>";
        /// <summary>
        /// modetxt collects the model placemarks of one kmlpointto3D call, and modekmltxt holds the
        /// last document that method built.
        /// </summary>
        public string modetxt;
        public string modekmltxt;
        /// <summary>
        /// Places a copy of the model at modlepath on every point coordinate, using the placemark's
        /// name, and returns a KML document with the models in a Folder named test. Longitude and
        /// latitude also go to columns B and C of a new visible Excel sheet, one row per coordinate
        /// starting at row 1. A tuple without a comma throws on coordinatearray[1].
        /// </summary>
        public string kmlpointto3D(string kmltext,string modlepath)
        {

            int m = 0;
            modetxt = "";
            Excel.Application excel1 = new Excel.ApplicationClass();
            excel1.Application.Workbooks.Add(true);
            excel1.Visible = true;
            
            Regex rgPlacemark = new Regex(@"<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection MatchPlacemark = rgPlacemark.Matches(kmltext);

            string matchtxt;
            Regex rgPoint = new Regex(@"<Point>(.*?)</Point>", RegexOptions.Singleline);
            foreach (Match reMPlacemark in MatchPlacemark)
            {
                matchtxt = reMPlacemark.Groups[1].Value.ToString();
                if (rgPoint.Matches(matchtxt).Count != 0)
                {
                    Regex rgc = new Regex(@"<coordinates>(.*?)</coordinates>", RegexOptions.Multiline);

                    MatchCollection matchc = rgc.Matches(matchtxt);
                    //描述文本。对于地标，这是大头钉上的说明。
                    Regex rgn = new Regex(@"<name>(.*?)</name>", RegexOptions.Multiline);

                    MatchCollection matchn = rgn.Matches(matchtxt);
                    Regex rgdes = new Regex(@"<description>(.*?)</description>", RegexOptions.Multiline);
                    MatchCollection matchdes = rgdes.Matches(matchtxt);

                    if (matchn.Count != 0)
                    {
                        nametxt = matchn[0].Groups[1].Value.ToString();

                    }
                    else
                    {
                        nametxt = "";
                    }
                    if (matchdes.Count != 0)
                    {
                        descriptiontxt = matchdes[0].Groups[1].Value.ToString();
                    }
                    else
                    {
                        descriptiontxt = "no";
                    }


                    foreach (Match reMC in matchc)
                    {
                        string[] coordinatearray = reMC.Groups[1].Value.Split(',');
                        excel1.Cells[m + 1, 2] = coordinatearray[0];
                        excel1.Cells[m + 1, 3] = coordinatearray[1];
                         // Each model is placed at altitude 0, relative to the ground, with no
                         // rotation and unit scale. The texture aliases come from modelinkend1,
                         // not modelinkend. modetxt is a field, cleared at the start of each call.
                         modetxt = modetxt+Environment.NewLine + modeplacemarkhead + nametxt.ToString() +modelnameend+ coordinatearray[0].ToString() + modemid + coordinatearray[1].ToString()+  modelinkhead +modlepath+ modelinkend1;
                        m++;
                        number++;
                    }

                }
            }
            // This head ends inside the Folder's name element with test. modekmlend then closes
            // the Folder and the kml element.
            modekmltxt = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><kml xmlns=\"http://www.opengis.net/kml/2.2\" xmlns:gx=\"http://www.google.com/kml/ext/2.2\" xmlns:kml=\"http://www.opengis.net/kml/2.2\" xmlns:atom=\"http://www.w3.org/2005/Atom\"><Folder><name>test</name>"+modetxt+ modekmlend;
            return modekmltxt;
        }


        
        ///***********************KML线转换为(点，线，地块线文字实体化)******************** 
        //将kml线数据输出为excel表格式

        public const string modelinkend1 = "</href></Link><ResourceMap><Alias><targetHref>texture0.jpg</targetHref><sourceHref>../images/texture0.jpg</sourceHref></Alias><Alias><targetHref>texture0.png</targetHref><sourceHref>../images/texture0.png</sourceHref></Alias><Alias><targetHref>texture1.png</targetHref><sourceHref>../images/texture1.png</sourceHref></Alias><Alias><targetHref>texture2.png</targetHref><sourceHref>../images/texture2.png</sourceHref></Alias><Alias><targetHref>texture3.png</targetHref><sourceHref>../images/texture3.png</sourceHref></Alias><Alias><targetHref>texture4.png</targetHref><sourceHref>../images/texture4.png</sourceHref></Alias></ResourceMap></Model></Placemark>";
         /// <summary>
         /// Lists every LineString placemark in a new visible sheet: a row with its name in column
         /// A (blank when it has none), then one row per vertex with longitude, latitude and
         /// altitude in columns A to C. A line named A with coordinates 1,2,0 3,4,0 fills rows 1 to
         /// 3, and the next line starts at row 4. Longitude is in column A here, whereas the point
         /// sheets use column B.
         /// </summary>
         public void kmllinetoexcel(string kmltext)
        {                
      
            int m = 0;
            int p = 0;//记录外部循环次数
            // n is the next sheet row. It starts at 1 and carries on across all placemarks.
            int n = 1;
            Excel.Application excel1 = new Excel.ApplicationClass();
            excel1.Application.Workbooks.Add(true);
            excel1.Visible = true;
            Regex rgPlacemark = new Regex(@"<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection MatchPlacemark = rgPlacemark.Matches(kmltext);
            string matchtxt;
            Regex rgLine = new Regex(@"<LineString>(.*?)</LineString>", RegexOptions.Singleline);
            foreach (Match reMPlacemark in MatchPlacemark)
            {
                matchtxt = reMPlacemark.Groups[1].Value.ToString();
                if (rgLine.Matches(matchtxt).Count != 0)
                {
                    // Singleline lets the coordinates element span several lines, as line
                    // coordinates usually do.
                    Regex rgc = new Regex(@"<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                    MatchCollection matchc = rgc.Matches(matchtxt);
                    Regex rgn = new Regex(@"<name>(.*?)</name>", RegexOptions.Multiline);
                    MatchCollection matchn = rgn.Matches(matchtxt);
      
                    foreach (Match reMC in matchc)
                    {
                        
                        
                        // The name row is written once per coordinates element. Without a name,
                        // the row stays blank but is still used.
                        if (matchn.Count != 0)
                        {excel1.Cells[n, 1] = matchn[0].Groups[1].ToString();
                            n++;
                        }
                        else
                        {
                            n++;
                        }
                        
                        // Splitting on the characters of Environment.NewLine treats \r and \n
                        // separately, so \r\n leaves empty entries. The != "" test below drops
                        // those, along with the empty tokens from repeated spaces. Tabs are not
                        // separators, so a tuple indented with a tab keeps the tab in its
                        // longitude text.
                        string[] l = reMC.Groups[1].Value.ToString().Trim().Split(Environment.NewLine.ToCharArray());

                        for (m = 0; m < l.Length; m++)
                        {
                            string[] linestring1=l[m].Split(' ');
                            for (int i = 0; i < linestring1.Length; i++)
                            {
                                
                                if (linestring1[i].ToString () != "")
                                {
                                    string[] linestring1POINT=linestring1[i].Split(',');
                               
                                // A token without a comma throws on linestring1POINT[1].
                                excel1.Cells[n, 1] = linestring1POINT[0];
                                excel1.Cells[n, 2] = linestring1POINT[1];
                                // A 2-part tuple "lon,lat" leaves column 3 empty.
                                if (linestring1POINT.Length > 2)
                                {
                                    excel1.Cells[n, 3] = linestring1POINT[2];
                                }
                                n++;
                             }
                           }
                        }
                    }
                }
                p++;
            }
            
        }
        ///***********************KML线转换为（点，线，地块线文字实体化)******************** 
         private string linetopoint;
         /// <summary>
         /// Segment text gathered across all shapes by kmllinetomanylines and
         /// kmllinearringtomanylines.
         /// </summary>
         private string line;
         /// <summary>
         /// Turns every vertex of each LineString placemark into its own point placemark by passing
         /// three empty arguments and the vertex text to creatpointplacemark. The result has no KML
         /// wrapper and is null when no line is found. Only the first coordinates element of each
         /// placemark is read, and a LineString placemark without one throws on matchc[0].
         /// </summary>
         public string kmllinetopoint(string kmltext)
        {         
            int m = 0;
            int l = 0;
            linetopoint = null;
            Regex rgPlacemark = new Regex(@"<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection MatchPlacemark = rgPlacemark.Matches(kmltext);
            string matchtxt;
            Regex rgLine = new Regex(@"<LineString>(.*?)</LineString>", RegexOptions.Singleline);
            foreach (Match reMPlacemark in MatchPlacemark)
            {
                matchtxt = reMPlacemark.Groups[1].Value.ToString();

                if (rgLine.Matches(matchtxt).Count != 0)
                {
                    Regex rgc = new Regex(@"<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                    MatchCollection matchc = rgc.Matches(matchtxt);
                    Regex rgn = new Regex(@"<name>(.*?)</name>", RegexOptions.Multiline);
                    MatchCollection matchn = rgn.Matches(matchtxt);

                    string[] coordlines = matchc[0].Groups[1].Value.ToString().Trim().Split(Environment.NewLine.ToCharArray());

                    for (m = 0; m < coordlines.Length; m++)
                    {
                        string[] linestring1 = coordlines[m].Split(' ');
                        for (l = 0; l < linestring1.Length; l++)
                        {

                            if (linestring1[l].ToString() != "")
                            {
                                读取EXCEL.creatsimplepointarray creatline1 = new 读取EXCEL.creatsimplepointarray();
                                // Each vertex becomes its own point placemark. linetopoint is
                                // reset at the start of each call.
                                linetopoint += creatline1.creatpointplacemark("", "", "", linestring1[l].ToString());
                                
                            }
                        }
                    }
                }
            }
            
            return linetopoint;
        }
        ///******************KML线转换为 地块线--模式2，将kml线转换为多条线*****************
        public string kmllinetomanylines(string kmltext)
        {
            // Splits each LineString into two-point segments. Its vertices become point
            // placemarks, which kmlpointtomanylinenohead parses back and joins pairwise, so a line
            // of 3 vertices gives 2 segments. This relies on creatpointplacemark returning text
            // that those Point and single-line coordinates patterns match. All segments are
            // wrapped with cr.pointandlinehead, cr.yellow4linestyle and cr.pointandlineend.
            int m = 0;
            int l = 0;
            linetopoint = "";
            line = "";

            Regex rgPlacemark = new Regex(@"<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection MatchPlacemark = rgPlacemark.Matches(kmltext);
            string matchtxt;
            Regex rgLine = new Regex(@"<LineString>(.*?)</LineString>", RegexOptions.Singleline);
            foreach (Match reMPlacemark in MatchPlacemark)
            {
                matchtxt = reMPlacemark.Groups[1].Value.ToString();

                if (rgLine.Matches(matchtxt).Count != 0)
                {
                    Regex rgc = new Regex(@"<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                    MatchCollection matchc = rgc.Matches(matchtxt);

                    // Only the first coordinates element is read. A LineString placemark without
                    // one throws ArgumentOutOfRangeException.
                    string[] coordlines = matchc[0].Groups[1].Value.ToString().Trim().Split(Environment.NewLine.ToCharArray());

                    for (m = 0; m < coordlines.Length; m++)
                    {
                        string[] linestring1 = coordlines[m].Split(' ');
                        for (l = 0; l < linestring1.Length; l++)
                        {

                            if (linestring1[l].ToString() != "")
                            {
                                linetopoint += cr.creatpointplacemark("", "", "", linestring1[l].ToString());

                            }
                        }
                    }
                    // Each placemark passes only its own points, so no segment joins two lines.
                    if (linetopoint != null)
                    {
                        
                        line += kmlpointtomanylinenohead(linetopoint);
                        linetopoint = "";
                    }
                }
            }
            return cr.pointandlinehead + cr.yellow4linestyle + line + cr.pointandlineend;
        }


        ///******************KML地块线转换为 地块边线--模式2，将kml线转换为多条线*****************
        public string kmllinearringtomanylines(string kmltext)
        {
            // Works like kmllinetomanylines, but for LinearRing placemarks. The ring's closing
            // repeat of its first vertex is kept, so the last segment closes the outline: A, B, C,
            // A gives A–B, B–C and C–A.
            int m = 0;
            int l = 0;
            linetopoint = "";
            line = "";

            Regex rgPlacemark = new Regex(@"<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection MatchPlacemark = rgPlacemark.Matches(kmltext);
            string matchtxt;
            Regex rgLine = new Regex(@"<LinearRing>(.*?)</LinearRing>", RegexOptions.Singleline);
            foreach (Match reMPlacemark in MatchPlacemark)
            {
                matchtxt = reMPlacemark.Groups[1].Value.ToString();

                if (rgLine.Matches(matchtxt).Count != 0)
                {
                    Regex rgc = new Regex(@"<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                    MatchCollection matchc = rgc.Matches(matchtxt);

                    string[] coordlines = matchc[0].Groups[1].Value.ToString().Trim().Split(Environment.NewLine.ToCharArray());

                    for (m = 0; m < coordlines.Length; m++)
                    {
                        string[] linestring1 = coordlines[m].Split(' ');
                        for (l = 0; l < linestring1.Length; l++)
                        {

                            if (linestring1[l].ToString() != "")
                            {
                                linetopoint += cr.creatpointplacemark("", "", "", linestring1[l].ToString());

                            }
                        }
                    }
                }
                // Each ring passes only its own points; a placemark without a ring passes none.
                if (linetopoint != null)
                {
                    line += kmlpointtomanylinenohead(linetopoint);
                    linetopoint = "";
                }
            }
            return cr.pointandlinehead + cr.yellow4linestyle + line + cr.pointandlineend;
        }
        /// <summary>
        /// Returns one point placemark per distinct ring vertex, without a document wrapper,
        /// reading only the first coordinates element of each LinearRing placemark. A ring 1,1 2,2
        /// 3,3 1,1 on one line gives three points.
        /// </summary>
        public string kmllinearringtopoint(string kmltext)
        {
            int m = 0;
            int l = 0;
            linetopoint = null;

            Regex rgPlacemark = new Regex(@"<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection MatchPlacemark = rgPlacemark.Matches(kmltext);
            string matchtxt;
            Regex rgLine = new Regex(@"<LinearRing>(.*?)</LinearRing>", RegexOptions.Singleline);
            foreach (Match reMPlacemark in MatchPlacemark)
            {
                matchtxt = reMPlacemark.Groups[1].Value.ToString();

                if (rgLine.Matches(matchtxt).Count != 0)
                {
                    Regex rgc = new Regex(@"<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                    MatchCollection matchc = rgc.Matches(matchtxt);

                    // The Trim is needed here. Without it, a trailing space or newline would make
                    // the last token empty, and the closing point meant to be skipped would be
                    // kept instead.
                    string[] coordlines = matchc[0].Groups[1].Value.ToString().Trim().Split(Environment.NewLine.ToCharArray());

                    for (m = 0; m < coordlines.Length; m++)
                    {
                        string[] linestring1 = coordlines[m].Split(' ');
                        // The last token of the last line is skipped: the ring's closing repeat
                        // of the first point.
                        for (l = 0; l < linestring1.Length - (m == coordlines.Length - 1 ? 1 : 0); l++)
                        {

                            if (linestring1[l].ToString() != "")
                            {
                                读取EXCEL.creatsimplepointarray creatline1 = new 读取EXCEL.creatsimplepointarray();
                                linetopoint += creatline1.creatpointplacemark("", "", "", linestring1[l].ToString());

                            }
                        }
                    }
                }
                }
                
            // linetopoint is cleared at the start, so the result holds this text's points only.
            return  linetopoint;
        }  
          //*************KML线段转换为mif格式****
         public string miffilehead = "Version   300" + Environment.NewLine + "Charset \"WindowsSimpChinese\"" + Environment.NewLine + "Delimiter \",\"" + Environment.NewLine + "CoordSys Earth Projection 1, 0" + Environment.NewLine + "Columns 1" + Environment.NewLine + "  GOOD Char(10)" + Environment.NewLine + "Data" + Environment.NewLine;
         
        /// <summary>
        /// Writes each LineString placemark as a MIF Pline record after miffilehead. Coordinates
        /// 1,2,0 3,4,0 become "Pline 2", then the lines "1 2" and "3 4", then the pen line;
        /// altitude is dropped.
        /// </summary>
        public string kmllinetomif(string kmltext)
        {
            int m = 0;
            miflinetxt = "";
            Regex rgPlacemark = new Regex(@"<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection MatchPlacemark = rgPlacemark.Matches(kmltext);
            string matchtxt;
            Regex rgLine = new Regex(@"<LineString>(.*?)</LineString>", RegexOptions.Singleline);
            foreach (Match reMPlacemark in MatchPlacemark)
            {
                matchtxt = reMPlacemark.Groups[1].Value.ToString();
                if (rgLine.Matches(matchtxt).Count != 0)
                {
                    Regex rgc = new Regex(@"<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                    MatchCollection matchc = rgc.Matches(matchtxt);
                    Regex rgn = new Regex(@"<name>(.*?)</name>", RegexOptions.Multiline);
                    MatchCollection matchn = rgn.Matches(matchtxt);
                    mifline = "";
                    // Every text line of the first coordinates element is read, one vertex per
                    // tuple.
                    string[] l = matchc[0].Groups[1].Value.ToString().Trim().Split((Environment.NewLine + " ").ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    for (m = 0; m < l.Length; m++)
                    {
                     
                            if (l[m].ToString () != "")
                            {
                                
                                // A tuple without a comma throws on linestring1POINT[1]. Tabs are
                                // not among the split characters, so they stay inside a tuple.
                                string[] linestring1POINT=l[m].Split(',');
                               
                                mifline += linestring1POINT [0]+" "+linestring1POINT[1]+Environment.NewLine;
                             }     
                }
                    // The vertex count is the tuple count, so it matches the vertex lines written.
                    // miflinetxt is a field, cleared at the start of each call.
                    miflinetxt+=creatmiflinetxt(l.Length.ToString(),mifline);
                }
            }
            // The header appears once, in front of all records. With no line, the result is the
            // header alone.
            return miffilehead+miflinetxt;
        }
        /// <summary>
        /// Vertex lines of the shape being converted. The field is rebuilt for each placemark.
        /// </summary>
        public string mifline;
        /// <summary>
        /// All Pline or Region records of the current kmllinetomif or kmllinearringtomif call.
        /// </summary>
        public string miflinetxt;
 //4）地块：region
 //Region  1
//   12 
   //   114.910173 39.210921
   //   114.910191 39.210927
   //   114.910201 39.211003
   //   114.910142 39.211016
   //   114.910128 39.210952
   //   114.910146 39.210956
   //   114.910155 39.210935
   //   114.910164 39.210941
   //   114.910175 39.210921
   //   114.910184 39.210924
   //   114.910168 39.211001
   //   114.910145 39.210991
   //    Pen (1,2,0)
   //    Brush (1,0)
        //*************KML地块转换为mif格式****
        public string kmllinearringtomif(string kmltext)
        {
            // Writes each LinearRing placemark as a one-polygon MIF Region record after
            // miffilehead. The ring's closing vertex is written like any other and counted in the
            // vertex number, so A, B, C, A gives a count of 4.
            int m = 0;
            miflinetxt = "";
            Regex rgPlacemark = new Regex(@"<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection MatchPlacemark = rgPlacemark.Matches(kmltext);
            string matchtxt;
            Regex rgLine = new Regex(@"<LinearRing>(.*?)</LinearRing>", RegexOptions.Singleline);
            foreach (Match reMPlacemark in MatchPlacemark)
            {
                matchtxt = reMPlacemark.Groups[1].Value.ToString();
                if (rgLine.Matches(matchtxt).Count != 0)
                {
                    Regex rgc = new Regex(@"<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                    MatchCollection matchc = rgc.Matches(matchtxt);
                    Regex rgn = new Regex(@"<name>(.*?)</name>", RegexOptions.Multiline);
                    MatchCollection matchn = rgn.Matches(matchtxt);
                    mifline = "";
                    // As with lines, every text line of the ring's coordinates is read.
                    string[] l = matchc[0].Groups[1].Value.ToString().Trim().Split((Environment.NewLine + " ").ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    for (m = 0; m < l.Length; m++)
                    {

                        if (l[m].ToString() != "")
                        {

                            // A tuple without a comma throws on linestring1POINT[1]. Altitude is
                            // dropped, as in kmllinetomif.
                            string[] linestring1POINT = l[m].Split(',');

                            mifline += linestring1POINT[0] + " " + linestring1POINT[1] + Environment.NewLine;
                        }
                    }
                    miflinetxt += creatmifLinearRingtxt(l.Length.ToString(), mifline);
                }
            }
            return miffilehead + miflinetxt;
        }
       
        //**********************************Access创建线段和地块线*********************************
        
        int number1;
        /// <summary>
        /// Name and description of the line or ring being stored by kmllinetoaccess or
        /// kmllinearringtoaccess. Either one becomes 无 when its element is missing.
        /// </summary>
        private string linename1, linedes;
        /// <summary>
        /// Shared helper that kmllinetomanylines and kmllinearringtomanylines use for vertex
        /// placemarks and for the document head, style and end.
        /// </summary>
        private 读取EXCEL.creatsimplepointarray cr=new 读取EXCEL.creatsimplepointarray();
        public string creatmiflinetxt(string number, string linearray)
        {
            // A Pline record is the vertex count, then one "lon lat" line per vertex, then the
            // pen. linearray must end with a newline so the pen starts on its own line; the pen
            // line ends with one so the next record starts on its own line.
            return("Pline "+number+Environment.NewLine+linearray+"    Pen (3,2,2105599)"+Environment.NewLine);
        }
        /// <summary>
        /// Builds a Region record holding one polygon: the header line, the vertex count indented
        /// on its own line, the vertex lines, then the pen and brush lines. As with
        /// creatmiflinetxt, linearray must end with a newline. For 4 vertices, the record starts
        /// with "Region  1" and then a line reading "  4".
        /// </summary>
        public string creatmifLinearRingtxt(string number, string linearray)
        {
            return ("Region  1 "+Environment.NewLine+"  " + number + Environment.NewLine + linearray + "    Pen (3,2,2105599)"+Environment.NewLine+"    Brush (2,16728128,16777215)"+Environment.NewLine);
        }
        /// <summary>
        /// Inserts one row into 线数据 per LineString placemark, holding its name, the raw text of its
        /// first coordinates element (newlines and altitudes kept) and its description. A placemark
        /// with no coordinates element throws on matchc[0].
        /// </summary>
        public void kmllinetoaccess(string kmltext, string accessname)
        {
            ACCESS连接类.ConnDbForAcccess cmd = new ACCESS连接类.ConnDbForAcccess(accessname);
            number1 = cmd.ReturnSqlResultCount("select * from 线数据") + 1;
            Excel.Application excel1 = new Excel.ApplicationClass();
            Regex rgPlacemark = new Regex(@"<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection MatchPlacemark = rgPlacemark.Matches(kmltext);
            string matchtxt;
            Regex rgLine = new Regex(@"<LineString>(.*?)</LineString>", RegexOptions.Singleline);
            foreach (Match reMPlacemark in MatchPlacemark)
            {
                matchtxt = reMPlacemark.Groups[1].Value.ToString();
                if (rgLine.Matches(matchtxt).Count != 0)
                {
                    Regex rgc = new Regex(@"<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                    MatchCollection matchc = rgc.Matches(matchtxt);
                    //名称
                    Regex rgn = new Regex(@"<name>(.*?)</name>", RegexOptions.Multiline);
                    MatchCollection matchn = rgn.Matches(matchtxt);

                    //描述文本
                    Regex rgNote = new Regex(@"<description>(.*?)</description>", RegexOptions.Multiline);
                    MatchCollection matchNote = rgNote.Matches(matchtxt);

                    if (matchn.Count != 0)
                    {
                        linename1 = matchn[0].Groups[1].Value.ToString();
                    }
                    else
                    {
                        linename1 = "无";
                    }
                    if (matchNote.Count != 0)
                    {
                        linedes  = matchNote[0].Groups[1].Value.ToString();
                    }
                    else
                    {
                        linedes = "无";
                    }
      
                    // The whole coordinates string goes into one column, so the table stores the
                    // line unparsed. sqltext doubles any apostrophes first.
                    cmd.ExeSQL("insert into 线数据(线名称,坐标集,描述文本) values('" + sqltext(linename1) + "','" + sqltext(matchc[0].Groups[1].Value.ToString()) + "','" + sqltext(linedes) + "')");

                }
            }
            excel1.Quit();

        }
        /// <summary>
        /// Works like kmllinetoaccess, but for LinearRing placemarks. It stores rows in 面数据 with
        /// the ring's name, raw coordinate text and description.
        /// </summary>
        public void kmllinearringtoaccess(string kmltext, string accessname)
        {
            ACCESS连接类.ConnDbForAcccess cmd = new ACCESS连接类.ConnDbForAcccess(accessname);
            number1 = cmd.ReturnSqlResultCount("select * from 面数据") + 1;
            
            Excel.Application excel1 = new Excel.ApplicationClass();
            Regex rgPlacemark = new Regex(@"<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
            MatchCollection MatchPlacemark = rgPlacemark.Matches(kmltext);
            string matchtxt;
            Regex rgLine = new Regex(@"<LinearRing>(.*?)</LinearRing>", RegexOptions.Singleline);
            foreach (Match reMPlacemark in MatchPlacemark)
            {
                matchtxt = reMPlacemark.Groups[1].Value.ToString();
                if (rgLine.Matches(matchtxt).Count != 0)
                {
                    Regex rgc = new Regex(@"<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                    MatchCollection matchc = rgc.Matches(matchtxt);
                    //名称
                    Regex rgn = new Regex(@"<name>(.*?)</name>", RegexOptions.Multiline);
                    MatchCollection matchn = rgn.Matches(matchtxt);

                    //描述文本
                    Regex rgNote = new Regex(@"<description>(.*?)</description>", RegexOptions.Multiline);
                    MatchCollection matchNote = rgNote.Matches(matchtxt);

                    if (matchn.Count != 0)
                    {
                        linename1 = matchn[0].Groups[1].Value.ToString();
                    }
                    else
                    {
                        linename1 = "无";
                    }
                    if (matchNote.Count != 0)
                    {
                        linedes  = matchNote[0].Groups[1].Value.ToString();
                    }
                    else
                    {
                        linedes = "无";
                    }

                    cmd.ExeSQL("insert into 面数据(面名称,坐标集,描述文本) values('" + sqltext(linename1) + "','" + sqltext(matchc[0].Groups[1].Value.ToString()) + "','" + sqltext(linedes) + "')");

                }
            }
            excel1.Quit();
        }

        //***********************KML线段线面转换为Excel数据格式

	    ///******************KML线转换为Excel XYZ数据--模式1*****************
         public void kmllinearringtoexcel(string kmltext)
         {
             // Uses the same sheet layout as kmllinetoexcel, but for LinearRing placemarks: a name
             // row, then one row per vertex with longitude, latitude and altitude in columns A to
             // C. The closing repeat of the first vertex gets its own row, so a ring with 4
             // distinct vertices fills 5 vertex rows.
             int m = 0;
             int p = 0;//记录外部循环次数
             int n = 1;
             Excel.Application excel1 = new Excel.ApplicationClass();
             excel1.Application.Workbooks.Add(true);
             excel1.Visible = true;
             Regex rgPlacemark = new Regex(@"<Placemark>(.*?)</Placemark>", RegexOptions.Singleline);
             MatchCollection MatchPlacemark = rgPlacemark.Matches(kmltext);
             string matchtxt;
             Regex rgLine = new Regex(@"<LinearRing>(.*?)</LinearRing>", RegexOptions.Singleline);
             foreach (Match reMPlacemark in MatchPlacemark)
             {
                 matchtxt = reMPlacemark.Groups[1].Value.ToString();
                 if (rgLine.Matches(matchtxt).Count != 0)
                 {
                     // Singleline lets the ring's coordinates span several lines.
                     Regex rgc = new Regex(@"<coordinates>(.*?)</coordinates>", RegexOptions.Singleline);
                     MatchCollection matchc = rgc.Matches(matchtxt);
                     Regex rgn = new Regex(@"<name>(.*?)</name>", RegexOptions.Multiline);
                     MatchCollection matchn = rgn.Matches(matchtxt);

                     foreach (Match reMC in matchc)
                     {


                         if (matchn.Count != 0)
                         {
                             excel1.Cells[n, 1] = matchn[0].Groups[1].ToString();
                             n++;
                         }
                         else
                         {
                             n++;
                         }

                         // \r and \n are split separately, and the test below drops the empty
                         // pieces and the empty tokens from repeated spaces.
                         string[] l = reMC.Groups[1].Value.ToString().Trim().Split(Environment.NewLine.ToCharArray());

                         for (m = 0; m < l.Length; m++)
                         {
                             string[] linestring1 = l[m].Split(' ');
                             for (int i = 0; i < linestring1.Length; i++)
                             {

                                 if (linestring1[i].ToString() != "")
                                 {
                                     string[] linestring1POINT = linestring1[i].Split(',');

                                     excel1.Cells[n, 1] = linestring1POINT[0];
                                     excel1.Cells[n, 2] = linestring1POINT[1];
                                     // A 2-part tuple "lon,lat" leaves column 3 empty.
                                     if (linestring1POINT.Length > 2)
                                     {
                                         excel1.Cells[n, 3] = linestring1POINT[2];
                                     }
                                     n++;
                                 }
                             }
                         }
                     }
                 }
                 p++;
             }
         }   
    }
}
