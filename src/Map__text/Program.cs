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
            Application.ThreadException += Application_ThreadException;
            Application.Run(new 林业病虫害地理信息系统());
        }

        /// <summary>
        /// An exception that leaves a window's event handler shows the framework's error dialog, as
        /// on .NET Framework: Abort (Quit) ends the program, Ignore (Continue) goes on with it.
        /// </summary>
        static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            using (ThreadExceptionDialog dialog = new ThreadExceptionDialog(e.Exception))
            {
                if (dialog.ShowDialog() == DialogResult.Abort)
                {
                    Application.Exit();
                }
            }
        }
    }
}
