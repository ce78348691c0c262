using System;
using System.Windows.Threading;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// Runs code on a dispatcher's thread: at once when the caller is on that thread, else through
    /// the dispatcher.
    /// </summary>
    public static class DispatcherHelper
    {
        /// <summary>
        /// Runs the action on the dispatcher's thread and waits for it.
        /// </summary>
        public static void InvokeAccessAction(this Dispatcher dispatcher, Action action)
        {
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }

        /// <summary>
        /// Runs the action on the dispatcher's thread; from another thread it is queued and the
        /// caller does not wait.
        /// </summary>
        public static void BeginInvokeAccessAction(this Dispatcher dispatcher, Action action)
        {
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.BeginInvoke(action);
            }
        }
    }
}
