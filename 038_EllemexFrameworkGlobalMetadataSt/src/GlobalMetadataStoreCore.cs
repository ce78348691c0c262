/*
 * Exposes the global metadata store as a MEF export that implements both the generic
 * SmmContracts.IGlobalMetadataStore and the COM-facing IGlobalMetadataStore, which uses
 * non-generic collections. The COM members convert their arguments by filtering with OfType,
 * wrapping queries or copying dictionaries, then forward to the generic members. The generic
 * members validate arguments and hand the real work to the GMDSFunctionalImpl built in the
 * constructor. After Dispose clears that instance, the delegating members return null, -1, false
 * or Guid.Empty, or do nothing, while configuration access throws SmmException. When no database
 * path is configured, a file under the shared data directory is used.
 */
using System.Collections;
using System.ComponentModel.Composition;
using System.IO;
using NDebug = System.Diagnostics.Debug;
using System.Collections.Generic;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmBasics.Extensions;
using Ellemex.Framework.SmmContracts;
using IGlobalMetadataStore = Ellemex.Framework.SmmContracts.Com.IGlobalMetadataStore;
using System;
using System.Linq;

namespace Ellemex.Framework.GlobalMetadataStore
{
    /// <summary>
    /// Exported under the generic contract, so MEF consumers importing
    /// SmmContracts.IGlobalMetadataStore receive this class.
    /// </summary>
    [Export(typeof(SmmContracts.IGlobalMetadataStore))]
    public sealed class GlobalMetadataStoreCore : SmmContracts.IGlobalMetadataStore, IGlobalMetadataStore, IDisposable
    {
        #region Properties

        /// <summary>
        /// Null once Dispose has run, and every delegating member checks it before use.
        /// </summary>
        internal GMDSFunctionalImpl GMDSFunctionalImpl { get; private set; }

        #endregion

        #region Construction & Destruction

        [ImportingConstructor]
        public GlobalMetadataStoreCore([Import("SmmConfiguration.GmdsDatabasePath", AllowDefault = true)] string databasePath, ISimpleIpc messenger)
        {
            try
            {
                if (string.IsNullOrEmpty(databasePath))
                    databasePath = GetDefaultDatabasePath();
                this.GMDSFunctionalImpl = new GMDSFunctionalImpl(databasePath, messenger);
            }
            catch
            {
                // Disposing here also calls GC.SuppressFinalize, so the finalizer's not-disposed
                // handling does not run for an instance whose constructor threw. The original
                // exception is then rethrown unchanged.
                this.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Passes an extractor version stream through to the implementation. Unlike the importing
        /// constructor, it does not dispose itself if construction throws.
        /// </summary>
        internal GlobalMetadataStoreCore(string databasePath, ISimpleIpc messenger, Stream extractorVersionStream)
        {
            if (string.IsNullOrEmpty(databasePath))
                databasePath = GetDefaultDatabasePath();
            this.GMDSFunctionalImpl = new GMDSFunctionalImpl(databasePath, messenger, extractorVersionStream);
        }

        #endregion

        #region SmmContracts.IGlobalMetadataStore interface implementation

        public IObjectMetadata GetMetadata(MediaObjectId objectId, DateTime fileChangeTime, IEnumerable<IPropertyKey> keySet)
        {
            // Arguments are validated before the disposed check, so a null id still throws
            // ArgumentException after Dispose.
            if (objectId == null)
                throw new ArgumentException("objectId is not set");
            if (GMDSFunctionalImpl == null)
                return null;
            return this.GMDSFunctionalImpl.GetOneMetadata(objectId, fileChangeTime, keySet);
        }

        public IObjectMetadata GetMetadataForOfflineFile(MediaObjectId objectId, IEnumerable<IPropertyKey> keySet)
        {
            if (objectId == null)
                throw new ArgumentException("objectId is not set");
            if (GMDSFunctionalImpl == null)
                return null;
            return this.GMDSFunctionalImpl.GetOneMetadataForOfflineFile(objectId, keySet);
        }

        public IDictionary<MediaObjectId, IObjectMetadata> GetMetadataForRange(IEnumerable<MetadataQuery> queryInfos, IEnumerable<IPropertyKey> keySet)
        {
            // Only queryInfos is checked; a null keySet is forwarded to the implementation as is.
            if (queryInfos == null)
                throw new ArgumentException("queryInfos is not set");
            if (GMDSFunctionalImpl == null)
                return null;
            return this.GMDSFunctionalImpl.GetManyMetadata(queryInfos, keySet);
        }

        #endregion

        #region SmmContracts.IGlobalMetadataStore interface implementation (continued)

        /// <summary>
        /// Implemented explicitly, so callers holding the class type must cast to the interface to
        /// reach it, as the COM wrapper does.
        /// </summary>
        IEnumerable<IPropertyKey> SmmContracts.IGlobalMetadataStore.GetKeys(MediaObjectId objectId)
        {
            if (objectId == null)
                throw new ArgumentException("objectId is not set");
            if (GMDSFunctionalImpl == null)
                return null;
            return this.GMDSFunctionalImpl.GetKeys(objectId);
        }

        public long LastChangeIndex
        {
            get
            {
                // -1 stands for "no change index" once the store has been disposed.
                if (GMDSFunctionalImpl == null)
                    return -1;
                return this.GMDSFunctionalImpl.LastChangeIndex;
            }
        }

        public IEnumerable<MediaObjectId> GetChangedObjectIds(long start, long end)
        {
            if (GMDSFunctionalImpl == null)
                return null;
            return this.GMDSFunctionalImpl.GetChangedObjectIdsBetween(start, end);
        }

        /// <summary>
        /// Needs no implementation, so it keeps working after Dispose.
        /// </summary>
        public IObjectMetadata CreateEmptyObjectMetadata()
        {
            return new ObjectMetadata();
        }

        public IMediaObjectId CreateEllemexConnectMediaObjectId(string ellemexConnectFileId)
        {
            // The id is always typed as an EllemexConnectFileId, whatever string is given.
            const MediaObjectIdType type = MediaObjectIdType.EllemexConnectFileId;
            var result = new MediaObjectId(type, ellemexConnectFileId);
            return result;
        }

        public void Store(MediaObjectId objectId, IObjectMetadata metadata)
        {
            if (objectId == null || metadata == null)
                throw new ArgumentException("objectId or metadata is not set");
            if (GMDSFunctionalImpl == null)
                return;
            this.GMDSFunctionalImpl.StoreOneMetadata(objectId, metadata);
        }

        public void StoreRange(IDictionary<MediaObjectId, IObjectMetadata> objectMetadataSet)
        {
            // An empty dictionary is rejected as well as null, so callers with nothing to store
            // must skip the call.
            if (objectMetadataSet == null || objectMetadataSet.Count <= 0)
                throw new ArgumentException("objectMetadataSet is not set");
            if (GMDSFunctionalImpl == null)
                return;
            this.GMDSFunctionalImpl.StoreManyMetadata(objectMetadataSet);
        }

        public void DeleteMetadata(MediaObjectId objectId, IObjectMetadata metadata)
        {
            if (objectId == null || metadata == null)
                throw new ArgumentException("objectId or metadata is not set");
            if (GMDSFunctionalImpl != null)
            {
                // The extracted fields go along only when metadata is the concrete ObjectMetadata;
                // any other implementation sends null. Keys are always collected from the general
                // and all stream containers.
                var metaDataObject = metadata as ObjectMetadata;
                this.GMDSFunctionalImpl.DeleteMetadataSpecificEntries(objectId, GetKeysFromObjectMetadata(metadata), metaDataObject != null ? metaDataObject.ExtractedFields : null);
            } 
        }

        public void Delete(MediaObjectId objectId)
        {
            if (objectId == null)
                throw new ArgumentException("objectId is not set");
            if (GMDSFunctionalImpl == null)
                return;
            this.GMDSFunctionalImpl.DeleteOneMetadata(objectId);
        }

        public void DeleteRange(IEnumerable<MediaObjectId> objectIds)
        {
            if (objectIds == null)
                throw new ArgumentException("objectIds is not set");
            if (GMDSFunctionalImpl == null)
                return;
            this.GMDSFunctionalImpl.DeleteManyMetadata(objectIds);
        }

        public string Version
        {
            // Fixed string, independent of the database contents.
            get { return "1.0"; }
        }

        public Guid Identifier
        {
            get
            {
                if (GMDSFunctionalImpl == null)
                    return Guid.Empty;
                // Guid.Empty signals a disposed store.
                return this.GMDSFunctionalImpl.Identifier;
            }
        }

        public void ApplyChange(MediaObjectId oldObjectId, MediaObjectId newObjectId)
        {
            if (oldObjectId == null || newObjectId == null)
                throw new ArgumentException("oldObjectId or newObjectId is not set");
            if (GMDSFunctionalImpl == null)
                return;
           // Both ids must be non-null; the mapping from old to new is applied by the
           // implementation.
           this.GMDSFunctionalImpl.ChangeOneMediaObjectId(oldObjectId, newObjectId);
        }

        public void ApplyChanges(IEnumerable<IMediaObjectIdChange> changeSet)
        {
            if (changeSet == null)
                throw new ArgumentException("changeSet is not set");
            if (GMDSFunctionalImpl == null)
                return;
            this.GMDSFunctionalImpl.ChangeManyMediaObjectIds(changeSet);
        }

        public IMediaPath GetStorageFile(MediaObjectId mediaObjectId, IPropertyKey propertyKey)
        {
            if (mediaObjectId == null)
                throw new ArgumentNullException("mediaObjectId");
            if (propertyKey == null)
                throw new ArgumentNullException("propertyKey");

            if (GMDSFunctionalImpl == null)
                return null;
            return this.GMDSFunctionalImpl.GetStorageFile(mediaObjectId, propertyKey);
        }

        public void SetFileChanged(MediaObjectId mediaObjectId, IPropertyKey propertyKey,
            DateTime fileModificationDate, PropertySource source)
        {
            if (mediaObjectId == null)
                throw new ArgumentNullException("mediaObjectId");
            if (propertyKey == null)
                throw new ArgumentNullException("propertyKey");

            if (GMDSFunctionalImpl == null)
                return;
            this.GMDSFunctionalImpl.SetFileChanged(mediaObjectId, propertyKey, fileModificationDate, source);
        }

        public IMediaPath GetFile(MediaObjectId mediaObjectId, IPropertyKey propertyKey,
            DateTime fileModificationDate)
        {
            if (mediaObjectId == null)
                throw new ArgumentNullException("mediaObjectId");
            if (propertyKey == null)
                throw new ArgumentNullException("propertyKey");

            if (GMDSFunctionalImpl == null)
                return null;
            return this.GMDSFunctionalImpl.GetFile(mediaObjectId, propertyKey, fileModificationDate);
        }

        public bool LicenseHasChanged()
        {
            if (GMDSFunctionalImpl == null)
                return false;
            return this.GMDSFunctionalImpl.LicenseHasChanged();
        }

        public IGlobalMetadataStoreWriter GetGmdsWriter(int threshold)
        {
            if (GMDSFunctionalImpl == null)
                return null;
            // The writer receives this store rather than the implementation, and the threshold is
            // passed through unchanged.
            return new GmdsWriter(this, threshold);
        }

        public event GlobalMetadataChangedEventHandler MetadataChanged
        {
            // Handlers attach directly to the implementation's event. After Dispose, add and
            // remove do nothing, and handlers added earlier stay on the released implementation.
            add
            {
                if(GMDSFunctionalImpl != null)
                    this.GMDSFunctionalImpl.MetadataChanged += value;
            }
            remove
            {
                if (GMDSFunctionalImpl != null)
                    this.GMDSFunctionalImpl.MetadataChanged -= value;
            }
        }

        public string GetConfiguration(string key)
        {
            string configValue = string.Empty;

            // Unlike the other members, configuration access throws when the implementation is
            // gone instead of returning a default.
            if (GMDSFunctionalImpl != null)
                configValue = this.GMDSFunctionalImpl.GetConfiguration(key);
            else
                throw new SmmException("GMDSFunctionalImpl is null.") ;

            return configValue;
        }

        public void SetConfiguration(string key, string value)
        {
            if (GMDSFunctionalImpl != null)
                this.GMDSFunctionalImpl.SetConfiguration(key, value);
            else
                throw new SmmException("GMDSFunctionalImpl is null."); ;
        }

        #endregion

        #region Com.IGlobalMetadataStore interface implementation

        IObjectMetadata IGlobalMetadataStore.GetMetadata(MediaObjectId objectId, DateTime fileChangeTime, IEnumerable keySet)
        {
            // Casting to the generic interface routes the call through its validation. OfType
            // drops key elements that are not IPropertyKey. A null keySet makes OfType throw
            // ArgumentNullException before objectId is checked.
            var self = (SmmContracts.IGlobalMetadataStore) this;
            return self.GetMetadata(objectId, fileChangeTime, keySet.OfType<IPropertyKey>());
        }

        IObjectMetadata IGlobalMetadataStore.GetMetadataForOfflineFile(MediaObjectId objectId, IEnumerable keySet)
        {
            var self = (SmmContracts.IGlobalMetadataStore)this;
            return self.GetMetadataForOfflineFile(objectId, keySet.OfType<IPropertyKey>());
        }

        /// <summary>
        /// Both arguments are checked up front. The loop fails on the first element that is not
        /// IMetadataQuery, so a mixed collection is rejected as a whole rather than filtered.
        /// </summary>
        IDictionary IGlobalMetadataStore.GetMetadataForRange(IEnumerable queryInfos, IEnumerable keySet)
        {
            if (queryInfos == null)
                throw new ArgumentNullException("queryInfos");
            if (keySet == null)
                throw new ArgumentNullException("keySet");

            var queries = new List<MetadataQuery>();
            foreach (var q in queryInfos)
            {
                var queryInfo = q as Ellemex.Framework.SmmContracts.Com.IMetadataQuery;
                if (queryInfo == null)
                    throw new ArgumentException("queryInfo are not from type IMetadataQuery");
                queries.Add(new MetadataQuery(queryInfo));
            }

            var self = (SmmContracts.IGlobalMetadataStore)this;
            // The generic dictionary is cast to the non-generic IDictionary the COM contract
            // expects; a null result from a disposed store passes through as null.
            return (IDictionary)self.GetMetadataForRange(queries, keySet.OfType<IPropertyKey>());
        }

        IEnumerable IGlobalMetadataStore.GetKeys(MediaObjectId objectId)
        {
            var self = (SmmContracts.IGlobalMetadataStore)this;
            return self.GetKeys(objectId);
        }

        long IGlobalMetadataStore.LastChangeIndex
        {
            get
            {
                var self = (SmmContracts.IGlobalMetadataStore)this;
                return self.LastChangeIndex;
            }
        }

        IEnumerable IGlobalMetadataStore.GetChangedObjectIds(long start, long end)
        {
            var self = (SmmContracts.IGlobalMetadataStore)this;
            return self.GetChangedObjectIds(start, end);
        }

        /// <summary>
        /// Only null is rejected here; an empty source dictionary is rejected later by the generic
        /// StoreRange.
        /// </summary>
        void IGlobalMetadataStore.StoreRange(IDictionary objectMetadataSet)
        {
            if (objectMetadataSet == null)
                throw new ArgumentException("objectMetadataSet can not be empty");
            var dictionary = new Dictionary<MediaObjectId, IObjectMetadata>();
            foreach (DictionaryEntry entry in objectMetadataSet)
            {
                // Entries whose key is not IMediaObjectId or whose value is not IObjectMetadata
                // are skipped silently. For example, a three-entry map with one non-metadata value
                // forwards two entries; if none match, the empty result makes StoreRange throw
                // ArgumentException.
                if (entry.Key is IMediaObjectId && entry.Value is Ellemex.Framework.SmmContracts.IObjectMetadata)
                    dictionary.Add(entry.Key as MediaObjectId, entry.Value as IObjectMetadata);
            }

            var self = (SmmContracts.IGlobalMetadataStore)this;
            self.StoreRange(dictionary);
        }

        void IGlobalMetadataStore.DeleteRange(IEnumerable objectIds)
        {
            var self = (SmmContracts.IGlobalMetadataStore)this;
            // Elements that are not MediaObjectId are dropped. A null argument throws from OfType
            // rather than from DeleteRange's own check.
            self.DeleteRange(objectIds.OfType<MediaObjectId>());
        }

        void IGlobalMetadataStore.ApplyChanges(IEnumerable changeSet)
        {
            var self = (SmmContracts.IGlobalMetadataStore)this;
            // As with DeleteRange, non-matching elements are filtered out before the generic null
            // and disposed checks run.
            self.ApplyChanges(changeSet.OfType<IMediaObjectIdChange>());
        }

        IMediaPath IGlobalMetadataStore.GetStorageFile(MediaObjectId mediaObjectId, IPropertyKey propertyKey)
        {
            var self = (SmmContracts.IGlobalMetadataStore)this;
            return self.GetStorageFile(mediaObjectId, propertyKey);
        }

        void IGlobalMetadataStore.SetFileChanged(MediaObjectId mediaObjectId, IPropertyKey propertyKey,
            DateTime fileModificationDate, PropertySource source)
        {
            var self = (SmmContracts.IGlobalMetadataStore)this;
            self.SetFileChanged(mediaObjectId, propertyKey, fileModificationDate, source);
        }

        IMediaPath IGlobalMetadataStore.GetFile(MediaObjectId mediaObjectId, IPropertyKey propertyKey,
            DateTime fileModificationDate)
        {
            var self = (SmmContracts.IGlobalMetadataStore)this;
            return self.GetFile(mediaObjectId, propertyKey, fileModificationDate);
        }

        bool IGlobalMetadataStore.LicenseHasChanged()
        {
            var self = (SmmContracts.IGlobalMetadataStore)this;
            return self.LicenseHasChanged();
        }

        IGlobalMetadataStoreWriter IGlobalMetadataStore.GetGmdsWriter(int threshold)
        {
            var self = (SmmContracts.IGlobalMetadataStore)this;
            return self.GetGmdsWriter(threshold);
        }

        string IGlobalMetadataStore.GetConfiguration(string key)
        {
            var self = (SmmContracts.IGlobalMetadataStore)this;
            return self.GetConfiguration(key);
        }
        void IGlobalMetadataStore.SetConfiguration(string key, string value)
        {
            var self = (SmmContracts.IGlobalMetadataStore)this;
            self.SetConfiguration(key, value);
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// Note this is not thread safe.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) releases the implementation. SuppressFinalize then stops the finalizer
            // from running its not-disposed handling for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Free managed resources held by this instance.
            if (!disposing)
            {
                // Reached only from the finalizer, meaning Dispose was never called. It hands off
                // to NotDisposedError and returns without touching the implementation, whose
                // finalization order relative to this object is not defined.
                this.NotDisposedError();
                return;
            }

            if (this.GMDSFunctionalImpl != null)
            {
                this.GMDSFunctionalImpl.Dispose();
                // Clearing the reference makes a second Dispose a no-op and switches later calls
                // to their disposed defaults.
                this.GMDSFunctionalImpl = null;
            }
        }

        /// <summary>
        /// Class destructor.
        /// </summary>
        ~GlobalMetadataStoreCore()
        {
            Dispose(false);
        }

        #endregion

        #region Private methods

        private static string GetDefaultDatabasePath()
        {
            var dbDirectory = DefaultSettings.BaseDirectoryForSharedData;
            const string dbFile = "smm_gmds.db";
            // The result is the fixed file name smm_gmds.db joined onto the shared data directory.
            var result = Path.Combine(dbDirectory, dbFile);
            return result;
        }

        private static IEnumerable<IPropertyKey> GetKeysFromObjectMetadata(IObjectMetadata metadata)
        {
            // Starts with the general properties, then appends each stream's properties in index
            // order; duplicates across containers are kept. For example, 2 general keys plus
            // streams with 1 and 3 keys give a 6-element list.
            var result = new List<IPropertyKey>(metadata.GeneralMetadata.PropertyList);
            for (int i = 0; i < metadata.StreamCount; i++)
            {
                var propertyContainer = metadata.GetStreamMetadata(i);
                foreach (var nProp in propertyContainer.PropertyList)
                {
                    result.Add(nProp);
                }
            }
            return result;
        }

        #endregion
    }
}
