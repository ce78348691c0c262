using System;
using System.Data.Common;

namespace Ellemex.Framework.GlobalMetadataStore
{
    /// <summary>
    /// Hands out the change indexes written to MediaObject.LastChangedIndex. The current number is
    /// the highest index stored, so every process sharing the database sees the same sequence; the
    /// callers take numbers while their connector holds the database lock.
    /// </summary>
    internal class TransactionNumberManager : IDisposable
    {
        private IDataStorageAdapter adapter;

        public TransactionNumberManager(IDataStorageAdapter adapter, string databaseFolder)
        {
            this.adapter = adapter;
        }

        /// <summary>
        /// The highest change index stored, 0 for an empty database.
        /// </summary>
        public Int64 TransactionNumber
        {
            get
            {
                using (IDataStorageConnector connector = adapter.BeginActions(BeginActionTypes.None))
                using (DbCommand cmd = connector.Connection.CreateCommand())
                {
                    cmd.CommandText = "SELECT MAX(LastChangedIndex) FROM MediaObject";
                    object result = cmd.ExecuteScalar();
                    return (result == null || result is DBNull) ? 0 : Convert.ToInt64(result);
                }
            }
        }

        /// <summary>
        /// The number the next change is written with.
        /// </summary>
        public int IncreaseTransactionNumber()
        {
            return (int)(TransactionNumber + 1);
        }

        public void Dispose()
        {
            adapter = null;
        }
    }
}
