// Stand-in for the suite's application library (assembly Nfx.Wpf, namespace Ellemex.Framework.Wpf),
// which the first commit lacks. Only what the parts call is here.
// NonBlocking: runs an operation on a worker thread and waits for its result while the calling
// thread's dispatcher keeps handling messages, so the UI does not freeze. Exceptions of the operation
// are rethrown to the caller.

using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Threading;

namespace Ellemex.Framework.Wpf
{
    public static class NonBlocking
    {
        public static T Invoke<T>(Func<T> operation)
        {
            Dispatcher dispatcher = Dispatcher.FromThread(Thread.CurrentThread);
            if (dispatcher == null)
                return operation();

            T result = default(T);
            Exception error = null;
            DispatcherFrame frame = new DispatcherFrame();
            Thread worker = new Thread(() =>
            {
                try
                {
                    result = operation();
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    frame.Continue = false;
                }
            });
            worker.IsBackground = true;
            worker.SetApartmentState(ApartmentState.STA);
            worker.Start();
            Dispatcher.PushFrame(frame);
            worker.Join();

            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        public static void Invoke(Action operation)
        {
            Invoke(() =>
            {
                operation();
                return true;
            });
        }
    }
}
