using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Diagnostics;
using System.Linq;

using Ellemex.Recode.Utilities;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// Provides methods to hide and show the mouse cursor and to enable or disable mouse cursor fading.
    /// </summary>
    public static class MouseCursorFader
    {
        #region Constructors

        /// <summary>
        /// Initializes an instance of <see cref="MouseCursorFader"/>.
        /// </summary>
        static MouseCursorFader()
        {
            // Starts the 3 second idle timer on the dispatcher of the thread that first touches
            // this class, so that should be the UI thread.
            timer = new DispatcherTimer(TIMEOUT,
                DispatcherPriority.Background,
                timer_Tick,
                Dispatcher.CurrentDispatcher);

            // Class handlers cover windows that load later; the loop below hooks windows that
            // already exist.
            EventManager.RegisterClassHandler(typeof(Window),
                FrameworkElement.LoadedEvent, new RoutedEventHandler(Window_Loaded));

            EventManager.RegisterClassHandler(typeof(Window),
                FrameworkElement.UnloadedEvent, new RoutedEventHandler(Window_Unloaded));

            EventManager.RegisterClassHandler(typeof(ContextMenu),
                ContextMenu.OpenedEvent, new RoutedEventHandler(ContextMenu_Opened));

            EventManager.RegisterClassHandler(typeof(ContextMenu),
                ContextMenu.ClosedEvent, new RoutedEventHandler(ContextMenu_Closed));

            foreach (var window in Application.Current.Windows.OfType<Window>())
            {
                window.Loaded += Window_Loaded;
                window.Unloaded += Window_Unloaded;

                // An already loaded window gets no further Loaded event, so its mouse handlers are
                // attached directly.
                if (window.IsLoaded)
                    Window_Loaded(window, null);
            }

            // The first restart is queued on the dispatcher so it runs after the current work is
            // done.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => timer.Restart()));
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the specified <paramref name="value"/> as an owner of the mouse cursor behaviors.
        /// </summary>
        /// <param name="value">An instance of <see cref="FrameworkElement"/> that are going to receive mouse behaviors.</param>
        /// <exception cref="ArgumentNullException">The value is null.</exception>
        public static void AddOwner(FrameworkElement value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            value.Unloaded += owner_Unloaded;
            value.GotFocus += owner_GotFocus;
            owners.Add(value);

            // Fading stays enabled while at least one owner is loaded.
            IsEnabled = owners.Any(item => item.IsLoaded);
            timer.Restart();
        }

        /// <summary>
        /// Gets or sets a value indicating whether mouse cursor fading feature is enabled or disabled.
        /// </summary>
        public static bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                // The timer is reset only when the value really changes.
                if (isEnabled == value)
                    return;

                isEnabled = value;
                Reset();
            }
        }

        /// <summary>
        /// Gets a value indicating whether a context menu is open.
        /// </summary>
        public static bool IsContextMenuOpen { get { return isContextMenuOpen; } }

        /// <summary>
        /// Shows the mouse cursor.
        /// <para>This method shall be called from the UI thread.</para>
        /// </summary>
        public static void ShowCursor()
        {
            Trace.Assert(App.Current.Dispatcher.CheckAccess(), "Consider to show the cursor in the UI thread.");

            if (isCursorHidden)
            {
                // ShowCursor keeps a display counter; the cursor is visible once the count is 0 or
                // more, so the flag mirrors the returned count.
                isCursorHidden = NativeMethods.ShowCursor(true) < 0;
            }
        }

        /// <summary>
        /// Hides the mouse cursor.
        /// <para>This method shall be called from the UI thread.</para>
        /// </summary>
        public static void HideCursor()
        {
            Trace.Assert(App.Current.Dispatcher.CheckAccess(), "Consider to hide the cursor in the UI thread.");

            if (!isCursorHidden)
            {
                isCursorHidden = NativeMethods.ShowCursor(false) < 0;
            }
        }
        #endregion

        #region Non Public Methods
        private static void Reset()
        {
            // The idle countdown runs only while fading is on, the mouse is over an owner and no
            // context menu is open; every call also makes the cursor visible again.
            if (isEnabled && isMouseOverOwner && !isContextMenuOpen)
                timer.Restart();
            else
                timer.Stop();

            ShowCursor();
        }

        private static void owner_Unloaded(object sender, RoutedEventArgs e)
        {
            var item = sender as FrameworkElement;

            if (item != null)
            {
                item.Unloaded -= owner_Unloaded;
                item.GotFocus -= owner_GotFocus;
                owners.Remove(item);
            }

            // Once the last loaded owner unloads, fading turns off and the cursor is shown.
            IsEnabled = owners.Any(i => i.IsLoaded);
        }

        private static void owner_GotFocus(object sender, RoutedEventArgs e)
        {
            // Focus in an owner counts as the mouse being over it, so fading can start without a
            // mouse event.
            isMouseOverOwner = true;
            IsEnabled = true;
        }

        private static void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var window = ((Window)sender);

            window.MouseMove += window_AnyMouseEvent;
            window.MouseDown += window_AnyMouseEvent;
            window.PreviewMouseMove += window_AnyMouseEvent;
            window.PreviewMouseDown += window_AnyMouseEvent;
        }

        private static void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            var window = ((Window)sender);

            window.MouseMove -= window_AnyMouseEvent;
            window.MouseDown -= window_AnyMouseEvent;
            window.PreviewMouseMove -= window_AnyMouseEvent;
            window.PreviewMouseDown -= window_AnyMouseEvent;
        }

        private static void window_AnyMouseEvent(object sender, MouseEventArgs e)
        {
            try
            {
                // Owners can be added or removed while this runs, which makes the enumeration
                // throw; the old value is then kept.
                isMouseOverOwner =
                    owners.Any(item => item.IsAncestorOf((DependencyObject)e.OriginalSource));
            }
            catch (InvalidOperationException) { } //Never Mind, Caused by an exception in Enumeration
                                                  //see http://msdn.microsoft.com/en-us/library/3awty8ya%28v=vs.100%29.aspx
            Reset();
        }

        private static void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            isContextMenuOpen = false;
            Reset();
        }

        private static void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            isContextMenuOpen = true;
            Reset();
        }

        private static void timer_Tick(object sender, EventArgs e)
        {
            // Stops after one tick so the cursor is hidden once per idle spell; the next mouse
            // event starts it again.
            HideCursor();
            timer.Stop();
        }
        #endregion

        #region Extension Methods

        /// <summary>
        /// Restarts the <see cref="System.Windows.Threading.DispatcherTimer"/>.
        /// </summary>
        /// <param name="timer">An instance of <see cref="System.Windows.Threading.DispatcherTimer"/> to restart.</param>
        private static void Restart(this DispatcherTimer timer)
        {
            // Stop then Start restarts the full interval; Start alone keeps an interval that is
            // already running.
            timer.Stop();
            timer.Start();
        }
        #endregion

        #region Fields

        private static readonly TimeSpan TIMEOUT = TimeSpan.FromSeconds(3);
        private static DispatcherTimer timer;
        private static bool isEnabled;
        private static Collection<FrameworkElement> owners = new Collection<FrameworkElement>();
        private static bool isContextMenuOpen;
        private static bool isMouseOverOwner;
        private static bool isCursorHidden;
        #endregion
    }
}
