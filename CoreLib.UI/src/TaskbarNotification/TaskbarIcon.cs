using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Interop;

namespace CoreLib.UI.TaskbarNotification
{
    /// <summary>
    /// Shows the system's application icon in the tray, opens the ContextMenu on a right click and
    /// shows balloon tips. The icon is taken away when the application shuts down.
    /// </summary>
    public class TaskbarIcon : FrameworkElement
    {
        private readonly NotifyIcon _notifyIcon;

        public TaskbarIcon()
        {
            _notifyIcon = new NotifyIcon { Icon = SystemIcons.Application, Visible = true };
            _notifyIcon.MouseUp += NotifyIcon_MouseUp;
            Dispatcher.ShutdownStarted += (sender, e) => _notifyIcon.Dispose();
        }

        private void NotifyIcon_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right || ContextMenu == null)
                return;
            ContextMenu.Placement = PlacementMode.MousePoint;
            ContextMenu.IsOpen = true;
            // The menu closes on a click elsewhere only while its window is in the foreground.
            var source = PresentationSource.FromVisual(ContextMenu) as HwndSource;
            if (source != null)
                SetForegroundWindow(source.Handle);
        }

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Shows a balloon tip. Safe to call from any thread.
        /// </summary>
        public void ShowBalloonTip(string title, string message, BalloonIcon symbol)
        {
            _notifyIcon.ShowBalloonTip(5000, title, message, (ToolTipIcon) symbol);
        }
    }
}
