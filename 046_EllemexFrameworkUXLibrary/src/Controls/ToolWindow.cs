/*
 * Borderless, transparent window built on WindowWithButtons that can be dragged by its template's
 * title bar and records how it was closed in CloseReason. CloseReason starts as ByExplicitClose. A
 * predefined button click, the close command (also bound to Escape), ApplicationCommands.Close, or
 * a native hook that sees a system-menu close can each overwrite it. The hook only sets a flag,
 * and OnClosing and OnClosed pass that flag on to CloseReason once the window has actually closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;


namespace Ellemex.Framework.UXLibrary.Controls
    {
    /// <summary>
    /// Style your application windows with one simple component - Tool Window.
    /// You can create secondary windows, modal and non-modal, very easily. You can use Tool Window all over your application,
    /// without worrying about appearence or single buttons reaction - they works out-of-the-box.
    /// If you want to communicate with your window, you can always raise Closing event and look into
    /// DialogResult or CloseReason properties.
    /// </summary>
    [TemplatePart(Name = "PART_TitleBar", Type = typeof(System.Windows.Controls.Grid))]
    public class ToolWindow : Dialogs.WindowWithButtons
    {
        /// <summary>
        /// Kept so the drag handler can be detached from it when a new template is applied; null
        /// when the template has no PART_TitleBar.
        /// </summary>
        private System.Windows.FrameworkElement titleBar;

        #region Constructors

        static ToolWindow()
            {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ToolWindow), new FrameworkPropertyMetadata(typeof(ToolWindow)));
            // Created once for the type; each instance binds it to DoClose in OnInitialized, where
            // a ToolWindowCloseReason parameter becomes CloseReason.
            ToolWindowClose = new RoutedUICommand("ToolWindowClose", "Ellemex.Framework.UXLibrary.ToolWindow.CloseCommand", typeof(ToolWindow));
            }

        #region Additional properies

        public static readonly DependencyProperty IsCloseButtonHiddenProperty = System.Windows.DependencyProperty.Register("IsCloseButtonHidden", typeof(bool), typeof(ToolWindow));
        public static readonly DependencyProperty HasResizeBorderProperty = System.Windows.DependencyProperty.Register("HasResizeBorder", typeof(bool), typeof(ToolWindow));
        public static readonly DependencyProperty CornerRadiusProperty = System.Windows.DependencyProperty.Register("CornerRadius", typeof(System.Windows.CornerRadius), typeof(ToolWindow));
        #endregion

        #region Command section

        public static RoutedUICommand ToolWindowClose
        {
            get;
            protected set;
        }

        #endregion

        public ToolWindowCloseReason CloseReason
        {
            get;
            protected set;
        }


        public ToolWindow()
        {
            // common settings
            CloseReason = ToolWindowCloseReason.ByExplicitClose;
            // WPF throws if AllowsTransparency is true while WindowStyle is anything but None, so
            // WindowStyle must be set first.
            WindowStyle = System.Windows.WindowStyle.None;
            AllowsTransparency = true;
            // Runs for every predefined button, Cancel included, and before WindowWithButtons
            // calls Close, so Closing handlers already see ByPredefinedButtonAccept.
            PredefinedButtonClick += delegate(object s, Dialogs.PredefinedButtonClickEventArgs e) { CloseReason = ToolWindowCloseReason.ByPredefinedButtonAccept; };
            // The HwndSource exists only once the window has a native handle, which is why the
            // hook is added on Loaded rather than in the constructor.
            Loaded += delegate(object s, RoutedEventArgs e) { ((System.Windows.Interop.HwndSource)PresentationSource.FromDependencyObject(this)).AddHook(ToolWindowProc); };
        }

        #endregion

        public bool IsCloseButtonHidden
        {
            get { return (bool)GetValue(IsCloseButtonHiddenProperty); }
            set { SetValue(IsCloseButtonHiddenProperty, value); }
        }


        public bool HasResizeBorder
        {
            get { return (bool)GetValue(HasResizeBorderProperty); }
            set { SetValue(HasResizeBorderProperty, value); }
        }


        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }


        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Add annoymous commands to handlers easier.

            CommandBindings.Add(new CommandBinding(ToolWindowClose, DoClose, CanClose));
            // ApplicationCommands.Close always records BySystemMenu, whatever its parameter.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, DoCloseByMenu, CanClose));

            // close dialog with Esc

            InputBindings.Add(new KeyBinding()
            {
                Command = ToolWindowClose,
                CommandTarget = this,
                CommandParameter = ToolWindowCloseReason.ByEsc,
                Key = Key.Escape,
            });
        }



        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Detach from the previous title bar first so reapplying a template leaves no handler
            // on an element that is no longer shown.
            if (titleBar != null)
                titleBar.MouseLeftButtonDown -= _TitleBar_MouseLeftButtonDown;

            titleBar = (GetTemplateChild("PART_TitleBar") as FrameworkElement);

            if (titleBar != null)
                titleBar.MouseLeftButtonDown += _TitleBar_MouseLeftButtonDown;
        }


        void _TitleBar_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove requires the left mouse button to be down, which holds inside this handler.
            DragMove();
        }

        #region SystemMenuClose reason

        /// <summary>
        /// Only observes messages: it returns zero and leaves handled false, so Windows still
        /// processes the close normally.
        /// </summary>
        IntPtr ToolWindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case (int)NativeMethods.WM_SYSCOMMAND:
                    // The low four bits of a WM_SYSCOMMAND wParam are used internally by Windows,
                    // so they are masked off before comparing with SC_CLOSE.
                    if (((int)wParam & 0xFFF0) == (int)NativeMethods.SC_CLOSE)
                        SystemMenuCloseInitiated = true;
                    break;
            }
            return IntPtr.Zero;
        }

        private bool SystemMenuCloseInitiated;
        private bool SystemMenuClosePending;


        protected override void OnClosing(CancelEventArgs e)
        {
            // base.OnClosing raises Closing before the flags move, so Closing handlers never see
            // BySystemMenu; it is assigned only in OnClosed.
            base.OnClosing(e);

            // Trace: a system-menu Close sets Initiated, this call turns it into Pending, and
            // OnClosed then writes BySystemMenu. If that close is cancelled and a later close
            // starts another way, the else branch clears Pending so the later close keeps its own
            // reason.
            if (SystemMenuCloseInitiated)
            {
                SystemMenuCloseInitiated = false;
                SystemMenuClosePending = true;
            }
            else if (SystemMenuClosePending)
            {
                SystemMenuClosePending = false;
            }
        }


        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            if (SystemMenuClosePending)
            {
                // this assignment will show that dialog was closed by menu
                CloseReason = ToolWindowCloseReason.BySystemMenu;
                SystemMenuClosePending = false;
            }
        }

        #endregion

        #region Local members

        private void DoCloseByMenu(object sender, ExecutedRoutedEventArgs e)
        {
            CloseReason = ToolWindowCloseReason.BySystemMenu;
            Close();
            e.Handled = true;
        }

        private void DoClose(object sender, ExecutedRoutedEventArgs e)
        {
            // The Esc key binding passes ByEsc; a command source without such a parameter leaves
            // CloseReason unchanged.
            if (e.Parameter is ToolWindowCloseReason)
                CloseReason = (ToolWindowCloseReason)e.Parameter;
            Close();
            e.Handled = true;
        }

        private void CanClose(object sender, CanExecuteRoutedEventArgs e)
        {
            // Setting Handled stops the CanExecute query from routing further up.
            e.CanExecute = true;
            e.Handled = true;
        }
        #endregion
    }
    }
