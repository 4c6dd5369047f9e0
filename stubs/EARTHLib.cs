// Stand-in for Google Earth's COM interface EARTHLib (a host program, not rebuilt here): it
// prints the file it is handed and whether that file exists, and has no window.
using System;
using System.IO;

namespace EARTHLib
{
    public class ApplicationGEClass
    {
        public void OpenKmlFile(string fileName, int suppressMessages)
        {
            Console.WriteLine("Google Earth: OpenKmlFile " + fileName + (File.Exists(fileName) ? " (exists)" : " (missing)"));
        }

        public int GetMainHwnd()
        {
            return 0;
        }
    }
}
