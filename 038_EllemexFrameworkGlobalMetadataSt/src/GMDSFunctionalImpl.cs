/*
 * Stores metadata for each media object in a SQLite-backed store and keeps binary property values
 * as files in a gmds_dbext folder next to the database. Each public operation opens a connector
 * from the data storage adapter with the BeginActionTypes it needs. It does its work through
 * private helpers such as GetOneMetadataBasic, StoreMetadataBasic, DeleteOneMetadataBasic and
 * ChangeOneMediaObjectIdBasic, and ends the unit of work by disposing the connector. Writes draw a
 * number from the TransactionNumberManager and stamp it as LastChangeIndex, which
 * GetChangedObjectIdsBetween later queries; bulk operations split their input into batches, each
 * with a fresh connector. Binary file paths are built from the object id's distribution hash and
 * the property key, and switch to a layout keyed by the row's primary key when a path passes 230
 * characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.SmmBasics;
using System.Data;
using System.Reflection;
using System.IO;
using Ellemex.Framework.SmmBasics.Extensions;
using Ellemex.Framework.Toolkit;
using System.Runtime.InteropServices;
using System.Threading;

namespace Ellemex.Framework.GlobalMetadataStore
{
    /// <summary>
    /// Owns the adapter, extractor version handler, transaction number manager and binary file
    /// cleaner, and Dispose releases them. Members that check dataStorageAdapter for null return
    /// early after disposal; the others dereference it directly.
    /// </summary>
    class GMDSFunctionalImpl : IDisposable
    {
        /// <summary>
        /// Receives the extractor version history as a stream from the caller. Unlike the public
        /// constructor, it neither creates the database folder nor wraps failures. The adapter is
        /// created first because the extractor version handler, the transaction number manager and
        /// the cleaner all take it.
        /// </summary>
        internal GMDSFunctionalImpl(string databasePath, ISimpleIpc messenger, Stream extractorVersionStream)
        {
            dataStorageAdapter = new SQLiteAdapter(databasePath, messenger);

            databaseFolder = Path.GetDirectoryName(databasePath);
            databaseRoot = Path.GetPathRoot(databasePath);
            // Strips the trailing separator from the root for FixedDiskMediaPath. For
            // C:\Data\Store\gmds.db the root is C:\, the last separator is at index 2, and the
            // result is C:. A root with no separator, such as the empty root of a relative path,
            // is kept unchanged.
            int index = databaseRoot.LastIndexOf(Path.DirectorySeparatorChar);
            databaseRootWithoutSeparator = index == -1 ? databaseRoot : databaseRoot.Substring(0, index);

            // Works because GetPathRoot returns a prefix of the folder: C:\Data\Store minus C:\
            // gives Data\Store.
            databaseFolderWithoutRoot = databaseFolder.Substring(databaseRoot.Length);

            BinaryDataHandler.CreateDbExtensionPath(databaseFolder);
            // Volume-relative base for binary paths that begins with a separator, for example
            // \Data\Store\gmds_dbext\. GetStorageFileMediaPath and the long-path branch of
            // SetFileChanged build on it, and FixedDiskMediaPath pairs it with
            // databaseRootWithoutSeparator.
            binaryHandlerBaseFolder = Path.DirectorySeparatorChar
                + databaseFolderWithoutRoot + @"\gmds_dbext\";

            extractorVersionHandler = new ExtractorVersionHandler(extractorVersionStream, dataStorageAdapter, databaseFolder);
            // The next line casts the adapter to SQLiteAdapter and hands it the manager. This can
            // only happen after the manager exists, and the manager itself needs the adapter.
            transactionNumberManager = new TransactionNumberManager(dataStorageAdapter, databaseFolder);
            ((SQLiteAdapter)dataStorageAdapter).TransactionNumberManager = transactionNumberManager;
            cleaner = new BinaryFilesCleaner(dataStorageAdapter, databaseFolder, BinaryFilesCleaner.CheckTimeDefaultMSeconds);
        }

     
        /// <summary>
        /// Configuration key whose value the Identifier property parses as a Guid.
        /// </summary>
        public const string KeyDbId = "DatabaseIdentifier";
        public const string DatabaseVersion = "DatabaseVersion";

        /// <summary>
        /// A named mutex is visible to every process that opens the same name. It is created
        /// unowned, so the first UseGlobalAccessor call acquires it.
        /// </summary>
        static Mutex globalAccessorLock = new Mutex(false, globalLockId);
        const string globalLockId = "AF96BA46-477B-459F-BAD6-13722E9AA2A5";

        IDataStorageAdapter dataStorageAdapter = null;
        ExtractorVersionHandler extractorVersionHandler = null;
        TransactionNumberManager transactionNumberManager = null;

        string databaseFolder; // Database folder, for example: C:\Users\<Username>\AppData\Local\Ellemex\StreamingBackEnd
        string databaseRoot; // for C:\Users\<Username>\AppData\Local\Ellemex\StreamingBackEnd, it equals C:\

        /// <summary>
        /// Root without its trailing separator, for example C:, passed as the volume to
        /// FixedDiskMediaPath.
        /// </summary>
        string databaseRootWithoutSeparator;
        string databaseFolderWithoutRoot; // for C:\Users\<Username>\AppData\Local\Ellemex\StreamingBackEnd, it equals Users\<Username>\AppData\Local\Ellemex\StreamingBackEnd

        string binaryHandlerBaseFolder;

        /// <summary>
        /// Flagged through EnableIsNeededToClean when DeleteOneMetadataBasic cannot remove an
        /// object's binary files; it is the first member released by Dispose.
        /// </summary>
        BinaryFilesCleaner cleaner;

        /// <summary>
        /// Creates the database folder if it is missing and loads ExtractorVersionHistory.xml from
        /// the assembly resources. Any failure disposes whatever was created so far, which works
        /// because Dispose null-checks each member. The failure is then rethrown as
        /// GlobalMetadataStoreDatabaseException with CannotCreateGmds, wrapping the original
        /// exception.
        /// </summary>
        public GMDSFunctionalImpl(string databasePath,  ISimpleIpc messenger)
        {
            try
            {
                databaseFolder = Path.GetDirectoryName(databasePath);
                if (!Directory.Exists(databaseFolder))
                {
                    Directory.CreateDirectory(databaseFolder);
                }

                dataStorageAdapter = new SQLiteAdapter(databasePath, messenger);

                databaseRoot = Path.GetPathRoot(databasePath);
                int index = databaseRoot.LastIndexOf(Path.DirectorySeparatorChar);
                databaseRootWithoutSeparator = index == -1 ? databaseRoot : databaseRoot.Substring(0, index);
                databaseFolderWithoutRoot = databaseFolder.Substring(databaseRoot.Length);

                BinaryDataHandler.CreateDbExtensionPath(databaseFolder);
                binaryHandlerBaseFolder = Path.DirectorySeparatorChar
                    + databaseFolderWithoutRoot + @"\gmds_dbext\";

                extractorVersionHandler = new ExtractorVersionHandler(GetExtractorVersionHistoryStream(), dataStorageAdapter, databaseFolder);

                // The adapter receives the manager on the following line, only after the manager
                // has been built from the adapter.
                transactionNumberManager = new TransactionNumberManager(dataStorageAdapter, databaseFolder);
                ((SQLiteAdapter)dataStorageAdapter).TransactionNumberManager = transactionNumberManager;
                cleaner = new BinaryFilesCleaner(dataStorageAdapter, databaseFolder,  BinaryFilesCleaner.CheckTimeDefaultMSeconds);
            }
            catch (Exception ex)
            {
                Dispose();
                throw new GlobalMetadataStoreDatabaseException(DBErrorCode.CannotCreateGmds, "Cannot Create GMDS.", ex);
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // Prevents the finalizer from reaching Dispose(false), and with it NotDisposedError,
            // on an object that was disposed properly.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases dependents before the adapter they were built on: cleaner, transaction number
        /// manager, extractor version handler, then the adapter. The finalizer path (disposing
        /// false) releases nothing and only calls NotDisposedError.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (cleaner != null)
                {
                    cleaner.Dispose();
                    cleaner = null;
                }

                if (transactionNumberManager != null)
                {
                    transactionNumberManager.Dispose();
                }

                if (extractorVersionHandler != null)
                {
                    extractorVersionHandler.Dispose();
                    extractorVersionHandler = null;
                }

                if (dataStorageAdapter != null)
                {
                    dataStorageAdapter.Dispose();
                    dataStorageAdapter = null;
                }
            }
            else
            {
                this.NotDisposedError();
            }
        }

        ~GMDSFunctionalImpl()
        {
            Dispose(false);
        }

        #endregion

        /// <summary>
        /// Returns null when the object has no row. If the stored file time differs from
        /// fileChangeTime by any tick and the row is not deleted, an empty ObjectMetadata flagged
        /// as storing is written, keeping the old LastChangeIndex. ClearObjectMetadata then alters
        /// the returned object, so the caller sees the new time and cleared extraction flags.
        /// </summary>
        public ObjectMetadata GetOneMetadata(MediaObjectId id, DateTime fileChangeTime, IEnumerable<IPropertyKey> keys)
        {
            ObjectMetadata resultMetadata = null;

            using (IDataStorageConnector connector = dataStorageAdapter.BeginActions(BeginActionTypes.AddListener))
            {
                resultMetadata = GetOneMetadataBasic(connector, id, fileChangeTime, keys);

                // if date changed, store the empty metadataSet
                if (resultMetadata != null && fileChangeTime != resultMetadata.ExtractionInfo.FileModificationTime && !resultMetadata.DatabaseInfo.IsDeleted)
                {
                    ObjectMetadata metaToStore = GetMetadataToStoreAndAdaptResultMetadata(resultMetadata, fileChangeTime, resultMetadata.LastChangeIndex);

                    StoreMetadataBasic(connector, id, metaToStore, metaToStore.LastChangeIndex);
                }
            }          

            return resultMetadata;
        }

        /// <summary>
        /// Passes checkDate false, so every requested key is read whatever the stored modification
        /// time, and nothing is written back.
        /// </summary>
        public ObjectMetadata GetOneMetadataForOfflineFile(MediaObjectId id, IEnumerable<IPropertyKey> keys)
        {
            ObjectMetadata resultMetadata = null;

            using (IDataStorageConnector connector = dataStorageAdapter.BeginActions(BeginActionTypes.AddListener))
            {
                resultMetadata = GetOneMetadataBasic(connector, id, System.DateTime.MinValue, keys, false);
            }

            return resultMetadata;
        }

        /// <summary>
        /// Get metadata of appointed ids.
        /// </summary>
        /// <param name="queryInfos">The ids of the media objects with their file change dates.</param>
        /// <param name="keys">The keys to read.</param>
        /// <returns>Metadata of the appointed ids.</returns>
        public IDictionary<MediaObjectId, IObjectMetadata> GetManyMetadata(IEnumerable<MetadataQuery> queryInfos, IEnumerable<IPropertyKey> keys)
        {
            var resultMetadatas = new Dictionary<MediaObjectId, IObjectMetadata>();
            // Collects the objects whose stored date no longer matches; they are written only
            // after every query has been read.
            var metaDictNeededToInvalid = new Dictionary<MediaObjectId, IObjectMetadata>();

            int countNeededToInvalid = 0;
            using (IDataStorageConnector connector = dataStorageAdapter.BeginActions(BeginActionTypes.AddListener))
            {
                // Each ObjectId may appear once, because Dictionary.Add throws ArgumentException
                // on a repeat. Objects without a row are still added, with a null value.
                foreach (var queryInfo in queryInfos)
                {
                    ObjectMetadata resultMetadata = GetOneMetadataBasic(connector, queryInfo.ObjectId, queryInfo.FileChangeDate, keys);

                    // if date changed, store the empty metadataSet
                    if (resultMetadata != null && resultMetadata.ExtractionInfo.FileModificationTime != queryInfo.FileChangeDate && !resultMetadata.DatabaseInfo.IsDeleted)
                    {
                        ObjectMetadata metaToStore = GetMetadataToStoreAndAdaptResultMetadata(resultMetadata, queryInfo.FileChangeDate, resultMetadata.LastChangeIndex);

                        metaDictNeededToInvalid.Add(queryInfo.ObjectId, metaToStore);
                    }

                    resultMetadatas.Add(queryInfo.ObjectId, resultMetadata);
                }

                countNeededToInvalid = metaDictNeededToInvalid.Count;

                // A single invalidation is written on the reading connector. Two or more are
                // written by StoreMetadataBasicBatched after this connector is disposed.
                if (countNeededToInvalid == 1)
                {
                    KeyValuePair<MediaObjectId, IObjectMetadata> oneKvp = metaDictNeededToInvalid.First();
                    StoreMetadataBasic(connector, oneKvp.Key, oneKvp.Value, oneKvp.Value.DatabaseInfo.LastChangeIndex);
                }
            }

            if (countNeededToInvalid > 1)
            {
                StoreMetadataBasicBatched(metaDictNeededToInvalid);
            }

            return resultMetadatas;
        }

        /// <summary>
        /// Resets the result the caller receives to match the empty set being written: it takes the
        /// new file time, empties the tried-to-extract record, and clears the poisoned and license
        /// flags.
        /// </summary>
        private static void ClearObjectMetadata(ObjectMetadata resultMetadata, DateTime fileChangeTime)
        {
            resultMetadata.ExtractionInfo.FileModificationTime = fileChangeTime;
            resultMetadata.ExtractionInfo.ClearHasPropertyBeenTriedToExtract();
            resultMetadata.ExtractionInfo.IsPoisoned = false;
            resultMetadata.ExtractionInfo.IsLimitedByLicense = false;
        }

        /// <summary>
        /// Returns a new empty ObjectMetadata flagged as storing, with the given time and change
        /// index. InputPrioStoreMetadata treats that flag as permission to merge even when the
        /// dates differ. A null resultMetadata, as GetFile passes, is left alone.
        /// </summary>
        private static ObjectMetadata GetMetadataToStoreAndAdaptResultMetadata(ObjectMetadata resultMetadata, DateTime fileChangeTime, long lastChangeIndex)
        {
            ObjectMetadata metaToStore = new ObjectMetadata(fileChangeTime, lastChangeIndex, true); //isStoring = ture => could overwrite one complete extracted ObjectMetada with an empty new one
            if (resultMetadata != null)
            {
                ClearObjectMetadata(resultMetadata, fileChangeTime);
            }

            return metaToStore;
        }

        /// <summary>
        /// Writes invalidation sets in transactions of StoreManyBatchNum entries; each entry keeps
        /// its own LastChangeIndex instead of drawing a new transaction number. For 1300 entries
        /// the batches are 600, 600 and 100, with a 100 ms pause after each full batch. The
        /// connector variable is cleared before Dispose, so a throwing Dispose is not disposed
        /// again in the finally block.
        /// </summary>
        private void StoreMetadataBasicBatched(Dictionary<MediaObjectId, IObjectMetadata> mediaObjectDictNeededToInvalid)
        {
            BeginActionTypes beginAction = BeginActionTypes.StartTransaction | BeginActionTypes.AddListener | BeginActionTypes.CommitResult;
            IDataStorageConnector connector = null;

            try
            {
                int count = 0;

                foreach (var kvp in mediaObjectDictNeededToInvalid)
                {
                    // Opening lazily means an empty dictionary starts no transaction, and a batch
                    // that ends exactly on the limit leaves none open.
                    if (connector == null)
                    {
                        connector = dataStorageAdapter.BeginActions(beginAction);
                    }

                    StoreMetadataBasic(connector, kvp.Key, kvp.Value, kvp.Value.DatabaseInfo.LastChangeIndex);

                    ++count;
                    if (count == StoreManyBatchNum)
                    {
                        count = 0;
                        var connectorTmp = connector;
                        connector = null;
                        connectorTmp.Dispose();

                        System.Threading.Thread.Sleep(100);
                    }
                }

                if (connector != null)
                {
                    var connectorTmp = connector;
                    connector = null;
                    connectorTmp.Dispose();
                }
            }
            finally
            {
                if (connector != null)
                {
                    connector.NeededToCommit = false;
                    connector.Dispose();
                    connector = null;
                }
            }

        }

        /// <summary>
        /// Returns the distinct property keys of the general metadata and of every stream. Returns
        /// null when the object has no row or no metadata blob.
        /// </summary>
        public IEnumerable<IPropertyKey> GetKeys(MediaObjectId id)
        {
            IEnumerable<IPropertyKey> retList = null;
            using (IDataStorageConnector connector = dataStorageAdapter.BeginActions(BeginActionTypes.None))
            {
                string queryId = id.ToString();
                DBMetadata dbMd = new DBMetadata()
                {
                    PKMediaObject = 0,
                    Metadata = new byte[] { },
                };
                if (dataStorageAdapter.GetMetadata(connector, queryId, dbMd) && dbMd.Metadata != null)
                {
                    BinaryDataHandler dataHandler = new BinaryDataHandler(databaseFolder, id, dbMd.PKMediaObject.Value);

                    ObjectMetadata oMd = MetadataConverter.DeserializeMetadata(new MemoryStream(dbMd.Metadata), null, dataHandler);

                    HashSet<IPropertyKey> keys = new HashSet<IPropertyKey>(oMd.GeneralMetadata.PropertyList);
                    for (int i = 0; i < oMd.StreamCount; ++i)
                    {
                        keys.UnionWith(oMd.GetStreamMetadata(i).PropertyList);
                    }

                    retList = keys;
                }
            }

            return retList;

        }

        #region IMetadataAccessor Members

        /// <summary>
        /// Current value of the transaction counter, which every write stamps into LastChangeIndex.
        /// </summary>
        public long LastChangeIndex
        {
            get { return transactionNumberManager.TransactionNumber; }
        }

        /// <summary>
        /// Returns an empty list without touching the store when start is not below end, for
        /// example start 10 and end 10. Otherwise the adapter's id strings in that range are parsed
        /// back into MediaObjectId values.
        /// </summary>
        public IEnumerable<MediaObjectId> GetChangedObjectIdsBetween(long start, long end)
        {
            List<MediaObjectId> retIds = new List<MediaObjectId>();
            if (start < end)
            {
                using (IDataStorageConnector connection = dataStorageAdapter.BeginActions(BeginActionTypes.None))
                {
                    var objOidsList = dataStorageAdapter.GetMetadataIdsBetween(connection, start, end);
                    foreach (string strId in objOidsList)
                    {
                        MediaObjectId id = new MediaObjectId(strId);

                        retIds.Add(id);
                    }
                }
            }

            return retIds;
        }

        /// <summary>
        /// Returns null both when the key has no row and after disposal, when the adapter is null.
        /// </summary>
        public string GetConfiguration(string name)
        {
            string retValue = null;
            if (dataStorageAdapter != null)
            {
                using (IDataStorageConnector connection = dataStorageAdapter.BeginActions(BeginActionTypes.None))
                {
                    DBConfiguration dbCfg = dataStorageAdapter.GetConfiguration(connection, name);
                    if (dbCfg != null)
                    {
                        retValue = dbCfg.Value;
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Does nothing after disposal; otherwise hands the key and value to the adapter without
        /// drawing a transaction number.
        /// </summary>
        public void SetConfiguration(string key, string value)
        {
            if (dataStorageAdapter != null)
            {
                using (IDataStorageConnector connection = dataStorageAdapter.BeginActions(BeginActionTypes.None))
                {
                    DBConfiguration dbCfg = new DBConfiguration()
                    {
                        Key = key,
                        Value = value,
                    };

                    dataStorageAdapter.StoreConfiguration(connection, dbCfg);
                }
            }
        }

        /// <summary>
        /// A transaction number is drawn even when nothing changes. NeededToCommit is set only when
        /// StoreMetadataBasic reports that the row differed from what was stored.
        /// </summary>
        public void StoreOneMetadata(MediaObjectId id, IObjectMetadata metadata)
        {
            if (dataStorageAdapter != null)
            {
                using (IDataStorageConnector connector = dataStorageAdapter.BeginActions(BeginActionTypes.BroadcastChanges | BeginActionTypes.AddListener))
                {
                    int transNumber = transactionNumberManager.IncreaseTransactionNumber();

                    connector.NeededToCommit = StoreMetadataBasic(connector, id, metadata, transNumber);
                }
            }
        }

        /// <summary>
        /// Maximum number of objects per connector in StoreManyMetadata and
        /// StoreMetadataBasicBatched.
        /// </summary>
        public const int StoreManyBatchNum = 600;
        /// <summary>
        /// Draws one transaction number per batch, so every object in a batch shares the same
        /// LastChangeIndex; 1500 objects make batches of 600, 600 and 300 with three numbers. A
        /// batch's NeededToCommit is set only if at least one of its objects actually changed.
        /// </summary>
        public void StoreManyMetadata(IDictionary<MediaObjectId, IObjectMetadata> metadatas)
        {
            if (dataStorageAdapter == null)
            {
                return;
            }

            int transNumber = -1;

            BeginActionTypes beginAction = BeginActionTypes.All;
            IDataStorageConnector connector = null;

            try
            {
                bool NeededToCommit = false;
                int count = 0;

                foreach (var kvp in metadatas)
                {
                    // The connector and the batch's transaction number are created together on
                    // each batch's first object, so an empty dictionary opens nothing and draws no
                    // number.
                    if (connector == null)
                    {
                        connector = dataStorageAdapter.BeginActions(beginAction);
                        transNumber = transactionNumberManager.IncreaseTransactionNumber();
                    }

                    if (StoreMetadataBasic(connector, kvp.Key, kvp.Value, transNumber) && NeededToCommit == false)
                    {
                        NeededToCommit = true;
                    }

                    ++count;
                    if (count == StoreManyBatchNum)
                    {
                        count = 0;

                        connector.NeededToCommit = NeededToCommit;
                        var connectorTmp = connector;
                        connector = null;
                        connectorTmp.Dispose();

                        NeededToCommit = false;

                        System.Threading.Thread.Sleep(100);
                    }
                }

                if (connector != null)
                {
                    connector.NeededToCommit = NeededToCommit;
                    var connectorTmp = connector;
                    connector = null;
                    connectorTmp.Dispose();
                }
            }
            finally
            {
                // A connector is still open here only when an exception interrupted a batch.
                // NeededToCommit is cleared before disposing so the partial batch is not flagged
                // for commit.
                if (connector != null)
                {
                    connector.NeededToCommit = false;
                    connector.Dispose();
                    connector = null;
                }
            }

        }

        /// <summary>
        /// Uses its own transaction number; DeleteOneMetadataBasic marks the row deleted and
        /// removes the object's binary files.
        /// </summary>
        public void DeleteOneMetadata(MediaObjectId id)
        {
            if (dataStorageAdapter != null)
            {
                using (IDataStorageConnector connector = dataStorageAdapter.BeginActions(BeginActionTypes.BroadcastChanges | BeginActionTypes.AddListener))
                {
                    int transNumber = transactionNumberManager.IncreaseTransactionNumber();

                    DeleteOneMetadataBasic(connector, id, transNumber);
                }
            }
        }

        public const int DeleteManyBatchNum = 400;
        /// <summary>
        /// Follows the batching pattern of StoreManyMetadata, with DeleteManyBatchNum (400)
        /// deletions per connector and one transaction number per batch. NeededToCommit is not
        /// touched on the normal path and is cleared only when an exception leaves a batch open.
        /// </summary>
        public void DeleteManyMetadata(IEnumerable<MediaObjectId> ids)
        {
            BeginActionTypes beginAction = BeginActionTypes.All;


            if (dataStorageAdapter != null)
            {
                int count = 0;
                IDataStorageConnector connector = null;

                int transNumber = -1;
                try
                {

                    foreach (MediaObjectId id in ids)
                    {
                        if (connector == null)
                        {
                            connector = dataStorageAdapter.BeginActions(beginAction);
                            transNumber = transactionNumberManager.IncreaseTransactionNumber();
                        }

                        DeleteOneMetadataBasic(connector, id, transNumber);

                        ++count;
                        if (count == DeleteManyBatchNum)
                        {
                            count = 0;
                            var connectorTmp = connector;
                            connector = null;
                            connectorTmp.Dispose(); // >commit
                            
                            System.Threading.Thread.Sleep(100);
                        }
                    }

                    if (connector != null)
                    {
                        var connectorTmp = connector;
                        connector = null;
                        connectorTmp.Dispose(); // >commit
                    }
                }
                finally
                {
                    if (connector != null)
                    {
                        connector.NeededToCommit = false;
                        connector.Dispose();
                        connector = null;
                    }
                }

            }
        }

        public const int ChangeManyBatchNum = 600;
        /// <summary>
        /// Removes the keys in keys from the general and stream metadata, and separately removes
        /// the second key set from the tried-to-extract record. The blob and ExtractedFields are
        /// rewritten only if either step removed something. A transaction number is drawn even when
        /// the object has no row or nothing is rewritten.
        /// </summary>
        public void DeleteMetadataSpecificEntries(MediaObjectId id, IEnumerable<IPropertyKey> keys, IEnumerable<IPropertyKey> keysToDeleteFromPropertiesHaveBeenTriedToExtract)
        {
            if (dataStorageAdapter != null)
            {
                using (IDataStorageConnector connector = dataStorageAdapter.BeginActions(BeginActionTypes.BroadcastChanges | BeginActionTypes.AddListener))
                {
                    int transNumber = transactionNumberManager.IncreaseTransactionNumber();

                    DBMetadata dbMd = new DBMetadata()
                    {
                        PKMediaObject = 0,
                        Metadata = new byte[] { },
                        ExtractedFields = new byte[] { },
                    };

                    string idStr = id.ToString();
                    if (dataStorageAdapter.GetMetadata(connector, idStr, dbMd) && dbMd.Metadata != null)
                    {

                        BinaryDataHandler dataHandler = new BinaryDataHandler(databaseFolder, id, dbMd.PKMediaObject.Value);


                        ObjectMetadata oMd = MetadataConverter.DeserializeMetadata(new MemoryStream(dbMd.Metadata), null, dataHandler);
                        // The stored extracted-fields list is loaded whenever it is present.
                        if (dbMd.ExtractedFields != null)
                        {
                            oMd.ExtractedFields = MetadataConverter.DeserializePropertyKeyList(new MemoryStream(dbMd.ExtractedFields));
                        }

                        bool removeKeysRes = RemoveKeys(oMd, keys, id, dbMd.PKMediaObject.Value);
                        bool removeKeys2ExtRes = RemoveKeysFromHasBeenTriedToExtract(oMd, keysToDeleteFromPropertiesHaveBeenTriedToExtract);
                        // Both results are computed before this test, so both removals run;
                        // writing || over the two calls would skip the second whenever the first
                        // returned true.
                        if (removeKeysRes || removeKeys2ExtRes)
                        {
                            dbMd.Metadata = MetadataConverter.SerializeMetadata(oMd, null).ToArray();
                            dbMd.ExtractedFields = MetadataConverter.SerializePropertyKeyList(oMd.ExtractedFields).ToArray();
                            dbMd.LastChangeIndex = transNumber;
                            dataStorageAdapter.StoreMetadata(connector, idStr, dbMd);

                        }
                    }

                }
            }
        }

        /// <summary>
        /// The whole rename, including any property cleanup and file move, shares one transaction
        /// number.
        /// </summary>
        public void ChangeOneMediaObjectId(MediaObjectId oldId, MediaObjectId newId)
        {
            if (dataStorageAdapter != null)
            {
                using (IDataStorageConnector connector = dataStorageAdapter.BeginActions(BeginActionTypes.BroadcastChanges | BeginActionTypes.AddListener))
                {
                    int transNumber = transactionNumberManager.IncreaseTransactionNumber();
                    ChangeOneMediaObjectIdBasic(connector, oldId, newId, transNumber);
                }
            }
        }

        /// <summary>
        /// Renames in batches of ChangeManyBatchNum per connector, with one transaction number per
        /// batch, following the pattern of StoreManyMetadata.
        /// </summary>
        public void ChangeManyMediaObjectIds(IEnumerable<IMediaObjectIdChange> changeSet)
        {
            if (dataStorageAdapter == null)
            {
                return;
            }

            int transNumber = -1;

            BeginActionTypes beginAction = BeginActionTypes.All;
            IDataStorageConnector connector = null;

            try
            {
                int count = 0;

                foreach (var idChange in changeSet)
                {
                    if (connector == null)
                    {
                        connector = dataStorageAdapter.BeginActions(beginAction);
                        transNumber = transactionNumberManager.IncreaseTransactionNumber();
                    }

                    ChangeOneMediaObjectIdBasic(connector, idChange.OldValue, idChange.NewValue, transNumber);

                    ++count;
                    if (count == ChangeManyBatchNum)
                    {
                        count = 0;

                        var connectorTmp = connector;
                        connector = null;
                        connectorTmp.Dispose();
                        System.Threading.Thread.Sleep(100);
                    }
                }

                if (connector != null)
                {
                    var connectorTmp = connector;
                    connector = null;
                    connectorTmp.Dispose();
                }
            }
            finally
            {
                if (connector != null)
                {
                    connector.NeededToCommit = false;
                    connector.Dispose();
                    connector = null;
                }
            }

        }

        /// <summary>
        /// Get an IMediaPath of the specified PropertyKey of time.
        /// </summary>
        /// <param name="mediaObjectId"></param>
        /// <param name="propertyKey"></param>
        /// <returns></returns>
        public IMediaPath GetStorageFile(MediaObjectId mediaObjectId, IPropertyKey propertyKey)
        {
            // Computes the path without checking that a file exists. For long paths GetPkObject
            // may first insert an empty row to obtain a primary key.
            IMediaPath mediaPath = GetStorageFileMediaPath(mediaObjectId, propertyKey);
            return mediaPath;
        }

        /// <summary>
        /// Update the timestamp of specified propertyKey of time.
        /// </summary>
        /// <param name="mediaObjectId"></param>
        /// <param name="propertyKey"></param>
        /// <param name="fileModificationDate"></param>
        public void SetFileChanged(MediaObjectId mediaObjectId, IPropertyKey propertyKey, DateTime fileModificationDate, PropertySource source)
        {
            // Stores, as propertyKey's byte value, the UTF-8 text of the path where that binary is
            // kept, together with the source type, under a new transaction number. The short form
            // is databaseFolder plus gmds_dbext, the hash folders and the file name built from the
            // id and key. If that is over 230 characters, the path is rebuilt from
            // binaryHandlerBaseFolder, Z\, the hash folders and the row's primary key, so a row
            // must exist first.
            using (IDataStorageConnector connector = dataStorageAdapter.BeginActions(BeginActionTypes.BroadcastChanges | BeginActionTypes.AddListener))
            {

                int transNumber = transactionNumberManager.IncreaseTransactionNumber();

                // Get the UTC date of metadata in GMDS
                ObjectMetadata metaReadInDB = GetOneMetadataBasic(connector, mediaObjectId, fileModificationDate, new IPropertyKey[] { propertyKey });

                ObjectMetadata md = new ObjectMetadata();

                string folderPath = Path.Combine(databaseFolder + @"\gmds_dbext\", GMDSFunctionalImpl.GetFolderPathFromObjectId(mediaObjectId));
                string fileName = Path.Combine(folderPath, GMDSFunctionalImpl.GetNameFromObjectIdAndKey(mediaObjectId, propertyKey, string.Empty));

                byte[] fileNeedToSave = null;
                long PkMediaObject = 0;

                if (IsPathSurpassMaxLength(fileName))
                {
                    if (metaReadInDB == null) // Never saved in DB, insert a new dbMetadata to get LongItemIndentifier
                    {
                        DBMetadata dbMetaData = new DBMetadata();
                        dbMetaData.ObjectId = mediaObjectId.ToString();
                        dbMetaData.FileModificationTime = fileModificationDate;
                        dbMetaData.IsDeleted = false;

                        PkMediaObject = dataStorageAdapter.StoreMetadata(connector, mediaObjectId.ToString(), dbMetaData);
                    }
                    else
                    {
                        // A deleted row also reaches this branch, because GetOneMetadataBasic
                        // returns a non-null empty ObjectMetadata for it.
                        DBMetadata dbMetadataRead = new DBMetadata() { PKMediaObject = 0 };
                        dataStorageAdapter.GetMetadata(connector, mediaObjectId.ToString(), dbMetadataRead);
                        PkMediaObject = dbMetadataRead.PKMediaObject.Value;
                    }

                    StringBuilder sb = new StringBuilder(binaryHandlerBaseFolder);
                    sb.Append(GetPartPathFromPkandIdObject(PkMediaObject, mediaObjectId));
                    AppendPartNameFromKey(sb, propertyKey, string.Empty);

                    fileName = sb.ToString();
                }
                else
                {
                    PkMediaObject = 0;
                }

                fileNeedToSave = Encoding.UTF8.GetBytes(fileName);

                // Carries the primary key (0 for short paths) and PathKey; StoreMetadataBasic uses
                // this handler instead of creating its own.
                BinaryDataHandler binaryHandler_pk = new BinaryDataHandler(databaseFolder, mediaObjectId, PkMediaObject);
                binaryHandler_pk.PathKey = propertyKey;


                md.GeneralMetadata.SetBytes(propertyKey, fileNeedToSave);
                md.FileModificationTime = fileModificationDate;
                md.SetPropertySourceType(propertyKey, source);

                StoreMetadataBasic(connector, mediaObjectId, md, transNumber, binaryHandler_pk);
            }
        }

        /// <summary>
        /// Get an IMediaPath of the specified PropertyKey of time.
        /// </summary>
        /// <param name="mediaObjectId"></param>
        /// <param name="propertyKey"></param>
        /// <param name="fileModificationDate"></param>
        /// <returns></returns>
        public IMediaPath GetFile(MediaObjectId mediaObjectId, IPropertyKey propertyKey, DateTime fileModificationDate)
        {
            // Returns null when the object has no row, is deleted, or lacks the key. If the stored
            // date is missing or differs, the row is reset to empty metadata and a path comes back
            // only for an Independent-source key. If the dates match and the value is a byte array
            // with no file on disk, the file is written first; an IOException there becomes
            // GlobalMetadataStoreException.
            IMediaPath mediaPath = null;
            using (IDataStorageConnector connector = dataStorageAdapter.BeginActions(BeginActionTypes.AddListener))
            {
                DBMetadata md = new DBMetadata()
                {
                    PKMediaObject = 0,
                    IsDeleted = false,
                    LastChangeIndex = 0,
                    Metadata = new byte[] { },
                    FileModificationTime = DateTime.MinValue,
                    SourceTypes = new byte[] { }
                };

                if (dataStorageAdapter.GetMetadata(connector, mediaObjectId.ToString(), md))
                {
                    if (!md.IsDeleted.Value)
                    {
                        // The comparison is exact, unlike the half-second tolerance that AreEqual
                        // applies in GetOneMetadataBasic.
                        if (!md.FileModificationTime.HasValue || fileModificationDate != md.FileModificationTime.Value)
                        {
                            ObjectMetadata metaToStore = GetMetadataToStoreAndAdaptResultMetadata(null, fileModificationDate, md.LastChangeIndex.Value);
                            StoreMetadataBasic(connector, mediaObjectId, metaToStore, md.LastChangeIndex.Value);

                            //for the agent binary, gmds could ask file itself
                            if (md.SourceTypes != null)
                            {
                                Dictionary<IPropertyKey, PropertySource> sourceTypes = MetadataConverter.DeserializeSourceTypes(new MemoryStream(md.SourceTypes));
                                if (sourceTypes.ContainsKey(propertyKey) && sourceTypes[propertyKey] == PropertySource.Independent)
                                {
                                    mediaPath = GetStorageFileMediaPath(mediaObjectId, propertyKey);
                                }
                            }
                        }
                        else
                        {
                            if (md.Metadata != null)
                            {
                                BinaryDataHandler dataHandler = new BinaryDataHandler(databaseFolder, mediaObjectId, md.PKMediaObject.Value);
                                ObjectMetadata oMd = MetadataConverter.DeserializeMetadata(new MemoryStream(md.Metadata), new IPropertyKey[] { propertyKey }, dataHandler);

                                object valNow = oMd.GeneralMetadata.TryGetObject(propertyKey);
                                if (valNow != null)
                                {
                                    mediaPath = GetStorageFileMediaPath(mediaObjectId, propertyKey);
                                    // FindUri turns the volume-relative path back into a local
                                    // file path, which is used for the existence check and the
                                    // write.
                                    string dbPath = mediaPath.FindUri().LocalPath;
                                    byte[] bytes = valNow as byte[];
                                    if (!File.Exists(dbPath) && bytes != null)
                                    {
                                        try
                                        {
                                            // create folder if not existed
                                            Directory.CreateDirectory(Path.GetDirectoryName(dbPath));

                                            File.WriteAllBytes(dbPath, bytes);
                                        }
                                        catch (IOException ex)
                                        {
                                            throw new GlobalMetadataStoreException("binary file is used at present, please try call function later", ex);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return mediaPath;
        }

        /// <summary>
        /// Throws GlobalMetadataStoreDatabaseException when the DatabaseIdentifier setting is
        /// missing. A value that is not a valid Guid string makes the Guid constructor throw
        /// FormatException.
        /// </summary>
        public Guid Identifier
        {
            get
            {
                using (IDataStorageConnector connector = dataStorageAdapter.BeginActions(BeginActionTypes.None))
                {
                    DBConfiguration dbCfg = dataStorageAdapter.GetConfiguration(connector, KeyDbId);
                    if (dbCfg == null || dbCfg.Value == null)
                    {
                        throw new GlobalMetadataStoreDatabaseException(@"Fatal error! Database id does not exist.");
                    }
                    return new Guid(dbCfg.Value);
                }
            }
        }

        private const int licenseDataChangeMaxCheckCountBatch = 120;
        /// <summary>
        /// Clears IsLimitedByLicense and IsPoisoned on at most 120 flagged rows per call, in one
        /// transaction with one new transaction number. The return value is the last MoveNext
        /// result: with 300 flagged rows, the first two calls update 120 each and return true, and
        /// the third updates 60 and returns false. With exactly 120 rows the call returns true, and
        /// the next call finds none and draws no number.
        /// </summary>
        public bool LicenseHasChanged()
        {
            int count = licenseDataChangeMaxCheckCountBatch;

            IEnumerator<DBMetadata> enumerator = null;

            DBMetadata dbMd = new DBMetadata() { ObjectId = "", };
            DBMetadata dbMdSet = new DBMetadata() { IsLimitedByLicense = false, IsPoisoned = false, };
            bool changeHappened = true;
            string condition = @"WHERE IsLimitedByLicense = 1 OR IsPoisoned = 1";

            using (IDataStorageConnector connection = dataStorageAdapter.BeginActions(BeginActionTypes.StartTransaction | BeginActionTypes.BroadcastChanges | BeginActionTypes.AddListener))
            {
                if (enumerator == null)
                {
                    var objectsIds = dataStorageAdapter.GetAllMetadataWhere(connection, dbMd, condition);
                    if (!objectsIds.Any())
                    {
                        changeHappened = false;
                    }
                    else
                    {
                        enumerator = objectsIds.GetEnumerator();
                    }
                }

                if (changeHappened)
                {
                    dbMdSet.LastChangeIndex = transactionNumberManager.IncreaseTransactionNumber();
                    for (int i = 0; i < count; ++i)
                    {
                        changeHappened = enumerator.MoveNext();
                        if (!changeHappened)
                        {
                            break;
                        }

                        dataStorageAdapter.StoreMetadata(connection, enumerator.Current.ObjectId, dbMdSet);
                    }

                    // Set whenever any row matched, so updates made before the enumerator ran out
                    // are committed even when the method returns false.
                    connection.NeededToCommit = true;
                }
            }

            return changeHappened;
        }



        /// <summary>
        /// Handlers are added to and removed from the adapter's own MetadataChanged event.
        /// </summary>
        public event GlobalMetadataChangedEventHandler MetadataChanged
        {
            add
            {
                dataStorageAdapter.MetadataChanged += value;
            }
            remove
            {
                dataStorageAdapter.MetadataChanged -= value;
            }
        }

        #endregion

        /// <summary>
        /// Treats two times as equal when they are identical or less than 5,000,000 ticks (half a
        /// second) apart in either direction. Times 0.4 s apart count as equal; times exactly 0.5 s
        /// apart do not.
        /// </summary>
        private static bool AreEqual(DateTime a, DateTime b)
        {
            if (a == b)
            {
                return true;
            }

            TimeSpan span = a - b;
            if (span.Ticks < 5000000 && span.Ticks > -5000000)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null when the object has no row, and an empty ObjectMetadata with IsDeleted set
        /// when the row is marked deleted. Otherwise it returns the requested keys plus the row's
        /// size, date, flags, change index, extracted and deleted field lists, and source types.
        /// Null keys become an empty list, which loads no properties but still fills those fields.
        /// </summary>
        private ObjectMetadata GetOneMetadataBasic(IDataStorageConnector connector, MediaObjectId id, DateTime FileModificationTime, IEnumerable<IPropertyKey> keys, bool checkDate = true)
        {
            if (keys == null)
            {
                keys = new List<IPropertyKey>();
            }
            ObjectMetadata resultMetadata = null;
            string queryId = id.ToString();

            DBMetadata dbMd = null;
            dbMd = DBMetadata.Create4GetAllMetadata();

            bool tmpCheckTheDate = checkDate;
            if (dataStorageAdapter.GetMetadata(connector, queryId, dbMd))
            {
                if (!dbMd.IsDeleted.Value)
                {
                    var sourceTypes = new Dictionary<IPropertyKey, PropertySource>();
                    if (dbMd.SourceTypes != null)
                    {
                        sourceTypes = MetadataConverter.DeserializeSourceTypes(new MemoryStream(dbMd.SourceTypes));
                    }

                    List<IPropertyKey> keysToExtract = null;
                    // If checkDate is on and the stored time differs by half a second or more,
                    // only keys that are both requested and recorded as Independent are loaded.
                    // For requested keys A and B, with only A Independent, only A is read.
                    if (dbMd.FileModificationTime.HasValue && tmpCheckTheDate)
                    {
                        if (!AreEqual(FileModificationTime, dbMd.FileModificationTime.Value))
                        {
                            keysToExtract = new List<IPropertyKey>(); // change date, then return empty metadata
                            if (dbMd.SourceTypes != null)
                            {
                                HashSet<IPropertyKey> hashKeys = new HashSet<IPropertyKey>(keys);
                                foreach (var onePair in sourceTypes)
                                {
                                    if (onePair.Value == PropertySource.Independent && hashKeys.Contains(onePair.Key))
                                    {
                                        keysToExtract.Add(onePair.Key);
                                    }
                                }
                            }
                        }
                    }

                    if (keysToExtract == null)
                    {
                        if (keys != null)
                        {
                            keysToExtract = new List<IPropertyKey>(keys);
                        }
                        else
                        {
                            keysToExtract = new List<IPropertyKey>();
                        }
                    }

                    if (dbMd.Metadata != null && keysToExtract.Count > 0)
                    {
                        // ReadMetadata, ReadBinaryOnly
                        BinaryDataHandler dataHandler = new BinaryDataHandler(databaseFolder, id, dbMd.PKMediaObject.Value);
                        // The blob is read only when there are keys to load. The extractor version
                        // handler then filters the result against the stored extractor version,
                        // treating a missing version as 0.
                        resultMetadata = MetadataConverter.DeserializeMetadata(new MemoryStream(dbMd.Metadata), keysToExtract, dataHandler);
                        extractorVersionHandler.FilterMetadataWhenRead(resultMetadata, (int)(dbMd.ExtractorVersion.HasValue ? dbMd.ExtractorVersion.Value : 0));

                        resultMetadata.PKMediaObject = dbMd.PKMediaObject.Value;
                    }
                    else
                    {
                        resultMetadata = new ObjectMetadata();
                    }

                    if (dbMd.Size.HasValue)
                    {
                        resultMetadata.Size = dbMd.Size.Value;
                    }
                    if (dbMd.FileModificationTime.HasValue)
                    {
                        resultMetadata.FileModificationTime = dbMd.FileModificationTime.Value;
                    }
                    if (dbMd.IsPoisoned.HasValue)
                    {
                        resultMetadata.IsPoisoned = dbMd.IsPoisoned.Value;
                    }
                    if (dbMd.LastChangeIndex.HasValue)
                    {
                        resultMetadata.LastChangeIndex = dbMd.LastChangeIndex.Value;
                    }
                    if (dbMd.IsLimitedByLicense.HasValue)
                    {
                        resultMetadata.IsLimitedByLicense = dbMd.IsLimitedByLicense.Value;
                    }

                    if (dbMd.ExtractedFields != null)
                    {
                        resultMetadata.ExtractedFields = MetadataConverter.DeserializePropertyKeyList(new MemoryStream(dbMd.ExtractedFields));
                    }

                    if (dbMd.DeletedFields != null)
                    {
                        resultMetadata.DeletedFields = MetadataConverter.DeserializePropertyKeyList(new MemoryStream(dbMd.DeletedFields));
                    }

                    resultMetadata.SourceTypes = sourceTypes;
                    resultMetadata.DataReady();
                }
                else
                {
                    resultMetadata = new ObjectMetadata();
                }

                resultMetadata.IsDeleted = dbMd.IsDeleted.Value;
            }

            return resultMetadata;
        }

        /// <summary>
        /// Scans every stream and returns the last one whose OriginalStreamNumber equals number.
        /// Returns null when no stream matches, including when the streams lack that property.
        /// </summary>
        private static IPropertyContainer GetStreamMetadataFromOriginalNumber(int number, ObjectMetadata metadata)
        {
            IPropertyKey originPropertyKey = PropertyKeyFactory.Create(PredefinedPropertyKey.OriginalStreamNumber);

            IPropertyContainer retCont = null;

            for (int i = 0; i < metadata.StreamCount; ++i)
            {
                IPropertyContainer curCont = metadata.GetStreamMetadata(i);

                if (curCont.HasProperty(originPropertyKey) && curCont.GetInt32(originPropertyKey) == number)
                {
                    retCont = curCont;
                }
            }

            return retCont;
        }

        // This function supports int/string/double/timestamp/contentItemLayout/byte[]
        private static void CopyProperty(IPropertyKey key, IPropertyContainer source, IPropertyContainer target)
        {
            if (!source.HasProperty(key))
            {
                return;
            }

            // Dispatches on the stored type because each container setter is typed. An unhandled
            // type is only logged, and the target keeps whatever value it had.
            var type = source.GetTypeInfo(key);
            if (type.Equals(typeof(int)))
            {
                target.SetInt32(key, source.GetInt32(key));
            }
            else if (type.Equals(typeof(bool)))
            {
                target.SetBoolean(key, source.GetBoolean(key));
            }
            else if (type.Equals(typeof(long)))
            {
                target.SetInt64(key, source.GetInt64(key));
            }
            else if (type.Equals(typeof(double)))
            {
                target.SetDouble(key, source.GetDouble(key));
            }
            else if (type.Equals(typeof(string)))
            {
                target.SetString(key, source.GetString(key));
            }
            else if (type.Equals(typeof(Dimension)))
            {
                target.SetDimension(key, source.GetDimension(key));
            }
            else if (type.Equals(typeof(System.DateTime)))
            {
                target.SetTimestamp(key, source.GetTimestamp(key));
            }
            else if (type.Equals(typeof(byte[])))
            {
                target.SetBytes(key, source.GetBytes(key));
            }
            else
            {
                Logger.Error("Unknown type");
            }
        }

        /// <summary>
        /// return the keys of the metadataset, exist in cont, type is byte[], and not exist in exceptKeys set
        /// </summary>
        /// <param name="cont"></param>
        /// <param name="exceptKeys"></param>
        /// <returns></returns>
        private static IEnumerable<IPropertyKey> GetBinaryTypeKeys(IPropertyContainer cont, HashSet<IPropertyKey> exceptKeys = null)
        {
            Type type = typeof(byte[]);
            // Thumbnail keys qualify whatever their type. Where is lazy, so the container is read
            // when the caller enumerates the result.
            return cont.PropertyList.Where( item =>
                ((type == cont.GetTypeInfo(item)) || PropertyKeyFactory.ThumbnailPropertyKeys.Contains(item))
                      && (exceptKeys == null || !exceptKeys.Contains(item)));
        }

        /// <summary>
        /// Remove the items, which are type of byte[], from metadata, when the source is not added by agent
        /// </summary>
        /// <param name="metadata"></param>
        /// <param name="sourceTypes"></param>
        private void RemoveUnvalidKeys(ObjectMetadata metadata, Dictionary<IPropertyKey, PropertySource> sourceTypes, MediaObjectId id, long pkObject)
        {
            // Deletes binary files only and leaves the metadata entries in place. It collects
            // byte[] and thumbnail keys from the general and stream containers, exempts keys with
            // an Independent source, then drops thumbnail keys before removing the remaining
            // files. With no Independent sources exceptKeys stays null, which GetBinaryTypeKeys
            // treats as no exemption.
            List<IPropertyKey> removeList = null;
            HashSet<IPropertyKey> exceptKeys = null;

            var notAgentPairs = sourceTypes.Where(onePair => onePair.Value == PropertySource.Independent);
            if (notAgentPairs.Any())
            {
                exceptKeys = new HashSet<IPropertyKey>();
                foreach (var onePair in notAgentPairs)
                {
                    exceptKeys.Add(onePair.Key);
                }
            }

            // ObjectMetadata
            removeList = new List<IPropertyKey>(GetBinaryTypeKeys(metadata.GeneralMetadata, exceptKeys));
            int numStreams = metadata.StreamCount;
            for (int i = 0; i < numStreams; ++i)
            {
                removeList.AddRange(GetBinaryTypeKeys(metadata.GetStreamMetadata(i), exceptKeys));
            }

            // Sanpshot need not to be removed
            var keysToRemove = removeList.Except(PropertyKeyFactory.ThumbnailPropertyKeys);
            if (keysToRemove.Any())
            {
                BinaryDataHandler handler = new BinaryDataHandler(databaseFolder, id, pkObject);
                handler.RemoveBinaryFiles(keysToRemove);
            }

        }


        /// <summary>
        /// The priority of addded data are higher.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="metadata"></param>
        /// <param name="dbMd"></param>
        /// <returns></returns>
        private ObjectMetadata InputPrioStoreMetadata(MediaObjectId id, IObjectMetadata metadata, DBMetadata dbMd)
        {
            // A null result tells StoreMetadataBasic to write the incoming metadata unchanged.
            // That happens when there is no usable stored row (none, deleted, no blob or no date),
            // or when the dates differ and nothing stored needs carrying over. Any non-null result
            // receives the stored source types.
            ObjectMetadata resultMetadata = null;

            if (dbMd == null || dbMd.IsDeleted.Value || dbMd.Metadata == null || !dbMd.FileModificationTime.HasValue)
            {
                return resultMetadata;
            }

            BinaryDataHandler handlerOri = new BinaryDataHandler(databaseFolder, id, dbMd.PKMediaObject.Value);
            ObjectMetadata oldObjectMetadata = MetadataConverter.DeserializeMetadata(new MemoryStream(dbMd.Metadata), null, handlerOri);

            var sourceTypes = new Dictionary<IPropertyKey, PropertySource>();
            if (dbMd.SourceTypes != null)
            {
                sourceTypes = MetadataConverter.DeserializeSourceTypes(new MemoryStream(dbMd.SourceTypes));
            }
            else
            {
                sourceTypes = new Dictionary<IPropertyKey, PropertySource>();
            }

            DateTime specifiedModificationTime;
            specifiedModificationTime = metadata.ExtractionInfo.FileModificationTime;

            // Merging happens when the stored date equals the incoming one exactly or the incoming
            // set is flagged as storing. General properties are combined with Union, incoming
            // first, then stored.
            if ((dbMd.FileModificationTime.HasValue && dbMd.FileModificationTime.Value == specifiedModificationTime) || metadata.ExtractionInfo.IsStoring)
            {
                resultMetadata = new ObjectMetadata();

                resultMetadata.GeneralMetadata = resultMetadata.GeneralMetadata.Union(metadata.GeneralMetadata);

                for (int i = 0; i < metadata.StreamCount; ++i)
                {
                    IPropertyContainer streamMD = new PropertyContainer();
                    streamMD = streamMD.Union(metadata.GetStreamMetadata(i));

                    resultMetadata.AppendStream(streamMD);
                }

                // Merge oldObjectMetadata to new metadata
                resultMetadata.GeneralMetadata = resultMetadata.GeneralMetadata.Union(oldObjectMetadata.GeneralMetadata);


                // For a storing set, the merged ModificationTime, if present, is forced to the
                // incoming time. The size property is set to the incoming size, or removed when
                // that size is -1 or 0.
                if (metadata.ExtractionInfo.IsStoring) //isavedonlyordersupercede && not empty overwritten
                {
                    IPropertyKey fileModificationTimeKeyUTC = PropertyKeyFactory.Create(PredefinedPropertyKey.ModificationTime);
                    if (resultMetadata.GeneralMetadata.HasProperty(fileModificationTimeKeyUTC))
                    {
                        resultMetadata.GeneralMetadata.SetTimestamp(fileModificationTimeKeyUTC, metadata.ExtractionInfo.FileModificationTime);
                    }
                    IPropertyKey sizeKey = PropertyKeyFactory.Create(PredefinedPropertyKey.FileSizeInBytes);
                    if (resultMetadata.GeneralMetadata.HasProperty(sizeKey))
                    {
                        if (metadata.ExtractionInfo.Size != -1 && metadata.ExtractionInfo.Size != 0)
                        {
                            resultMetadata.GeneralMetadata.SetInt64(sizeKey, metadata.ExtractionInfo.Size);
                        }
                        else
                        {
                            resultMetadata.GeneralMetadata.Remove(sizeKey);
                        }
                    }
                }

                // Solve the problem: to SetProperty, there may existed original metadata of the stream, but the resultMetadata has beend initted
                List<IPropertyContainer> newStreamList = new List<IPropertyContainer>();

                IPropertyKey streamOriginIndexKey = PropertyKeyFactory.Create(PredefinedPropertyKey.OriginalStreamNumber);

                // Rebuilds the stream list. Stored streams whose OriginalStreamNumber has no match
                // in the result come first, then each result stream carrying that number, merged
                // with its stored match if there is one. Stored streams 0 and 1 with incoming
                // streams 1 and 2 give stored 0, incoming 1 merged with stored 1, then incoming 2;
                // streams without the number are dropped.
                for (int i = 0; i < oldObjectMetadata.StreamCount; ++i)
                {
                    var oneStream = oldObjectMetadata.GetStreamMetadata(i);

                    if (oneStream.HasProperty(streamOriginIndexKey) && GetStreamMetadataFromOriginalNumber(oneStream.GetInt32(streamOriginIndexKey), resultMetadata) == null)
                    {
                        newStreamList.Add(oneStream);
                    }
                }

                for (int i = 0; i < resultMetadata.StreamCount; ++i)
                {
                    var oneStreamResult = resultMetadata.GetStreamMetadata(i);

                    if (oneStreamResult.HasProperty(streamOriginIndexKey))
                    {
                        var oneStreamDb = GetStreamMetadataFromOriginalNumber(oneStreamResult.GetInt32(streamOriginIndexKey), oldObjectMetadata);
                        if (oneStreamDb != null)
                        {
                            newStreamList.Add(oneStreamResult.Union(oneStreamDb));
                        }
                        else
                        {
                            newStreamList.Add(oneStreamResult);
                        }
                    }
                }

                // Existing streams are removed from the front until none remain, then the rebuilt
                // list is appended in order.
                while (resultMetadata.StreamCount != 0)
                {
                    resultMetadata.RemoveStream(0);
                }

                foreach (var oneStream in newStreamList)
                {
                    resultMetadata.AppendStream(oneStream);
                }
            }
            else
            {
                // Reached when the dates differ and the set is not storing. Stored binary files of
                // non-Independent keys are deleted. Each stored property whose source is not None,
                // and which the incoming general metadata lacks, is then copied, and the result is
                // built from the incoming data at the first copy.
                RemoveUnvalidKeys(oldObjectMetadata, sourceTypes, id, dbMd.PKMediaObject.Value);

                if (dbMd.SourceTypes != null)
                {
                    foreach (var onePair in sourceTypes)
                    {
                        if (onePair.Value != PropertySource.None && !metadata.GeneralMetadata.HasProperty(onePair.Key))
                        {
                            if (resultMetadata == null)
                            {
                                resultMetadata = new ObjectMetadata();

                                resultMetadata.GeneralMetadata = resultMetadata.GeneralMetadata.Union(metadata.GeneralMetadata);

                                for (int i = 0; i < metadata.StreamCount; ++i)
                                {
                                    resultMetadata.AppendStream(metadata.GetStreamMetadata(i));
                                }
                            }

                            CopyProperty(onePair.Key, oldObjectMetadata.GeneralMetadata, resultMetadata.GeneralMetadata);
                        }
                    }
                }
            }

            if (resultMetadata != null)
            {
                resultMetadata.SourceTypes = sourceTypes;
            }

            return resultMetadata;

        }

        /// <summary>
        /// Each column takes the incoming value when its ChangedEntries flag is set and otherwise
        /// keeps the stored column; with no stored row and no flag it is left unset.
        /// ExtractedFields becomes the union of incoming and stored keys. Incoming source types
        /// overwrite the merged map, which holds the stored sources, when a merge result exists;
        /// otherwise only the incoming ones are serialized.
        /// </summary>
        private static void SetDbMetadataFromObjectMetadata(DBMetadata oldDbMetadata, DBMetadata dbMetadata, ObjectMetadata metadata, ObjectMetadata metadataInDb)
        {
            if ((metadata.ChangedEntyries & ObjectMetadata.ChangedEntries.Size) != 0)
            {
                dbMetadata.Size = metadata.Size;
            }
            else if (oldDbMetadata != null)
            {
                dbMetadata.Size = oldDbMetadata.Size;
            }

            if ((metadata.ChangedEntyries & ObjectMetadata.ChangedEntries.FileModificationTime) != 0)
            {
                dbMetadata.FileModificationTime = metadata.FileModificationTime;
            }
            else if (oldDbMetadata != null)
            {
                dbMetadata.FileModificationTime = oldDbMetadata.FileModificationTime;
            }

            if ((metadata.ChangedEntyries & ObjectMetadata.ChangedEntries.IsPoisioned) != 0)
            {
                dbMetadata.IsPoisoned = metadata.IsPoisoned;
            }
            else if (oldDbMetadata != null)
            {
                dbMetadata.IsPoisoned = oldDbMetadata.IsPoisoned;
            }

            if ((metadata.ChangedEntyries & ObjectMetadata.ChangedEntries.IsLimitedByLicense) != 0)
            {
                dbMetadata.IsLimitedByLicense = metadata.IsLimitedByLicense;
            }
            else if (oldDbMetadata != null)
            {
                dbMetadata.IsLimitedByLicense = oldDbMetadata.IsLimitedByLicense;
            }

            if ((metadata.ChangedEntyries & ObjectMetadata.ChangedEntries.ExtractedFields) != 0)
            {
                HashSet<IPropertyKey> extractedKeyset = new HashSet<IPropertyKey>(metadata.ExtractedFields);
                if (oldDbMetadata != null && oldDbMetadata.ExtractedFields != null)
                {
                    HashSet<IPropertyKey> originalExtractedKeyset = MetadataConverter.DeserializePropertyKeyList(new MemoryStream(oldDbMetadata.ExtractedFields));
                    extractedKeyset.UnionWith(originalExtractedKeyset);
                }

                dbMetadata.ExtractedFields = MetadataConverter.SerializePropertyKeyList(extractedKeyset).ToArray();
            }
            else if (oldDbMetadata != null)
            {
                dbMetadata.ExtractedFields = oldDbMetadata.ExtractedFields;
            }

            if ((metadata.ChangedEntyries & ObjectMetadata.ChangedEntries.SourceType) != 0)
            {
                if (metadataInDb != null)
                {
                    foreach (var onePair in metadata.SourceTypes)
                    {
                        metadataInDb.SourceTypes[onePair.Key] = onePair.Value;
                    }

                    dbMetadata.SourceTypes = MetadataConverter.SerializeSourceTypes(metadataInDb.SourceTypes).ToArray();
                }
                else
                {
                    dbMetadata.SourceTypes = MetadataConverter.SerializeSourceTypes(metadata.SourceTypes).ToArray();
                }
            }
            else if (oldDbMetadata != null)
            {
                dbMetadata.SourceTypes = oldDbMetadata.SourceTypes;
            }
        }

        /// <summary>
        /// Copies the extraction and database fields and then throws GlobalMetadataStoreException,
        /// so StoreMetadataBasic writes nothing for metadata that is not an ObjectMetadata.
        /// </summary>
        private static void SetDbMetadataFromOtherImplementation(DBMetadata dbMetadata, IObjectMetadata metadata)
        {
            dbMetadata.Size = metadata.ExtractionInfo.Size;
            dbMetadata.FileModificationTime = metadata.ExtractionInfo.FileModificationTime;
            dbMetadata.IsPoisoned = metadata.ExtractionInfo.IsPoisoned;

            dbMetadata.IsLimitedByLicense = metadata.DatabaseInfo.IsLimitedByLicense;

            throw new GlobalMetadataStoreException("This implementation of IObjectMetadata is not supported");
        }

        /// <summary>
        /// @pre not thread safe
        /// </summary>
        /// <returns>if changed</returns>
        private bool StoreMetadataBasic(IDataStorageConnector connector, MediaObjectId id, IObjectMetadata metadataSet, long transactionNumber, BinaryDataHandler handler4PathKey = null)
        {
            // Write metadata info in DB
            DBMetadata dbMd = new DBMetadata() { ExtractorVersion = extractorVersionHandler.Version };

            // handler
            BinaryDataHandler dataHandler = handler4PathKey;
            // A caller-supplied handler, such as the one from SetFileChanged with its PathKey and
            // primary key, is used as is. Otherwise a handler is made with primary key 0, which is
            // replaced once the row is written.
            if (dataHandler == null)
            {
                dataHandler = new BinaryDataHandler(databaseFolder, id, 0);
            }

            // read info from metadata table
            DBMetadata dbMdRead = DBMetadata.Create4GetAllMetadata();

            // A missing row becomes null, which InputPrioStoreMetadata and
            // SetDbMetadataFromObjectMetadata treat as nothing stored.
            if (!dataStorageAdapter.GetMetadata(connector, id.ToString(), dbMdRead))
            {
                dbMdRead = null;
            }

            ObjectMetadata oMd = InputPrioStoreMetadata(id, metadataSet, dbMdRead);

            // The merged set, when there is one, is filtered and serialized in place of the
            // incoming set; the incoming set still supplies the columns below.
            if (oMd != null)
            {
                extractorVersionHandler.FilterMetadataWhenWrite(oMd);
                dbMd.Metadata = MetadataConverter.SerializeMetadata(oMd, dataHandler).ToArray();
            }
            else
            {
                extractorVersionHandler.FilterMetadataWhenWrite(metadataSet);
                dbMd.Metadata = MetadataConverter.SerializeMetadata(metadataSet, dataHandler).ToArray();
            }

            ObjectMetadata objectMetadata = metadataSet as ObjectMetadata;
            if (objectMetadata != null)
            {
                SetDbMetadataFromObjectMetadata(dbMdRead, dbMd, objectMetadata, oMd);
            }
            else
            {
                SetDbMetadataFromOtherImplementation(dbMd, metadataSet);
            }

            string objectId = id.ToString();

            dbMd.ObjectId = objectId;
            // write metadata info in gmds only when there are differences
            dbMd.IsDeleted = false;

            // DBMetadata.Equals decides whether anything is written. On equality the method
            // returns false, and the row, LastChangeIndex and binary files stay as they were. On a
            // write, the handler passed to SerializeMetadata gets the new primary key and writes
            // its binary data, and the caller's ObjectMetadata receives the new LastChangeIndex.
            if (!dbMd.Equals(dbMdRead))
            {
                dbMd.LastChangeIndex = transactionNumber;
                long pkTemp = dataStorageAdapter.StoreMetadata(connector, objectId, dbMd);

                if (pkTemp != 0) // PKmediaobject only could not be zero, when in some rare cases the db stream may be limited
                {
                    dataHandler.PkMediaObject = pkTemp;
                    dataHandler.WriteAllBinaryDataIntoDbExtension();
                }

                if (objectMetadata != null)
                {
                    if (dbMd.LastChangeIndex.HasValue)
                    {
                        objectMetadata.LastChangeIndex = dbMd.LastChangeIndex.Value;
                    }
                }

                // Binary file times are updated only when a stored row existed and its date
                // differs from the new one. The incoming set's storing flag is passed along.
                if (dbMd.FileModificationTime.HasValue && dbMdRead != null)
                {
                    if (!dbMd.FileModificationTime.Equals(dbMdRead.FileModificationTime))
                    {
                        dataHandler.UpdateBinaryFileModificationTime(dbMd.FileModificationTime.Value, metadataSet.ExtractionInfo.IsStoring);
                    }
                }

                return true;
            }

            return false;
        }


        /// <summary>
        /// Has the adapter mark the row deleted under tranNumber and return its primary key, then
        /// removes the object's binary files. If that removal reports failure, the cleaner is
        /// flagged through this connector.
        /// </summary>
        private void DeleteOneMetadataBasic(IDataStorageConnector connector, MediaObjectId id, int tranNumber)
        {
            string queryId = id.ToString();

            DBMetadata dbMd = new DBMetadata() { LastChangeIndex = tranNumber };

            long pkObject = dataStorageAdapter.DeleteMetadata(connector, queryId, dbMd);
            BinaryDataHandler binaryDataHandler = new BinaryDataHandler(databaseFolder, id, pkObject);

            if (!binaryDataHandler.RemoveBinaryFiles())
            {
                cleaner.EnableIsNeededToClean(connector);
            }
        }

        /// <summary>
        /// Store the metadata first
        /// Check whether the db store has metadata of objectIdChanged as id2
        /// If exist, store the metadata to id2
        /// </summary>
        /// <param name="connector"></param>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <param name="transNumber"></param>
        private long ExhangeChangeObjectId(IDataStorageConnector connector, MediaObjectId left, MediaObjectId right, int transNumber)
        {
            // Returns the primary key of the row first keyed by the old id;
            // ChangeOneMediaObjectIdBasic uses it to find the binary files. Each StoreMetadata
            // call is keyed by one id and sets ObjectId to another. If the new id has a row, it is
            // deleted, then three calls rotate through a temporary id (old id plus Temp): old to
            // temp, new to old, temp to new, so no step gives both rows one id.
            string queryIdLeft = left.ToString();
            string queryIdRight = right.ToString();

            long retObjectPK = 0;

            if (SQLiteAdapter.IsMediaObjectExisted(connector.Connection, queryIdRight))
            {
                DeleteOneMetadataBasic(connector, right, transNumber);

                string tMPName = queryIdLeft + @"Temp";
                DBMetadata dbMdRightTmp = new DBMetadata() { ObjectId = tMPName, };

                retObjectPK = dataStorageAdapter.StoreMetadata(connector, queryIdLeft, dbMdRightTmp); // right -> tmp

                DBMetadata dbMdLeft = new DBMetadata() { ObjectId = queryIdLeft, }; // left -> right
                dataStorageAdapter.StoreMetadata(connector, queryIdRight, dbMdLeft);

                DBMetadata dbMdTmp = new DBMetadata() { ObjectId = queryIdRight, LastChangeIndex = transNumber }; // tmp -> left
                dataStorageAdapter.StoreMetadata(connector, tMPName, dbMdTmp);
            }
            else
            {
                DBMetadata dbMdRight = new DBMetadata() { ObjectId = queryIdRight, LastChangeIndex = transNumber }; // left -> right
                retObjectPK = dataStorageAdapter.StoreMetadata(connector, queryIdLeft, dbMdRight);
            }

            return retObjectPK;
        }

        /// <summary>
        /// Renames the row. Only when the base names differ are PathDependentProperties removed
        /// from the new id's metadata and tried-to-extract record through
        /// DeleteMetadataSpecificEntries, which opens its own connector and draws its own number.
        /// Binary files are moved last, found by the old id and the primary key returned by the
        /// rename.
        /// </summary>
        private void ChangeOneMediaObjectIdBasic(IDataStorageConnector connector, MediaObjectId objectIdOld, MediaObjectId objectIdNew, int transactionNumber)
        {
            long pkMediaObjectLeft = ExhangeChangeObjectId(connector, objectIdOld, objectIdNew, transactionNumber);
            if (!objectIdOld.BaseName.Equals(objectIdNew.BaseName)) // don't define basename with equal result and not equal with 2 keys
            {
                DeleteMetadataSpecificEntries(objectIdNew, PropertyKeyFactory.PathDependentProperties, PropertyKeyFactory.PathDependentProperties); // for Path2, gmds-session 1 xxx => gmds-session 1 yyy, but it could overwrite c:\Ellemex\Ellemex 10\file.jpg to c:\Ellemex\Ellemex 10\file.jpg
            }

            BinaryDataHandler binaryDataHandlerLeft = new BinaryDataHandler(databaseFolder, objectIdOld, pkMediaObjectLeft);
            binaryDataHandlerLeft.MoveBinaryFiles(objectIdNew);
        }

        /// <summary>
        /// True only when the key exists and its stored type is exactly byte[].
        /// </summary>
        private static bool IsPropertyBytes(IPropertyContainer container, IPropertyKey key)
        {
            if (container.HasProperty(key))
            {
                Type type = container.GetTypeInfo(key);
                if (type == typeof(byte[]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when at least one key left the tried-to-extract record; null keys return
        /// false.
        /// </summary>
        private static bool RemoveKeysFromHasBeenTriedToExtract(ObjectMetadata metadata, IEnumerable<IPropertyKey> keys)
        {
            bool removeKeys2ExtRes = false;
            if (keys != null)
            {
                foreach (IPropertyKey one in keys)
                {
                    // Remove property from HasBeenTriedtoExtract.
                    if (metadata.RemoveHasPropertyBeenTriedToExtract(one))
                    {
                        if (!removeKeys2ExtRes)
                        {
                            removeKeys2ExtRes = true;
                        }
                    }
                }
            }
            return removeKeys2ExtRes;
        }

        /// <summary>
        /// Removes each key from the general container and from every stream, noting byte[] values
        /// so their files can be deleted, and returns true if any container lost a key. A key that
        /// is byte[] in several containers is listed once for each. RemoveBinaryFiles is called
        /// even when the list is empty.
        /// </summary>
        private bool RemoveKeys(ObjectMetadata metadata, IEnumerable<IPropertyKey> keys, MediaObjectId moid, long pkObject)
        {
            List<IPropertyKey> removedList = new List<IPropertyKey>();

            bool removeRes = false;

            // Remove property to delete.
            foreach (IPropertyKey one in keys)
            {
                if (IsPropertyBytes(metadata.GeneralMetadata, one))
                {
                    removedList.Add(one);
                }
                // Remove property from general metadata.
                if (metadata.GeneralMetadata.Remove(one)) // remove pk actually from OMD => will be overwritten when committed in _dataStorageAdapter.StoreMetadata(connection, idStr, dbMd);
                {
                    if (!removeRes)
                    {
                        removeRes = true;
                    }
                }

                // Remove property from stream metadata
                int streamCount = metadata.StreamCount; //do not loop Matadata.StreamCount directly, infinity loop
                for (int i = 0; i < streamCount; ++i)
                {
                    IPropertyContainer streamMetadata = metadata.GetStreamMetadata(i);
                    if (IsPropertyBytes(streamMetadata, one))
                    {
                        removedList.Add(one);
                    }
                    if (streamMetadata.Remove(one))
                    {
                        if (!removeRes)
                        {
                            removeRes = true;
                        }
                    }
                }

            }

            // Remove binary files;
            BinaryDataHandler binaryDataHandler = new BinaryDataHandler(databaseFolder, moid, pkObject);
            binaryDataHandler.RemoveBinaryFiles(removedList);

            return removeRes;
        }

        #region transfer object to path

        /// <summary>
        /// Uses only the low byte of pkObject: the low nibble names the first folder and the next
        /// nibble the second. For 0x3A7 this appends 7\A\ with the platform separator; bits above
        /// the low byte do not affect the path.
        /// </summary>
        private static void AppendFolderPathFromObjectPK(StringBuilder sb, int pkObject)
        {
            var l1 = (byte)((pkObject & 0xF0) >> 4);
            var l2 = (byte)(pkObject & 0x0F);

            sb.Append(hexDigits[l2]);
            sb.Append(System.IO.Path.DirectorySeparatorChar);
            sb.Append(hexDigits[l1]);
            sb.Append(System.IO.Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Appends the key's text, plus an underscore and the suffix when the suffix is non-empty.
        /// With no suffix the key text follows the preceding text directly.
        /// </summary>
        public static void AppendPartNameFromKey(StringBuilder sb, IPropertyKey key, string suffix)
        {
            sb.Append(key.ToString());
            if (!string.IsNullOrEmpty(suffix))
            {
                sb.Append('_');
                sb.Append(suffix);
            }
        }

        /// <summary>
        /// Gives an object's two-level folder from FileStoreDistributionHash, for example 7\A\ when
        /// the hash's low byte is 0xA7.
        /// </summary>
        public static string GetFolderPathFromObjectId(MediaObjectId moid)
        {
            StringBuilder sb = new StringBuilder();
            AppendFolderPathFromObjectPK(sb, moid.FileStoreDistributionHash);
            return sb.ToString();
        }

        /// <summary>
        /// Only the newly appended part is scanned, so colons already in the builder stay; an id
        /// text a:b becomes a_b.
        /// </summary>
        private static void AppendPartNameFromObjectId(StringBuilder sb, MediaObjectId moid)
        {
            int indexNow = sb.Length;

            sb.Append(moid.ToString());

            sb.Replace(':', '_', indexNow, sb.Length - indexNow);//BUGFIX Q-143757 - Copying files with gallery open leads to loss of the file
        }

        /// <summary>
        /// Builds the short-layout file name: the id text with colons replaced, immediately
        /// followed by the key text and any suffix.
        /// </summary>
        internal static string GetNameFromObjectIdAndKey(MediaObjectId moid, IPropertyKey key, string suffix)
        {
            StringBuilder sb = new StringBuilder();
            AppendNameFromObjectIdAndKey(sb, moid, key, suffix);
            return sb.ToString();
        }

        internal static void AppendNameFromObjectIdAndKey(StringBuilder sb, MediaObjectId moid, IPropertyKey key, string suffix)
        {
            AppendPartNameFromObjectId(sb, moid);
            AppendPartNameFromKey(sb, key, suffix);
        }

        private static void AppendFolderPathFromObjectId(StringBuilder sb, MediaObjectId moid)
        {
            int pkObject = moid.FileStoreDistributionHash;

            AppendFolderPathFromObjectPK(sb, pkObject);
        }

        internal static string GetPartNameFromObjectId(MediaObjectId moid)
        {
            StringBuilder sb = new StringBuilder();
            AppendPartNameFromObjectId(sb, moid);
            return sb.ToString();
        }

        /// <summary>
        /// Builds the long-path layout: Z\, then the hash folders, then the primary key. A hash
        /// ending in 0xA7 with key 42 gives Z\7\A\42, and callers append the property key text
        /// directly after it.
        /// </summary>
        public static string GetPartPathFromPkandIdObject(long pkObject, MediaObjectId idObject)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(LongPathHandlingPath);
            AppendFolderPathFromObjectId(sb, idObject);
            sb.Append(pkObject);
            return sb.ToString();
        }

        #endregion

        #region PKmediaobject

        /// <summary>
        /// Returns the object's primary key, inserting a minimal non-deleted row with
        /// LastChangeIndex 0 when none exists, so resolving a long path can write to the store. A
        /// primary key of 0 from that insert throws GlobalMetadataStoreDatabaseException with
        /// FatalError.
        /// </summary>
        private long GetPkObject(MediaObjectId mediaObjectId)
        {
            long PkMediaObject = 0;

            using (IDataStorageConnector connector = dataStorageAdapter.BeginActions(BeginActionTypes.AddListener))
            {
                DBMetadata dbMetadataRead = new DBMetadata() { PKMediaObject = 0 };

                // Call GetMetadata to get PkmediaObject
                if (dataStorageAdapter.GetMetadata(connector, mediaObjectId.ToString(), dbMetadataRead))
                {
                    PkMediaObject = dbMetadataRead.PKMediaObject.Value;
                }
                else
                {
                    // If the id never exists, store an empty metadata
                    DBMetadata dbMetaData = new DBMetadata() { ObjectId = mediaObjectId.ToString(), IsDeleted = false, LastChangeIndex = 0 };
                    PkMediaObject = dataStorageAdapter.StoreMetadata(connector, dbMetaData.ObjectId, dbMetaData);

                    if (PkMediaObject == 0)
                    {
                        throw new GlobalMetadataStoreDatabaseException(DBErrorCode.FatalError, "Cannot store metadata");
                    }
                }
            }

            return PkMediaObject;
        }

        #endregion

        private void AppendLongPathHandlingPathAndNameAndKey(StringBuilder pathOnVol, MediaObjectId moid, IPropertyKey propertyKey)
        {
            pathOnVol.Append(GetPartPathFromPkandIdObject(GetPkObject(moid), moid));
            AppendPartNameFromKey(pathOnVol, propertyKey, string.Empty);
        }

        /// <summary>
        /// The test is strictly greater: a 230-character path keeps the short layout, while 231
        /// characters switch to the long one.
        /// </summary>
        public static bool IsPathSurpassMaxLength(string fullPath)
        {
            return fullPath.Length > MaxPathLengthForFastHandling;
        }
        /// <summary>
        /// Builds the volume-relative path of a key's binary file from the base folder, the hash
        /// folders, the id text and the key text. For C:\Data\Store\gmds.db it begins
        /// \Data\Store\gmds_dbext\7\A\. A path over the limit is cut back to the base folder and
        /// rebuilt in the Z\ layout, which needs the row's primary key.
        /// </summary>
        public IMediaPath GetStorageFileMediaPath(MediaObjectId moid, IPropertyKey propertyKey)
        {
            StringBuilder sb = new StringBuilder(binaryHandlerBaseFolder); // include the head \ or \\

            AppendFolderPathFromObjectId(sb, moid);
            AppendNameFromObjectIdAndKey(sb, moid, propertyKey, string.Empty);

            if (IsPathSurpassMaxLength(sb.ToString()))
            {
                sb.Remove(binaryHandlerBaseFolder.Length, sb.Length - binaryHandlerBaseFolder.Length);

                AppendLongPathHandlingPathAndNameAndKey(sb, moid, propertyKey);
            }

            sb.Replace('\\', '/');//for FixedDiskMediaPath, we must use '/' (Mono with MONO_IOMAP sets AltDirectorySeparatorChar to '\\')

            // The volume is the root without its separator, for example C:, and the path keeps its
            // leading slash.
            IMediaPath mediaPath = new FixedDiskMediaPath(databaseRootWithoutSeparator, sb.ToString(), false, propertyKey);
            return mediaPath;
        }

        /// <summary>
        /// Looks the resource up in this type's namespace; GetManifestResourceStream returns null
        /// when no such resource is embedded.
        /// </summary>
        private static Stream GetExtractorVersionHistoryStream()
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            return asm.GetManifestResourceStream(typeof(GMDSFunctionalImpl), @"ExtractorVersionHistory.xml");
        }

        /// <summary>
        /// Blocks until this thread owns the named mutex. Each call needs a matching
        /// ReleaseGlobalAccessor on the same thread, because Mutex.ReleaseMutex throws when the
        /// calling thread does not own it.
        /// </summary>
        static public void UseGlobalAccessor()
        {
            try
            {
                globalAccessorLock.WaitOne();
            }
            catch (AbandonedMutexException)
            {
                // AbandonedMutexException means the previous holder ended without releasing; the
                // wait has still given this thread ownership, so nothing more is needed.
            }
        }

        static public void ReleaseGlobalAccessor()
        {
            globalAccessorLock.ReleaseMutex();
        }

        /// <summary>
        /// Maps a nibble value from 0 to 15 to its uppercase hexadecimal character for folder
        /// names.
        /// </summary>
        static private readonly char[] hexDigits =
           {
            '0','1','2','3','4','5','6','7',
            '8','9','A','B','C','D','E','F'};

        /// <summary>
        /// Length threshold that IsPathSurpassMaxLength compares full paths against.
        /// </summary>
        static int MaxPathLengthForFastHandling = 230;
        static string LongPathHandlingPath = @"Z\"; // because changing interface could change binary compatibility, we hard coded the path here. to change this extreme rare path, please change it here manaully.
    }
}
