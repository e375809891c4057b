using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AspNet40.WebServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AspNet40.Tests
{
    /// <summary>
    /// Sets global as the hosting program does, on a fresh site folder with bin/, and reaches the
    /// dialogs' private controls and handlers the way their own events do.
    /// </summary>
    public abstract class SiteTest : IDisposable
    {
        protected readonly string site;
        protected readonly string ini;

        protected SiteTest()
        {
            this.site = Path.Combine(Path.GetTempPath(), "aspnet40-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(this.site + "bin");
            this.ini = Path.Combine(this.site, "bin", "AspNet40.ini");
            global.WebPath = this.site;
            global.RootUrl = "http://localhost:8123/";
        }

        public void Dispose()
        {
            Directory.Delete(this.site, true);
        }

        protected static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        protected static void Raise(object form, string handler, EventArgs e)
        {
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, e });
        }

        /// <summary>
        /// Runs the action and returns the text of each message box it shows, closing each one.
        /// </summary>
        protected static List<string> MessageBoxes(Form owner, Action action)
        {
            List<string> shown = new List<string>();
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    foreach (Form box in Application.OpenForms)
                    {
                        if (box != owner)
                        {
                            shown.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                            box.Close();
                            break;
                        }
                    }
                };
                timer.Start();
                action();
            }
            return shown;
        }

        /// <summary>
        /// Drags the form's body by (dx, dy) with xdotool, pumping the form's events meanwhile.
        /// </summary>
        protected static void Drag(Form form, int dx, int dy)
        {
            Point from = form.PointToScreen(new Point(form.ClientSize.Width - 20, form.ClientSize.Height - 10));
            string args = String.Format("mousemove {0} {1} sleep 0.3 mousedown 1 sleep 0.3 mousemove {2} {3} sleep 0.3 mousemove {4} {5} sleep 0.3 mouseup 1",
                from.X, from.Y, from.X + dx / 2, from.Y + dy / 2, from.X + dx, from.Y + dy);
            using (Process xdotool = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false }))
            {
                while (!xdotool.HasExited)
                    Application.DoEvents();
            }
            Application.DoEvents();
        }
    }
}
