/*
 * Runs startup, shutdown and an advertising session for the Recode application, and lets only one
 * instance run per user through a named mutex. The constructor tries to create that mutex; if
 * another process already owns it, it either switches to that process and shuts down, or sets a
 * flag so OnStartup shows AlreadyRunningDlg and quits. OnStartup attaches exception loggers,
 * selects the home view, stores cleaned command-line arguments and sets _startupPassed, which
 * OnExit waits on before it ends the advertising session and closes its thread. The session is
 * built on a lazily created STA background thread, using the main window handle captured once
 * MainWindow.LoadingCompleted fires.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using Ellemex.Framework.MediaLibrary.Helper;
using Ellemex.Framework.Policy;
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.Wpf;
using Ellemex.License;
using Ellemex.Recode.Controls;
using Ellemex.Recode.Dialogs;
using Ellemex.Recode.Helper;
using Ellemex.Recode.Utilities;

namespace Ellemex.Recode
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    [System.CLSCompliant(false)]
    public partial class App : EllemexApplication, IAdvertisingSessionProvider
    {
        /// <summary>
        /// Created on first read of AdvertisingThread and closed in OnExit; being static, every App
        /// reference shares the same thread.
        /// </summary>
        private static ThreadWithDispatcher advertisingThread;
        /// <summary>
        /// App itself never takes this lock; it is only handed out through SessionLock.
        /// </summary>
        private readonly object sessionLock = new object();
        public DateTime StartTime { get; private set; }

        /// <summary>
        /// The user name is appended to this base, as in "EllemexRecodeInstanceMutex." followed by
        /// the name, so each user account gets its own single-instance check.
        /// </summary>
        private readonly string _RecodeInstanceMutex = "EllemexRecodeInstanceMutex";
        /// <summary>
        /// Stays zero until LoadingCompleted sets it, and StartAdvertisingSession passes whatever
        /// value it holds at that moment.
        /// </summary>
        private nint _mainWindowHandle;
        /// <summary>
        /// Kept in a field so the mutex object stays referenced for the life of the app; the
        /// constructor requests initial ownership.
        /// </summary>
        private Mutex _mutex;
        /// <summary>
        /// True only when the mutex already existed and switching to the other instance failed;
        /// OnStartup and OnExit both branch on it.
        /// </summary>
        private bool _instanceIsAlreadyRunning;

        /// <summary>
        /// Set at the end of OnStartup or on the hand-off path in the constructor; OnExit blocks on
        /// it so cleanup never overlaps startup.
        /// </summary>
        private readonly ManualResetEvent _startupPassed = new ManualResetEvent(false);

        /// <summary>
        /// Constructor.
        /// </summary>
        private App()
            : base(new Ellemex11Policy(EllemexAppId))
        {
            // createdNew comes back false when another process of the same user already holds the
            // mutex.
            bool createdNew = false;// run one instance only.
            string mtxName = this._RecodeInstanceMutex + "." + Environment.UserName;
            this._mutex = new Mutex(true, mtxName, out createdNew);
            if (!createdNew)
            {
                // On a successful switch this process shuts down right away, setting
                // _startupPassed so the wait in OnExit cannot block, and skips the upgrade check
                // and Init.
                if (NativeMethods.SwitchToAlreadyRunningInstance())
                {
                    Current.Shutdown();
                    this._startupPassed.Set();
                    return;
                }

                // Construction continues, and OnStartup later shows AlreadyRunningDlg instead of
                // starting normally.
                this._instanceIsAlreadyRunning = true;
            }

            RecodeSettings.CheckForUpgrade();
            StartTime = DateTime.Now;

            Init();
        }

        public static EllemexApplicationId EllemexAppId => EllemexApplicationId.ELLEMEX_APP_RECODE_DVD;

        private void Init()
        {
            // Job logging starts off; anything wanting it must set JobLoggingIsEnabled later.
            JobLoggingIsEnabled = false;

            // Subscribes to a static event; until it fires, MainWindowHandle stays zero.
            Ellemex.Recode.MainWindow.LoadingCompleted += (sender, e) =>
            {
                var wih = new WindowInteropHelper(Current.MainWindow);
                if (null != wih)
                {
                    MainWindowHandle = wih.Handle;
                }
            };
        }

        /// <summary>
        /// Flashes Recodes main window.
        /// </summary>
        public static void FlashWindow()
        {
            // Uses the process's own main window handle, not the stored MainWindowHandle.
            NativeMethods.FlashWindow(Process.GetCurrentProcess().MainWindowHandle);
        }

        /// <summary>
        /// Whether the os is vista or higher.
        /// </summary>
        public static bool IsOSVistaOrHigher => Environment.OSVersion.Version.Major >= 6;

        /// <summary>
        /// Returns current instance of app.
        /// </summary>
        public static new App Current => Application.Current as App;

        /// <summary>
        /// Gets or sets the mainwindow's handle.
        /// </summary>
        public nint MainWindowHandle
        {
            get { return this._mainWindowHandle; }
            set { this._mainWindowHandle = value; }
        }

        /// <summary>
        /// Returns null when GetUnderlyingObject throws or returns something that is not an
        /// IApplicationLicense; only the first case is logged.
        /// </summary>
        public IApplicationLicense License
        {
            get
            {
                IApplicationLicense license = null;
                try
                {
                    license = ApplicationPolicy.GetUnderlyingObject("ApplicationLicense") as IApplicationLicense;
                }
                catch (Exception)
                {
                    Logger.Error("Failed to retrieve License object");
                }
                return license;
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // A second instance skips handler registration and view selection and never sets
            // _startupPassed; OnExit does not wait for it because the same flag is checked there.
            if (this._instanceIsAlreadyRunning)
            {
                var dd = new AlreadyRunningDlg();
                dd.ShowDialog();
                Current.Shutdown();
                return;
            }

            // Handlers are attached only without a debugger, so under a debugger exceptions reach
            // it unlogged.
            if (!System.Diagnostics.Debugger.IsAttached)
            {
                AppDomain.CurrentDomain.UnhandledException += this.CurrentDomain_UnhandledException;
                DispatcherUnhandledException += this.Application_DispatcherUnhandledException;
            }

            NativeMethods.SetDllDirectory(string.Empty);
            Locator.Instance.MasterVM.TrySelectView("MainViewMode.Home");

            // The setter strips double quotes from every argument.
            CommandLineArgs = e.Args;

            // Signals OnExit that startup has finished.
            this._startupPassed.Set();
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            Locator.Instance.SimpleLogger.WriteException(e.Exception);
            // Leaving Handled false means WPF still treats the exception as unhandled after it is
            // logged.
            e.Handled = false;
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // A thrown object that is not an Exception reaches the logger as null.
            Locator.Instance.SimpleLogger.WriteException(e.ExceptionObject as Exception);
        }

        protected override void OnStartupFailed(FrameworkException ex)
        {
            base.OnStartupFailed(ex);
            Framework.Toolkit.Logger.Error(ex.ToString());
        }

        protected override void OnExit(ExitEventArgs e)
        {
            try 
            {
                if (!_instanceIsAlreadyRunning)
                {
                    // Blocks until OnStartup or the hand-off path has set the event.
                    this._startupPassed.WaitOne();

                    EndAdvertisingSession();

                    // Reads the field, not AdvertisingThread, so shutdown does not create a thread
                    // just to close it.
                    if (advertisingThread != null)
                    {
                        advertisingThread.Close();
                    }
                    Trace.TraceInformation("App.OnExit() calling baseclass' implementation\n ManagedThreadId:" + Thread.CurrentThread.ManagedThreadId);
                }
                // FrameworkException and NullReferenceException from any step above are traced
                // rather than rethrown, so SmmHelper.DestroyInstance still runs; other exception
                // types skip it.
                base.OnExit(e);
            }
            catch(FrameworkException fe)
            {
                Trace.TraceError("It might be a bug in EllemexApplication. Framework exception:" + fe);
            }
            catch (NullReferenceException nre)
            {
                Trace.TraceError("It might be a bug in EllemexApplication. NullReference exception:" + nre);
            }

            SmmHelper.DestroyInstance();
            Trace.TraceInformation("App.OnExit() called baseclass' implementation");
        }

        #region IAdvertisingSessionProvider Members

        public EllemexApplicationId CurrentAppId
        {
            get { return EllemexAppId; }
        }

        public IAdvertisingSession AdvertisingSession { get; private set; }

        /// <summary>
        /// Fixed at Moderate and passed to the session adapter when a session is created.
        /// </summary>
        public EllemexAdverSessionMode AdvertisingSessionMode
        {
            [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "OK.")]
            get { return EllemexAdverSessionMode.Moderate; }
        }

        public object SessionLock
        {
            get { return this.sessionLock; }
        }

        /// <summary>
        /// Returns an empty sequence for every productId.
        /// </summary>
        public IEnumerable<LicenseLimitationId> GetLimitations(EllemexProductId productId)
        {
            return Enumerable.Empty<LicenseLimitationId>();
        }

        private static LicenseLimitationId ToLimitationEnumValue(ValueType limitationId)
        {
            return (LicenseLimitationId)Enum.ToObject(typeof(LicenseLimitationId), (int)limitationId);
        }

        /// <summary>
        /// Only logs at debug level.
        /// </summary>
        public void OnCustomAdvertising(EllemexProductId productId, bool isExpired)
        {
            Ellemex.Framework.Toolkit.Logger.Debug("OnCustomAdvertising called");
        }

        public void OnLimitationActivated(LicenseLimitationId limitationId)
        {
        }

        #endregion

        #region Licensing

        /// <summary>
        /// Created on first access as an STA background thread; OnExit closes it.
        /// </summary>
        public static ThreadWithDispatcher AdvertisingThread
        {
            get
            {
                if (advertisingThread == null)
                {
                    advertisingThread = new BackgroundThreadWithDispatcher("AdvertisingSession.STA_thread", ApartmentState.STA);
                }
                return advertisingThread;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception will be re-thrown in calling thread.")]
        public void StartAdvertisingSession()
        {
            // The delegate stores its failure here so it can be thrown on the calling thread once
            // Invoke returns.
            AdvertisingSessionException exThrown = null;

            // Since Licensing uses COM, it must be run in STA thread for COM interop to perform properly. 
            AdvertisingThread.Invoke(() =>
            {
                try
                {
                    // An existing session is reused with a warning; ResetSession runs in both
                    // cases.
                    if (this.AdvertisingSession == null)
                    {
                        this.AdvertisingSession = new CAdvertisingSessionAdapter(MainWindowHandle, Current.Name,
                                                                                 this.AdvertisingSessionMode);
                    }
                    else
                    {
                        Trace.TraceWarning("StartAdvertisingSession() was called although there is already an active session!");
                    }
                    this.AdvertisingSession.ResetSession();
                }
                catch (Exception ex)
                {
                    Trace.Fail(ex + "Start of advertising session failed.");
                    // The original exception becomes the inner exception of the one rethrown
                    // below.
                    exThrown = new AdvertisingSessionException("Start of advertising session failed", ex);
                }
            });
            if (exThrown != null)
            {
                throw exThrown;
            }
        }

        /// <summary>
        /// Disposes and clears the session so the next StartAdvertisingSession builds a new one; a
        /// failure in Dispose is traced and rethrown, leaving AdvertisingSession still set.
        /// </summary>
        public void EndAdvertisingSession()
        {
            try
            {
                if (this.AdvertisingSession != null)
                {
                    AdvertisingSession.Dispose();
                    AdvertisingSession = null;
                }
            }
            catch (Exception ex)
            {
                Trace.Fail(ex + "Disposing of advertising session failed.");
                throw;
            }
        }

        #endregion // Licensing

        public string[] CommandLineArgs
        {
            get { return this._commandLineArgs; }
            private set
            {
                this._commandLineArgs = new string[value.Length];
                for (int i = 0; i < value.Length; i++)
                {
                    // For example an argument given as "C:\Videos\a.iso" with its quotes becomes
                    // C:\Videos\a.iso.
                    this._commandLineArgs[i] = RemoveCrappyChars(value[i], "\"");
                }
            }
        }

        private string[] _commandLineArgs;

        public bool JobLoggingIsEnabled { get; set; }

        /// <summary>
        /// Keeps every character of str that does not appear in chars, in order; an empty str
        /// yields an empty string.
        /// </summary>
        private string RemoveCrappyChars(string str, string chars)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < str.Length; i++)
            {
                if (!chars.Contains(str[i]))
                {
                    sb.Append(str[i]);
                }
            }
            return sb.ToString();
        }
    }
}
