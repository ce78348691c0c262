/*
 * Declares the storage operations of the metadata store. Each operation takes the connector of an
 * action begun with BeginActions, so a caller opens one connector with the flags it needs, runs
 * several reads and writes through it, and disposes it to commit or roll back.
 */
using System;
using System.Collections.Generic;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.GlobalMetadataStore
{
    /// <summary>
    /// Storage of the metadata rows, configuration values and extractor version history. Every
    /// call runs inside a connector returned by BeginActions.
    /// </summary>
    internal interface IDataStorageAdapter : IDisposable
    {
        /// <summary>
        /// The flags decide whether the connector opens a transaction, commits it on dispose and
        /// announces changes. None gives a plain connection, which is how TransactionNumberManager
        /// runs its query.
        /// </summary>
        IDataStorageConnector BeginActions(BeginActionTypes actionTypes);

        bool GetMetadata(IDataStorageConnector connector, string id, DBMetadata metadata);

        IEnumerable<DBMetadata> GetAllMetadataWhere(IDataStorageConnector connector, DBMetadata wantedValueTemplate, string condition);

        IEnumerable<string> GetMetadataIdsBetween(IDataStorageConnector connector, long start, long end);

        long StoreMetadata(IDataStorageConnector connector, string id, DBMetadata md);

        long DeleteMetadata(IDataStorageConnector connector, string id, DBMetadata md);

        DBConfiguration GetConfiguration(IDataStorageConnector connector, string key);

        void StoreConfiguration(IDataStorageConnector connector, DBConfiguration configuration);

        bool GetExtractorVersionHistory(IDataStorageConnector connector, DBExtractorVersionHistory evInfo);

        void StoreExtractorVersionHistory(IDataStorageConnector connector, DBExtractorVersionHistory versionInfo);

        event GlobalMetadataChangedEventHandler MetadataChanged;
    }
}
