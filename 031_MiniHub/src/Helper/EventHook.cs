/*
 * Watches system-wide WinEvents to keep a WPF window in step with a separate host window. The
 * window is shown when the host's thread takes the foreground or is restored, and hidden (or, in
 * modal mode, a close command is sent) when another thread takes the foreground or the host is
 * minimized. The main window is closed when the host window is destroyed. The constructor records
 * the host handle and thread, Startup installs the hook, and Shutdown, Dispose or the finalizer
 * removes it.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Ellemex.Framework.Wpf;
using Elnolin.Sdk;

namespace MiniHub.Helper
{
    /// <summary>
    /// Hooks for accessibility events.
    /// </summary>
    public class EventHook : IDisposable
    {
        /// <summary>
        /// Thread that created the host window; 0 means the lookup failed, and HookProcedure then
        /// ignores foreground and minimize events.
        /// </summary>
        uint hostThreadID = 0;
        
        System.Windows.Window myWindow = null;

        /// <summary>
        /// Kept in a field so the delegate handed to native code stays reachable for as long as the
        /// hook exists.
        /// </summary>
        NativeMethods.WinEventDelegate HookDelegate = null;
        
        public EventHook(Window appWindow, nint hostWindowHandle)
        {
            // The host window
            hwndHost = hostWindowHandle;

            uint dummy = 0;

            hostThreadID = (uint)NativeMethods.GetWindowThreadProcessId(hostWindowHandle, out dummy);

            myWindow = appWindow;

            HookDelegate = HookProcedure;
            // Hiding starts enabled; when it is turned off, HideWindow returns early, but showing
            // and closing still happen.
            this.WindowHidingEnabled = true;
        }

        public bool Startup()
        {
            // Requests events from the first event code up to EVENT_OBJECT_DESTROY, a range that
            // includes every event HookProcedure handles. The returned handle is what Shutdown
            // later releases.
            hHook = NativeMethods.SetWinEventHook(
                                        1,
                                        (uint)NativeMethods.EVENT.EVENT_OBJECT_DESTROY,
                                        IntPtr.Zero, HookDelegate, 0, 0, 2);  // asynchronous

            if (IntPtr.Zero == hHook)
            {
                return false;
            }

            return true;
        }

        public bool Shutdown()
        {
            if (hHook != IntPtr.Zero)
            {
                // If unhooking fails, the handle is kept so that a later Shutdown can try again.
                if (!NativeMethods.UnhookWinEvent(hHook))
                {
                    return false;
                }
                hHook = IntPtr.Zero;
            }
            return true;
        }
        
        public bool WindowHidingEnabled
        {
            get;
            set;
        }

        void ShowWindow()
        {
            // Invoke runs synchronously on the window's own dispatcher, as WPF requires. The check
            // skips the change once the application or its main window is gone.
            myWindow.Dispatcher.Invoke(new Action(() =>
            {
                if (EllemexApplication.Current != null &&
                    ((Application)EllemexApplication.Current).MainWindow != null)
                {
                    myWindow.Visibility = Visibility.Visible;
                }
            }));
        }

        void HideWindow()
        {
            if (!this.WindowHidingEnabled)
            {
                return;
            }

            // In modal mode the window is not hidden; a close command is sent instead.
            if (ArgumentProcessor.Instance.Modal)
            {
                myWindow.Dispatcher.Invoke(new Action(() =>
                {
                    Communicator.Instance.SendOnCloseCommand();
                }));
            }
            else
            {
                myWindow.Dispatcher.Invoke(new Action(() =>
                {
                    if (EllemexApplication.Current != null &&
                        ((Application)EllemexApplication.Current).MainWindow != null)
                    {
                        Trace.TraceInformation("------> Hide MiniHub MainWindow");
                        myWindow.Visibility = Visibility.Hidden;
                    }
                }));
            }
        }

        void HookProcedure(nint hWinEventHook, uint eventType, nint hwnd, int idObject, int idChild, uint dwEventThread, uint dwmsEventTime)
        {
            switch ((NativeMethods.EVENT)eventType)
            {
                // Any thread other than the host's taking the foreground counts as the host moving
                // to the background, so the window is hidden.
                case NativeMethods.EVENT.EVENT_SYSTEM_FOREGROUND: 
                    if (hostThreadID != 0)
                    {
                        if (dwEventThread == hostThreadID)
                        {
                            System.Diagnostics.Trace.WriteLine("EVENT_SYSTEM_FOREGROUND: Host moved to foreground.");
                            ShowWindow();
                        }
                        else
                        {
                            System.Diagnostics.Trace.WriteLine("EVENT_SYSTEM_FOREGROUND: Host moved to background.");
                            HideWindow();
                        }
                    }
                    break;
                
                case NativeMethods.EVENT.EVENT_SYSTEM_MINIMIZESTART:
                    if (hostThreadID != 0)
                    {
                        if (dwEventThread == hostThreadID)
                        {
                            System.Diagnostics.Trace.WriteLine("EVENT_SYSTEM_MINIMIZESTART: Host minimized.");
                            HideWindow();
                        }
                    }
                    break;

                case NativeMethods.EVENT.EVENT_SYSTEM_MINIMIZEEND:
                    if (hostThreadID != 0)
                    {
                        if (dwEventThread == hostThreadID)
                        {
                            System.Diagnostics.Trace.WriteLine("EVENT_SYSTEM_MINIMIZEEND: Host restored from minimized state.");
                            ShowWindow();
                        }
                    }
                    break;
                
                case NativeMethods.EVENT.EVENT_OBJECT_DESTROY:
                    // Only destruction of the host window itself matters; destroy events for other
                    // objects fall through.
                    if (hwnd == hwndHost)
                    {
                        System.Diagnostics.Trace.WriteLine("EVENT_OBJECT_DESTROY: Host window disapear.");
                        if (EllemexApplication.Current != null)
                        {    
                            // BeginInvoke queues the close without waiting. The repeated null
                            // check covers the application shutting down before the queued work
                            // runs.
                            EllemexApplication.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (SendOrPostCallback)((a) =>
                                {
                                    if (EllemexApplication.Current != null &&
                                        ((Application)EllemexApplication.Current).MainWindow != null)
                                    {
                                        ((Application)EllemexApplication.Current).MainWindow.Close();
                                    }
                                }), null);
                        }
                    }
                    break;
                        
            }

        }

        private nint hwndHost = System.IntPtr.Zero;
        private nint hHook = System.IntPtr.Zero;

        /// <summary>
        /// Both the Dispose path and the finalizer unhook, because the hook handle is unmanaged
        /// whatever the value of disposing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            this.Shutdown();
        }

        ~EventHook()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Once unhooked, the finalizer has nothing left to do; a repeat Shutdown is harmless
            // because hHook is zeroed.
            GC.SuppressFinalize(this);
        }
    }
}
