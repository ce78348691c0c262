using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Ellemex.Recode.Utilities;
using Application = System.Windows.Application;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// Implements the power management.
    /// </summary>
    public sealed class PowerManagement : IDisposable
    {
        /// <summary>
        /// The counter for preventing the system from sleeping.
        /// </summary>
        private static int preventSystemSleepCounter;

        /// <summary>
        /// The counter for preventing the screen from sleeping.
        /// </summary>
        private static int preventScreenSleepCounter;

        /// <summary>
        /// The counter for preventing the screen saver from being activated.
        /// </summary>
        private static int preventScreensaverCounter;

        /// <summary>
        /// The counter for preventing a system shutdown.
        /// </summary>
        private static int preventShutdownCounter;

        /// <summary>
        /// The current application.
        /// </summary>
        private static Application application;

        /// <summary>
        /// The activated mode.
        /// </summary>
        private PowerManagementModes activatedMode;

        /// <summary>
        /// Occurrs when the system suspends.
        /// </summary>
        public static event EventHandler<EventArgs> SystemSuspending;

        /// <summary>
        /// Initializes static members of the <see cref="PowerManagement"/> class.
        /// </summary>
        static PowerManagement()
        {
            // Captured once per type; stays null when the type is first touched outside a WPF
            // application, which makes execution state updates no-ops until a window loads.
            application = Application.Current;

            if (application != null)
            {
                // Deferred to the dispatcher so windows already open get their source attached
                // before the hook is added.
                application.Dispatcher.BeginInvoke((Action)(() =>
                {
                    foreach (Window window in application.Windows)
                    {
                        RegisterWindowHook(window);
                    }
                }));
            }

            // Every window loaded later in the process gets the hook too, so the message filter
            // covers new windows without extra calls.
            EventManager.RegisterClassHandler(typeof(Window), FrameworkElement.LoadedEvent, new RoutedEventHandler(Window_Loaded));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PowerManagement"/> class.
        /// </summary>
        /// <param name="mode">The mode.</param>
        public PowerManagement(PowerManagementModes mode)
        {
            // Each flag bumps a shared counter, so several overlapping instances keep the request
            // active until the last one is disposed.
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

            // Recomputed from the counters after every change, so the effective state is always
            // the union of all live instances.
            UpdateApplicationExecutionState();

            // Remembered so Dispose decrements exactly the counters this instance incremented.
            this.activatedMode = mode;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // A second Dispose finds the mode reset to None and changes no counter, so disposing
            // twice does not unbalance the counts.
            if ((this.activatedMode & PowerManagementModes.PreventScreensaver) != 0)
            {
                System.Threading.Interlocked.Decrement(ref preventScreensaverCounter);
            }

            if ((this.activatedMode & PowerManagementModes.PreventScreenSleep) != 0)
            {
                System.Threading.Interlocked.Decrement(ref preventScreenSleepCounter);
            }

            if ((this.activatedMode & PowerManagementModes.PreventShutdown) != 0)
            {
                System.Threading.Interlocked.Decrement(ref preventShutdownCounter);
            }

            if ((this.activatedMode & PowerManagementModes.PreventSystemSleep) != 0)
            {
                System.Threading.Interlocked.Decrement(ref preventSystemSleepCounter);
            }

            UpdateApplicationExecutionState();

            this.activatedMode = PowerManagementModes.None;
        }

        /// <summary>
        /// Gets a value indicating whether a shutdown is blocked.
        /// </summary>
        /// <value><c>true</c> if a shutdown is blocked; otherwise, <c>false</c>.</value>
        public static bool IsShutdownBlocked
        {
            get
            {
                // Only reports the count; blocking the shutdown itself is left to whoever reads
                // this.
                return preventShutdownCounter > 0;
            }
        }

        /// <summary>
        /// Registers the window hook.
        /// </summary>
        /// <param name="window">The window.</param>
        private static void RegisterWindowHook(Visual window)
        {
            if (window == null)
            {
                return;
            }

            // Windows not yet shown have no HwndSource and are skipped; the Loaded handler catches
            // them later.
            var windowSource = PresentationSource.FromVisual(window) as HwndSource;
            if (windowSource != null)
            {
                windowSource.AddHook(WndProc);
            }
        }

        /// <summary>
        /// Windows messages callback.
        /// </summary>
        /// <param name="hwnd">The handle to the window.</param>
        /// <param name="msg">The message.</param>
        /// <param name="wParam">Additional message parameter, dependant on message.</param>
        /// <param name="lParam">Additional message parameter, dependant on message.</param>
        /// <param name="handled">Defines whether the message has been handled.</param>
        /// <returns>Always <see cref="IntPtr.Zero"/>.</returns>
        private static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Both screen saver and monitor power arrive as the same system command message and
            // differ only in wParam.
            const int ScreenSaveMessage = 0x0112;
            const int ScreenSaveWParam = 0x00F140;
            const int MonitorPowerMessage = 0x0112;
            const int MonitorPowerWParam = 0x00F170;

            const int PowerMessage = 0x00000218;
            const int SuspendWParam = 0x00000004;

            var screenSaveWParam = new IntPtr(ScreenSaveWParam);
            var monitorPowerWParam = new IntPtr(MonitorPowerWParam);

            if (msg == ScreenSaveMessage && wParam == screenSaveWParam)
            {
                // Marking the message handled while a counter is positive swallows the command so
                // the screen saver or monitor power off does not proceed.
                handled = preventScreensaverCounter > 0;
            }
            else if (msg == MonitorPowerMessage && wParam == monitorPowerWParam)
            {
                handled = preventScreenSleepCounter > 0;
            }
            else if (msg == PowerMessage && wParam == new IntPtr(SuspendWParam) && SystemSuspending != null)
            {
                // Raised with a null sender; the message is never marked handled, so suspend
                // continues.
                SystemSuspending(null, new EventArgs());
            }

            // Returning zero keeps default processing for every message not marked handled.
            return IntPtr.Zero;
        }

        /// <summary>
        /// Updates the application execution state depending on the set values.
        /// </summary>
        private static void UpdateApplicationExecutionState()
        {
            if (application != null)
            {
                // Continuous is always set so the state persists until the next call; with both
                // counters at zero this resets to the normal idle behaviour.
                NativeMethods.ExecutionState executionState = NativeMethods.ExecutionState.EsContinuous;

                // prevent the system to input standby
                if (preventSystemSleepCounter > 0)
                {
                    executionState |= NativeMethods.ExecutionState.EsSystemRequired;
                }

                if (preventScreenSleepCounter > 0)
                {
                    executionState |= NativeMethods.ExecutionState.EsDisplayRequired;
                }

                // The native call is marshalled to the UI thread because the execution state is
                // per thread, and it must stay on one long lived thread to hold.
                application.Dispatcher.BeginInvoke((Action)(() => 
                {
                    NativeMethods.SetThreadExecutionState(executionState);
                }));
            }
        }

        /// <summary>
        /// Handle the window loaded event.
        /// </summary>
        /// <param name="sender">The source.</param>
        /// <param name="e">The event arguments.</param>
        private static void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Refreshed here so an instance created before the application existed still gets a
            // non-null application once a window loads.
            application = Application.Current;
            RegisterWindowHook((Window)sender);
        }
    }
}
