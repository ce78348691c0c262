using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ellemex.Recode.Utilities
{
    /// <summary>
    /// Recode's icon in the notification area, which shows the job stack's balloon tips; a click
    /// on it is passed on to the handlers added.
    /// </summary>
    public class RecodeSysTrayNotifier : IDisposable
    {
        private NotifyIcon _notifyIcon;

        private NotifyIcon NotifyIcon
        {
            get
            {
                if (_notifyIcon == null)
                {
                    _notifyIcon = new NotifyIcon
                    {
                        Icon = Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetEntryAssembly()?.Location ?? Application.ExecutablePath),
                        Visible = true
                    };
                }
                return _notifyIcon;
            }
        }

        /// <summary>
        /// The text shown over the icon (at most 63 characters).
        /// </summary>
        public string Tooltip
        {
            get { return NotifyIcon.Text; }
            set { NotifyIcon.Text = value == null ? string.Empty : (value.Length > 63 ? value.Substring(0, 63) : value); }
        }

        public void AddClickEvent(EventHandler handler)
        {
            NotifyIcon.Click += handler;
            NotifyIcon.BalloonTipClicked += handler;
        }

        public void RemoveClickEvent(EventHandler handler)
        {
            NotifyIcon.Click -= handler;
            NotifyIcon.BalloonTipClicked -= handler;
        }

        /// <summary>
        /// Shows a balloon tip for the time given (ms), as an error tip when isError is set.
        /// </summary>
        public void ShowBalloonTip(string title, string text, int timeout, bool isError)
        {
            NotifyIcon.ShowBalloonTip(timeout, title, text, isError ? ToolTipIcon.Error : ToolTipIcon.Info);
        }

        public void Dispose()
        {
            if (_notifyIcon != null)
            {
                _notifyIcon.Visible = false;
                _notifyIcon.Dispose();
                _notifyIcon = null;
            }
        }
    }
}
