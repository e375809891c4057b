using System;
using System.IO;
using System.Windows.Forms;
using AspNet40;
using AspNet40.WebServer;

namespace Example
{
    /// <summary>
    /// Does the hosting program's part: Example.exe &lt;site folder&gt; &lt;root url&gt; shows the details
    /// window and, once it closes, the settings dialog.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            global.WebPath = Path.GetFullPath(args[0]).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            global.RootUrl = args[1];
            new WebDetails().ShowDialog();
            new SetAspnet().ShowDialog();
        }
    }
}
