/*
 * Drives the port and folder-menu settings dialog through its private controls. It checks what the
 * dialog reads on load and what OK writes: the UTF-8 port file under the site's bin folder, and a
 * Directory shell key under HKEY_CLASSES_ROOT. The saving case runs in its own AppDomain, because
 * a saved port leads to Application.Restart. The site path goes into that domain, and the thrown
 * exception's type name comes back out, through domain data.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using AspNet40.WebServer;
using Microsoft.Win32;
using Xunit;

namespace AspNet40.Tests
{
    public class SetAspnetTests : SiteTest
    {
        /// <summary>
        /// Default value given to the AspNet40 shell key, so the dialog finds the menu entry in
        /// place and shows its box checked.
        /// </summary>
        private const string Caption = "在此启动 AspNet4.0 服务器";

        [Fact]
        public void LoadShowsTheSavedPort()
        {
            File.WriteAllText(this.ini, "8081", Encoding.UTF8);
            using (SetAspnet dialog = new SetAspnet())
            {
                dialog.Show();
                Assert.Equal("8081", Field<TextBox>(dialog, "tB_Prot").Text);
            }
        }

        [Fact]
        public void SavingAPortWritesTheFileAndAsksForARestart()
        {
            // Reuses the current setup so the new domain loads the same assemblies from the same
            // folder.
            AppDomain domain = AppDomain.CreateDomain("restart", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // Static fields are per domain, so the site path must be passed in for
                // SaveInOwnDomain to set global.WebPath there.
                domain.SetData("site", this.site);
                domain.DoCallBack(SaveInOwnDomain);
                // Only the type name crosses back, as a string; if nothing was thrown, GetData
                // gives null and the assertion fails.
                Assert.Equal(typeof(NotSupportedException).Name, domain.GetData("thrown"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
            byte[] bytes = File.ReadAllBytes(this.ini);
            // EF BB BF is the UTF-8 byte order mark; the port text must follow it with no newline.
            Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, new[] { bytes[0], bytes[1], bytes[2] });
            Assert.Equal("9090", Encoding.UTF8.GetString(bytes, 3, bytes.Length - 3));
        }

        /// <summary>
        /// Application.Restart has no entry assembly to start in a second domain, so it throws
        /// once the lines before it have run.
        /// </summary>
        private static void SaveInOwnDomain()
        {
            global.WebPath = (string)AppDomain.CurrentDomain.GetData("site");
            using (SetAspnet dialog = new SetAspnet())
            {
                dialog.Show();
                try
                {
                    // A port out of range is not saved; the dialog stays for the next one.
                    Field<TextBox>(dialog, "tB_Prot").Text = "65536";
                    // With 65536 the click must neither save nor restart, or the second value
                    // would never be reached.
                    Field<Button>(dialog, "btn_OK").PerformClick();
                    Field<TextBox>(dialog, "tB_Prot").Text = "9090";
                    Field<Button>(dialog, "btn_OK").PerformClick();
                }
                catch (Exception ex)
                {
                    // Application.Restart is expected to throw here after the file is written; the
                    // caught type name is left for the outer test.
                    AppDomain.CurrentDomain.SetData("thrown", ex.GetType().Name);
                }
            }
        }

        [Fact]
        public void AnEmptyBoxDeletesTheFileAndCloses()
        {
            File.WriteAllText(this.ini, "8081", Encoding.UTF8);
            using (SetAspnet dialog = new SetAspnet())
            {
                dialog.Show();
                // An empty port means removing the saved setting rather than writing an empty
                // file.
                Field<TextBox>(dialog, "tB_Prot").Text = "";
                Field<Button>(dialog, "btn_OK").PerformClick();
                Assert.False(File.Exists(this.ini));
                Assert.True(dialog.IsDisposed);
            }
        }

        [Fact]
        public void LeavingTheBoxWarnsOfABadPortAndKeepsTheText()
        {
            using (SetAspnet dialog = new SetAspnet())
            {
                dialog.Show();
                TextBox box = Field<TextBox>(dialog, "tB_Prot");
                // One value above the range, zero below it, and one with a non-digit.
                foreach (string text in new[] { "65536", "0", "80a" })
                {
                    box.Text = text;
                    Assert.Single(MessageBoxes(dialog, () => Raise(dialog, "tB_Prot_Leave", EventArgs.Empty)), "端口只能是 1 ~ 65535 之间的数字，并且还不能被占用！");
                    Assert.Equal(text, box.Text);
                }
                // The top of the range passes with no box shown.
                box.Text = "65535";
                Assert.Empty(MessageBoxes(dialog, () => Raise(dialog, "tB_Prot_Leave", EventArgs.Empty)));
            }
        }

        [Fact]
        public void TheFolderMenuEntryIsReadWrittenAndDeleted()
        {
            // Records the highest key that did not exist yet, Directory or Directory\shell, or
            // null when both did, so cleanup removes only what this test made.
            string created = Registry.ClassesRoot.OpenSubKey("Directory") == null ? "Directory"
                : Registry.ClassesRoot.OpenSubKey("Directory\\shell") == null ? "Directory\\shell" : null;
            RegistryKey shell = Registry.ClassesRoot.CreateSubKey("Directory\\shell");
            try
            {
                shell.CreateSubKey("AspNet40").SetValue("", Caption);
                using (SetAspnet dialog = new SetAspnet())
                {
                    dialog.Show();
                    Assert.True(Field<CheckBox>(dialog, "mxCB_Reg").Checked);
                    Field<Button>(dialog, "btn_OK").PerformClick();
                }
                using (RegistryKey entry = Registry.ClassesRoot.OpenSubKey("Directory\\shell\\AspNet40\\command"))
                {
                    // OK with the box checked rewrites the command value to this exact string.
                    Assert.Equal("\"C:\\WINDOWS\\system32\\AspNet40.EXE\" \"%1\"", entry.GetValue(""));
                }

                using (SetAspnet dialog = new SetAspnet())
                {
                    dialog.Show();
                    Field<CheckBox>(dialog, "mxCB_Reg").Checked = false;
                    Field<Button>(dialog, "btn_OK").PerformClick();
                }
                // Unchecking and saving removes the whole AspNet40 key, not just its command.
                Assert.Null(Registry.ClassesRoot.OpenSubKey("Directory\\shell\\AspNet40"));
            }
            finally
            {
                if (shell.OpenSubKey("AspNet40") != null)
                    shell.DeleteSubKeyTree("AspNet40");
                shell.Close();
                if (created != null)
                    Registry.ClassesRoot.DeleteSubKeyTree(created);
            }
        }
    }
}
