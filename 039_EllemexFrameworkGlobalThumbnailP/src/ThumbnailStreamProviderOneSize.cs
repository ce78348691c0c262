/*
 * Stores thumbnails of one size in a single data file and tracks them in a catalog file whose name
 * adds "cat" to the data file's name. Each stored record starts with four bytes of the source's
 * hash, which ReadOnce compares before it returns the image bytes, and every call shares one
 * stream that is positioned by Seek. All catalog and file access runs under a named reader/writer
 * lock: lookups try a reader pass first and take the writer lock only to extract, store or delete.
 * An InvalidDataException from the catalog leads to RecoverCatalogFile, which deletes the catalog
 * file, starts a fresh catalog, counts the event in configuration and throws
 * ThumbnailProviderException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Ellemex.Framework.SmmContracts;
using System.IO;
using System.Diagnostics;
using Ellemex.Framework.SmmBasics.Helper;
using Ellemex.Framework.SmmBasics;
using System.Globalization;
using Ellemex.Framework.SmmContracts.MediaLibrary;

namespace Ellemex.Framework.GlobalThumbnailProvider
{
    internal class ThumbnailStreamProviderOneSize : ThumbnailProviderBase, IDisposable
    {
        /// <summary>
        /// Configuration key under which RecoverCatalogFile keeps the number of catalog recoveries
        /// as an invariant-culture integer string.
        /// </summary>
        private const string keyThumbnailDatabaseCorruptionCount = "ThumbnailStreamProvider.CorruptionCount";
        private const string messageOperFailed = "Operation failed, recall it again later";

        private string thumbFileName;
        private string thumbCatFileName;
        private int maxNumberOfThumbs;

        /// <summary>
        /// One stream is shared by every read and write; each access seeks to the entry's position
        /// first, and writers reopen the stream when a read does not match.
        /// </summary>
        private Stream thumbFile;
        /// <summary>
        /// Loaded lazily by the Catalog property; null also marks the instance as disposed or not
        /// yet used.
        /// </summary>
        private ThumbnailCatalog catalog;

        private NamedMultiReaderSingleWriter rwlock;

        /// <summary>
        /// Holder of the shared change counter; AddCatalogEntry increments it for each new entry.
        /// </summary>
        private ILastChangeIndexProvider lastChangeIndexProvider;

        private ISimpleBroadcast ipc;

        /// <summary>
        /// Creates the thumbnail store for one thumbnail size.
        /// </summary>
        /// <param name="databaseDirectory">where to place thumbFile and thumbCatFile</param>
        /// <param name="gmds">the global metadata store</param>
        /// <param name="pathMapper">transfer ObjectId <-> FilePath</param>
        /// <param name="size">the size for thumbnail</param>
        public ThumbnailStreamProviderOneSize(string databaseDirectory, IGlobalMetadataStore gmds, IObjectIdPathMapper pathMapper, ThumbnailSize size, 
            ILastChangeIndexProvider lastChangeIndexProvider, ISimpleBroadcast ipc)
        {
            if (gmds == null)
            {
                throw new ArgumentNullException("gmds");
            }
            if (pathMapper == null)
            {
                throw new ArgumentNullException("pathMapper");
            }
            if (databaseDirectory == null)
            {
                throw new ArgumentNullException("databaseDirectory");
            }
            if (ipc == null)
            {
                throw new ArgumentNullException("ipc");
            }

            this.ipc = ipc;
            this.lastChangeIndexProvider = lastChangeIndexProvider;

            this.MySize = size;
            this.Gmds = gmds;
            this.PathMapper = pathMapper;
            this.GmdsWriter = gmds.GetGmdsWriter(600);

            // combine names
            this.thumbFileName = Path.Combine(databaseDirectory, @"thumbs");
            // The data file is databaseDirectory/thumbs followed by the text of the size's
            // property key, and the catalog file appends "cat", so each size has its own pair of
            // files.
            this.thumbFileName += GetThumbnailPropertyKey(size);
            this.thumbCatFileName = this.thumbFileName + @"cat";

            // Creates the lock and opens the data file; the catalog is not read until it is first
            // used.
            CreateLockAndFile();
        }

        // the constructor for testing
        public ThumbnailStreamProviderOneSize(string thumbFileName = @"C:/temp/1024.tsp", int maxNumberOfThumbs = 1000)
        {
            // The test constructor leaves thumbCatFileName, Gmds, ipc and the other collaborators
            // unset, and ClearCatalog and RecoverCatalogFile check for that.
            this.maxNumberOfThumbs = maxNumberOfThumbs;
            this.thumbFileName = thumbFileName;

            CreateLockAndFile();
        }

        private ThumbnailSize MySize
        {
            get;
            set;
        }

        private void CreateLockAndFile()
        {
            // setup the lock object
            rwlock = new NamedMultiReaderSingleWriter(this.thumbFileName);

            try
            {
                // The lock is built from the data file path, and the file is opened while that
                // lock is held as writer; FileShare.ReadWrite lets other handles, such as a
                // reopened stream, use the file at the same time.
                rwlock.EnterWriter();
                thumbFile = new FileStream(this.thumbFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            }
            finally
            {
                rwlock.LeaveWriter();
            }
        }

        //
        // === IDisposable
        //
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            // Returns at once when no catalog is loaded, which includes a second Dispose; the file
            // and the lock are released only together with a loaded catalog.
            if (catalog == null)
            {
                return;
            }
            thumbFile.Close();
            thumbFile = null;
            catalog.Dispose();
            catalog = null;
            rwlock.Dispose();
            rwlock = null;
        }

        #endregion

        //
        // === methods
        //
        #region interface

        public void Rename(MediaObjectId oldId, MediaObjectId newId)
        {
            try
            {
                rwlock.EnterWriter();
                // Catalog.Rename returns the moved entry or null; the record's stored hash prefix
                // is then rewritten so that ReadOnce accepts the record under the new id.
                ThumbnailEntry te = this.Catalog.Rename(oldId.LongHash, newId.LongHash);
                if (te != null)
                {
                    this.ChangeSecurity(te, newId.LongHash);
                }
            }
            catch (InvalidDataException exParam)
            {
                // needLock is false because this method already holds the writer lock.
                this.RecoverCatalogFile(exParam, false);
            }
            finally
            {
                rwlock.LeaveWriter();
            }
        }

        public Stream GetThumbnailStream(IThumbnailQuery query)
        {
            if (query == null)
            {
                throw new ArgumentNullException("query");
            }

            Stream resStream;
            // The first pass, under the reader lock, only looks up and reads; a second pass under
            // the writer lock may extract, unless the entry is poisoned or the query forbids
            // creating.
            bool okay = this.GetThumb(false, out resStream, query);
            if (!okay && !query.Course.HasFlag(GtnpCourse.ThumbPoisoned) && !query.ExtractionMode.HasFlag(ThumbnailExtraction.DoNotCreate))
            {
                okay = this.GetThumb(true, out resStream, query);
            }

            // Null when neither pass could produce a matching stream.
            return resStream;
        }

        /// <summary>
        /// One stream per id, null where there is none; each id gets its own copy of the query
        /// and its course is OR-ed back.
        /// </summary>
        public IEnumerable<Stream> GetThumbnailStreams(IEnumerable<MediaObjectId> sourceIds, ThumbnailQuery query)
        {
            if (sourceIds == null)
            {
                throw new ArgumentNullException("sourceIds");
            }
            var streams = new List<Stream>();
            foreach (var sourceId in sourceIds)
            {
                ThumbnailQuery q = new ThumbnailQuery(query, MySize);
                q.SourceId = sourceId;
                streams.Add(GetThumbnailStream(q));
                query.Course |= q.Course;
            }
            return streams;
        }

        private bool GetThumb(bool writer, out Stream s, IThumbnailQuery query)
        {
            // found ends true only when a stream was read; with CreateOnly no stream is read, so
            // the result is false even after a successful extraction.
            bool found = false;
            s = null;
            InvalidDataException exParam = null;
            try
            {
                if (writer)
                {
                    rwlock.EnterWriter();
                }
                else
                {
                    rwlock.EnterReader();
                }

                ThumbnailEntry te;
                if (this.Catalog.TryGetValue(query.SourceId.LongHash, out te))
                {
                    // There are four cases. A current entry that is not poisoned is a hit. A stale
                    // entry that is not poisoned marks the file as existing, so the writer pass
                    // deletes it and extracts again. A current poisoned entry sets ThumbPoisoned,
                    // so no extraction follows. A stale poisoned entry is treated as absent.
                    var currentState = IsThumbnailCurrent(query, te.FileModificationTimeUtc);
                    if (!te.IsPoisoned && currentState == true)
                    {
                        query.Course |= GtnpCourse.ThumbnailFileExists;
                        found = true;
                    }
                    else if (!te.IsPoisoned && currentState == false)
                    {
                        query.Course |= GtnpCourse.ThumbnailFileExists;
                        found = false;
                    }
                    else if (te.IsPoisoned && currentState == true)
                    {
                        query.Course |= GtnpCourse.ThumbPoisoned;
                        query.Course &= ~GtnpCourse.ThumbNotFound;
                        found = false;
                    }
                    else
                    {
                        found = false;
                    }
                }

                if (!found)
                {
                    // Only the writer pass changes the store; the stale entry is deleted first so
                    // that the new extraction gets a fresh catalog entry.
                    if (writer && !query.Course.HasFlag(GtnpCourse.ThumbPoisoned))
                    {
                        if (query.Course.HasFlag(GtnpCourse.ThumbnailFileExists))
                        {
                            Catalog.Delete(query.SourceId.LongHash, true);  // SMM-4004: can commit to disk here at once
                        }
                        // ExtractAndStore replaces te with the entry of the stored slot, and the
                        // read below uses that entry.
                        found = this.ExtractAndStore(query, ref te, null);
                    }
                }

                if (found && !query.ExtractionMode.HasFlag(ThumbnailExtraction.CreateOnly))
                {
                    this.ReadOnce(te, out s, query.SourceId.LongHash);
                    if (s == null)
                    {
                        // most probably there is a writer race (file position is not the same)
                        if (writer)
                        {
                            // A newly opened stream holds no buffered data from before, so the
                            // retry reads what other handles have written.
                            this.thumbFile.Close();
                            this.thumbFile = new FileStream(thumbFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                            this.ReadOnce(te, out s, query.SourceId.LongHash);
                        }
                    }
                }
            }
            catch (InvalidDataException exParam2)
            {
                exParam = exParam2;
            }
            finally
            {
                if (writer)
                {
                    rwlock.LeaveWriter();
                }
                else
                {
                    rwlock.LeaveReader();
                }
            }

            // Recovery runs only after the lock is released, because RecoverCatalogFile takes the
            // writer lock itself and always throws.
            if (exParam != null)
            {
                this.RecoverCatalogFile(exParam);
            }

            if (s == null)
            {
                found = false;
            }

            return found;
        }

        /// <summary>
        /// SMM-2780: thumbnail is not secured yet
        /// </summary>
        /// <param name="te"></param>
        /// <param name="newHash"></param>
        private void ChangeSecurity(ThumbnailEntry te, long newHash)
        {
            // Overwrites the first four bytes of the record, which on a little-endian machine are
            // the low half of the hash that ReadOnce compares; if the seek fails, the record is
            // left untouched.
            long where = thumbFile.Seek(te.ThumbnailPosition, SeekOrigin.Begin);
            if (where != te.ThumbnailPosition)
            {
                return;
            }

            byte[] source = BitConverter.GetBytes(newHash);
            thumbFile.Write(source, 0, 4);
            thumbFile.Flush();
        }

        private void ReadOnce(ThumbnailEntry te, out Stream s, long hash)
        {
            // reads the thumbnail : check what is stored!
            byte[] temp = new byte[te.Size];
            s = null;

            // te.Size counts the 4-byte hash prefix, so an entry of size 1004 yields a 1000-byte
            // stream over the same buffer.
            long where = thumbFile.Seek(te.ThumbnailPosition, SeekOrigin.Begin);
            if (where != te.ThumbnailPosition)
            {
                return;
            }

            // A single Read that returns fewer bytes than the entry size counts as a failed read
            // and leaves s null.
            int countRead = thumbFile.Read(temp, 0, te.Size);
            if (countRead != te.Size)
            {
                return;
            }

            int storedHashpart = BitConverter.ToInt32(temp, 0);
            // Only the low 32 bits of the hash are stored, so the check rejects the record of
            // another source at the same position, but not a source whose hash shares those 32
            // bits.
            int hashpart = (int)(hash & 0x00000000ffffffff);
            if (storedHashpart == hashpart)
            {
                s = new MemoryStream(temp, 4, te.Size - 4);
            }
        }

        internal void Delete(IMediaObjectId sourceId, bool allowRemoveAtEnd)
        {
            if (sourceId == null)
            {
                throw new ArgumentNullException("sourceId");
            }

            try
            {
                rwlock.EnterWriter();

                // allowRemoveAtEnd goes to the catalog unchanged; AddCatalogEntry passes false,
                // while PutThumbnail and GetThumb pass true.
                Catalog.Delete(sourceId.LongHash, allowRemoveAtEnd);
            }
            catch (InvalidDataException exParam)
            {
                RecoverCatalogFile(exParam, false);
            }
            finally
            {
                rwlock.LeaveWriter();
            }
        }

        public bool LicenseHasChanged()
        {
            try
            {
                rwlock.EnterWriter();
                // Clears the poisoned state of all entries so that they are extracted again; the
                // method returns false whenever it returns.
                Catalog.DetoxifyAll();
            }
            catch (InvalidDataException exParam)
            {
                RecoverCatalogFile(exParam);
            }
            finally
            {
                rwlock.LeaveWriter();
            }

            return false;
        }

        internal void PutThumbnail(IMediaObjectId sourceId, DateTime fileModificationTime, Stream thumbnail)
        {
            if (thumbnail == null)
            {
                throw new ArgumentNullException("thumbnail");
            }

            // Oversized input is first re-encoded by ReduceThumbnail to under 65500 bytes.
            if (thumbnail.Length > 65500L)
            {
                thumbnail = ReduceThumbnail(thumbnail, 65500);
            }

            try
            {
                ThumbnailEntry te = new ThumbnailEntry();
                // DoNotCreate makes ExtractAndStore copy the given stream instead of extracting
                // from the source file.
                var query = new ThumbnailQuery(
                    sourceId,
                    fileModificationTime,
                    MySize,
                    GmdsUpdate.UpdatingDone,
                    ThumbnailExtraction.DoNotCreate);
                rwlock.EnterWriter();

                // Any existing entry for the id is deleted first, and free space at the file end
                // may be dropped.
                Delete(sourceId, true);
                ExtractAndStore(query, ref te, thumbnail);
            }
            catch (InvalidDataException exParam)
            {
                RecoverCatalogFile(exParam, false);
            }
            finally
            {
                rwlock.LeaveWriter();
            }
        }

        /// <summary>
        /// Copies the input, from its current position, into a temporary file. It asks the
        /// extractor for one JPEG per size from MySize down to the last size above None, and
        /// returns the first output in that order whose stored size is under maxLength, as an open
        /// read stream. Example: with maxLength 65500 and outputs of 80000 and 40000 bytes, the
        /// 40000-byte file is returned.
        /// </summary>
        internal Stream ReduceThumbnail(System.IO.Stream source, int maxLength)
        {
            // write thumbnailFromUser to file
            string mediaPath = Path.GetTempFileName();
            using (var fs = new FileStream(mediaPath, FileMode.Create, FileAccess.ReadWrite))
            {
                source.CopyTo(fs);
            }

            var itd = new ExtractThumbnailInvokeData(
                mediaPath, MediaKind.Video, null, -1);

            var thumbnailFilesAndSizes = new List<ThumbnailFileAndSize>();

            for (ThumbnailSize thumbnailSize = MySize; thumbnailSize != ThumbnailSize.None; thumbnailSize -= 1)
            {
                var tfas = new ThumbnailFileAndSize(Path.GetTempFileName() + ".jpg", thumbnailSize);
                thumbnailFilesAndSizes.Add(tfas);
            }
            itd.FilesAndSizes = thumbnailFilesAndSizes;

            ThumbnailExtractor.ExtractThumbnail(itd);

            Stream result = null;
            foreach (var one in itd.FilesAndSizes)
            {
                if (one.StoredSize < maxLength)
                {
                    result = new FileStream(one.ThumbnailFile, FileMode.Open, FileAccess.Read);
                    break;
                }
            }
            if (result == null)
            {
                throw new ThumbnailProviderException("Thumbnail is too big and couldn't be reduced. Maximal length is " + maxLength + " bytes.");
            }
            return result;
        }
        
        private ExtractThumbnailInvokeData GetExtractThumbnailInvokeData(IThumbnailQuery query, out IObjectMetadata metadata)
        {
            var thumbFileAndSize = new List<ThumbnailFileAndSize>();
            // there can be more than one thumbnail size requests -> give precedence to MySize -> here
            thumbFileAndSize.Add(new ThumbnailFileAndSize(MySize, GetCurrentStorageSlots(true)));

            var course = query.Course;  // HACK: in query try to avoid item vs reference type issues
            // Course goes through a local and is written back because a property cannot be passed
            // by ref.
            var itd = GetExtractThumbnailInvokeData(query.SourceId as MediaObjectId, query.FileModificationTimeUtc, thumbFileAndSize, out metadata, ref course);
            query.Course = course;
            return itd;
        }

        // ======== part 3: extract
        internal StorageSlots GetCurrentStorageSlots(bool recycle = true)
        {
            StorageSlots stSlots = Catalog.GetCurrentStorageSlots(thumbFileName, MySize, recycle);
            return stSlots;
        }
        #endregion

        public long LastChangeIndex
        {
            get
            {
                return this.lastChangeIndexProvider.LastChangeIndex;
            }
            set
            {
                this.lastChangeIndexProvider.LastChangeIndex = value;
            }
        }

        /// <summary>
        /// Stores a thumbnail and registers it in the catalog. With DoNotCreate, the given stream
        /// is copied into a slot taken with recycle false. Otherwise the source is extracted,
        /// unless the id's flag check leaves no invoke data, in which case the method returns
        /// false.
        /// </summary>
        private bool ExtractAndStore(IThumbnailQuery query, ref ThumbnailEntry te, Stream thumbnailFromElsewhere)
        {
            var course = query.Course;
            IObjectMetadata metadata;
            bool okay = true;

            ExtractThumbnailInvokeData itd = null;
            ExtractionResultData what = null;

            if (query.ExtractionMode.HasFlag(ThumbnailExtraction.DoNotCreate))
            {
                what = new ExtractionResultData();

                StorageSlots sslot = GetCurrentStorageSlots(false);

                StorageSlot slot;
                using (Stream s = ThumbnailTarget.GetStorageStream(sslot, thumbnailFromElsewhere.Length, query.SourceId.LongHash, out slot))
                {
                    if (thumbnailFromElsewhere != null)
                    {
                        thumbnailFromElsewhere.CopyTo(s);
                    }
                }
                what.Add(slot);
            }
            else
            {
                if (!query.SourceId.IsEllemexConnectFileId)
                {
                    itd = this.GetExtractThumbnailInvokeData(query, out metadata);
                    query.Course |= course;  // HACK: search for a better way for all in out parameters
                }

                if (itd == null)
                {
                    return false;
                }

                what = ThumbnailProviderBase.ExtractThumbnail(itd, query.ExtractionMode, ref course, true);
            }

            // Any result other than Ok stores nothing; Poisoned also records the source as
            // poisoned, so later lookups with the same modification time skip extraction.
            if (what.ExtractionResult != ExtractionResult.Ok)
            {
                okay = false;
            }

            if (what.ExtractionResult == ExtractionResult.Poisoned)
            {
                Catalog.Poison(query.SourceId.LongHash, query.FileModificationTimeUtc);
            }

            if (okay)
            {
                // Each stored slot becomes a catalog entry, and te ends as the entry of the last
                // slot.
                foreach (var slot in what.WhereStored)
                {
                    te = this.AddCatalogEntry(slot, query);
                }
            }
            query.Course |= course;

            return okay;
        }

        internal ThumbnailEntry AddCatalogEntry(StorageSlot slot, IThumbnailQuery query)
        {
            Delete(query.SourceId, false);  // sometime the time is not same on same DateTime or date is changed and there is remaining thumbnail for other ID

            // The assignment increments the shared change index and passes on the new value; for
            // example, 41 becomes 42 and the entry is stamped 42.
            ThumbnailEntry te = new ThumbnailEntry(slot, query.FileModificationTimeUtc, LastChangeIndex = LastChangeIndex + 1);
            // A slot at the end of the file is new space; any other slot reuses a free region, so
            // the catalog revives it.
            if (slot.IsEndOfFile)
            {
                Catalog.Add(query.SourceId.LongHash, te);
            }
            else
            {
                Catalog.Revive(query.SourceId.LongHash, te);
            }

            return te;
        }

        internal NamedMultiReaderSingleWriter ReaderWriterLock
        {
            get
            {
                return this.rwlock;
            }
        }

        internal ThumbnailCatalog Catalog
        {
            get
            {
                // Created lazily under the writer lock; on corrupt catalog data,
                // RecoverCatalogFile runs without taking the lock again, since the lock is already
                // held.
                if (this.catalog == null)
                {
                    // there could be a clear!
                    try
                    {
                        rwlock.EnterWriter();
                        catalog = new ThumbnailCatalog(this.ipc, lastChangeIndexProvider, this.rwlock, true, this.thumbCatFileName, false);
                    }
                    catch (InvalidDataException exParam)
                    {
                        this.RecoverCatalogFile(exParam, false);
                        catalog = new ThumbnailCatalog(this.ipc, lastChangeIndexProvider, this.rwlock, true, this.thumbCatFileName, false);
                    }
                    finally
                    {
                        rwlock.LeaveWriter();
                    }
                }
                return this.catalog;
            }
        }

        // just for testing
        internal void CheckIsValid(string message = "")
        {
            // Does nothing unless the catalog was opened with validation on. Otherwise it checks
            // the catalog, then reads back every id changed since index 0. It throws
            // ThumbnailProviderException if an id has no entry, or if its record fails the hash
            // check twice, the second time after the file is reopened.
            if (!this.Catalog.UseValidation)
            {
                return;
            }
            try
            {
                this.ReaderWriterLock.EnterWriter();
                this.Catalog.CheckIsValid();

                IEnumerable<long> allLongHash = this.Catalog.GetChangesBetweenIndexes(0, this.Catalog.LastChangeIndex);
                ThumbnailEntry te;
                Stream s;
                foreach (var id in allLongHash)
                {
                    if (!this.Catalog.TryGetValue(id, out te))
                    {
                        throw new ThumbnailProviderException("Can't get te for hash. Invalid catalog!");
                    }
                    this.ReadOnce(te, out s, id);
                    if (s == null)
                    {
                        // HACK : second try : is needed for decent behaviour in case of race
                        thumbFile.Close();
                        thumbFile = new FileStream(thumbFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                        this.ReadOnce(te, out s, id);
                        if (s == null)
                        {
                            throw new ThumbnailProviderException("Catalog doesn't fit to thumbnail file. Invalid!");
                        }
                    }
                }
            }
            finally
            {
                this.ReaderWriterLock.LeaveWriter();
            }
        }

        //
        // === interface IThumbnailProvider
        //
        #region interface IThumbnailProvider

        public override bool IsThumbnailAlreadyExtracted(IMediaObjectId sourceId, ThumbnailSize size, DateTime fileModificationTime, out IMediaPath thumbMediaPath, out IPropertyKey key, ref GtnpCourse course)
        {
            InvalidDataException exParam = null;
            if (sourceId == null)
            {
                throw new ArgumentNullException("sourceId");
            }
            bool done = false;
            // The property key comes from the requested size, but the lookup always uses this
            // store's size; thumbMediaPath is always null and course is not changed.
            key = GetThumbnailPropertyKey(size);

            long hash = sourceId.LongHash;
            try
            {
                rwlock.EnterReader();

                ThumbnailEntry te;
                // Unlike GetThumb, this check counts a poisoned but current entry as extracted.
                if (this.Catalog.TryGetValue(hash, out te))
                {
                    var thumbnailQuery = new ThumbnailQuery(
                        sourceId,
                        fileModificationTime, 
                        MySize,
                        GmdsUpdate.UpdatingDone,
                        ThumbnailExtraction.None);
                    thumbnailQuery.Course |= GtnpCourse.ThumbnailFileExists; 
                    done = IsThumbnailCurrent(thumbnailQuery, te.FileModificationTimeUtc);
                }
                thumbMediaPath = null;
            }
            catch (InvalidDataException exParam2)
            {
                exParam = exParam2;
            }
            finally
            {
                rwlock.LeaveReader();
            }

            // Recovery waits until the reader lock is released, since it takes the writer lock.
            if (exParam != null)
            {
                RecoverCatalogFile(exParam);
            }
            thumbMediaPath = null;

            return done;
        }

        /// <summary>
        /// Same check as the overload above, without a property key or an output path.
        /// </summary>
        public bool IsThumbnailAlreadyExtracted(IMediaObjectId sourceId, DateTime fileModificationTime)
        {
            InvalidDataException exParam = null;
            if (sourceId == null)
            {
                throw new ArgumentNullException("sourceId");
            }
            
            bool done = false;

            try
            {
                rwlock.EnterReader();

                ThumbnailEntry te;
                if (Catalog.TryGetValue(sourceId.LongHash, out te))
                {
                    var thumbnailQuery = new ThumbnailQuery(
                        sourceId,
                        fileModificationTime,
                        MySize,
                        GmdsUpdate.UpdatingDone,
                        ThumbnailExtraction.None);
                    thumbnailQuery.Course |= GtnpCourse.ThumbnailFileExists; 
                    done = IsThumbnailCurrent(thumbnailQuery, te.FileModificationTimeUtc);
                }
            }
            catch (InvalidDataException exParam2)
            {
                exParam = exParam2;
            }
            finally
            {
                rwlock.LeaveReader();
            }

            if (exParam != null)
            {
                RecoverCatalogFile(exParam);
            }

            return done;
        }

        public IEnumerable<long> GetChangesBetweenIndexes(long firstIndex, long lastIndex)
        {
            InvalidDataException exParam = null;
            try
            {
                rwlock.EnterReader();
                // Reads the field, not the Catalog property, so a catalog that is not loaded is
                // not opened and gives an empty result.
                if (catalog != null)
                {
                    // The finally block releases the reader lock after the return value has been
                    // taken.
                    return catalog.GetChangesBetweenIndexes(firstIndex, lastIndex);
                }
                else
                {
                    return new long[0];
                }
            }
            catch (InvalidDataException exParam2)
            {
                exParam = exParam2;
            }
            finally
            {
                rwlock.LeaveReader();
            }

            if (exParam != null)
            {
                RecoverCatalogFile(exParam);
            }

            return null;
        }
        #endregion

        private void ClearCatalog()
        {
            if (catalog != null)
            {
                catalog.Dispose();
                catalog = null;
            }

            // The test constructor leaves thumbCatFileName null, and in that case only the
            // in-memory catalog is dropped.
            if (!string.IsNullOrEmpty(this.thumbCatFileName) && System.IO.File.Exists(thumbCatFileName))
            {
                System.IO.File.Delete(thumbCatFileName);
            }
        }

        // opens the filestream,
        internal void RecoverCatalogFile(InvalidDataException exParam, bool needLock = true)
        {
            try
            {
                // needLock is false when the caller already holds the writer lock.
                if (needLock)
                {
                    rwlock.EnterWriter();
                }

                ClearCatalog();  // fixed SMM-2746 in case of emergency : delete the old file, start fresh

                // Reading Catalog here creates a fresh catalog over the deleted file; the null
                // test itself is not expected to pass.
                if (Catalog == null)
                {
                    Trace.Fail("Never should be reached");
                }

                if (this.ipc != null)
                {
                    this.ipc.Broadcast(SimpleIpcMessage.ThumbnailDatabaseCorrupted);
                }

                // HACK : raise counter
                if (Gmds != null)
                {
                    // Counter example: a stored "3" becomes "4", and a missing or unparsable value
                    // restarts from 0 and becomes "1".
                    string value = Gmds.GetConfiguration(keyThumbnailDatabaseCorruptionCount);
                    int numberOfModifications = 0;

                    if (!string.IsNullOrEmpty(value))
                    {
                        if (!int.TryParse(value, out numberOfModifications))
                        {
                            numberOfModifications = 0;  // take a safer value
                        }
                    }
                    numberOfModifications++;

                    string toStore = string.Format(CultureInfo.InvariantCulture, "{0}", numberOfModifications);
                    Gmds.SetConfiguration(keyThumbnailDatabaseCorruptionCount, toStore);
                }

                // Always ends by throwing, so callers never continue after a recovery; the finally
                // block still releases a lock that was taken here.
                throw new ThumbnailProviderException(messageOperFailed, exParam);
            }
            finally
            {
                if (needLock)
                {
                    rwlock.LeaveWriter();
                }
            }
        }
    }
}
