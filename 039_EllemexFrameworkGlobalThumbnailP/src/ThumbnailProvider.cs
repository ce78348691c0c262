using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.SmmBasics.Extensions;
using System.Linq;
using Ellemex.Framework.SmmBasics;
using System.Collections;
namespace Ellemex.Framework.GlobalThumbnailProvider
{
    /// <summary>
    /// MEF exports this part only under IGlobalThumbnailProvider. An import of any of the other
    /// implemented interfaces is not satisfied by this export.
    /// </summary>
    [Export(typeof(IGlobalThumbnailProvider))]
    public class ThumbnailProvider : ThumbnailProviderBase, IGlobalThumbnailProvider, IGlobalStreamThumbnailProvider, IThumbnailProviderBase, ITestGlobalThumbnailProvider
    {
        #region Static Variables

        /// <summary>
        /// 320x0, thumbnail of a large looks.
        /// </summary>
        private const int thumbnailLargePixel = 320;

        /// <summary>
        /// 160x0, thumbnail of a small looks.
        /// </summary>
        private const int thumbnailSmallPixel = 160;

        /// <summary>
        /// 80x0, thumbnail of a mini looks.
        /// </summary>
        private const int thumbnailMiniPixel = 80;

        /// <summary>
        /// 64x0, thumbnail of a micro looks.
        /// </summary>
        private const int thumbnailMicroPixel = 64;

        /// <summary>
        /// 32x0, thumbnail of a nano looks.
        /// </summary>
        private const int thumbnailNanoPixel = 32;

        /// <summary>
        /// 16x0, thumbnail of a pico looks.
        /// </summary>
        private const int thumbnailPicoPixel = 16;


        /// <summary>
        /// Maximum length of thumbnails. Larger ones (very rare) are not stored.
        /// </summary>
        internal const int ThumbnailMaxLength = 65500;
        #endregion;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="gmds">The data store.</param>
        /// <param name="pathMapper">The path mapper.</param>
        [ImportingConstructor]
        public ThumbnailProvider(IGlobalMetadataStore gmds, IObjectIdPathMapper pathMapper)
        {
            if (gmds == null)
            {
                throw new ArgumentNullException("gmds");
            }
            if (pathMapper == null)
            {
                throw new ArgumentNullException("pathMapper");
            }
            Gmds = gmds;
            PathMapper = pathMapper;
            this.GmdsWriter = gmds.GetGmdsWriter(600);
        }

        /// <summary>
        /// This method is used by SMMS!
        /// Copies a user defined thumbnail into the managed area. This method is called by SMM
        /// when user changes the thumbnail. Unfortunately we also need to remove the thumbnails
        /// that are stored by SMM.
        /// </summary>
        /// <param name="sourceFile">The image/video that the user thumbnail is about.</param>
        /// <param name="userThumbnail">The file the actual thumbnail is located in or null if the thumbnail should be removed.</param>
        /// <param name="fileModificationTime">The file modification time for which the thumbnail is composed.</param>
        /// <exception cref="ArgumentNullException">sourceFile is null</exception>
        /// <exception cref="ArgumentException">sourceFile must not be a directory</exception>
        public void StoreUserThumbnail(IMediaPath sourceFile, IMediaPath userThumbnail, DateTime fileModificationTime)
        {
            if (sourceFile == null)
            {
                throw new ArgumentNullException("sourceFile");
            }
            if (sourceFile.IsDirectory)
            {
                throw new ArgumentException("Must be not a directory", "sourceFile");
            }
            // Only Local is converted. Utc and Unspecified times pass through unchanged and are
            // used as UTC, because the thumbnail files are stamped with UTC write times.
            if (fileModificationTime.Kind == DateTimeKind.Local)
            {
                fileModificationTime = fileModificationTime.ToUniversalTime();
            }
            if (userThumbnail != null)
            {

                // Small scales to 160 px and Large to 320 px. Each result goes to its own fresh temp
                // file, which is deleted once both sizes are stored.
                string smallThumbnailTempFileName = ScaleThumbnail(userThumbnail, ThumbnailSize.Small);
                string largeThumbnailTempFileName = ScaleThumbnail(userThumbnail, ThumbnailSize.Large);
                StoreUserThumbnail(sourceFile, smallThumbnailTempFileName, ThumbnailSize.Small, fileModificationTime);
                StoreUserThumbnail(sourceFile, largeThumbnailTempFileName, ThumbnailSize.Large, fileModificationTime);
                DeleteFile(smallThumbnailTempFileName);
                DeleteFile(largeThumbnailTempFileName);
            }
            else
            {
                // With no user thumbnail, each size that currently has a stored thumbnail is
                // re-extracted from the source itself, which replaces the user's image. Sizes
                // without one are left alone.
                if (IsThumbnailExisting(sourceFile, ThumbnailSize.Large, fileModificationTime))
                {
                    ClearUserThumbnail(sourceFile, ThumbnailSize.Large, fileModificationTime);
                }
                if (IsThumbnailExisting(sourceFile, ThumbnailSize.Small, fileModificationTime))
                {
                    ClearUserThumbnail(sourceFile, ThumbnailSize.Small, fileModificationTime);
                }
            }
        }

        public void Delete(IMediaObjectId sourceId)
        {
        }

        /// <exception cref="ArgumentNullException">sizes is null</exception>
        public IEnumerable<IMediaPath> GetThumbnails(MediaObjectId sourceId, IEnumerable<ThumbnailSize> sizes, DateTime fileModificationTime, GmdsUpdate updateMode, ThumbnailExtraction extractionMode)
        {
            GtnpCourse course = GtnpCourse.None;
            IEnumerable<IMediaPath> thumbPaths = GetThumbnailsWithCourseInfo(sourceId, sizes, fileModificationTime, updateMode, extractionMode, ref course);
            return thumbPaths;
        }

        /// <exception cref="ArgumentNullException">sizes is null</exception>
        public IEnumerable<IMediaPath> GetThumbnailsWithCourseInfo(MediaObjectId sourceId, IEnumerable<ThumbnailSize> sizes, DateTime fileModificationTime, GmdsUpdate updateMode, ThumbnailExtraction extractionMode, ref GtnpCourse course)
        {
            if (sizes == null)
            {
                throw new ArgumentNullException("sizes");
            }
            // Only Local is converted. Utc and Unspecified pass through and are treated as UTC.
            if (fileModificationTime.Kind == DateTimeKind.Local)
            {
                fileModificationTime = fileModificationTime.ToUniversalTime();
            }
            List<ThumbnailFileAndSize> neededThumbnails = new List<ThumbnailFileAndSize>();
            List<IMediaPath> returnValue = new List<IMediaPath>();

            // Both branches add the path, so the result has one entry per requested size, in
            // request order. This includes sizes that are only extracted further below.
            foreach (var size in sizes)
            {
                IPropertyKey k;
                IMediaPath path;
                if (IsThumbnailAlreadyExtracted(sourceId, size, fileModificationTime, out path, out k, ref course))
                {
                    returnValue.Add(path);
                }
                else
                {
                    returnValue.Add(path);
                    neededThumbnails.Add(new ThumbnailFileAndSize(GetFileUri(path).LocalPath, size));
                }
            }

            if (neededThumbnails.Any())
            {
                // Sizes still to be extracted must come largest first by pixel size, and equal
                // sizes are allowed. Large, Small, Mini (320, 160, 80) passes, while Small then Large
                // (160, 320) throws. Sizes that are already current are not part of this check,
                // and a single missing size skips it.
                if (neededThumbnails.Count() > 1) //check for correct thumbnail order
                {
                    int lastSize = int.MaxValue;
                    foreach (var thumbFile in neededThumbnails)
                    {
                        if (thumbFile.SizeInPixels <= lastSize)
                        {
                            lastSize = thumbFile.SizeInPixels;
                        }
                        else
                        {
                            throw new ThumbnailProviderException("Wrong order of thumbnail sizes.");
                        }
                    }
                }
                
                IObjectMetadata md;
                ExtractThumbnailInvokeData invokeData = GetExtractThumbnailInvokeData(sourceId, fileModificationTime, neededThumbnails, out md, ref course);

                // Missing invoke data is handled like a poisoned extraction. It is then recorded
                // in the metadata below instead of ending early.
                ExtractionResult extractionResult = invokeData == null ? ExtractionResult.Poisoned : ExtractThumbnail(invokeData, extractionMode, ref course);
                if (extractionResult != ExtractionResult.Ok)
                {
                    // All-or-nothing: on any failure the caller gets an empty list, including the
                    // paths of sizes that were already current.
                    returnValue.Clear();
                }
                // Metadata is written on every outcome so that a poisoned file is remembered.
                // updateMode is passed through unchanged.
                StoreMetadata(extractionResult == ExtractionResult.Poisoned, returnValue, md, fileModificationTime, sourceId, updateMode);
            }

            return returnValue;
        }

        /// <summary>
        ///This method is used by SMMS.
        /// Gets the paths for thumbnails.
        /// </summary>
        /// <param name="sourceId">The source file.</param>
        /// <param name="sizes">The thumbnail sizes for which the paths should be retrieved.</param>
        /// <returns>An array that contains the local paths for the thumbnails.</returns>
        /// <exception cref="ArgumentNullException">sizes is null</exception>
        public IEnumerable<IMediaPath> GetThumbnailPaths(MediaObjectId sourceId, IEnumerable<ThumbnailSize> sizes)
        {
            if (sizes == null)
            {
                throw new ArgumentNullException("sizes");
            }
            IList<IMediaPath> thumbnails = new List<IMediaPath>();
            foreach (ThumbnailSize size in sizes)
            {
                // Returns the storage location for each size whether or not a file exists there or
                // is current. Nothing is extracted.
                IPropertyKey thumbnailPropertyKey = GetThumbnailPropertyKey(size);
                IMediaPath thumbnailPath = Gmds.GetStorageFile(sourceId, thumbnailPropertyKey);
                thumbnails.Add(thumbnailPath);
            }
            return thumbnails;
        }

        /// <summary>
        /// This method checks whether the thumbnails of a file were updated from outside, e.g. for avoiding
        /// thumbnails updated from audio to video files.
        /// To do so the methods checks the filemodification time of the thumbnail and compares it with the
        /// passed datetime. 
        /// </summary>
        /// <param name="sourceId">The media path object id which is inspected.</param>
        /// <param name="fileModificationTimeUtc">The file modification time of the source media object.</param>
        /// <returns>man the thumbnails be stored?</returns>
        public bool ThumbnailsUpdatedFromOutside(MediaObjectId sourceId, DateTime fileModificationTimeUtc)
        {
            bool storeThumbnails = true;
            // Every size that has a thumbnail property key (Mini, Small, Large) is checked; the
            // other sizes are never stored.
            foreach (ThumbnailSize s in Enum.GetValues(typeof(ThumbnailSize)))
            {
                if (GetThumbnailPropertyKey(s) != null)
                {
                    // Reset per size: IsThumbnailAlreadyExtracted writes course only when the
                    // thumbnail file exists. Without the reset, a FileExists flag from an earlier
                    // size would carry over.
                    GtnpCourse outputCourse = GtnpCourse.None;

                    IPropertyKey key = null;
                    IMediaPath path = null;
                    // A thumbnail file that exists but is not current for this time is kept. It is
                    // restamped with the source's modification time instead of being re-extracted.
                    if (!IsThumbnailAlreadyExtracted(sourceId, s, fileModificationTimeUtc, out path, out key, ref outputCourse) && outputCourse.HasFlag(GtnpCourse.ThumbnailFileExists))
                    {
                        string fileName;
                        try
                        {
                            fileName = path.FindUri().LocalPath;
                            // Clears read-only and other attributes first, because setting the
                            // write time on a read-only file fails.
                            File.SetAttributes(fileName, FileAttributes.Normal);
                            fileName.SafeSetLastWriteTimeUtc(fileModificationTimeUtc);
                        }
                        catch (Exception ex)
                        {
                            // A file held by another process makes the result false, but the
                            // remaining sizes are still processed. Any other error propagates.
                            if (IsUsedByOtherProcessException(ex))
                            {
                                storeThumbnails = false;
                            }
                            else
                                throw;
                        }

                    }
                }
            }
            return storeThumbnails;
        }

        /// <summary>
        /// Returns false without touching course when no file exists at the storage path.
        /// thumbMediaPath and key are set in both cases, so callers use them to extract into the
        /// same place.
        /// </summary>
        public override bool IsThumbnailAlreadyExtracted(IMediaObjectId sourceId, ThumbnailSize size, DateTime fileModificationTime, out IMediaPath thumbMediaPath, out IPropertyKey key, ref GtnpCourse course)
        {
            MediaObjectId source = sourceId as MediaObjectId;
            bool isExisting = false;
            key = GetThumbnailPropertyKey(size);
            thumbMediaPath = Gmds.GetStorageFile(source, key);
            if (File.Exists(thumbMediaPath.FindUri().LocalPath))
            {
                // The query only carries the course flags into IsThumbnailCurrent. Its update and
                // extraction modes do not come from the caller.
                ThumbnailQuery query = new ThumbnailQuery(sourceId, fileModificationTime, size, GmdsUpdate.Immediate, ThumbnailExtraction.IgnoreTimestamp);
                query.Course |= GtnpCourse.ThumbnailFileExists;
                DateTime thumbLastModificationTimeUtc = thumbMediaPath.FindUri().LocalPath.SafeGetLastWriteTimeUtc();

                isExisting = IsThumbnailCurrent(query, thumbLastModificationTimeUtc);
                // Replaces the caller's course rather than combining with it.
                course = query.Course;
            }
            return isExisting;
        }

        /// <exception cref="ArgumentNullException">sourceId is null</exception>
        public IMediaPath GetThumbnail(MediaObjectId sourceId, ThumbnailSize size, DateTime fileModificationTime, GmdsUpdate updateMode, ThumbnailExtraction extractionMode)
        {
            GtnpCourse course = GtnpCourse.None;
            IMediaPath returnPath = GetThumbnailWithCourseInfo(sourceId, size, fileModificationTime, updateMode, extractionMode, ref course);
            return returnPath;
        }

        public static int ConvertSize(ThumbnailSize size)
        {
            // This value is overwritten on every path. Sizes without a case, None among them,
            // throw instead of falling back to 160.
            int sizeInPixel = thumbnailSmallPixel;
            switch (size)
            {
                case ThumbnailSize.Large:
                    sizeInPixel = thumbnailLargePixel;
                    break;
                case ThumbnailSize.Small:
                    sizeInPixel = thumbnailSmallPixel;
                    break;
                case ThumbnailSize.Mini:
                    sizeInPixel = thumbnailMiniPixel;
                    break;
                case ThumbnailSize.Micro:
                    sizeInPixel = thumbnailMicroPixel;
                    break;
                case ThumbnailSize.Nano:
                    sizeInPixel = thumbnailNanoPixel;
                    break;
                case ThumbnailSize.Pico:
                    sizeInPixel = thumbnailPicoPixel;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("size");
            }
            return sizeInPixel;
        }

        /// <exception cref="ArgumentNullException">
        /// sourceFile is null
        /// </exception>
        /// <exception cref="ArgumentException">
        /// sourceFile must not be a directory
        /// </exception>
        public IEnumerable<IMediaPath> GetThumbnailsForMediaPath(IMediaPath sourceFile, ThumbnailSize[] sizes, DateTime fileModificationTime, GmdsUpdate updateMode, ThumbnailExtraction thumbnailExtractionMode, ref GtnpCourse course)
        {
            if (sourceFile == null)
            {
                throw new ArgumentNullException("sourceFile");
            }
            if (sourceFile.IsDirectory)
            {
                throw new ArgumentException("Must be not a directory", "sourceFile");
            }
            // A null sizes array is rejected with ArgumentNullException in
            // GetThumbnailsWithCourseInfo.
            MediaObjectId sourceId = PathMapper.GetObjectId(sourceFile);

            IEnumerable<IMediaPath> thumbPaths = GetThumbnailsWithCourseInfo(sourceId, sizes, fileModificationTime, updateMode, thumbnailExtractionMode, ref course);
            return thumbPaths;
        }

        public IMediaPath GetThumbnail(IMediaPath sourceFile, ThumbnailSize size, DateTime fileModificationTime, GmdsUpdate updateMode, ThumbnailExtraction thumbnailExtractionMode)
        {
            GtnpCourse course = GtnpCourse.None;
            IEnumerable<IMediaPath> paths = GetThumbnailsForMediaPath(sourceFile, new ThumbnailSize[] { size }, fileModificationTime, updateMode, thumbnailExtractionMode, ref course);
            // Null when extraction failed, because the list is then empty.
            return paths.FirstOrDefault();
        }

        public IMediaPath GetThumbnailWithCourseInfo(IMediaPath sourceFile, ThumbnailSize size, DateTime fileModificationTime, ThumbnailExtraction thumbnailExtractionMode, ref GtnpCourse course)
        {
            // This overload and the next never update the GMDS entry, unlike the one above that
            // passes updateMode.
            IEnumerable<IMediaPath> paths = GetThumbnailsForMediaPath(sourceFile, new ThumbnailSize[] { size }, fileModificationTime, GmdsUpdate.NeverUpdate, thumbnailExtractionMode, ref course);
            return paths.FirstOrDefault();
        }

        public IMediaPath GetThumbnail(IMediaPath sourceFile, ThumbnailSize size, DateTime fileModificationTime, ThumbnailExtraction thumbnailExtractionMode)
        {
            GtnpCourse course = GtnpCourse.None;
            IEnumerable<IMediaPath> paths = GetThumbnailsForMediaPath(sourceFile, new ThumbnailSize[] { size }, fileModificationTime, GmdsUpdate.NeverUpdate, thumbnailExtractionMode, ref course);
            return paths.FirstOrDefault();
        }

        #region StreamProvider

        public int ThumbnailSmallPixel
        {
            get { return ThumbnailProvider.thumbnailSmallPixel; }

        }
        public int ThumbnailLargePixel
        {
            get { return ThumbnailProvider.thumbnailLargePixel; }
        }

        /// <summary>
        /// Create a single thumb.
        /// </summary>
        /// <param name="query">
        /// Must be specific for a given size. There must be only one size.
        /// </param>
        /// <returns>thumb as stream</returns>
        public Stream GetThumbnailStream(IThumbnailQuery query)
        {
            if (query == null)
            {
                throw new ArgumentNullException("query");
            }
            // The query's course goes in and the result is written back. The flags therefore
            // depend on what earlier calls left in query.Course.
            GtnpCourse course = query.Course;

            Stream thumbnailStream = null;

            // Only the first size is served. A SourceId that is not a MediaObjectId becomes null
            // and triggers ArgumentNullException.
            IMediaPath thumbnailPath = GetThumbnailWithCourseInfo(query.SourceId as MediaObjectId, query.FirstSize, query.FileModificationTimeUtc, query.UpdateMode, query.ExtractionMode, ref course);

            query.Course = course;

            if (thumbnailPath != null)
            {
                // The caller owns the stream and must close it. The file is opened for reading
                // with read-only sharing, so the thumbnail file can't be written elsewhere
                // while it is open.
                thumbnailStream = new FileStream(thumbnailPath.FindUri().LocalPath, FileMode.Open, FileAccess.Read, FileShare.Read);
            }

            // Null means no thumbnail could be provided. No exception is thrown for that case.
            return thumbnailStream;
        }

        /// <summary>
        /// GetThumbnailStreams.
        /// </summary>
        /// <param name="sourceIds"> IMediaObjectId .</param>
        /// <param name="query">query.</param>
        /// <returns> Thumbnail stream List</returns>
        public IEnumerable<Stream> GetThumbnailStreams(IEnumerable<MediaObjectId> sourceIds, ThumbnailQuery query)
        {
            if (sourceIds == null)
            {
                throw new ArgumentNullException("sourceIds");
            }
            if (query == null)
            {
                throw new ArgumentNullException("query");
            }
            var streams = new List<Stream>();
            foreach (var sourceId in sourceIds)
            {
                // The same query object is reused and is left holding the last id. Its course is
                // not reset between ids, so flags accumulate across sources. Entries are null
                // where no thumbnail was available.
                query.SourceId = sourceId;
                streams.Add(GetThumbnailStream(query));
            }
            return streams;
        }

        public IEnumerable<Stream> GetThumbnailStreams(IThumbnailQuery query)
        {
            ThumbnailQuery q = query as ThumbnailQuery;
            if (q == null)
            {
                throw new ThumbnailProviderException("tquery");
            }
            var streams = new List<Stream>();
            foreach (ThumbnailSize size in q.Sizes)
            {
                // Each size gets a single-size copy because GetThumbnailStream only honors the
                // first size. The copies' course flags are OR-ed back into the original query.
                ThumbnailQuery sizedQuery = new ThumbnailQuery(q, size);

                streams.Add(GetThumbnailStream(sizedQuery));
                q.Course |= sizedQuery.Course;
            }
            return streams;
        }

        /// <summary>
        /// Create a thumb and store it.
        /// Release all resources from memory.
        /// </summary>
        /// <param name="query">
        /// description of thumb to create.
        /// </param>
        /// <returns>
        /// true:
        /// Everything was successfully thumbed.
        /// false:
        /// One or more of the desired thumbs could not be created.
        /// </returns>
        public bool CreateThumbnails(IThumbnailQuery query)
        {
            ThumbnailQuery q = query as ThumbnailQuery;
            if (q == null)
            {
                throw new ThumbnailProviderException("tquery");
            }
            IEnumerable<Stream> streams = this.GetThumbnailStreams(q);
            // The count always matches, since one entry is added per size. Failures show up as
            // null entries, which are checked below.
            bool goodResult = (streams != null && streams.Count() == q.Sizes.Count());
            if (streams != null)
            {
                foreach (Stream s in streams)
                {
                    if (s != null)
                    {
                        // The streams are only a means to create the files, so closing them
                        // releases the handles right away.
                        s.Close();
                    }
                    else
                    {
                        goodResult = false;
                    }
                }
            }
            return goodResult;
        }
        #endregion

        public void Rename(IMediaPath oldPath, IMediaPath newPath)
        {
        }

        public void Move(IMediaPath oldPath, IMediaPath newPath)
        {
        }

        #region ITestGlobalThumbnailProvider Members

        /// <summary>
        /// Implement only if your thumbnail provider needs license handling.
        /// Indicates whether the license has changed.
        /// </summary>
        public bool LicenseHasChanged()
        {
            return false;
        }

        #endregion

        public long LastChangeIndex { get; set; }

        /// <summary>
        /// The file store keeps no change journal, so there are never changes to report.
        /// </summary>
        public IEnumerable GetChangesBetweenIndexes(long firstIndex, long lastIndex)
        {
            return new long[0];
        }

        public IEnumerable<IMediaObjectId> GetChangesBetween(long firstIndex, long lastIndex)
        {
            return new IMediaObjectId[0];
        }

        /// <summary>
        /// Writes the thumbnail to the storage file of its size, stamped with the source's time
        /// like an extracted one.
        /// </summary>
        public void PutThumbnail(IMediaObjectId sourceId, ThumbnailSize size, DateTime fileModificationTime, Stream thumbnail)
        {
            string outputPath = GetFileUri(Gmds.GetStorageFile(sourceId as MediaObjectId, GetThumbnailPropertyKey(size))).LocalPath;
            CreateDirectory(outputPath);
            using (FileStream file = File.Create(outputPath))
            {
                thumbnail.CopyTo(file);
            }
            outputPath.SafeSetLastWriteTimeUtc(fileModificationTime);
        }

        /// <summary>
        /// Stores the user thumbnail.
        /// </summary>
        /// <param name="sourceFile">The source file.</param>
        /// <param name="thumbnailFile">The thumbnail file.</param>
        /// <param name="size">The size.</param>
        /// <param name="fileModificationTime">The modification time of the model object.</param>
        private void StoreUserThumbnail(IMediaPath sourceFile, string thumbnailFile, ThumbnailSize size, DateTime fileModificationTime)
        {
            IPropertyKey propertyKey = GetThumbnailPropertyKey(size);
            MediaObjectId sourceId = PathMapper.GetObjectId(sourceFile);

            // A null result means GMDS has no file entry for this size and time. In that case a
            // metadata record marking the property as user-defined is stored before the file is
            // copied.
            IMediaPath tempPath = Gmds.GetFile(sourceId, GetThumbnailPropertyKey(size), fileModificationTime);
            bool isNoGmdsFile = tempPath == null;
            IObjectMetadata md = null;
            if (isNoGmdsFile)
            {
                md = Gmds.GetMetadata(sourceId, fileModificationTime, new List<IPropertyKey>());
                if (md == null)
                {
                    md = Gmds.CreateEmptyObjectMetadata();
                }
                tempPath = Gmds.GetStorageFile(sourceId, propertyKey);
                if (tempPath == null)
                {
                    throw new ThumbnailProviderException("GetStorageFile returned NULL");
                }
                md.GeneralMetadata.SetString(propertyKey, String.Empty);
                md.ExtractionInfo.SetPropertySourceType(propertyKey, PropertySource.Independent);
                md.ExtractionInfo.IsPoisoned = false;
                md.ExtractionInfo.FileModificationTime = fileModificationTime;
                Gmds.Store(sourceId, md);
            }
            string outputPath = GetFileUri(tempPath).LocalPath;

            if (!File.Exists(thumbnailFile))
            {
                throw new ThumbnailProviderException("File does not exist");
            }

            CreateDirectory(outputPath);
            // Overwrites any thumbnail already at that location.
            File.Copy(thumbnailFile, outputPath, true);
            // File.Copy carries over the user file's attributes. Replacing them with Archive drops
            // read-only, which must happen before the write time is set.
            File.SetAttributes(outputPath, FileAttributes.Archive);

            // File.Copy also keeps the user file's own write time. Stamping it with the source's
            // modification time makes the copy count as the thumbnail for that version of the
            // source.
            outputPath.SafeSetLastWriteTimeUtc(fileModificationTime);

            if (!isNoGmdsFile)
            {
                // A new entry is already marked user-defined above, so an existing entry only has
                // its file flagged as changed.
                Gmds.SetFileChanged(sourceId, GetThumbnailPropertyKey(size), fileModificationTime, PropertySource.Independent);
            }

        }

        /// <summary>
        /// Clears the user thumbnail.
        /// </summary>
        /// <param name="sourceFile">The source file.</param>
        private void ClearUserThumbnail(IMediaPath sourceFile, ThumbnailSize size, DateTime fileModificationTime)
        {
            IPropertyKey propertyKey = GetThumbnailPropertyKey(size);
            MediaObjectId sourceId = PathMapper.GetObjectId(sourceFile);

            // A GMDS file entry must already exist for this size and time, otherwise this throws.
            IMediaPath tempPath = Gmds.GetFile(sourceId, GetThumbnailPropertyKey(size), fileModificationTime);
            if (tempPath == null)
            {
                throw new ThumbnailProviderException("Thumbnail does not exist");
            }
            string originalPath = GetFileUri(sourceFile).AbsoluteUri;
            string outputPath = GetFileUri(tempPath).LocalPath;
            CreateDirectory(outputPath);

            IObjectMetadata md;
            GtnpCourse course = GtnpCourse.None;
            ExtractThumbnailInvokeData invokeData = GetExtractThumbnailInvokeData(sourceId, fileModificationTime, tempPath, size, out md, ref course);
            // Force extraction overwrites the user's image with one extracted from the source.
            ExtractionResult extractionResult = ExtractThumbnail(invokeData, ThumbnailExtraction.IgnoreTimestamp, ref course);
            if (extractionResult != ExtractionResult.Ok)
            {
                tempPath = null;
            }
            else
            {
                StoreMetadataForOneThumb(tempPath.FindUri().LocalPath, fileModificationTime, md, propertyKey);
            }

            // Runs whatever the result and never updates GMDS. The file is recorded as poisoned
            // only on a Poisoned result.
            StoreMetadataForAllThumbs(sourceId, md, extractionResult == ExtractionResult.Poisoned, fileModificationTime, GmdsUpdate.NeverUpdate);
        }

        /// <summary>
        /// Gets the thumbnail for the given source id, thumbnail size and modification time. Current is meant for the next SMMServer or SMM call
        /// what will happen immediately. This method must used by global thumbnail providers which are inproc only
        /// which causes IsThumbnailAlreadyExtracted(), inherited from ThumbnailProviderBase, to return sometimes false
        /// due to which this method returns null.
        /// Finally, if there is already an up to date thumbnail, its path is returned, otherwise,
        /// the thumbnail will be created and then its path is returned.
        /// </summary>
        /// <param name="sourceId">The source id for which we want a thumbnail.</param>
        /// <param name="size">The size of the thumbnail.</param>
        /// <param name="fileModificationTime">The filemodification time for which we want a thumbnail.</param>
        /// <param name="updateMode">A flag that indicates if this thumbnail call should update the thumbnail information 
        /// in the GMDS store.</param>
        /// <param name="extractionMode">Thumbnail extraction mode.</param>
        /// <param name="course">This method essentially checks two things: (a) Whether a thumbnail (target) file exists and (b) whether it
        /// is current. GtnpCourse provides info about the outcome of these checks.</param>
        /// <returns>The path to the thumbnail. Null can be returned when there is no thumbnail provider for the source that exists.</returns>
        /// <exception cref="ArgumentNullException">
        /// sourceId is null
        /// </exception>
        public IMediaPath GetThumbnailWithCourseInfo(MediaObjectId sourceId, ThumbnailSize size, DateTime fileModificationTime, GmdsUpdate updateMode, ThumbnailExtraction extractionMode, ref GtnpCourse course)
        {
            if (sourceId == null)
            {
                throw new ArgumentNullException("sourceId");
            }

            if (fileModificationTime.Kind == DateTimeKind.Local)
            {
                fileModificationTime = fileModificationTime.ToUniversalTime();
            }
            IPropertyKey k;
            IMediaPath thumbMediaPath;
            if (IsThumbnailAlreadyExtracted(sourceId, size, fileModificationTime, out thumbMediaPath, out k, ref course))
            {
                return thumbMediaPath;
            }
            // If you made it to this point you have:
            // * no thumbnail of sufficient quality for the requested size, and/or
            // * no thumbnail that has the proper timestamp

            IObjectMetadata md;

            ExtractThumbnailInvokeData invokeData = GetExtractThumbnailInvokeData(sourceId, fileModificationTime, thumbMediaPath, size, out md, ref course);

            // Unlike the multi-size path, missing invoke data returns null here without writing
            // any metadata.
            if (invokeData == null)
            {
                return null;
            }

            ExtractionResult extractionResult = ExtractThumbnail(invokeData, extractionMode, ref course);
            if (extractionResult != ExtractionResult.Ok)
            {
                // Null is returned for any non-success result, but metadata is still stored below.
                thumbMediaPath = null;
            }
            else
            {
                StoreMetadataForOneThumb(thumbMediaPath.FindUri().LocalPath, fileModificationTime, md, k);
            }

            StoreMetadataForAllThumbs(sourceId, md, extractionResult == ExtractionResult.Poisoned, fileModificationTime, updateMode);
            return thumbMediaPath;
        }

        private static string ScaleThumbnail(IMediaPath sourceFile, ThumbnailSize thumbnailSize)
        {
            // GetTempFileName creates an empty file in the temp folder, and the scaled image is
            // written to that path. The caller must delete it. GetTempFileName throws once the
            // temp folder holds 65535 such files.
            string s = Path.GetTempFileName();
            string sourceFileUri = ThumbnailProviderBase.GetFileUri(sourceFile).LocalPath;
            ThumbnailScaler.Scale(sourceFileUri, s, ThumbnailProvider.ConvertSize(thumbnailSize));
            return s;
        }

        private static void DeleteFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
        }
    }
}
