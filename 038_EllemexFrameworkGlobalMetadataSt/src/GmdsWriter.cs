/*
 * Buffers media object id and metadata pairs in memory and writes them to the global metadata
 * store in batches through StoreRange. Store appends under a lock and flushes once the buffer
 * grows past the threshold, and ForceUpdate can also be called directly. A flush sends records in
 * repeated passes until none are left unsent, then empties the buffer.
 */
using System.Collections.Generic;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.GlobalMetadataStore
{
    public class GmdsWriter : IGlobalMetadataStoreWriter
    {
        private readonly List<MediaObjectIdMetadata> data = new List<MediaObjectIdMetadata>();
        /// <summary>
        /// Guards the buffer and the Done flags; C# lock is reentrant, so Store can call
        /// ForceUpdate while already holding it.
        /// </summary>
        private object syncRoot = new object();
        private int storeThreshold;
        private IGlobalMetadataStore globalMetadataStore;

        private class MediaObjectIdMetadata
        {
            public MediaObjectIdMetadata(MediaObjectId moid, IObjectMetadata metadata)
            {
                MediaObjectId = moid;
                Metadata = metadata;
            }

            public MediaObjectId MediaObjectId { get; private set; }

            public IObjectMetadata Metadata { get; private set; }

            /// <summary>
            /// Set once the record's batch has been passed to StoreRange, so later passes of the
            /// same flush skip it.
            /// </summary>
            public bool Done { get; set; }
        }

        public GmdsWriter(IGlobalMetadataStore store, int threshold = 600)
        {
            globalMetadataStore = store;
            storeThreshold = threshold;
        }

        #region IGlobalMetadataStoreWriter Members

        public void Store(MediaObjectId objectId, IObjectMetadata metadata)
        {
            lock (syncRoot)
            {
                data.Add(new MediaObjectIdMetadata(objectId, metadata));
                // With the default threshold of 600, the 601st buffered record triggers the flush.
                if (data.Count > storeThreshold)
                {
                    this.ForceUpdate();
                }
            }
        }

        public void ForceUpdate()
        {
            lock (syncRoot)
            {
                bool hasNeedStoreData = true;
                // Each pass sends at most one record per id, so an id stored three times takes
                // three passes, in insertion order, and its latest metadata is written last.
                while (hasNeedStoreData)
                {
                    var storeData = new Dictionary<MediaObjectId, IObjectMetadata>();
                    var batch = new List<MediaObjectIdMetadata>();
                    hasNeedStoreData = false;
                    foreach (var i in data)
                    {
                        // Takes the earliest unsent record of each id, because the dictionary
                        // cannot hold one id twice.
                        if (!i.Done && !storeData.ContainsKey(i.MediaObjectId))
                        {
                            storeData.Add(i.MediaObjectId, i.Metadata);
                            batch.Add(i);
                            if (!hasNeedStoreData)
                            {
                                hasNeedStoreData = true;
                            }
                        }
                    }
                    if (hasNeedStoreData)
                    {
                        this.globalMetadataStore.StoreRange(storeData);
                        foreach (var b in batch)
                        {
                            b.Done = true;
                        }
                    }
                }
                // Clearing happens only after every pass returns; if StoreRange throws, records
                // of the failed batch stay unmarked and are sent again by the next flush.
                data.Clear();
            }
        }

        #endregion
    }
}
