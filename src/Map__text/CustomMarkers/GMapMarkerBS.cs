/*
 * Defines a map marker that draws a bitmap with its top-left at the marker's local position. Each
 * constructor chooses the bitmap in a different way: a fixed default file, a bitmap passed in by
 * the caller, or a name that is looked up in the startup icon folder, downloaded into a shapes
 * cache when it is an http: address, or else replaced with a fixed shape image. Every constructor
 * then sets Size from the bitmap, so the marker has a hit area, and sets a hover tooltip that
 * contains the ID.
 */
using GMap.NET;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;
using KML处理专家;
using System;
using System.Linq;
using System.Net;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using Excel = Microsoft.Office.Interop.Excel;
using EXCEL = Microsoft.Office.Interop.Excel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.UserModel;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
namespace Map__text.CustomMarkers
{
    public  class GMapMarkerBS : GMapMarker
    {
        public Bitmap myBitmap;
        public int ID;
        public GMapRoute pointinroute;
        public string IconPath;
        public DataRow attributeDr;//绑定图标的属性
        public  GMapMarkerBS(PointLatLng p, int thisID)
            : base(p)
        {
            // This relative path is resolved against the current working directory, not the
            // startup path, and Bitmap.FromFile keeps the file locked while the image is alive.
            myBitmap=(Bitmap)Bitmap.FromFile("defaultIcon.png");
            ID = thisID;
            ToolTipText = "测试基站" + ID;
            this.ToolTipMode = MarkerTooltipMode.OnMouseOver;
            // do not forget set Size of the marker
            // if you do, there will be no hit area :}
            Size = myBitmap.Size;
            // The negative half-size offset centres the image on the point; for example, a 32x24
            // bitmap gives an offset of (-16, -12).
            Offset = new Point(-Size.Width / 2, -Size.Height / 2);
        }

        public GMapMarkerBS(PointLatLng p, Bitmap thisBitmap , int thisID)
            : base(p)
        {
            ID = thisID;
            ToolTipText = "测试基站" + ID;
            this.ToolTipMode = MarkerTooltipMode.OnMouseOver;
            // The caller's bitmap object is stored by reference.
            myBitmap = thisBitmap;
            // do not forget set Size of the marker
            // if you do, there will be no hit area :}
            Size = myBitmap.Size;
            Offset = new Point(-Size.Width / 2, -Size.Height / 2);
        }
        public GMapMarkerBS(PointLatLng p, string bitmapName, int thisID)
            : base(p)
        {
            ID = thisID;
            // IconPath keeps the name exactly as it was passed, before any of the path resolution
            // below.
            IconPath = bitmapName;
            ToolTipText = "测试基站" + ID;
            this.ToolTipMode = MarkerTooltipMode.OnMouseOver;
            string considerPath = "";
            try //考虑到图标可能在文件夹内被修改了
            {
               // The search writes any match into considerPath; if it throws, the exception is
               // swallowed and considerPath stays empty.
               KML处理专家.myfilesearch.SearchFile(Path.Combine(System.Windows.Forms.Application.StartupPath, "图标"), bitmapName, ref considerPath);

            }
            catch
            {

            }
            // An empty or whitespace-only result means the search found nothing, so the name is
            // handled directly.
            if (considerPath.Trim() == "")
            {
                if (bitmapName.StartsWith("http:"))
                {
                    // The cached file name is the last '/' segment, so an address ending in
                    // /icons/pin.png gives pin.png.
                    string filename = bitmapName.Split('/').Last();
                    string[] filenames = { System.Windows.Forms.Application.StartupPath, @"\", "图标", @"\", "shapes", @"\", filename };
                    // The file is downloaded only when it is not already cached, so later markers
                    // with the same address load it from disk.
                    if (File.Exists(string.Concat(filenames)) == false)
                    {
                        using (WebClient myWebclient = new WebClient()) myWebclient.DownloadFile(bitmapName, string.Concat(System.Windows.Forms.Application.StartupPath, @"\", "图标", @"\", "shapes", @"\", filename));

                        myBitmap = (Bitmap)Bitmap.FromFile(Path.Combine(System.Windows.Forms.Application.StartupPath, "图标", "shapes", filename));
                    }
                    else
                    {
                        myBitmap = (Bitmap)Bitmap.FromFile(Path.Combine(System.Windows.Forms.Application.StartupPath, "图标", "shapes", filename));
                    }
                }
                else
                {
                // A name that is not an http: address and was not found in the folder falls back
                // to this fixed image.
                bitmapName = Path.Combine(System.Windows.Forms.Application.StartupPath, "图标", "shapes", "placemark_circle_highlight.png");
                    myBitmap = (Bitmap)Bitmap.FromFile(@bitmapName);
                }
            }
            else
            {
                   bitmapName = considerPath;
                   myBitmap = (Bitmap)Bitmap.FromFile(@bitmapName);
               } 

            // do not forget set Size of the marker
            // if you do, there will be no hit area :}
            Size = myBitmap.Size;
            Offset = new Point(-Size.Width / 2, -Size.Height / 2);
        }

        /// <summary>
        /// Opens the file as an image and disposes it at once; any exception, such as a missing or
        /// non-image file, returns false.
        /// </summary>
        public bool IsImage(string path)
        {
            try
            {
                Image.FromFile(path).Dispose();

                return true;
            }
            catch (Exception)
            {

                return false;
            }
        }

        /// <summary>
        /// 绘制标记
        /// </summary>
        /// <param name="g"></param>
        public override void OnRender(Graphics g)
        {
            // Draws the bitmap at its own pixel size.
            g.DrawImage(this.myBitmap, new Rectangle( LocalPosition.X, this.LocalPosition.Y, myBitmap.Width, myBitmap.Height));
        }
    }
}
