using System;
using System.Diagnostics;

namespace AspNet40.WebServer
{
    /// <summary>
    /// Calls that the server's forms make outside the program.
    /// </summary>
    public static class WebServerForm_DAL
    {
        /// <summary>
        /// Opens the address in the default browser. On Unix the address goes to xdg-open by name.
        /// </summary>
        public static void OpenStart(string url)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start("xdg-open", url);
            else
                Process.Start(url);
        }
    }
}
