using System;
using System.Data.Common;

namespace Ellemex.Framework.GlobalMetadataStore
{
    /// <summary>
    /// One database action begun by IDataStorageAdapter.BeginActions. Disposing it ends the action:
    /// it commits or rolls back and sends the change notifications that were asked for.
    /// </summary>
    internal interface IDataStorageConnector : IDisposable
    {
        DbConnection Connection { get; }

        /// <summary>
        /// Row id of the last row inserted or updated during the action (0 if none was seen).
        /// </summary>
        Int64 ObjectId { get; set; }

        /// <summary>
        /// Whether the transaction is committed (true) or rolled back (false) on dispose.
        /// </summary>
        bool NeededToCommit { get; set; }
    }
}
