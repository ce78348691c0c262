/*
 * Shows the browsing tool window and drives its startup. When a host window handle was passed in,
 * the window becomes owned by that host, stays off the taskbar and is tracked by an EventHook.
 * Loading is split: Loaded queues DelayedLoading, which installs the lazy media library and checks
 * whether the library needs an upgrade. It then builds the MEF container and view model, and picks
 * the first tab either at once or when MediaLibraryUpgradeFinished fires. A pending upgrade runs
 * behind a modal busy dialog, and if the upgrade is cancelled or left unfinished, the whole
 * application shuts down. A window-procedure hook supplies resize hit-testing and broadcasts
 * activation changes. On close, the selected tab and the window bounds are written back to
 * MiniHubSettings.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.ComponentModel.Composition;
using MiniHub.Helper;
using MiniHub.Properties;
using MiniHub.ViewModels;
using EvdaZa;
using EvdaZa.Extensions;
using Elnolin.IndexingManager;
using Elnolin.Sdk;
using Elnolin.Sdk.Dialogs;
using Elnolin.Sdk.Helper;
using Ellemex.Framework.UXLibrary.Controls;
using Ellemex.Framework.Wpf;
using System.Windows.Controls;
using Ellemex.MediaLibrary;
using System.Windows.Threading;
using System.Collections.Generic;
using Ellemex.Framework.MediaLibrary;

namespace MiniHub
{
    /// <summary>
    /// A tool window used for offering image borwsing features.
    /// </summary>
    public partial class MainWindow : ToolWindow
    {
        /// <summary>
        /// These are in screen pixels and are used by OnNcHitTest. The 10-pixel corner zones are
        /// tested before the 8-pixel edges, so corners take precedence.
        /// </summary>
        private const int BORDER_SIZE = 8;
        private const int CORNER_SIZE = 10;

        //UpgradeInfo Help class
        private UpgradeInfoHelp libraryUpgradeHelp = new UpgradeInfoHelp();

        /// <summary>
        /// Set in OnSourceInitialized, once the HWND exists.
        /// </summary>
        private HwndSource messageSource;
        /// <summary>
        /// Stays null until OnUIComplete, so any WM_NCACTIVATE that arrives earlier is not
        /// broadcast.
        /// </summary>
        private ActivationBroadcastHelper activeBroadcast;

        /// <summary>
        /// Created only when hosted, and disposed and cleared in self_Closed.
        /// </summary>
        private EventHook eventHook;
        /// <summary>
        /// Becomes true only through a dispatcher callback, either when no upgrade is needed or
        /// when the busy dialog closes.
        /// </summary>
        public static bool IsMediaLibraryUpgraded { get; private set; }
        /// <summary>
        /// Both subscribers in this class remove themselves on first call, so each one runs once.
        /// </summary>
        public static event EventHandler MediaLibraryUpgradeFinished;
        public static bool IsMediaLibraryUpgradeChecked { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindow"/> class.
        /// </summary>
        public MainWindow()
        {
            this.InitializeComponent();

            this.Loaded += this.self_Loaded;

            this.Closed += this.self_Closed;

            // When hosted, the native owner makes this window stay above the host and keeps it off
            // the taskbar.
            IntPtr hostWindowHandle = ArgumentProcessor.Instance.HostWindowHandle;
            if (IntPtr.Zero != hostWindowHandle)
            {
                this.ShowInTaskbar = false;
                WindowInteropHelper windowHelper = new WindowInteropHelper(this);
                windowHelper.Owner = hostWindowHandle;

                this.eventHook = new EventHook(this, hostWindowHandle);
                this.eventHook.Startup();
            }
            else
            {
                this.ShowInTaskbar = true;
            }
            // The settings are loaded and checked against this window before
            // LoadWindowPositionFromSettings reads MiniHubSettings.Instance.
            MiniHubSettings settings = MiniHubSettings.Load();
            settings.ValidateWindowPosition(this);

            this.LoadWindowPositionFromSettings();
        }

        /// <summary>
        /// This runs from Loaded because the HwndSource exists only then. If there is no source,
        /// nothing changes.
        /// </summary>
        private void SetWindowStyleAndRendering()
        {
            HwndSource hwndSource = (HwndSource)PresentationSource.FromDependencyObject(this);

            if (hwndSource == null)
            {
                return;
            }

            // Trick: set the correct style so the window gets a shadow in the preview pane of the taskbar.
            int classLong = NativeMethods.GetWindowLong(hwndSource.Handle, NativeMethods.GWL_STYLE);
            // Only the thick-frame bit is ORed in, so all other style bits are kept.
            classLong |= NativeMethods.WS_THICKFRAME;

            NativeMethods.SetWindowLong(hwndSource.Handle, NativeMethods.GWL_STYLE, classLong);
        }

        /// <summary>
        /// Both branches defer through BeginInvoke, so IsMediaLibraryUpgraded is still false when
        /// DelayedLoading checks it right after this call. DelayedLoading therefore subscribes to
        /// MediaLibraryUpgradeFinished before the event is raised.
        /// </summary>
        private void MediaLibraryLoaded()
        {
            MediaLibraryAdapter libraryAdapter = MediaLibraries.LocalLibrary as MediaLibraryAdapter;

            libraryUpgradeHelp.LibraryUpgrade(libraryAdapter, libraryAdapter.UpgradeContent,
                                              "LibraryUpgrade.UserTagUpgraded.Bool");

            IEnumerable<UpgradeContent> upgradeContent = libraryUpgradeHelp.GetUpgradeContent(libraryAdapter);
            if (upgradeContent != null && upgradeContent.Any())
            {
                // The handler is subscribed before the upgrade starts, so its completion cannot be
                // missed.
                MediaLibraryIndexingManager.Instance.MediaLibraryUpgraded += LocalMediaLibrary_MediaLibraryUpgraded;
                MediaLibraryIndexingManager.Instance.MediaLibraryUpgrade(upgradeContent);
                Dispatcher.BeginInvoke(new Action(() =>
                                                      {
                                                          // The cancel button runs
                                                          // CancelLibraryUpgradeCommand. ShowDialog blocks in
                                                          // a nested loop until the dialog closes.
                                                          this.busyDialog = new LibraryBusyDialog
                                                                                {
                                                                                    Owner = ApplicationExtensions.FindActiveWindow(Application.Current),
                                                                                    CanCancel = true,
                                                                                    Title = Ellemex.Framework.Wpf.EllemexApplication.Current.Name,
                                                                                    CancelCommand = this.CancelLibraryUpgradeCommand
                                                                                };
                                                          if (busyDialog != null) 
                                                          busyDialog.Closed += this.busyDialog_Closed;
                                                          busyDialog.ShowDialog();
                                                      }));
            }
            else
            {
                // No upgrade content is pending, so the library counts as upgraded and listeners
                // are told right away.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    IsMediaLibraryUpgraded = true;
                    if (MediaLibraryUpgradeFinished != null)
                        MediaLibraryUpgradeFinished(this, EventArgs.Empty);
                }));
            }
            
            // This is set synchronously, before either queued callback runs. It means the check
            // was made, not that the upgrade finished.
            IsMediaLibraryUpgradeChecked = true;
        }

        private void LocalMediaLibrary_MediaLibraryUpgraded(object sender, EventArgs e)
        {
            // Unsubscribing first makes the handler run only once.
            MediaLibraryIndexingManager.Instance.MediaLibraryUpgraded -= LocalMediaLibrary_MediaLibraryUpgraded;

            libraryUpgradeHelp.OnLibraryUpgraded(MediaLibraries.LocalLibrary);
            // The dialog's Closed handler then raises MediaLibraryUpgradeFinished.
            CloseBusyDialog();
        }

        private void CloseBusyDialog()
        {
            // Queued on the dispatcher, so the close happens on the UI thread whatever thread
            // raised the event. The null check makes repeated calls do nothing.
            this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (this.busyDialog != null)
                    {
                        this.busyDialog.Close();
                        this.busyDialog.Owner.Focus();
                        this.busyDialog = null;
                    }
                }));
        }

        private LibraryBusyDialog busyDialog;
        /// <summary>
        /// This can be set by the cancel command or by busyDialog_Closed. Either way, it makes
        /// busyDialog_Closed shut the application down.
        /// </summary>
        private bool isMediaLibraryUpgradeCanceled = false;

        
        /// <summary>
        /// Runs on every close of the dialog. It marks the library upgraded and raises the finished
        /// event even after a cancel. If the helper still reports the library as not upgraded, the
        /// indexing upgrade is cancelled. For example, the cancel command sets the flag and calls
        /// Close; Closed is raised inside that call, so this handler shuts the application down.
        /// </summary>
        private void busyDialog_Closed(object sender, EventArgs e)
        {
            this.busyDialog.Closed -= this.busyDialog_Closed;
            IsMediaLibraryUpgraded = true;
            if (MediaLibraryUpgradeFinished != null)
                MediaLibraryUpgradeFinished(this, EventArgs.Empty);
            if (!libraryUpgradeHelp.IsLibraryUpgraded(MediaLibraries.LocalLibrary))
            {
                isMediaLibraryUpgradeCanceled = true;
                MediaLibraryIndexingManager.Instance.CancelMediaLibraryUpgrade();
            }
            if (isMediaLibraryUpgradeCanceled)
                Application.Current.Shutdown();
        }

        /// <summary>
        /// Each read returns a new command. The dialog captures one when it is built.
        /// </summary>
        public ICommand CancelLibraryUpgradeCommand
        {
            get
            {
                return new GenericCommand
                {
                    ExecuteCallback = new Action<object>(a =>
                    {
                        isMediaLibraryUpgradeCanceled = true;
                        if (this.busyDialog != null)
                        {
                            this.busyDialog.Close();
                            this.busyDialog.Owner.Focus();
                            this.busyDialog = null;
                        }
                        MediaLibraryIndexingManager.Instance.CancelMediaLibraryUpgrade();
                    })
                };
            }
        }

        private void self_Loaded(object sender, RoutedEventArgs e)
        {
            this.SetWindowStyleAndRendering();

            // DelayedLoading is queued, so it runs after this Loaded handler returns.
            Dispatcher.BeginInvoke(new Action(this.DelayedLoading));
            Trace.TraceInformation("MainWindow Loaded");
        }

        private void self_Closed(object sender, EventArgs e)
        {
            // These names must match those accepted by TrySelectFirstViewMode. If no tab is
            // checked, the stored tab stays as it was.
            if (TabBar.ImageVideoTab.IsChecked == true)
            {
                MiniHubSettings.Instance.SelectedTab = "ImageBrowsing";
            }
            else if (TabBar.MusicTab.IsChecked == true)
            {
                MiniHubSettings.Instance.SelectedTab = "MusicBrowsing";
            }

            SaveWindowPositionToSettings();

            if ( this.eventHook != null )
            {
                this.eventHook.Dispose();
                this.eventHook = null;
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // User closed the shell, so we need to activate the lens reflow window again
            if (ArgumentProcessor.Instance.HostWindowHandle != IntPtr.Zero && !ArgumentProcessor.Instance.Modal && NativeMethods.IsWindowEnabled(ArgumentProcessor.Instance.HostWindowHandle))
            {
                NativeMethods.SetActiveWindow(ArgumentProcessor.Instance.HostWindowHandle);
            }

            // Try to close the hosting component
            if (ArgumentProcessor.Instance.Modal && !Communicator.Instance.PermissionToClose)
            {
                // In a modal hosted run, closing is refused until the Communicator has permission.
                // The close request goes to the host instead.
                e.Cancel = true;
                Communicator.Instance.SendOnCloseCommand();
            }

            base.OnClosing(e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DelayedLoading()
        {
            Trace.TraceInformation("DelayedLoading start");

            // The library factory must be installed before LocalLibrary is used on the next lines.
            this.InitLibraryAdapter();
            Trace.TraceInformation("after InitLibraryAdapter");

            MediaLibraries.LocalLibrary.Invoke(mediaLibrary => { }, DispatcherPriority.Normal);
            this.MediaLibraryLoaded();

            // MEF starts only after the library setup, and its container then supplies the
            // MainViewModel used as DataContext.
            App.InitializeMef();
            Trace.TraceInformation("after InitializeMef");

            this.DataContext = CompositionHelper.Default.Container.GetExportedValue<MainViewModel>();
            Trace.TraceInformation("MainViewModel Loaded");

            // On this path the flag is normally still false, because MediaLibraryLoaded sets it
            // only in a queued callback. The first tab is then chosen by
            // MainWindow_MediaLibraryUpgradeFinished.
            if (IsMediaLibraryUpgraded)
            {
                this.InitFirstViewMode();
                Trace.TraceInformation("ViewMode Selected");
            }
            else
            {
                MediaLibraryUpgradeFinished += MainWindow_MediaLibraryUpgradeFinished;
            }
            // Background priority is lower than the Normal-priority callbacks queued earlier, so
            // those are dispatched first.
            Dispatcher.BeginInvoke(new Action(() => { this.OnUIComplete(); }), DispatcherPriority.Background);
        }

        void MainWindow_MediaLibraryUpgradeFinished(object sender, EventArgs e)
        {
            MediaLibraryUpgradeFinished -= MainWindow_MediaLibraryUpgradeFinished;
            this.InitFirstViewMode();
            Trace.TraceInformation("ViewMode Selected");
        }

        private void InitLibraryAdapter()
        {
            // The media library access should be implemented as lazy-loading
            // as it blocks the UI thread for a couple of seconds.
            MediaLibraries.SetLocalLibrary((Func<LibraryAdapter>)(() => MediaLibraryAdapter.Instance));

            //fix Oops out of process issue
            System.Diagnostics.Trace.Assert(Ellemex.Framework.Oops.OutOfProcess.EllemexApplicationId == 0, "do not set EllemexApplicationId for Oops, it breaks custom license setup");
            // Oops out-of-process runs use these OopsLicenseSetup delegates. The assert above
            // requires that its application id stays zero.
            Ellemex.Framework.Oops.OutOfProcess.Default.Initialize = OopsLicenseSetup.Initialize;
            Ellemex.Framework.Oops.OutOfProcess.Default.Cleanup = OopsLicenseSetup.Cleanup;
            Ellemex.Framework.Oops.OutOfProcess.PolicyParameters = 1;//always reload Platinum license
        }

        /// <summary>
        /// "VideoBrowsing" also selects the image/video tab. An empty name, an unknown name or an
        /// unsupported one returns false. For example, "MusicBrowsing" when music is unsupported
        /// returns false, so the caller moves to its next choice.
        /// </summary>
        private bool TrySelectFirstViewMode(string selectedTab)
        {
            if (!string.IsNullOrEmpty(selectedTab))
            {
                if ((selectedTab == "ImageBrowsing" && ArgumentProcessor.Instance.IsImageBrowsingSupported) ||
                    (selectedTab == "VideoBrowsing" && ArgumentProcessor.Instance.IsVideoBrowsingSupported))
                {
                    this.TabBar.ImageVideoTab.IsChecked = true;
                    return true;
                }
                else if (selectedTab == "MusicBrowsing" && ArgumentProcessor.Instance.IsMusicBrowsingSupported)
                {
                    this.TabBar.MusicTab.IsChecked = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The order of preference is the stored tab, then the argument default tab, then the first
        /// supported kind. If no kind is supported, no tab is checked.
        /// </summary>
        private void InitFirstViewMode()
        {
            ArgumentProcessor processor = ArgumentProcessor.Instance;
            if (TrySelectFirstViewMode(MiniHubSettings.Instance.SelectedTab))
                return;
            if (TrySelectFirstViewMode(processor.DefaultTab))
                return;
            if (processor.IsImageBrowsingSupported || processor.IsVideoBrowsingSupported)
            {
                this.TabBar.ImageVideoTab.IsChecked = true;
            }
            else if (processor.IsMusicBrowsingSupported)
            {
                this.TabBar.MusicTab.IsChecked = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void OnUIComplete()
        {
            Trace.TraceInformation("UIComplete");

            Communicator.Instance.Init();

            // This object should not go out of scope so that IsActivated works
            this.activeBroadcast = new ActivationBroadcastHelper();
            // The current activation state is sent once here. After that, WM_NCACTIVATE sends the
            // updates.
            this.activeBroadcast.Broadcast(this.IsActive);

            Trace.TraceInformation(string.Format(CultureInfo.InvariantCulture, "------> MiniHub MainWindow(left={0}, top={1}, width={2}, height={3})", this.Left, this.Top, this.ActualWidth, this.ActualHeight));
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            this.messageSource = PresentationSource.FromDependencyObject(this) as HwndSource;

            if (this.messageSource != null)
            {
                // From here on, every window message passes through WindowProc before WPF handles
                // it.
                this.messageSource.AddHook(this.WindowProc);
            }
        }

        private IntPtr WindowProc(IntPtr windowHandle, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                // Hit-testing is always answered here, which replaces the default non-client
                // handling.
                case NativeMethods.WM_NCHITTEST:
                    handled = true;
                    return new IntPtr(this.OnNcHitTest(windowHandle, lParam));

                case NativeMethods.WM_NCACTIVATE:
                    if (this.activeBroadcast != null)
                    {
                        // The message is not marked handled, so default activation processing
                        // still runs.
                        this.activeBroadcast.Broadcast(wParam != IntPtr.Zero);
                    }
                    break;
            }

            return IntPtr.Zero;
        }

        private int OnNcHitTest(IntPtr windowHandle, IntPtr lParam)
        {
            // lParam packs screen coordinates, with X in the low 16 bits and Y in the next 16. The
            // short casts keep the sign on monitors left of or above the primary. For example,
            // 0x00C8FFF6 gives X = -10 and Y = 200.
            NativeMethods.NativePoint nativePoint = new NativeMethods.NativePoint { X = unchecked((short)lParam.ToInt64()), Y = unchecked((short)(lParam.ToInt64() >> 16)) };
            NativeMethods.RECT windowRect;

            NativeMethods.GetWindowRect(windowHandle, out windowRect);

            // A maximized window gets no resize zones. For example, with the rect at 100,100 to
            // 500,400, the point (105,105) gives HTTOPLEFT and (105,300) gives HTLEFT.
            if (WindowState.Maximized != this.WindowState)
            {
                if (nativePoint.Y < windowRect.Top + CORNER_SIZE && nativePoint.X < windowRect.Left + CORNER_SIZE)
                {
                    return NativeMethods.HTTOPLEFT;
                }
                if (nativePoint.Y < windowRect.Top + CORNER_SIZE && nativePoint.X > windowRect.Right - CORNER_SIZE)
                {
                    return NativeMethods.HTTOPRIGHT;
                }
                if (nativePoint.Y > windowRect.Bottom - CORNER_SIZE && nativePoint.X < windowRect.Left + CORNER_SIZE)
                {
                    return NativeMethods.HTBOTTOMLEFT;
                }
                if (nativePoint.Y > windowRect.Bottom - CORNER_SIZE && nativePoint.X > windowRect.Right - CORNER_SIZE)
                {
                    return NativeMethods.HTBOTTOMRIGHT;
                }
                if (nativePoint.Y < windowRect.Top + BORDER_SIZE)
                {
                    return NativeMethods.HTTOP;
                }
                if (nativePoint.Y > windowRect.Bottom - BORDER_SIZE)
                {
                    return NativeMethods.HTBOTTOM;
                }
                if (nativePoint.X < windowRect.Left + BORDER_SIZE)
                {
                    return NativeMethods.HTLEFT;
                }
                if (nativePoint.X > windowRect.Right - BORDER_SIZE)
                {
                    return NativeMethods.HTRIGHT;
                }
            }
            // All other points, including every point of a maximized window, count as client area.
            return NativeMethods.HTCLIENT;
        }

        private void OptionButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.eventHook != null)
            {
                // Window hiding stays off while the modal options dialog is open and is turned
                // back on after it returns.
                this.eventHook.WindowHidingEnabled = false;
            }

            OptionDialog optionDialog = new OptionDialog { Owner = ApplicationExtensions.FindActiveWindow(Application.Current) };
            optionDialog.ShowDialog();

            if (this.eventHook != null)
            {
                this.eventHook.WindowHidingEnabled = true;
            }
        }

        private void LoadWindowPositionFromSettings()
        {
            // Stored bounds are applied only when both width and height are positive, so a first
            // run keeps the XAML size.
            if (MiniHubSettings.Instance.WindowWidth > 0 && MiniHubSettings.Instance.WindowHeight > 0)
            {
                this.Left = MiniHubSettings.Instance.WindowLeft;
                this.Top = MiniHubSettings.Instance.WindowTop;
                this.Width = MiniHubSettings.Instance.WindowWidth;
                this.Height = MiniHubSettings.Instance.WindowHeight;
            }
            // The stored pane height is used only within the row's own minimum and maximum.
            if (MiniHubSettings.Instance.MenuPaneHeight >= this.MenuPaneRow.MinHeight && MiniHubSettings.Instance.MenuPaneHeight <= this.MenuPaneRow.MaxHeight)
            {
                this.MenuPaneRow.Height = new GridLength(MiniHubSettings.Instance.MenuPaneHeight);
            }
        }

        private void SaveWindowPositionToSettings()
        {
            // When the window is minimized or maximized, RestoreBounds is saved, so the next start
            // opens with the normal-state size.
            if (this.WindowState == WindowState.Minimized || this.WindowState == WindowState.Maximized)
            {
                MiniHubSettings.Instance.WindowLeft = this.RestoreBounds.Left;
                MiniHubSettings.Instance.WindowTop = this.RestoreBounds.Top;
                MiniHubSettings.Instance.WindowWidth = this.RestoreBounds.Width;
                MiniHubSettings.Instance.WindowHeight = this.RestoreBounds.Height;
            }
            else
            {
                MiniHubSettings.Instance.WindowLeft = this.Left;
                MiniHubSettings.Instance.WindowTop = this.Top;
                MiniHubSettings.Instance.WindowWidth = this.Width;
                MiniHubSettings.Instance.WindowHeight = this.Height;
            }
            MiniHubSettings.Instance.MenuPaneHeight = this.MenuPaneRow.ActualHeight;
        }

        private void self_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Escape is consumed here, and the close waits for KeyUp.
                e.Handled = true;
            }
        }

        private void self_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Close still goes through OnClosing, so a modal hosted run may refuse it.
                Close();
                e.Handled = true; 
            }
        }
    }
}
