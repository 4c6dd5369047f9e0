using System;
using System.Windows.Forms;

namespace Map__text
{
    static class Program
    {
        /// <summary>
        /// Starts the program with the map window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new 林业病虫害地理信息系统());
        }
    }
}
