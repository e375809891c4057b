/*
 * Checks the site details window: it stays hidden until shown, then fills in from global and from
 * the System.Web assembly. It also hands its address to the opener, closes through its X link, and
 * follows a drag of its body, as the settings dialog does too. The drag case needs xdotool and an
 * X display, and the opener case needs a stub xdg-open on the PATH.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AspNet40.WebServer;
using Xunit;

namespace AspNet40.Tests
{
    public class WebDetailsTests : SiteTest
    {
        [Fact]
        public void HiddenWhenMadeAndShowsTheSiteWhenShown()
        {
            using (WebDetails details = new WebDetails())
            {
                Assert.False(details.Visible);
                details.Show();
                // The expected version is System.Web's file version when that attribute is
                // present, else its assembly version.
                Assembly web = typeof(System.Web.UI.Page).Assembly;
                AssemblyFileVersionAttribute file = (AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(web, typeof(AssemblyFileVersionAttribute));
                Assert.Equal(global.RootUrl, Field<LinkLabel>(details, "lb_RootUrl").Text);
                Assert.Equal(this.site, Field<TextBox>(details, "mxTbDir").Text);
                Assert.Equal(file != null ? file.Version : web.GetName().Version.ToString(), Field<TextBox>(details, "mxTB_Ver").Text);
            }
        }

        [Fact]
        public void ClickingTheUrlHandsItToTheOpener()
        {
            // Four levels up from the test output folder; putting stubs first on PATH makes
            // xdg-open resolve to the stub there.
            string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs"));
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + path);
            // The stub is expected to write each address it gets to this file.
            Environment.SetEnvironmentVariable("XDG_OPEN_LOG", this.site + "opened.txt");
            try
            {
                using (WebDetails details = new WebDetails())
                {
                    details.Show();
                    LinkLabel url = Field<LinkLabel>(details, "lb_RootUrl");
                    Raise(details, "lb_RootUrl_LinkClicked", new LinkLabelLinkClickedEventArgs(url.Links[0]));
                }
                // Process.Start does not wait for the opener, so this polls up to 50 times at 100
                // ms, five seconds in all.
                for (int i = 0; i < 50 && !File.Exists(this.site + "opened.txt"); i++)
                    Thread.Sleep(100);
                Assert.Equal(new[] { global.RootUrl }, File.ReadAllLines(this.site + "opened.txt"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Environment.SetEnvironmentVariable("XDG_OPEN_LOG", null);
            }
        }

        [Fact]
        public void TheXLinkCloses()
        {
            using (WebDetails details = new WebDetails())
            {
                details.Show();
                LinkLabel x = Field<LinkLabel>(details, "linkLabel1");
                Raise(details, "linkLabel1_LinkClicked", new LinkLabelLinkClickedEventArgs(x.Links[0]));
                Assert.True(details.IsDisposed);
            }
        }

        [Fact]
        public void EachWindowFollowsADragOfItsBody()
        {
            foreach (Form form in new Form[] { new WebDetails(), new SetAspnet() })
            {
                using (form)
                {
                    form.Show();
                    // Lets the shown form settle its position before the start point is read.
                    Application.DoEvents();
                    Point start = form.Location;
                    Drag(form, 40, 30);
                    // The window must move by exactly the drag offset, 40 by 30.
                    Assert.Equal(new Point(start.X + 40, start.Y + 30), form.Location);
                }
            }
        }
    }
}
