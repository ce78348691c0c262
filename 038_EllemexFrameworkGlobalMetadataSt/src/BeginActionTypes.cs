using System;

namespace Ellemex.Framework.GlobalMetadataStore
{
    /// <summary>
    /// What a connector does between BeginActions and its Dispose.
    /// </summary>
    [Flags]
    internal enum BeginActionTypes
    {
        None = 0,

        /// <summary>
        /// Begin a database transaction; it is rolled back on dispose unless CommitResult is set.
        /// </summary>
        Transaction = 0x01,
        StartTransaction = Transaction,

        /// <summary>
        /// Commit the transaction on dispose.
        /// </summary>
        CommitResult = 0x02,

        /// <summary>
        /// Remember the transaction numbers and broadcast the changes when the action ends.
        /// </summary>
        BroadcastChanges = 0x04,

        /// <summary>
        /// Listen to the database's update event to learn whether rows changed and which row id
        /// was written last.
        /// </summary>
        AddListener = 0x08,
        ProvideStatistics = AddListener,

        /// <summary>
        /// Changes are announced only when both are set.
        /// </summary>
        NotifyChanges = BroadcastChanges | AddListener,

        All = StartTransaction | CommitResult | NotifyChanges,
    }
}
