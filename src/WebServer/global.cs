namespace AspNet40.WebServer
{
    /// <summary>
    /// Values that the program hosting the dialogs sets before it shows them.
    /// </summary>
    public static class global
    {
        /// <summary>
        /// The site folder, ending with a directory separator.
        /// </summary>
        public static string WebPath;

        /// <summary>
        /// The address the site is served at.
        /// </summary>
        public static string RootUrl;
    }
}
