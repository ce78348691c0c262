/*
 * Runs the application's main window as a borderless, self-drawn window that still behaves like a
 * normal resizable one. A hook on the window's message loop, installed in OnSourceInitialized,
 * takes over non-client sizing, activation painting and hit testing so edges resize and the header
 * drags. Each size change clips the window to a rounded region, and maximizing is limited to the
 * nearest monitor's work area. On Loaded it adds the native resize and min/max style bits, chooses
 * a plain border before Vista or a separate shadow window when desktop composition is on, notifies
 * the master view model, and raises LoadingCompleted once the dispatcher is idle. Startup
 * placement comes from saved settings or a 16:9 default. On closing, the current view model may
 * veto, and settings are saved after the window has closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Interop;
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows.Automation;
using System.Windows.Media;
using System.ComponentModel.Composition.Hosting;
using Ellemex.Recode.ViewModels;
using Ellemex.Framework.Wpf.UI;
using Ellemex.Recode.Utilities;
using Ellemex.License;
using Ellemex.Recode.Dialogs;
using Point = System.Windows.Point;

namespace Ellemex.Recode
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Fields

        // const fields, some statics
        private const int BORDER_SIZE = 5;
        /// <summary>
        /// Side in pixels of the square at each window corner that OnNcHitTest reports as a
        /// diagonal resize zone; BORDER_SIZE is the depth of the edge zones tested after the
        /// corners.
        /// </summary>
        private const int CORNER_SIZE = 10;
        /// <summary>
        /// The Executed and CanExecute handlers further down show the simple import dialog, and
        /// enable it only while the current view model is a HomeVM.
        /// </summary>
        public static RoutedCommand OpenSimpleImportFileDlg = new RoutedCommand();

        // events
        public static event EventHandler LoadingCompleted; 

        // private fields
        HwndSource messageSource;
        /// <summary>
        /// Null whenever no shadow is shown. It is created when desktop composition is on, in
        /// MainWindow_Loaded or OnDwmCompositionChanged, and closed and cleared when composition
        /// turns off. WM_ACTIVATEAPP asks it to correct its Z order.
        /// </summary>
        Elnolin.ShadowWindow.ShadowWindow shadowWindow;

        #endregion Fields

        #region Ctor

        public MainWindow()
        {
            // RestoreWindowPlacement compares the saved rectangle against MinWidth and MinHeight
            // and assigns size and position properties, so it runs after InitializeComponent has
            // applied the markup.
            InitializeComponent();
            RestoreWindowPlacement();

            // DataContext is used as a MasterVM here. The Get Started menu entry is hidden when it
            // is not allowed, and MenuItem_Click_GetStarted checks the same flag again.
            if (!(DataContext as MasterVM).IsGetStartedAllowed)
            {
                menuGetStarted.Visibility = System.Windows.Visibility.Collapsed;
            }

            this.Loaded += new RoutedEventHandler(MainWindow_Loaded);
            this.SizeChanged += new SizeChangedEventHandler(self_SizeChanged);

            // Reloads the trace configuration and then drops the listener named "Default", so
            // Trace output no longer goes to the debugger output.
            Trace.Refresh();
            Trace.Listeners.Remove("Default");
        }

        #endregion Ctor

        #region Methods

        /// <summary>
        /// True only on the NT platform with a version below 6.0. For example, 5.1 gives true, 6.1
        /// gives false, and any non-NT platform gives false.
        /// </summary>
        public static bool IsBelowVista()
        {
            Version v6 = new Version(6, 0);
            return Environment.OSVersion.Platform == PlatformID.Win32NT &&
                   Environment.OSVersion.Version < v6;
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Needs the native window handle, which exists by Loaded; the method returns quietly
            // if there is none.
            SetWindowStyleAndRendering();

            bool isBelowVista = IsBelowVista();
            if (isBelowVista)
            {
                // On XP, if we have WindowStyle="None" "AllowsTransparency="True", we get some weird rendering.
                // So we do not allow transparency there.
                var propDescr = DependencyPropertyDescriptor.FromProperty(Window.AllowsTransparencyProperty, typeof(Window));
                // Installs a designer coerce callback for AllowsTransparency on Window. It passes
                // the requested value through only when WindowHelper.GetAllowsTransparencyOnXP
                // allows it for that object, and otherwise coerces to false.
                propDescr.DesignerCoerceValueCallback =
                    (obj, args) =>
                    {
                        bool allowTransparency = Helper.WindowHelper.GetAllowsTransparencyOnXP(obj);
                        return (allowTransparency) ? args : false;
                    };

                // Before Vista no shadow window is used, so a visible border element and 1-unit
                // side margins outline the window instead.
                applicationBorder.Visibility = System.Windows.Visibility.Visible;
                mainContent.Margin = new Thickness(1, 0, 1, 0);
            }
            else if (Elnolin.ShadowWindow.DwmHelper.IsCompositionEnabled)
            {
                // Shown only when composition is on at load time; OnDwmCompositionChanged keeps it
                // in step later.
                shadowWindow = new Elnolin.ShadowWindow.ShadowWindow();
                shadowWindow.Show(this);
            }

            Helper.Locator.Instance.MasterVM.OnAppLoaded();

            // Queued at SystemIdle priority so LoadingCompleted fires only after all pending
            // higher-priority dispatcher work, such as layout and rendering, has run. The IsLoaded
            // check skips it if the window was unloaded in the meantime.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle, (Action)delegate()
            {
                if (!this.IsLoaded)
                {
                    return;
                }

                // Copying the static event into a local first means a subscriber removed between
                // the null check and the call cannot cause a null invocation.
                EventHandler handler = LoadingCompleted;
                if (handler != null)
                {
                    handler(this, e);
                }
            });
        }

        /// <summary>
        /// Exposes the mainContent element, whose margins MainWindow_Loaded adjusts before Vista.
        /// </summary>
        public UIElement MainContentGrid
        {
            get { return mainContent; }
        }

        /// <summary>
        /// The native window exists from this point, so the message hook is installed here. The
        /// window starts maximized when the saved ShowMode is 3, which is also the case where
        /// RestoreWindowPlacement skips sizing.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            messageSource = (HwndSource)PresentationSource.FromDependencyObject(this);
            if (messageSource != null)
            {
                messageSource.AddHook(WindowProc);
            }

            this.WindowState = Properties.Settings.Default.Options.MainWindowPos.ShowMode == 3 // SW_SHOWMAXIMIZED
                ? System.Windows.WindowState.Maximized
                : System.Windows.WindowState.Normal;
        }

        /// <summary>
        /// Reads GWL_STYLE, ORs in the three bits and writes the value back, so all existing style
        /// bits stay set. It does nothing when the window has no HwndSource yet.
        /// </summary>
        private void SetWindowStyleAndRendering()
        {
            HwndSource pureHwndSource = (HwndSource)PresentationSource.FromDependencyObject(this);
            if (pureHwndSource == null)
            {
                return;
            }

            int value = NativeMethods.GetWindowLong(pureHwndSource.Handle, (int)NativeMethods.GetWindowLongValues.GWL_STYLE);
            value |= 0x70000; // WS_THICKFRAME | WS_MINIMIZEBOX | WS_MAXIMIZEBOX
            NativeMethods.SetWindowLong(
                pureHwndSource.Handle,
                (int)NativeMethods.GetWindowLongValues.GWL_STYLE,
                value);
        }

        /// <summary>
        /// Rebuilds the window's clip region on every size change. The region is a rounded
        /// rectangle with 23-pixel corner ellipses, ORed with a 20×20 square at the bottom-right so
        /// that corner stays square. For an 800×600-pixel window it is the rounded rectangle
        /// (0,0)-(801,601) plus the square (780,580)-(800,600).
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", 
            MessageId = "Elnolin.NativeMethods.UpdateWindow(System.IntPtr)")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", 
            MessageId = "Elnolin.NativeMethods.InvalidateRgn(System.IntPtr,System.IntPtr,System.Boolean)")]
        void self_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            IntPtr handle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            
            System.Windows.Size size = e.NewSize;
            // GDI regions are in device pixels, so the WPF sizes in device-independent units are
            // converted first.
            int nWidthEllipse = NativeMethods.ConvertDIUToPixel(size.Width);
            int nHeightEllipse = NativeMethods.ConvertDIUToPixel(e.NewSize.Height);

            // The +1 is needed because GDI regions exclude their right and bottom edges.
            IntPtr hrgn = NativeMethods.CreateRoundRectRgn(0, 0, nWidthEllipse + 1, nHeightEllipse + 1, 23, 23);
            IntPtr hrgn2 = NativeMethods.CreateRectRgn(nWidthEllipse - 20, nHeightEllipse - 20, nWidthEllipse, nHeightEllipse);
            NativeMethods.CombineRgn(hrgn, hrgn, hrgn2, NativeMethods.CombineRgnStyles.RGN_OR);
            // CombineRgn has already merged the square into hrgn, so the square's own handle is
            // freed right away.
            NativeMethods.DeleteObject(hrgn2);

            // After a successful SetWindowRgn the system owns the region and it must not be
            // deleted, so the handle is freed only when the call returns 0. The 1 asks for a
            // redraw.
            if (NativeMethods.SetWindowRgn(handle, hrgn, 1) == 0)
            {
                NativeMethods.DeleteObject(hrgn);
            }
        }

        /// <summary>
        /// Messages not handled here return IntPtr.Zero with handled left false, so WPF processes
        /// them as usual.
        /// </summary>
        private IntPtr WindowProc(
              IntPtr windowHandle,
              int msg,
              IntPtr wParam,
              IntPtr lParam,
              ref bool handled)
        {
            switch (msg)
            {
                case (int)NativeMethods.Constants.WM_DWMCOMPOSITIONCHANGED:
                    OnDwmCompositionChanged();
                    break;

                // handled stays false, so WPF also sees this message after the maximize bounds
                // have been rewritten in place.
                case (int)NativeMethods.Constants.WM_GETMINMAXINFO:
                    OnGetMinMaxInfo(windowHandle, lParam);
                    break;

                // Marking WM_NCCALCSIZE handled with a result of 0 makes the whole window
                // rectangle the client area, so no system frame takes up space.
                case (int)NativeMethods.Constants.WM_NCCALCSIZE:
                    handled = true;
                    break;

                case (int)NativeMethods.Constants.WM_NCACTIVATE:
                    handled = true;
                    // Passing -1 as lParam tells DefWindowProc not to repaint the non-client area,
                    // so activation changes don't draw a system frame over the custom one.
                    return NativeMethods.DefWindowProc(windowHandle, (int)NativeMethods.Constants.WM_NCACTIVATE, wParam, new IntPtr(-1));

                // On each application activation change the shadow window's Z order is corrected
                // relative to this window.
                case 0x1C: // WM_ACTIVATEAPP
                    if (shadowWindow != null) shadowWindow.CorrectZOrder();
                    break;

                case (int)NativeMethods.Constants.WM_NCHITTEST:
                    handled = true;
                    // The hit-test code returned here tells the system whether the pointer
                    // resizes, drags or clicks.
                    return (IntPtr)OnNcHitTest(windowHandle, lParam);
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Returns a resize code within the edge zones unless the window is maximized, a caption
        /// code over the header outside its buttons, and the client code everywhere else. Corners
        /// are tested before edges, so with the window's left and top at 100, the point (105,103)
        /// is within 5 of the top edge but still gets HTTOPLEFT because it also lies inside the
        /// 10-pixel corner square.
        /// </summary>
        private Int32 OnNcHitTest(IntPtr windowHandle, IntPtr lParam)
        {
            NativeMethods.NativePoint position = new NativeMethods.NativePoint();
            // lParam packs screen X in the low word and Y in the high word. The Int16 casts keep
            // negative coordinates on monitors left of or above the primary: a low word of 0xFFF6
            // gives X = -10.
            position.X = (Int16)lParam.ToInt64();
            position.Y = (Int16)(lParam.ToInt64() >> 16);

            // Determine the window frame in Screen coordinates. 
            NativeMethods.RECT windowRect;
            NativeMethods.GetWindowRect(windowHandle, out windowRect);

            if (WindowState != WindowState.Maximized)
            {
                if (position.Y < windowRect.Top + CORNER_SIZE && position.X < windowRect.Left + CORNER_SIZE)
                {
                    return (Int32)NativeMethods.NonclientAreaMouseResults.HTTOPLEFT;
                }
                if (position.Y < windowRect.Top + CORNER_SIZE && position.X > windowRect.Right - CORNER_SIZE)
                {
                    return (Int32)NativeMethods.NonclientAreaMouseResults.HTTOPRIGHT;
                }
                if (position.Y > windowRect.Bottom - CORNER_SIZE && position.X < windowRect.Left + CORNER_SIZE)
                {
                    return (Int32)NativeMethods.NonclientAreaMouseResults.HTBOTTOMLEFT;
                }
                if (position.Y > windowRect.Bottom - CORNER_SIZE && position.X > windowRect.Right - CORNER_SIZE)
                {
                    return (Int32)NativeMethods.NonclientAreaMouseResults.HTBOTTOMRIGHT;
                }
                if (position.Y < windowRect.Top + BORDER_SIZE)
                {
                    return (Int32)NativeMethods.NonclientAreaMouseResults.HTTOP;
                }
                if (position.Y > windowRect.Bottom - BORDER_SIZE)
                {
                    return (Int32)NativeMethods.NonclientAreaMouseResults.HTBOTTOM;
                }
                if (position.X < windowRect.Left + BORDER_SIZE)
                {
                    return (Int32)NativeMethods.NonclientAreaMouseResults.HTLEFT;
                }
                if (position.X > windowRect.Right - BORDER_SIZE)
                {
                    return (Int32)NativeMethods.NonclientAreaMouseResults.HTRIGHT;
                }
            }

            // A header point reports HTCAPTION so the system drags the window there, while buttons
            // inside the header stay client area so their clicks still arrive.
            if (RecodeMainWindow.MainWindowHeader != null && IsMouseOverWindowHeader(
                new Point(position.X, position.Y), RecodeMainWindow.MainWindowHeader))
            {
                return (int)NativeMethods.NonclientAreaMouseResults.HTCAPTION;
            }

            return (Int32)NativeMethods.NonclientAreaMouseResults.HTCLIENT;
        }

        /// <summary>
        /// True only when the point hits the header element and hits no Button anywhere below it.
        /// </summary>
        private static bool IsMouseOverWindowHeader(Point pt, object obj)
        {
            if (!IsMouseOverControl(pt, obj))
            {
                return false;
            }

            if (IsMouseOverButtons(pt, obj))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true if a Button under the element is hit by the point.
        /// </summary>
        private static bool IsMouseOverButtons(Point pt, object obj)
        {
            // Searches the visual tree depth first. A child the point does not hit is not
            // descended into, because a hit test on a visual also covers all its descendants.
            if (!IsMouseOverControl(pt, obj))
            {
                return false;
            }

            Visual vis = obj as Visual;
            if (vis == null)
            {
                return false;
            }

            int numVisuals = VisualTreeHelper.GetChildrenCount(vis);
            for (int i = 0; i < numVisuals; i++)
            {
                DependencyObject dob = VisualTreeHelper.GetChild(vis, i);
                if (dob is Button && IsMouseOverControl(pt, dob))
                {
                    return true;
                }

                if (IsMouseOverButtons(pt, dob))
                {
                    return true;
                }
            }

            return false;
        }

        private static bool IsMouseOverControl(Point pt, object obj)
        {
            Visual vis = obj as Visual;
            if (vis == null)
            {
                return false;
            }

            // PointFromScreen maps the screen point into the element's own coordinates. A non-null
            // hit result means the point lands on the element or on any of its descendants.
            HitTestResult htr =
                VisualTreeHelper.HitTest(vis, vis.PointFromScreen(pt));

            if (htr != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Limits maximizing to the work area of the monitor nearest the window, so a borderless
        /// maximized window leaves the taskbar uncovered. ptMaxPosition is relative to the
        /// monitor's origin, so it is the offset of the work area from the monitor edge. With a
        /// 1920×1080 monitor and a 60-pixel taskbar on its left, the position becomes (60,0) and
        /// the size 1860×1080.
        /// </summary>
        private static void OnGetMinMaxInfo(IntPtr handle, IntPtr parameter)
        {
            NativeMethods.MINMAXINFO minMaxInfo = (NativeMethods.MINMAXINFO)Marshal.PtrToStructure(
                parameter, typeof(NativeMethods.MINMAXINFO));

            // Adjust the maximized size and position to fit the work area of the correct monitor
            int MONITOR_DEFAULTTONEAREST = 2;
            IntPtr monitor = NativeMethods.MonitorFromWindow(handle, MONITOR_DEFAULTTONEAREST);
            if (monitor != System.IntPtr.Zero)
            {
                NativeMethods.MONITORINFO monitorInfo = new NativeMethods.MONITORINFO();
                NativeMethods.GetMonitorInfo(monitor, monitorInfo);

                NativeMethods.RECT rcWorkArea = monitorInfo.rcWork;
                NativeMethods.RECT rcMonitorArea = monitorInfo.rcMonitor;
                minMaxInfo.ptMaxPosition.x = Math.Abs(rcWorkArea.Left - rcMonitorArea.Left);
                minMaxInfo.ptMaxPosition.y = Math.Abs(rcWorkArea.Top - rcMonitorArea.Top);
                minMaxInfo.ptMaxSize.x = Math.Abs(rcWorkArea.Right - rcWorkArea.Left);
                minMaxInfo.ptMaxSize.y = Math.Abs(rcWorkArea.Bottom - rcWorkArea.Top);
            }

            // Writes the adjusted structure back into the message's buffer, which is how the
            // system receives the new limits.
            Marshal.StructureToPtr(minMaxInfo, parameter, true);
        }

        /// <summary>
        /// Persists all application settings once the window has closed, including what OnClosing
        /// recorded through SafeWindowPos.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            Properties.Settings.Default.Save();
            base.OnClosed(e);
        }

        /// <summary>
        /// When a tray notifier exists, clicking its icon restores and activates this window, and
        /// the window title becomes its tooltip.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            if (Helper.JobProcessing.RecodeJobStack.SysTrayNotifier != null)
            {
                Helper.JobProcessing.RecodeJobStack.SysTrayNotifier.AddClickEvent(OnSysTrayIconClicked);
                Helper.JobProcessing.RecodeJobStack.SysTrayNotifier.Tooltip = Title;
            }
        }

        private void OnSysTrayIconClicked(object sender, EventArgs e)
        {
            // A minimized window is restored to Normal before Activate so it actually comes into
            // view.
            if (WindowState == System.Windows.WindowState.Minimized)
            {
                WindowState = System.Windows.WindowState.Normal;
            }

            Activate();
        }

        private void OnWindowActivate(object sender, EventArgs e)
        {
            Activate();
        }

        /// <summary>
        /// Keeps the shadow window in step with composition. A shadow is created only if none
        /// exists, so repeated messages don't stack windows, and the field is reset to null when
        /// composition turns off.
        /// </summary>
        private void OnDwmCompositionChanged()
        {
            if (Elnolin.ShadowWindow.DwmHelper.IsCompositionEnabled)
            {
                if (shadowWindow == null)
                {
                    shadowWindow = new Elnolin.ShadowWindow.ShadowWindow();
                    shadowWindow.Show(this);
                }
            }
            else
            {
                if (shadowWindow != null)
                {
                    shadowWindow.Close();
                }

                shadowWindow = null;
            }
        }

        /// <summary>
        /// The current view model can veto closing. With no current view model the method returns
        /// at once without cancelling, so the close goes ahead but the position and OnAppClosing
        /// steps below are skipped.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            var viewModel = Helper.Locator.Instance.MasterVM.CurrentViewModel;
            if (viewModel == null)
            {
                return;
            }

            if (!viewModel.CanClose())
            {
                // A veto cancels the close before anything is saved or announced.
                e.Cancel = true;
                return;
            }

            // Called while the window still exists; OnClosed later saves Properties.Settings to
            // storage.
            Properties.Settings.Default.Options.MainWindowPos.SafeWindowPos();
            Helper.Locator.Instance.MasterVM.OnAppClosing();

            if (Helper.JobProcessing.RecodeJobStack.SysTrayNotifier != null)
            {
                Helper.JobProcessing.RecodeJobStack.SysTrayNotifier.RemoveClickEvent(OnWindowActivate);
            }

            // everything is fine, call base and thus trigger closing of the app
            base.OnClosing(e);
        }

        /// <summary>
        /// Builds a link adapter for the given id and the current UI culture and opens its page.
        /// The menu handlers ignore the result.
        /// </summary>
        private bool OpenWebLink(WebLinkId linkId)
        {
            CWebLinkAdapter webLink = new CWebLinkAdapter(linkId, System.Globalization.CultureInfo.CurrentUICulture);
            if (webLink == null)
                return false;
            webLink.OpenPage();

            return true;
        }
        #endregion Methods

        private void MenuItem_Click_About(object sender, RoutedEventArgs e)
        {
            // Shown modal and owned by the application's main window.
            AboutBox aboutBox = new AboutBox();
            aboutBox.Owner = Application.Current.MainWindow;
            aboutBox.ShowDialog();
        }

        private void MenuItem_Click_Options(object sender, RoutedEventArgs e)
        {
            OptionsDlg optionsDlg = new OptionsDlg();
            optionsDlg.Owner = Application.Current.MainWindow;
            optionsDlg.ShowDialog();
        }

        private void MenuItem_Click_EllemexOnTheWeb(object sender, RoutedEventArgs e)
        {
            OpenWebLink(WebLinkId.RECODE_ELLEMEX_ONLINE);
        }

        private void MenuItem_Click_EllemexOnlineTutorials(object sender, RoutedEventArgs e)
        {
            OpenWebLink(WebLinkId.RECODE_TUTORIALS);
        }

        private void MenuItem_Click_EllemexManuals(object sender, RoutedEventArgs e)
        {
            OpenWebLink(WebLinkId.USER_GUIDE);
        }

        private void MenuItem_Click_EllemexHelp(object sender, RoutedEventArgs e)
        {
            // Sends an F1 keystroke to the active window and waits for it to be processed, so help
            // opens through whatever handles F1 there.
            System.Windows.Forms.SendKeys.SendWait("{F1}");
        }
        #region Menu Handlers

        private void MenuItem_Click_DiscInfo(object sender, RoutedEventArgs e)
        {
            Helper.BurnHelper.ShowDiscInfoDialog(null);
        }

        private void MenuItem_Click_EraseDisc(object sender, RoutedEventArgs e)
        {
            Helper.BurnHelper.ShowEraseDialog(null);
        }

        private void MenuItem_Click_GetStarted(object sender, RoutedEventArgs e)
        {
            // Checks the same flag that hides this menu entry in the constructor before calling
            // RunSGA(true).
            if ((DataContext as MasterVM).IsGetStartedAllowed)
            {
                Helper.GettingStartedAppHelper.RunSGA(true);
            }
        }

        #endregion // Menu Handlers

        /// <summary>
        /// Uses the saved startup rectangle when it meets the minimum size and at least 90% of its
        /// area lies on screen working areas; otherwise it sizes a 16:9 window from the primary
        /// screen. A saved 1000×700 rectangle at (1500,100) on a single 1920×1040 work area
        /// overlaps only 420×700 = 294000, below 0.9 × 700000 = 630000, so the default size is
        /// used.
        /// </summary>
        private void RestoreWindowPlacement()
        {
            // A saved maximized state skips sizing here because OnSourceInitialized maximizes the
            // window anyway.
            if (Properties.Settings.Default.Options.MainWindowPos.ShowMode == 3) // SW_SHOWMAXIMIZED
            {
                return;
            }

            bool initializeWindowSizeByScreen = true;
            Rectangle desiredStartupRectangle = Properties.Settings.Default.Options.MainWindowPos.StartupRect;
            if (desiredStartupRectangle.Width >= MinWidth &&
                desiredStartupRectangle.Height >= MinHeight)
            {
                var screens = System.Windows.Forms.Screen.AllScreens;
                // Sums the overlap of the saved rectangle with each screen's working area; a
                // screen with no overlap yields an empty rectangle and adds 0.
                int coveredArea = screens.Select(
                    (screen) => Rectangle.Intersect(screen.WorkingArea, desiredStartupRectangle).Size).
                    Select((size) => size.Width * size.Height).Sum();

                if (coveredArea >= 0.9 * desiredStartupRectangle.Width * desiredStartupRectangle.Height)
                {
                    // some threshold for position if window wants mostly on a visible display
                    WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;

                    // The saved rectangle is in device pixels, while WPF positions and sizes are
                    // in device-independent units.
                    Left = NativeMethods.ConvertPixelToDIU(desiredStartupRectangle.Left);
                    Top = NativeMethods.ConvertPixelToDIU(desiredStartupRectangle.Top);
                    Width = NativeMethods.ConvertPixelToDIU(desiredStartupRectangle.Width);
                    Height = NativeMethods.ConvertPixelToDIU(desiredStartupRectangle.Height);

                    initializeWindowSizeByScreen = false;
                }
            }

            if (initializeWindowSizeByScreen)
            {
                // get height and width to 16:9
                System.Drawing.Rectangle rect = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
                double top = NativeMethods.ConvertPixelToDIU(rect.Top),
                       height = NativeMethods.ConvertPixelToDIU(rect.Height),
                       left = NativeMethods.ConvertPixelToDIU(rect.Left),
                       width = NativeMethods.ConvertPixelToDIU(rect.Width);

                // Height is 75% of the work-area height and width follows 16:9. A 1920×1040 work
                // area at 96 DPI gives 780 × about 1386.7.
                this.Height = height * 0.75;
                this.Width = (this.Height * 16) / 9;

                if (this.Height > height)
                {
                    WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                    this.Top = top;
                    this.Height = height;

                }
                // On narrow screens the 16:9 width can exceed the work area; 1024×1000 gives a
                // width of about 1333, so the window is clamped to 1024 at the work area's left
                // edge.
                if (this.Width > width)
                {
                    WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                    this.Left = left;
                    this.Width = width;
                }
            }
        }

        public void OpenSimpleImortFileDlgExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            SimpleImportFilesDlg simpleImportFileDlg = new SimpleImportFilesDlg();
            simpleImportFileDlg.Owner = this;
            // Shown modal and owned by this window.
            simpleImportFileDlg.ShowDialog();
        }

        public void OpenSimpleImortFileDlgCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The import command is enabled only while the home view model is current.
            e.CanExecute = Helper.Locator.Instance.MasterVM.CurrentViewModel is HomeVM;
        }

        private void RecodeMainWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}
