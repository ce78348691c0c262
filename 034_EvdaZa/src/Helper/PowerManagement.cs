/*
 * Keeps the system, display and screensaver from sleeping while instances live, using process-wide
 * counters that each instance increments for its requested modes on construction and decrements on
 * Dispose. After each change the counters are turned into a thread execution state posted to the
 * application's dispatcher. A hook on every loaded window swallows screensaver and monitor-power
 * system commands while their counters are positive, and raises SystemSuspending on a suspend
 * broadcast. The static constructor hooks windows already open and registers a class handler so
 * windows loaded later are hooked too.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

using EvdaZa.Diagnostics;


namespace EvdaZa.Helper
{


    public sealed class PowerManagement : IDisposable
    {


        /// <summary>
        /// Number of live instances per mode; a mode is in force while its counter is above zero,
        /// and Interlocked keeps updates from different threads consistent.
        /// </summary>
        static int preventSystemSleepCounter;
        static int preventScreenSleepCounter;
        static int preventScreensaverCounter;
        static int preventShutdownCounter;

        /// <summary>
        /// Cached in the static constructor and refreshed on every window load; while null, no
        /// execution state is set.
        /// </summary>
        static Application application;

        /// <summary>
        /// The modes this instance incremented, so Dispose decrements exactly those.
        /// </summary>
        PowerManagementModes activatedMode;

        /// <summary>
        /// Raised from the window hook, with a null sender, when a suspend broadcast arrives.
        /// </summary>
        public static event EventHandler<EventArgs> SystemSuspending;


        static PowerManagement()
        {
            Trace.SetMark(typeof(PowerManagement).FullName + " (.cctor)");

            application = Application.Current;
            if (application != null)
            {
                // Posted to the dispatcher so already open windows are hooked on the UI thread
                // after the type initializer has finished.
                application.Dispatcher.BeginInvoke(new Action(() =>
                {
                    foreach (Window Window in application.Windows)
                    {
                        RegisterWindowHook(Window);
                    }
                }));
            }
            // Registering on the Window class hooks every window created later when its Loaded
            // event fires.
            EventManager.RegisterClassHandler(typeof(Window), FrameworkElement.LoadedEvent, new RoutedEventHandler(Window_Loaded));
        }


        public PowerManagement(PowerManagementModes mode)
        {
            Trace.SetMark(GetType().FullName + " (.ctor)");

            if ((mode & PowerManagementModes.PreventScreensaver) != 0)
            {
                System.Threading.Interlocked.Increment(ref preventScreensaverCounter);
            }
            if ((mode & PowerManagementModes.PreventScreenSleep) != 0)
            {
                System.Threading.Interlocked.Increment(ref preventScreenSleepCounter);
            }
            if ((mode & PowerManagementModes.PreventShutdown) != 0)
            {
                System.Threading.Interlocked.Increment(ref preventShutdownCounter);
            }
            if ((mode & PowerManagementModes.PreventSystemSleep) != 0)
            {
                System.Threading.Interlocked.Increment(ref preventSystemSleepCounter);
            }

            // The counters already include this instance's modes at this point, so the new state
            // covers them.
            UpdateApplicationExecutionState();

            activatedMode = mode;
        }


        public void Dispose()
        {

            // decrement counter

            if ((activatedMode & PowerManagementModes.PreventScreensaver) != 0)
            {
                System.Threading.Interlocked.Decrement(ref preventScreensaverCounter);
            }
            if ((activatedMode & PowerManagementModes.PreventScreenSleep) != 0)
            {
                System.Threading.Interlocked.Decrement(ref preventScreenSleepCounter);
            }
            if ((activatedMode & PowerManagementModes.PreventShutdown) != 0)
            {
                System.Threading.Interlocked.Decrement(ref preventShutdownCounter);
            }
            if ((activatedMode & PowerManagementModes.PreventSystemSleep) != 0)
            {
                System.Threading.Interlocked.Decrement(ref preventSystemSleepCounter);
            }

            UpdateApplicationExecutionState();


            // Cleared so that a second Dispose decrements nothing and only reapplies the current
            // state.
            activatedMode = PowerManagementModes.None;
        }


        static void RegisterWindowHook(Visual window)
        {
            if (window == null)
            {
                return;
            }

            // A window without a Win32 handle yet gives no HwndSource, and then nothing is hooked.
            HwndSource source = PresentationSource.FromVisual(window) as HwndSource;


            if (source != null)
            {
                source.AddHook(WndProc);
            }
        }


        /// <summary>
        /// Receives messages for every hooked window and always returns zero; setting handled keeps
        /// the system command from reaching default processing, which stops the screensaver or
        /// monitor power-off.
        /// </summary>
        static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            const int WM_SYSCOMMAND = 0x112;
            const int SC_MONITORPOWER = 0xF170;
            const int WM_POWERBROADCAST = 0x218;
            const int PBT_APMSUSPEND = 0x0004;
            const int SC_SCREENSAVE = 0xF140;



            if ((msg == WM_SYSCOMMAND) && (wParam == new IntPtr(SC_SCREENSAVE)))
            {
                // Blocked only while at least one instance prevents the screensaver; at zero the
                // command goes through.
                handled = (preventScreensaverCounter > 0);
            }
            else if ((msg == WM_SYSCOMMAND) && (wParam == new IntPtr(SC_MONITORPOWER)))
            {
                handled = (preventScreenSleepCounter > 0);
            }
            else if ((msg == WM_POWERBROADCAST) && (wParam == new IntPtr(PBT_APMSUSPEND)))
            {
                // The suspend broadcast is reported but never marked handled.
                if (SystemSuspending != null)
                {
                    SystemSuspending(null, new EventArgs());
                }
            }
            return IntPtr.Zero;
        }


        /// <summary>
        /// ES_CONTINUOUS alone clears earlier requirements, and the other flags are added while
        /// their counters are positive. Example: one live PreventScreenSleep instance gives
        /// CONTINUOUS | DISPLAY_REQUIRED; once it is disposed, CONTINUOUS only.
        /// </summary>
        static void UpdateApplicationExecutionState()
        {
            if (application != null)
            {
                NativeMethods.ExecutionState state = NativeMethods.ExecutionState.ES_CONTINUOUS;
                if (preventSystemSleepCounter > 0)
                {
                    state |= NativeMethods.ExecutionState.ES_SYSTEM_REQUIRED;
                }
                if (preventScreenSleepCounter > 0)
                {
                    state |= NativeMethods.ExecutionState.ES_DISPLAY_REQUIRED;
                }

                // The execution state applies to the calling thread, so it is set on the
                // dispatcher's thread with the flags captured when posting.
                application.Dispatcher.BeginInvoke(new Action(() => NativeMethods.SetThreadExecutionState(state)));
            }
        }


        static void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Refreshes the cached application in case the type was initialized before
            // Application.Current existed.
            application = Application.Current;
            RegisterWindowHook(sender as Window);
        }


        /// <summary>
        /// True while any live instance requested PreventShutdown; the hook ignores shutdown
        /// messages, so callers must check this themselves.
        /// </summary>
        public static bool IsShutdownBlocked
        {
            get { return preventShutdownCounter > 0; }
        }
    }


}
