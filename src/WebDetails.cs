/*
 * Read-only details window showing the site's root URL and physical path from global. It also
 * shows the file version of the assembly that holds System.Web.UI.Page. Clicking the URL passes it
 * to WebServerForm_DAL.OpenStart, the "X" link closes the window, and a mouse press on the form
 * goes to WindowAPI.MouseMoveWindow.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using LR;
using AspNet40.WebServer.UIComponents;
using AspNet40.WebServer;

namespace AspNet40
{
    public class WebDetails : AspNet40.WebServer.UIComponents.MxForm
    {
        private IContainer components;

        private MxLabel mxLbRootUrl;

        private MxLabel mxLbDir;
        private MxTextBox mxTbDir;
        private MxTextBox mxTB_Ver;
        private MxLabel mxLb_Ver;
        private LinkLabel lb_RootUrl;
        private LinkLabel linkLabel1;


        #region Windows 窗体设计器生成的代码

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lb_RootUrl = new System.Windows.Forms.LinkLabel();
            this.mxLbRootUrl = new AspNet40.WebServer.UIComponents.MxLabel();
            this.mxLbDir = new AspNet40.WebServer.UIComponents.MxLabel();
            this.mxTbDir = new AspNet40.WebServer.UIComponents.MxTextBox();
            this.mxTB_Ver = new AspNet40.WebServer.UIComponents.MxTextBox();
            this.mxLb_Ver = new AspNet40.WebServer.UIComponents.MxLabel();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // lb_RootUrl
            // 
            this.lb_RootUrl.AutoSize = true;
            this.lb_RootUrl.Location = new System.Drawing.Point(103, 25);
            this.lb_RootUrl.Name = "lb_RootUrl";
            this.lb_RootUrl.Size = new System.Drawing.Size(47, 12);
            this.lb_RootUrl.TabIndex = 3;
            this.lb_RootUrl.TabStop = true;
            this.lb_RootUrl.Text = "RootUrl";
            this.lb_RootUrl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lb_RootUrl_LinkClicked);
            // 
            // mxLbRootUrl
            // 
            this.mxLbRootUrl.AutoSize = true;
            this.mxLbRootUrl.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.mxLbRootUrl.Location = new System.Drawing.Point(26, 25);
            this.mxLbRootUrl.Name = "mxLbRootUrl";
            this.mxLbRootUrl.Size = new System.Drawing.Size(71, 12);
            this.mxLbRootUrl.TabIndex = 4;
            this.mxLbRootUrl.Text = "程序根URL：";
            // 
            // mxLbDir
            // 
            this.mxLbDir.AutoSize = true;
            this.mxLbDir.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.mxLbDir.Location = new System.Drawing.Point(26, 62);
            this.mxLbDir.Name = "mxLbDir";
            this.mxLbDir.Size = new System.Drawing.Size(65, 12);
            this.mxLbDir.TabIndex = 5;
            this.mxLbDir.Text = "物理路径：";
            // 
            // mxTbDir
            // 
            this.mxTbDir.BackColor = System.Drawing.Color.White;
            this.mxTbDir.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mxTbDir.Location = new System.Drawing.Point(105, 58);
            this.mxTbDir.Name = "mxTbDir";
            this.mxTbDir.ReadOnly = true;
            this.mxTbDir.Size = new System.Drawing.Size(294, 21);
            this.mxTbDir.TabIndex = 6;
            // 
            // mxTB_Ver
            // 
            this.mxTB_Ver.BackColor = System.Drawing.Color.White;
            this.mxTB_Ver.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mxTB_Ver.Location = new System.Drawing.Point(105, 99);
            this.mxTB_Ver.Name = "mxTB_Ver";
            this.mxTB_Ver.ReadOnly = true;
            this.mxTB_Ver.Size = new System.Drawing.Size(84, 21);
            this.mxTB_Ver.TabIndex = 8;
            // 
            // mxLb_Ver
            // 
            this.mxLb_Ver.AutoSize = true;
            this.mxLb_Ver.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.mxLb_Ver.Location = new System.Drawing.Point(26, 104);
            this.mxLb_Ver.Name = "mxLb_Ver";
            this.mxLb_Ver.Size = new System.Drawing.Size(65, 12);
            this.mxLb_Ver.TabIndex = 7;
            this.mxLb_Ver.Text = ".NET版本：";
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(413, 9);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(11, 12);
            this.linkLabel1.TabIndex = 9;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "X";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // WebDetails
            // 
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(444, 152);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.mxTB_Ver);
            this.Controls.Add(this.mxLb_Ver);
            this.Controls.Add(this.mxTbDir);
            this.Controls.Add(this.mxLbDir);
            this.Controls.Add(this.mxLbRootUrl);
            this.Controls.Add(this.lb_RootUrl);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WebDetails";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AspNet网站运行助手V2015";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.WebDetails_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.WebDetails_MouseDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public WebDetails()
        {
            this.InitializeComponent();
            // Reading Handle forces the window handle to be created here in the constructor,
            // before the form is shown.
            WindowAPI.ShowWindow(this.Handle, 0);
        }

        private void WebDetails_Load(object sender, EventArgs e)
        {
            this.lb_RootUrl.Text = global.RootUrl;
            this.mxTbDir.Text = global.WebPath;

            try
            {
                // The file version is preferred, and the assembly version is shown when that
                // attribute is absent. Any failure is reported in a message box instead of
                // stopping the load.
                System.Reflection.Assembly asy = System.Reflection.Assembly.GetAssembly(typeof(System.Web.UI.Page));
                object[] attributes = asy.GetCustomAttributes(typeof(System.Reflection.AssemblyFileVersionAttribute), true);
                if (attributes != null && attributes.GetLength(0) > 0)
                    this.mxTB_Ver.Text = ((System.Reflection.AssemblyFileVersionAttribute)attributes[0]).Version;
                else
                    this.mxTB_Ver.Text = asy.GetName().Version.ToString();
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        private void lb_RootUrl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // WebDetails_Load set the label text from global.RootUrl, so the link opens that
            // address.
            WebServerForm_DAL.OpenStart(this.lb_RootUrl.Text);
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.Close();
        }

        private void WebDetails_MouseDown(object sender, MouseEventArgs e)
        {
            WindowAPI.MouseMoveWindow(this.Handle);
        }

    }
}
