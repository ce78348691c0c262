namespace PlaybackLibrary
{
    using System;
    using System.Windows.Forms;
    using System.Windows.Forms.Integration;
    using Microsoft.Win32;
    using Panel = System.Windows.Controls.Panel;
    using Point = System.Windows.Point;
    using Size = System.Windows.Size;

    /// <summary>
    /// The surface a <see cref="PlaybackBuilder"/> renders into: a WPF host around a native render
    /// window, which can be moved between panels. Size, position, repaint and display changes of
    /// the window go to the playback, and mouse and keyboard input to the disc menus.
    /// </summary>
    internal class RenderingPanel : DisposableObject
    {
        #region Fields (3)

        private readonly PlaybackBuilder owner;

        private WindowsFormsHost host;

        private UserControl renderWindow;

        #endregion

        #region Constructors (1)

        public RenderingPanel(PlaybackBuilder owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            this.owner = owner;
            this.host = new WindowsFormsHost();
            SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
        }

        #endregion

        #region Methods (4)

        /// <summary>
        /// Creates a new render window in place of the current one, which is given back in
        /// <paramref name="old"/> (null if there was none) for the caller to dispose.
        /// </summary>
        public UserControl CreateNewRenderWindow(out UserControl old)
        {
            old = renderWindow;
            if (old != null)
            {
                Unhook(old);
            }

            var window = new UserControl { BackColor = System.Drawing.Color.Black, Dock = DockStyle.Fill };
            window.Resize += RenderWindow_Resize;
            window.Move += RenderWindow_Move;
            window.Paint += RenderWindow_Paint;
            window.MouseMove += RenderWindow_MouseMove;
            window.MouseDown += RenderWindow_MouseDown;
            window.PreviewKeyDown += RenderWindow_PreviewKeyDown;
            window.KeyDown += RenderWindow_KeyDown;
            window.KeyUp += RenderWindow_KeyUp;

            renderWindow = window;
            host.Child = window;
            return window;
        }

        /// <summary>
        /// Gives the keyboard focus to the render window.
        /// </summary>
        public void SetFocus()
        {
            if (renderWindow != null)
            {
                renderWindow.Focus();
            }
        }

        /// <summary>
        /// Moves the surface out of its current panel into the given one (or out only, if null).
        /// </summary>
        public void MoveTo(Panel panel)
        {
            var parent = host.Parent as Panel;
            if (parent != null)
            {
                parent.Children.Remove(host);
            }

            if (panel != null)
            {
                panel.Children.Add(host);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged;

                if (renderWindow != null)
                {
                    Unhook(renderWindow);
                    host.Child = null;
                    renderWindow.Dispose();
                    renderWindow = null;
                }

                MoveTo(null);
                host.Dispose();
            }

            base.Dispose(disposing);
        }

        private void Unhook(UserControl window)
        {
            window.Resize -= RenderWindow_Resize;
            window.Move -= RenderWindow_Move;
            window.Paint -= RenderWindow_Paint;
            window.MouseMove -= RenderWindow_MouseMove;
            window.MouseDown -= RenderWindow_MouseDown;
            window.PreviewKeyDown -= RenderWindow_PreviewKeyDown;
            window.KeyDown -= RenderWindow_KeyDown;
            window.KeyUp -= RenderWindow_KeyUp;
        }

        #endregion

        #region Event Handlers

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            owner.DisplayChanged();
        }

        private void RenderWindow_Resize(object sender, EventArgs e)
        {
            var window = (UserControl)sender;
            owner.DisplayArea = new Size(window.ClientSize.Width, window.ClientSize.Height);
            owner.NotifyResizeWindow();
        }

        private void RenderWindow_Move(object sender, EventArgs e)
        {
            owner.NotifyWindowMoved();
        }

        private void RenderWindow_Paint(object sender, PaintEventArgs e)
        {
            owner.NotifyRepaintWindow(((UserControl)sender).Handle);
        }

        private void RenderWindow_MouseMove(object sender, MouseEventArgs e)
        {
            SendMouseEvent(MouseEvent.MouseMove, e);
        }

        private void RenderWindow_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                SendMouseEvent(MouseEvent.LeftMouseDown, e);
            }
        }

        private void SendMouseEvent(MouseEvent mouseEvent, MouseEventArgs e)
        {
            var player = owner as DiscPlayer;
            if (player != null)
            {
                player.SendMouseEvent(new MouseEventParameter { mouseEvent = mouseEvent, position = new Point(e.X, e.Y) });
            }
        }

        private void RenderWindow_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // The arrow keys navigate the disc menus, so the window takes them as input.
            e.IsInputKey = true;
        }

        private void RenderWindow_KeyDown(object sender, KeyEventArgs e)
        {
            SendKeyboardEvent(true, e);
        }

        private void RenderWindow_KeyUp(object sender, KeyEventArgs e)
        {
            SendKeyboardEvent(false, e);
        }

        private void SendKeyboardEvent(bool isPressed, KeyEventArgs e)
        {
            var player = owner as DiscPlayer;
            if (player != null)
            {
                player.SendKeyboardEvent(isPressed, System.Windows.Input.KeyInterop.KeyFromVirtualKey((int)e.KeyCode));
            }
        }

        #endregion
    }
}
