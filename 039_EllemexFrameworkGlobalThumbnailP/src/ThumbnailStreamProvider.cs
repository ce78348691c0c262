/*
 * Serves thumbnails to MEF and COM callers by combining two single-size stores, one for small and
 * one for large thumbnails, and routing each request through Provider by the requested
 * ThumbnailSize. Both stores share one compressing broadcast wrapper and one base directory, and
 * each receives this object as its change-index provider. When thumbnails are created, one missing
 * size is handled by that store alone, while several are extracted together under both stores'
 * writer locks before metadata and catalog entries are written. Change queries merge the media
 * hashes that both stores report.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;
using Com = Ellemex.Framework.SmmContracts.Com;

namespace Ellemex.Framework.GlobalThumbnailProvider
{
    [Export(typeof(IGlobalStreamThumbnailProvider))]
    public class ThumbnailStreamProvider : ThumbnailProviderBase,
                                           IGlobalStreamThumbnailProvider,
                                           Com.IGlobalStreamThumbnailProvider,
                                           ILastChangeIndexProvider
    {
        #region private fields

        /// <summary>
        /// Per-size stores. Provider returns one of them, and Dispose clears both.
        /// </summary>
        private ThumbnailStreamProviderOneSize small;
        private ThumbnailStreamProviderOneSize large;
        /// <summary>
        /// -1 means no change index has been set yet; the LastChangeIndex getter checks for it.
        /// </summary>
        private long lastChangeIndex = -1;

        #endregion

        #region constructor

        [ImportingConstructor]
        public ThumbnailStreamProvider(
            [Import("SmmConfiguration.GmdsDatabasePath", AllowDefault = true)]
            string gmdsDatabasePath,
            IGlobalMetadataStore gmds,
            IObjectIdPathMapper pathMapper,
            ISimpleBroadcast ipc)
        {
            CompressingSimpleIpc compressingIpc = new CompressingSimpleIpc(ipc, 500);

            // the database file for the catalog is not accessible through gmds
            string basePath = String.IsNullOrEmpty(gmdsDatabasePath) ? DefaultSettings.BaseDirectoryForSharedData : Path.GetDirectoryName(gmdsDatabasePath);

            // Both stores get the same base directory. That is the folder holding the configured
            // database file, so "data\gmds.db" gives "data", or the shared default directory when
            // the setting is missing or empty.
            small = new ThumbnailStreamProviderOneSize(basePath,
                                                       gmds,
                                                       pathMapper,
                                                       ThumbnailSize.Small, 
                                                       this,
                                                       compressingIpc //bug 77559 for communicating changes within the Mcp and not between client and Mcp, send them to the compressing ipc and not to the real one.
                                                       );
            large = new ThumbnailStreamProviderOneSize(basePath,
                                                       gmds,
                                                       pathMapper,
                                                       ThumbnailSize.Large, 
                                                       this,
                                                       compressingIpc //bug 77559 for communicating changes within the Mcp and not between client and Mcp, send them to the compressing ipc and not to the real one.
                                                       );
            this.Gmds = gmds;
            this.PathMapper = pathMapper;
            GmdsWriter = Gmds.GetGmdsWriter(600);
        }
        #endregion 

        #region IDispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The null check on small makes a second call do nothing. Large is disposed before small,
        /// and both fields are set to null. The isDisposing flag does not change what is done.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (small == null) return;
            large.Dispose();
            large = null;

            small.Dispose();
            small = null;
        }
        #endregion

        #region IGlobalThumbnailProvider
        
        /// <summary>
        /// Returns one stream per size in query.Sizes, in that order. Each stream comes from a copy
        /// of the query narrowed to that single size.
        /// </summary>
        public IEnumerable<Stream> GetThumbnailStreams(ThumbnailQuery query)
        {
            if (query == null) throw new ArgumentNullException("query");
            List<Stream> streams = new List<Stream>();
            foreach (var size in query.Sizes)
            {
                ThumbnailQuery q = new ThumbnailQuery(query,size);
                streams.Add(GetThumbnailStream(q));
            }
            return streams;
        }
        
        /// <summary>
        /// Wraps the stream in a COM IStream adapter and returns its IUnknown pointer.
        /// Marshal.GetIUnknownForObject adds a reference, so the caller owns that reference and
        /// must release it.
        /// </summary>
        public IntPtr GetComThumbnailStream(IThumbnailQuery query)
        {
            if (query == null) throw new ArgumentNullException("query");

            Stream stream = GetThumbnailStream(query);

            IStream comIStream = new StreamAdapter(stream, true);
            IntPtr unknown = Marshal.GetIUnknownForObject(comIStream);

            return unknown;
        }

         /// <summary>
         /// Only the first of the query's sizes is served, by that size's store. The query must be
         /// a ThumbnailQuery, because Sizes is read through the cast.
         /// </summary>
         public Stream GetThumbnailStream(IThumbnailQuery query)
        {
            if (query == null) throw new ArgumentNullException("query");
            Stream stream = Provider((query as ThumbnailQuery).Sizes.First()).GetThumbnailStream(query);

            return stream;
        }

        /// <summary>
        /// Create thumbnails of all configured sizes and store them in separate files.
        /// </summary>
        /// <param name="query">The thumbail query is used to see the current courses and state of the thumbnails.</param>
        /// <returns>If there are existing thumbnails for all relevant sizes, true is returned.</returns>
        public bool CreateThumbnails(IThumbnailQuery query)
        {
            ThumbnailQuery q = query as ThumbnailQuery;
            if (q == null) throw new ArgumentNullException("query");

            //Check for existing thumbnails.
            List<ThumbnailSize> listOfThumbSizesToStore = null;    //keep list empty, we only need the list, if there are some thumbs to store.

            // Collects the sizes whose store does not yet hold a thumbnail for this source and
            // modification time. The list stays null when every size is present.
            foreach (var size in q.Sizes)
            {
                ThumbnailQuery innerQuery = new ThumbnailQuery(q, size);
                if (!IsThumbnailAlreadyExtracted(innerQuery))
                {
                    if (listOfThumbSizesToStore == null) listOfThumbSizesToStore = new List<ThumbnailSize>();
                    listOfThumbSizesToStore.Add(size);
                }
            }

            bool ret = false;
            // Nothing is missing, so success is reported without extraction. For example, sizes
            // Small and Large that are both already extracted give true.
            if (listOfThumbSizesToStore == null)
            {
                ret = true;
            }
            else if (listOfThumbSizesToStore.Count() == 1)
            {
                // With one missing size, extraction runs with IgnoreTimestamp through that store
                // only. Success then means the resulting course carries OnDemand or
                // ExtractionUnavailable; the returned stream is not used.
                q.ExtractionMode |= ThumbnailExtraction.IgnoreTimestamp;
                Provider(listOfThumbSizesToStore[0]).GetThumbnailStream(q);
                ret = q.Course.HasFlag(GtnpCourse.OnDemand) || q.Course.HasFlag(GtnpCourse.ExtractionUnavailable);
            }
            else
            {
                //The size is not available in any of the two stores. 

                q.ExtractionMode |= ThumbnailExtraction.IgnoreTimestamp;
                // Two or more missing sizes go through one combined extraction.
                ret = CreateMultiThumbnails(q);
            }
            return ret;
        }

        /// <summary>
        /// Holds both stores' writer locks, small taken first and large second, for the whole
        /// extraction and catalog update. The finally block releases them in reverse order even
        /// when extraction throws. Returns false when no invoke data is produced.
        /// </summary>
        private bool CreateMultiThumbnails(ThumbnailQuery query)
        {
            bool ret = false;
            try
            {
                //bug 51106: acquire locks for both databases before extracting thumbnail 
                small.ReaderWriterLock.EnterWriter();
                large.ReaderWriterLock.EnterWriter();

                IObjectMetadata metadata;
                ExtractThumbnailInvokeData tid = GetExtractThumbnailInvokeData(query, out metadata);
                if (tid != null) 
                { 
                    ret = ExtractAndStore(query, tid, metadata); 
                }
            }
            finally
            {
                //release locks correctly
                large.ReaderWriterLock.LeaveWriter();
                small.ReaderWriterLock.LeaveWriter();
            }
            return ret;
        }

        private ExtractThumbnailInvokeData GetExtractThumbnailInvokeData(IThumbnailQuery query, out IObjectMetadata metadata)
        {
            List<ThumbnailFileAndSize> thumbnailFiles = new List<ThumbnailFileAndSize>();
            foreach (ThumbnailSize size in query.ComSizes)
            {
                // Each COM size is paired with that store's current storage slots before both are
                // passed to the base-class overload.
                thumbnailFiles.Add(new ThumbnailFileAndSize(size, Provider(size).GetCurrentStorageSlots(true)));
            }

            // Course is a property and cannot be passed by ref, so it is copied to a local and
            // written back after the call.
            GtnpCourse course = query.Course;
            ExtractThumbnailInvokeData tid = GetExtractThumbnailInvokeData(query.SourceId, query.FileModificationTimeUtc, thumbnailFiles, out metadata, ref course);
            query.Course = course;
            return tid;
        }

        /// <summary>
        /// Extracts (when needed) and stores the thumbnails.
        /// </summary>
        /// <param name="query">The thumnail query from the com interface</param>
        /// <param name="tid">Information for the thumbnail invoker</param>
        /// <param name="metadata">Metadata (especially the video duration) is stored for all thumbs.</param>
        private bool ExtractAndStore(ThumbnailQuery query, ExtractThumbnailInvokeData tid, IObjectMetadata metadata)
        {
            bool ret = true;
            GtnpCourse course = query.Course;
            ExtractionResultData erd = null;
            // The local course gathers the extraction's flags and is OR'ed into query.Course at
            // the end, so flags already on the query are kept.
            erd = ExtractThumbnail(tid, query.ExtractionMode, ref course, true);
            if (erd.ExtractionResult != ExtractionResult.Ok)
            {
                //extraction failed
                ret = false;
            }
            else
            {
                // On success each size gets its own metadata record under the property key for
                // that size.
                foreach (ThumbnailSize size in query.Sizes)
                {
                    IPropertyKey key = GetThumbnailPropertyKey(size);
                    StoreMetadataForOneThumb(null,
                                              query.FileModificationTimeUtc,
                                              metadata,
                                              key);
                }
            }

            // Metadata for all thumbs is written whether or not extraction succeeded. Its poisoned
            // flag is set when the result is Poisoned, so a source that fails this way is still
            // recorded.
            StoreMetadataForAllThumbs(query.SourceId as MediaObjectId,
                                          metadata,
                                          erd.ExtractionResult == ExtractionResult.Poisoned,
                                          query.FileModificationTimeUtc,
                                          query.UpdateMode);

            if (ret)
            {

                // Each storage slot the extractor reports is registered in the catalog of the
                // store for that slot's size. After a failed extraction no catalog entry is added.
                foreach (StorageSlot storageSlot in erd.WhereStored)
                {
                    Provider(storageSlot.ThumbnailSize).AddCatalogEntry(storageSlot, query);
                }
            }

            query.Course |= course;

            return ret;
        }

        /// <summary>
        /// Deletes the thumbnail informaation from the grobal thumbnail database
        /// </summary>
        public void Delete(IMediaObjectId sourceId)
        {
            // Removes the source from both stores, small first.
            small.Delete(sourceId, true);
            large.Delete(sourceId, true);
        }

        public bool IsThumbnailAlreadyExtracted(IThumbnailQuery query)
        {
            if (query == null) throw new ArgumentNullException("query");
            // Only the store for the query's first size is checked; other sizes in the query are
            // not looked at here.
            bool ret = Provider(query.FirstSize).IsThumbnailAlreadyExtracted(query.SourceId, query.FileModificationTimeUtc);
            return ret;
        }

        public override bool IsThumbnailAlreadyExtracted(IMediaObjectId sourceId, ThumbnailSize size, DateTime fileModificationTime, out IMediaPath thumbMediaPath, out IPropertyKey key, ref GtnpCourse course)
        {
            bool ret = Provider(size).IsThumbnailAlreadyExtracted(sourceId, size, fileModificationTime, out thumbMediaPath, out key, ref course);
            return ret;
        }

        public void StoreUserThumbnail(IMediaPath sourceFile, IMediaPath userThumbnail, DateTime fileModificationTime)
        {
            throw new NotImplementedException();
        }
        
        /// <summary>
        /// Return a streams to the thumbnail files for the list of thumb space ids and the thumb size.
        /// </summary>
        /// <param name="sourceIds">List of ids</param>
        /// <param name="query">Size of thumbnails that must be created.</param>
        /// <returns>
        /// Enumeration of streams each representing a thumbnail. 
        /// This is aligned with the list of ids, that means that the elements of the aligned list are not null.
        /// </returns>
        public IEnumerable<Stream> GetThumbnailStreams(IEnumerable<MediaObjectId> sourceIds, ThumbnailQuery query)
        {
            if (query == null) throw new ArgumentNullException("query");
            return Provider(query.Sizes.First()).GetThumbnailStreams(sourceIds, query);
        }

        /// <summary>
        /// Stores the thumbnail streams in the thumbnail file and make a catalog entry referring to the stream.
        /// </summary>
        /// <param name="sourceId">Id of the source object the thumbnail is stored too</param>
        /// <param name="fileModificationTime">required to identify changed files.</param>
        /// <param name="thumbnail">stream of the thumbnail.</param>
        public void PutThumbnail(IMediaObjectId sourceId, ThumbnailSize size, DateTime fileModificationTime, Stream thumbnail)
        {
            Provider(size).PutThumbnail(sourceId, fileModificationTime, thumbnail);
        }

        /// <summary>
        /// Accepts only a COM IStream. The adapter around it is disposed as soon as the store call
        /// returns.
        /// </summary>
        public void PutThumbnail(IMediaObjectId sourceId, ThumbnailSize size, DateTime fileModificationTime, object thumbnail)
        {
            if (thumbnail == null) throw new ArgumentNullException("thumbnail");
            IStream ccis = thumbnail as IStream;
            if (ccis == null) throw new ArgumentException("thumbnail is not of type IStream.", "thumbnail");

            using (Stream stream = new ComStreamAdapter(ccis))
            {
                Provider(size).PutThumbnail(sourceId, fileModificationTime, stream);
            }
        }

        public void Rename(IMediaPath oldPath, IMediaPath newPath)
        {
            if (oldPath == null) throw new ArgumentNullException("oldPath");
            if (newPath == null) throw new ArgumentNullException("newPath");
            // Directory to directory is ignored, because only files have thumbnails, and a
            // file/directory mismatch throws. For file to file, both paths are mapped to object
            // ids in one call; the first result is taken as the old id and the last as the new
            // one, so the mapper must return them in request order.
            if (oldPath.IsDirectory)
            {
                if (newPath.IsDirectory) return;    //we only need to care about thumbs of leafs.
                throw new ArgumentException("Rename - cannot change folder to file.");
            }
            else
            {
                if (!newPath.IsDirectory)
                {
                    IEnumerable<MediaObjectId> oldNew = PathMapper.GetObjectIds(new[] { oldPath, newPath });
                    small.Rename(oldNew.First(), oldNew.Last());
                    large.Rename(oldNew.First(), oldNew.Last());
                }
                else
                {
                    throw new ArgumentException("Rename - cannot change file to folder.");
                }
            }

        }

        /// <summary>
        /// Handled the same way as Rename: both stores receive Rename with the old and new object
        /// ids.
        /// </summary>
        public void Move(IMediaPath oldPath, IMediaPath newPath)
        {
            if (oldPath == null) throw new ArgumentNullException("oldPath");
            if (newPath == null) throw new ArgumentNullException("newPath");
            if (oldPath.IsDirectory)
            {
                if (newPath.IsDirectory) return;    //we only need to care about thumbs of leafs.
                throw new ArgumentException("Move - cannot change folder to file.");
            }
            else
            {
                if (!newPath.IsDirectory)
                {
                    IEnumerable<MediaObjectId> oldNew = PathMapper.GetObjectIds(new[] { oldPath, newPath });
                    small.Rename(oldNew.First(), oldNew.Last());
                    large.Rename(oldNew.First(), oldNew.Last());
                }
                else
                {
                    throw new ArgumentException("Move - cannot change file to folder.");
                }
            }
        }

        public override void ForceGmdsUpdate()
        {
            small.ForceGmdsUpdate();
            large.ForceGmdsUpdate();
        }

        #endregion

        /// <summary>
        /// Notifies both stores and always returns false.
        /// </summary>
        public bool LicenseHasChanged()
        {
            small.LicenseHasChanged();
            large.LicenseHasChanged();
            return false;
        }

        #region ILastChangeIndexProvider Members

        /// <summary>
        /// For ILastChangeIndexProvider.
        /// </summary>
        public long LastChangeIndex
        {
            // While the index is still -1, the getter reads each store's Catalog. It then returns
            // the field, which changes only through the setter; each store was given this object
            // as its change-index provider.
            get 
            {
                if (lastChangeIndex == -1)
                {
                    //Get the last used change index.
                    var thumbCatalogEntries = small.Catalog; 
                    thumbCatalogEntries = large.Catalog; 
                }
                return lastChangeIndex;
            }
            set 
            {
                lastChangeIndex = value;
            }
        }

        /// <summary>
        /// Merges both stores' changed media hashes for the index range. Union drops duplicates,
        /// and the merge runs only when the result is enumerated.
        /// </summary>
        public System.Collections.IEnumerable GetChangesBetweenIndexes(long firstIndex, long lastIndex)
        {
            IEnumerable<long> changes = small.GetChangesBetweenIndexes(firstIndex, lastIndex);
            changes = changes.Union(large.GetChangesBetweenIndexes(firstIndex, lastIndex));
            return changes;
        }

       

        #endregion


        /// <summary>
        /// Maps changed hashes back to object ids. It takes every object id the metadata store
        /// reports as changed from index 0 to its last index and keeps those whose LongHash is in
        /// the merged hash sequence. Union and Where are deferred, so the filtering runs on
        /// enumeration, and each Contains check walks the merged sequence.
        /// </summary>
        public IEnumerable<IMediaObjectId> GetChangesBetween(long firstIndex, long lastIndex)
        {
            IEnumerable<long> changes = small.GetChangesBetweenIndexes(firstIndex, lastIndex);
            changes = changes.Union(large.GetChangesBetweenIndexes(firstIndex, lastIndex));

            IEnumerable<IMediaObjectId> gmdsChanges =Gmds.GetChangedObjectIds(0, Gmds.LastChangeIndex);

            IEnumerable<IMediaObjectId> res = gmdsChanges.Where(moi => changes.Contains(moi.LongHash));
            return res;
        }

        internal bool UseValidation
        {
            set
            {

                // Setting true switches both catalogs to continuous validation. Setting false is
                // not supported and throws.
                if (value)
                {
                    Provider(ThumbnailSize.Small).Catalog.Validation = Validation.Continuous;
                    Provider(ThumbnailSize.Large).Catalog.Validation = Validation.Continuous;
                }
                else
                {
                    throw new NotImplementedException();
                }
                
            }
        }

        /// <summary>
        /// Runs the validity check on both stores, small first.
        /// </summary>
        internal void CheckIsValid()
        {
            Provider(ThumbnailSize.Small).CheckIsValid("");
            Provider(ThumbnailSize.Large).CheckIsValid("");
        }
        #region private methods

        private ThumbnailStreamProviderOneSize Provider(ThumbnailSize size)
        {
            // Maps a size to its store. Mini and any other value throw NotImplementedException, so
            // every method that routes through here rejects them.
            switch (size)
            {
                case ThumbnailSize.Mini:
                    throw new NotImplementedException("ThumbnailSize.Mini is not supported.");
                case ThumbnailSize.Small:
                    return small;
                case ThumbnailSize.Large:
                    return large;
                default:
                    throw new NotImplementedException();
            }
        }
        #endregion
    }
}
