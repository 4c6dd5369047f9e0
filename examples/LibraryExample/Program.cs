using System;
using System.IO;
using System.Windows.Forms;
using GMap.NET;

namespace LibraryExample
{
    /// <summary>
    /// Runs the library parts on a KML file given on the command line, then opens the icon picker
    /// over an opener window: choosing an icon and pressing 确定 prints the icon it set.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string kml = File.ReadAllText(args[0]);
            WindowsApplication1.KML转换类 convert = new WindowsApplication1.KML转换类();
            Console.WriteLine("points: " + convert.numberofpoint(kml) + ", lines: " + convert.numberofline(kml));
            Console.WriteLine("MIF of the points:" + Environment.NewLine + convert.kmlpointtomif(kml));
            Console.WriteLine("points as one line: " + convert.kmlpointtoline(kml));

            大奇地图.linebuffer buffer = new 大奇地图.linebuffer(kml);
            Console.WriteLine("buffer KML: " + buffer.BufferPolygotokml());
            if (buffer.lineCoordinate.Count > 0)
            {
                DotSpatial.Topology.Coordinate first = buffer.lineCoordinate[0][0];
                Console.WriteLine("first vertex in buffer: " + buffer.isPointInThisLineBuffer(first.X, first.Y));
                Console.WriteLine("1 degree away in buffer: " + buffer.isPointInThisLineBuffer(first.X + 1, first.Y));
            }

            PointLatLng center = new PointLatLng(30, 120);
            Console.WriteLine("circle points: " + 大奇地图.CirclePolygon.getlistfromcenterAndradius(center, 0.01).Count);
            Console.WriteLine("tile (430, 200) at zoom 10 in Baidu: (" + 大奇地图.GoogleToBaidu.googleToBaiduX(430, 10) + ", " + 大奇地图.GoogleToBaidu.googleToBaiduY(200, 10) + ")");

            EXCEL转KML通用版本.Form2 opener = new EXCEL转KML通用版本.Form2();
            KMLPOINTDIALOGABC.IconSetting picker = new KMLPOINTDIALOGABC.IconSetting();
            picker.GetForm(opener);
            picker.FormClosed += delegate
            {
                Console.WriteLine("icon set: " + (opener.NormalIcon.BackgroundImage == null ? "none" : opener.NormalIcon.BackgroundImage.Tag));
                opener.Close();
            };
            opener.Shown += delegate { picker.Show(opener); };
            Application.Run(opener);
        }
    }
}
