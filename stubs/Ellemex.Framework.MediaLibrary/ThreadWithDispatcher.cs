// Stand-in for the suite's media library (Ellemex.Framework.MediaLibrary), absent from the first commit.
// Only what the parts call is here.
// ThreadWithDispatcher: a thread of its own that runs a WindowsBase Dispatcher; Invoke runs a call on
// that thread and waits for it (its exception reaches the caller), Close shuts the dispatcher down
// and waits for the thread to end. Calls are posted with BeginInvoke and awaited here, which works
// both on .NET and on Mono's WindowsBase.

using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Threading;

namespace Ellemex.Framework.MediaLibrary.Helper
{
    public class ThreadWithDispatcher
    {
        private readonly Thread thread;
        private readonly Dispatcher dispatcher;

        protected ThreadWithDispatcher(string name, ApartmentState apartmentState, bool isBackground)
        {
            Dispatcher created = null;
            using (var started = new ManualResetEvent(false))
            {
                thread = new Thread(() =>
                {
                    created = Dispatcher.CurrentDispatcher;
                    started.Set();
                    Dispatcher.Run();
                });
                thread.Name = name;
                thread.IsBackground = isBackground;
                thread.SetApartmentState(apartmentState);
                thread.Start();
                started.WaitOne();
            }
            dispatcher = created;
        }

        public void Invoke(Action action)
        {
            Invoke<object>(() => { action(); return null; });
        }

        public T Invoke<T>(Func<T> function)
        {
            if (dispatcher.CheckAccess())
                return function();

            T result = default(T);
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEvent(false))
            {
                dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    try
                    {
                        result = function();
                    }
                    catch (Exception ex)
                    {
                        error = ExceptionDispatchInfo.Capture(ex);
                    }
                    finally
                    {
                        done.Set();
                    }
                }));
                done.WaitOne();
            }
            if (error != null)
                error.Throw();
            return result;
        }

        public void Close()
        {
            dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => dispatcher.InvokeShutdown()));
            if (Thread.CurrentThread != thread)
                thread.Join();
        }
    }
}
