using System;
using System.Threading;

namespace PlaybackLibrary
{
    /// <summary>
    /// Runs the work that may need codec patent activation: engine setup, and licence requests
    /// that may go online.
    /// </summary>
    internal static class CustomExtensions
    {
        /// <summary>
        /// Runs the preparation (if any) and then the action on this thread. Failures are not
        /// caught: a COM failure of the engine reaches the caller, which reports it.
        /// </summary>
        /// <returns>Success when both ran.</returns>
        public static PlaybackErrorCode PatentActivation(Action preparation, Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            if (preparation != null)
            {
                preparation();
            }
            action();
            return PlaybackErrorCode.Success;
        }

        /// <summary>
        /// Runs the preparation (if any) and then the action on a background STA thread, so the
        /// caller does not wait for them (a licence request may go online or show the
        /// licence's own promotion).
        /// </summary>
        public static void AsyncPatentActivation(Action preparation, Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            var thread = new Thread(() =>
            {
                if (preparation != null)
                {
                    preparation();
                }
                action();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }
    }
}
