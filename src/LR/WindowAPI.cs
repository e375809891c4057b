using System;
using System.Drawing;
using System.Windows.Forms;

namespace LR
{
    /// <summary>
    /// Window calls made through Windows Forms, so that they work with or without user32.dll.
    /// </summary>
    public static class WindowAPI
    {
        /// <summary>
        /// Hides the window when nCmdShow is 0 and shows it otherwise.
        /// </summary>
        public static void ShowWindow(IntPtr hWnd, int nCmdShow)
        {
            Control.FromHandle(hWnd).Visible = nCmdShow != 0;
        }

        /// <summary>
        /// Moves the window with the mouse for as long as the left button stays down.
        /// </summary>
        public static void MouseMoveWindow(IntPtr hWnd)
        {
            Control window = Control.FromHandle(hWnd);
            Point start = Control.MousePosition;
            Point origin = window.Location;
            while ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left)
            {
                Application.DoEvents();
                Point now = Control.MousePosition;
                window.Location = new Point(origin.X + now.X - start.X, origin.Y + now.Y - start.Y);
            }
        }
    }
}
