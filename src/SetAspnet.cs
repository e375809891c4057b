/*
 * Settings dialog for a fixed server port and a folder right-click menu entry. On load it fills
 * the port box from bin\AspNet40.ini under global.WebPath, and ticks the checkbox when the
 * Directory\shell\AspNet40 key holds the expected caption. Leaving the port box warns about a bad
 * value. The OK button checks the port again, writes or deletes the ini file, and restarts the
 * application when a port was written. It then creates or removes the registry entry to match the
 * checkbox, and closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using LR;
using AspNet40.WebServer;

namespace AspNet40
{
    public class SetAspnet : System.Windows.Forms.Form
    {
        private IContainer components;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tB_Prot;
        private System.Windows.Forms.Button btn_OK;
        private AspNet40.WebServer.UIComponents.MxLabel mxLabel1;
        /// <summary>
        /// The designer hides this checkbox, so its state comes only from the registry check in
        /// SetAspnet_Load.
        /// </summary>
        private System.Windows.Forms.CheckBox mxCB_Reg;

        public SetAspnet()
        {
            this.InitializeComponent();
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            // An empty box means no fixed port, so the ini file is removed rather than kept with
            // an old value.
            if (String.IsNullOrEmpty(this.tB_Prot.Text) && File.Exists(global.WebPath + "bin\\AspNet40.ini"))
                File.Delete(global.WebPath + "bin\\AspNet40.ini");
            if (!String.IsNullOrEmpty(this.tB_Prot.Text))
            {
                // A port that tB_Prot_Leave warns of is not saved: the box takes the focus back to be fixed.
                Int32 p;
                // Text that is not a number, too long for Int32, or outside 1–65535 (for example 0
                // or 70000) ends the click here, and neither the file nor the registry is touched.
                if (!Int32.TryParse(this.tB_Prot.Text, out p) || p < 1 || p > 65535)
                {
                    this.tB_Prot.Focus();
                    return;
                }
                // Passing false overwrites any earlier port, and the text is stored exactly as
                // SetAspnet_Load reads it back.
                StreamWriter sw = new StreamWriter(global.WebPath + "bin\\AspNet40.ini", false, Encoding.UTF8);
                sw.Write(this.tB_Prot.Text);
                sw.Close();
                Application.Restart();
            }
            try
            {
                // Any failure in either branch is swallowed and the dialog still closes. This
                // covers a missing key, where OpenSubKey returns null, and no write access to
                // HKEY_CLASSES_ROOT.
                if (mxCB_Reg.Checked)
                {
                    RegistryKey shell = Registry.ClassesRoot.OpenSubKey("Directory\\shell\\", true);
                    RegistryKey entry = shell.CreateSubKey("AspNet40");
                    // SetAspnet_Load compares against this same caption to tick the checkbox, so
                    // both must change together.
                    entry.SetValue("", "在此启动 AspNet4.0 服务器");
                    RegistryKey command = entry.CreateSubKey("command");
                    command.SetValue("", "\"C:\\WINDOWS\\system32\\AspNet40.EXE\" \"%1\"");
                    command.Close();
                    entry.Close();
                    shell.Close();
                }
                else
                {
                    RegistryKey entry = Registry.ClassesRoot.OpenSubKey("Directory\\shell\\AspNet40", true);
                    // DeleteSubKey refuses a key that still has subkeys, so command must go before
                    // AspNet40.
                    entry.DeleteSubKey("command");
                    entry.Close();
                    RegistryKey shell = Registry.ClassesRoot.OpenSubKey("Directory\\shell", true);
                    shell.DeleteSubKey("AspNet40");
                    shell.Close();
                }
            }
            catch { ;}
            this.Close();
        }

        private void SetAspnet_MouseDown(object sender, MouseEventArgs e)
        {
            WindowAPI.MouseMoveWindow(this.Handle);
        }

        private void SetAspnet_Load(object sender, EventArgs e)
        {
            if (File.Exists(global.WebPath + "bin\\AspNet40.ini"))
            {
                try
                {
                    StreamReader sr = new StreamReader(global.WebPath + "bin\\AspNet40.ini", Encoding.UTF8);
                    this.tB_Prot.Text = sr.ReadToEnd();
                    sr.Close();
                }
                catch { ;}
            }
            try
            {
                RegistryKey tmpReg = Registry.ClassesRoot.OpenSubKey("Directory\\shell\\AspNet40");
                // GetValue(null) reads the key's default value. A missing key leaves tmpReg null,
                // the exception is caught, and the box stays unchecked.
                if (tmpReg.GetValue(null).ToString().Trim() == "在此启动 AspNet4.0 服务器")
                    mxCB_Reg.Checked = true;
                tmpReg.Close();
            }
            catch { ;}
        }

        private void tB_Prot_Leave(object sender, EventArgs e)
        {
            // Empty text means no fixed port. "abc" makes Convert.ToInt32 throw into the catch,
            // and "70000" parses but fails the range test; both reach the message.
            if (!String.IsNullOrEmpty(this.tB_Prot.Text))
            {
                try
                {
                    Int32 p = Convert.ToInt32(this.tB_Prot.Text);
                    if (p >= 1 && p <= 65535)
                        return;
                }
                catch { ;}
                MessageBox.Show("端口只能是 1 ~ 65535 之间的数字，并且还不能被占用！");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.tB_Prot = new System.Windows.Forms.TextBox();
            this.btn_OK = new System.Windows.Forms.Button();
            this.mxCB_Reg = new System.Windows.Forms.CheckBox();
            this.mxLabel1 = new AspNet40.WebServer.UIComponents.MxLabel();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(37, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "固定端口：";
            // 
            // tB_Prot
            // 
            this.tB_Prot.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tB_Prot.Location = new System.Drawing.Point(99, 21);
            this.tB_Prot.MaxLength = 6;
            this.tB_Prot.Name = "tB_Prot";
            this.tB_Prot.Size = new System.Drawing.Size(66, 21);
            this.tB_Prot.TabIndex = 1;
            this.tB_Prot.Leave += new System.EventHandler(this.tB_Prot_Leave);
            // 
            // btn_OK
            // 
            this.btn_OK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_OK.Location = new System.Drawing.Point(259, 90);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(75, 22);
            this.btn_OK.TabIndex = 3;
            this.btn_OK.Text = "确定";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // mxCB_Reg
            // 
            this.mxCB_Reg.AutoSize = true;
            this.mxCB_Reg.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.mxCB_Reg.Location = new System.Drawing.Point(39, 58);
            this.mxCB_Reg.Name = "mxCB_Reg";
            this.mxCB_Reg.Size = new System.Drawing.Size(256, 16);
            this.mxCB_Reg.TabIndex = 5;
            this.mxCB_Reg.Text = "添加 Asp.Net微型服务器 到文件夹右键菜单";
            this.mxCB_Reg.UseVisualStyleBackColor = true;
            this.mxCB_Reg.Visible = false;
            // 
            // mxLabel1
            // 
            this.mxLabel1.AutoSize = true;
            this.mxLabel1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.mxLabel1.Location = new System.Drawing.Point(186, 27);
            this.mxLabel1.Name = "mxLabel1";
            this.mxLabel1.Size = new System.Drawing.Size(161, 12);
            this.mxLabel1.TabIndex = 4;
            this.mxLabel1.Text = "注意：端口号为空则不固定！";
            // 
            // SetAspnet
            // 
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(377, 123);
            this.Controls.Add(this.mxCB_Reg);
            this.Controls.Add(this.mxLabel1);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.tB_Prot);
            this.Controls.Add(this.label1);
            this.Name = "SetAspnet";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "设置AspNet";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.SetAspnet_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SetAspnet_MouseDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
