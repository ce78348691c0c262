using System;
using System.Threading;

namespace Ellemex.Framework.ObjectIdPathMapper
{
    /// <summary>
    /// Holds the path mapper mutex for one operation. A writing operation begins its transaction at
    /// once; a reading one begins it only when a lookup has to insert (BeginTransaction). The
    /// transaction, if any, is committed and the mutex released on Dispose.
    /// </summary>
    internal class PathMapperLock : IDisposable
    {
        private Mutex mutex;
        private ITransaction transaction;
        private bool transactionStarted;

        public PathMapperLock(Mutex mutex, ITransaction transaction, bool write)
        {
            this.mutex = mutex;
            this.transaction = transaction;

            try
            {
                mutex.WaitOne();
            }
            catch (AbandonedMutexException)
            {
                // The previous owner ended without releasing it; the mutex is now owned here.
            }

            if (write)
                BeginTransaction();
        }

        /// <summary>
        /// Begins the transaction once; later calls do nothing.
        /// </summary>
        public void BeginTransaction()
        {
            if (!transactionStarted)
            {
                transaction.BeginTransaction();
                transactionStarted = true;
            }
        }

        public void Dispose()
        {
            if (mutex == null)
                return;

            try
            {
                if (transactionStarted)
                {
                    transactionStarted = false;
                    transaction.CommitTransaction();
                }
            }
            finally
            {
                mutex.ReleaseMutex();
                mutex = null;
            }
        }
    }
}
