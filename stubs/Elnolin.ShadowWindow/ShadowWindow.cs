// Stand-in for the suite's shadow window library (Elnolin.ShadowWindow), which the first commit lacks.
// ShadowWindow: a borderless, half-transparent window that lies just behind a window and a few pixels
// larger, so the window casts a shadow; it follows the window's place and size.
using System;
using System.Windows;
using System.Windows.Media;

namespace Elnolin.ShadowWindow
{
    public class ShadowWindow
    {
        private const double ShadowSize = 8;
        private Window owner;
        private Window shadow;

        public void Show(Window window)
        {
            owner = window;
            shadow = new Window
            {
                WindowStyle = WindowStyle.None,
                AllowsTransparency = true,
                Background = new SolidColorBrush(Color.FromArgb(0x40, 0, 0, 0)),
                ShowInTaskbar = false,
                ShowActivated = false,
                IsHitTestVisible = false
            };
            owner.LocationChanged += OnOwnerMoved;
            owner.SizeChanged += OnOwnerMoved;
            owner.StateChanged += OnOwnerMoved;
            Follow();
            shadow.Show();
            CorrectZOrder();
        }

        /// <summary>Puts the shadow right behind its window again.</summary>
        public void CorrectZOrder()
        {
            if (owner == null || shadow == null)
                return;
            shadow.Topmost = owner.Topmost;
            owner.Activate();
        }

        public void Close()
        {
            if (owner != null)
            {
                owner.LocationChanged -= OnOwnerMoved;
                owner.SizeChanged -= OnOwnerMoved;
                owner.StateChanged -= OnOwnerMoved;
            }
            if (shadow != null)
                shadow.Close();
            shadow = null;
            owner = null;
        }

        private void OnOwnerMoved(object sender, EventArgs e)
        {
            Follow();
        }

        private void Follow()
        {
            shadow.Visibility = owner.WindowState == WindowState.Normal ? Visibility.Visible : Visibility.Hidden;
            shadow.Left = owner.Left - ShadowSize / 2;
            shadow.Top = owner.Top;
            shadow.Width = owner.ActualWidth + ShadowSize;
            shadow.Height = owner.ActualHeight + ShadowSize;
        }
    }
}
