using System;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.Oops
{
    /// <summary>
    /// Runs a call in the Oops server, so a crash in native code cannot take the caller down.
    /// Where no server exists, as here, the call runs in the calling process, one call at a
    /// time as in the single server. Initialize runs before the first call, the way the server
    /// runs it at start; LicenseHasChanged runs Cleanup, like a server restart, so the next call
    /// initializes again. Exceptions of the call reach the caller unchanged.
    /// </summary>
    public sealed class OutOfProcess
    {
        private static readonly OutOfProcess defaultInstance = new OutOfProcess();

        private readonly object serverLock = new object();
        private bool isInitialized;

        private OutOfProcess()
        {
        }

        public static OutOfProcess Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Application id the server loads its licence for; 0 means none is set.
        /// </summary>
        public static int EllemexApplicationIdAsInt { get; set; }

        public static int EllemexApplicationId
        {
            get { return EllemexApplicationIdAsInt; }
        }

        /// <summary>
        /// Licence policy parameters handed to the server (see SmmContracts.PolicyParameters).
        /// </summary>
        public static int PolicyParameters { get; set; }

        /// <summary>
        /// Set-up the server runs before its first call, for example a custom licence set-up.
        /// </summary>
        public Action Initialize { get; set; }

        /// <summary>
        /// Clean-up the server runs when it stops.
        /// </summary>
        public Action Cleanup { get; set; }

        public TOut Invoke<TIn, TOut>(Func<TIn, TOut> function, TIn argument)
        {
            if (function == null) throw new ArgumentNullException("function");
            lock (serverLock)
            {
                EnsureInitialized();
                return function(argument);
            }
        }

        public void Invoke<T1, T2>(Action<T1, T2> action, T1 argument1, T2 argument2)
        {
            if (action == null) throw new ArgumentNullException("action");
            lock (serverLock)
            {
                EnsureInitialized();
                action(argument1, argument2);
            }
        }

        /// <summary>
        /// The server has to reload the licence: it is cleaned up now and set up again before
        /// the next call.
        /// </summary>
        public void LicenseHasChanged()
        {
            lock (serverLock)
            {
                if (!isInitialized) return;
                Logger.Debug("Oops server restarts after a licence change");
                isInitialized = false;
                if (Cleanup != null) Cleanup();
            }
        }

        private void EnsureInitialized()
        {
            if (isInitialized) return;
            if (Initialize != null) Initialize();
            // Set only after Initialize succeeded, so a failed set-up is tried again.
            isInitialized = true;
        }
    }
}
