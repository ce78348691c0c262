/*
 * Shared logic for thumbnail providers: it builds extraction input from the global metadata store
 * and the path mapper, runs the extraction in this process or out of process, and writes the
 * outcome back as metadata and thumbnail file times. A GtnpCourse value is passed by ref through
 * most methods, and each step ORs in flags recording which branch it took. PathMapper, Gmds and
 * GmdsWriter must be assigned before the path and metadata methods run, because those methods use
 * the fields without checks. StoreMetadataForOneThumb stamps thumbnails with the source file's
 * time, which IsThumbnailCurrent later compares against.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using Ellemex.Framework.Oops;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmBasics.Extensions;
using Ellemex.Framework.SmmBasics.Helper;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using Ellemex.Framework.Toolkit;
using System.ComponentModel.Composition;
using NMDataServicesLib;

namespace Ellemex.Framework.GlobalThumbnailProvider
{
    /// <summary>
    /// Abstract base class for the EllemexSmm.ThumbnailProvider interface.
    /// </summary>
    public abstract class ThumbnailProviderBase
    {
        #region Fields

        IGlobalMetadataStore gmds;
        IObjectIdPathMapper pathMapper;
        IGlobalMetadataStoreWriter gmdsWriter;

        #endregion

        /// <summary>
        /// Determines whether the thumbnail has been extracted already.
        /// </summary>
        /// <param name="sourceId">The source id.</param>
        /// <param name="size"></param>
        /// <param name="fileModificationTime">The file modification time.</param>
        /// <param name="thumbMediaPath">The thumbnail media path.</param>
        /// <param name="key">The property key.</param>
        /// <returns>
        /// 	<c>true</c> if [is thumbnail already extracted] [the specified source id]; otherwise, <c>false</c>.
        /// </returns>
        public abstract bool IsThumbnailAlreadyExtracted(IMediaObjectId sourceId, ThumbnailSize size, DateTime fileModificationTime, out IMediaPath thumbMediaPath, out IPropertyKey key, ref GtnpCourse course);

        /// <summary>
        /// This overload keeps only the result code. The bool argument merely selects the overload
        /// that returns the full data.
        /// </summary>
        internal static ExtractionResult ExtractThumbnail(ExtractThumbnailInvokeData invokeData, ThumbnailExtraction thumbnailExtractionMode, ref GtnpCourse course)
        {
            ExtractionResultData res = ExtractThumbnail(invokeData, thumbnailExtractionMode, ref course, true);
            return res.ExtractionResult;
        }

        internal static ExtractionResultData ExtractThumbnail(ExtractThumbnailInvokeData invokeData, ThumbnailExtraction thumbnailExtractionMode, ref GtnpCourse course, bool dummy)
        {
            ExtractionResultData res = new ExtractionResultData();
            // Starting as Poisoned means any failure not identified as a sharing conflict ends as
            // Poisoned, because res is replaced only when the invocation returns.
            res.ExtractionResult = ExtractionResult.Poisoned;
            course |= GtnpCourse.Extraction;

            try
            {
                if (thumbnailExtractionMode.HasFlag(ThumbnailExtraction.OutOfProcess))
                {
                    course |= GtnpCourse.OutOfProcess;
                    // The out-of-process path hands ExtractThumbnailImpl and the invoke data to
                    // OutOfProcess.Default and takes back the result data. The in-process path
                    // calls the same ThumbnailExtractor directly.
                    res = OutOfProcess.Default.Invoke<ExtractThumbnailInvokeData, ExtractionResultData>(
                        (ExtractThumbnailInvokeData data) => ExtractThumbnailImpl(data), invokeData);
                }
                else
                {
                    res = ThumbnailExtractor.ExtractThumbnail(invokeData);
                }
            }
            catch (Exception e)
            {
                Logger.ErrorFormat("ThumbnailProvider.ExtractThumbnail() failed.\nSource File: {0}\nTargetException:\n{1}", invokeData.SourceUri, e);
                // A busy source, detected either from the exception chain or by probing the source
                // again, turns the result into NoAccess instead of Poisoned.
                if (IsUsedByOtherProcessException(e) || IsFileUsedByOtherProcess(invokeData))
                {
                    res.ExtractionResult = ExtractionResult.NoAccess;
                }
            }

            switch (res.ExtractionResult)
            {
                case ExtractionResult.Ok:
                    course |= GtnpCourse.ExtractionResultOk;
                    break;
                case ExtractionResult.NoAccess:
                    course |= GtnpCourse.ExtractionResultNoAccess;
                    break;
                case ExtractionResult.Poisoned:
                    course |= GtnpCourse.ExtractionResultPoisoned;
                    break;
                default:
                    // Any result other than Ok, NoAccess and Poisoned, including one returned by
                    // the extractor, throws here.
                    throw new Ellemex.Framework.SmmBasics.ThumbnailProviderException("Unknown ExtractionResult");
            }

            return res;
        }

        /// <summary>
        /// Determines whether the thumbnail file for the specified "Source file" [source file] already exists.
        /// </summary>
        /// <param name="sourceFile">The source file.</param>
        /// <param name="size"></param>
        /// <param name="fileModificationTimeUtc">The modification time of the source file.</param>
        /// <returns>
        /// 	<c>true</c> if the thumbnail file already exists; otherwise, <c>false</c>.
        /// </returns>
        public bool IsThumbnailExisting(IMediaPath sourceFile, ThumbnailSize size, DateTime fileModificationTimeUtc)
        {
            if (sourceFile == null) throw new ArgumentNullException("sourceFile");
            if (sourceFile.IsDirectory) throw new ArgumentException("Must be not a directory", "sourceFile");

            // Local times are converted to UTC. Unspecified and Utc values pass through unchanged.
            if (fileModificationTimeUtc.Kind == DateTimeKind.Local)
            {
                fileModificationTimeUtc = fileModificationTimeUtc.ToUniversalTime();
            }

            MediaObjectId objectId = pathMapper.GetObjectId(sourceFile);
            IPropertyKey pk;
            IMediaPath mediaPath;
            GtnpCourse course = 0;// no output required here
            bool result = IsThumbnailAlreadyExtracted(objectId, size, fileModificationTimeUtc, out mediaPath, out pk, ref course);
            return result;
        }

        private static ExtractionResultData ExtractThumbnailImpl(ExtractThumbnailInvokeData invokeData)
        {
            return ThumbnailExtractor.ExtractThumbnail(invokeData);
        }

        /// <summary>
        /// Try to determines whether the given source file is used by another process.
        /// </summary>
        /// <param name="invokeData"></param>
        /// <returns>
        /// 	<c>true</c> if the source file is used by another process; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsFileUsedByOtherProcess(ExtractThumbnailInvokeData invokeData)
        {
            bool res = false;
            Uri uri = null;
            try
            {
                // A string that does not parse as a Uri gives false rather than an exception.
                uri = new Uri(invokeData.SourceUri);
            }
            catch (Exception)
            {
                return res;
            }

            if (uri.IsFile)
            {
                // it was .File Uri    
                try
                {
                    // Opening and immediately closing the file is only a probe. Only a
                    // sharing-conflict exception counts; other failures, such as a missing file,
                    // give false.
                    using (FileStream fs = File.Open(uri.LocalPath, FileMode.Open,
                        FileAccess.Read))
                    {
                    }
                }
                catch (Exception ex)
                {
                    if (IsUsedByOtherProcessException(ex))
                    {
                        res = true;
                    }
                }

                return res;
            }

            // continue this method if it was not a FileUri

            try
            {
                // IMPORTANT: here it is necessary to use SmmBasics.UriAccessFactory and _NOT_ SmmContracts.UriAccessFactory
                INMDSCreateStream createStreamInterface = SmmBasics.UriAccessFactory.OpenUriAs<INMDSCreateStream>(uri);

                // Creating and disposing the stream probes a non-file source the same way. Any
                // failure other than a sharing conflict also gives false.
                using (ComStreamAdapter cs = new ComStreamAdapter(createStreamInterface.CreateStream()))
                {

                }
            }
            catch (Exception ex)
            {
                if (IsUsedByOtherProcessException(ex))
                {
                    res = true;
                }
            }
            return res;
        }

        internal static bool IsUsedByOtherProcessException(Exception ex)
        {
            bool res = false;

            // For an IOException or FileLoadException with a message, the answer comes from the
            // message text alone and inner exceptions are not examined. Otherwise the search
            // continues down the InnerException chain, so a wrapper whose inner IOException
            // carries that text returns true.
            if (ex is IOException || ex is FileLoadException)
            {
                if (!string.IsNullOrEmpty(ex.Message))
                {
                    return ex.Message.Contains("because it is being used by another process");
                }
            }

            if (ex.InnerException != null)
            {
                res = IsUsedByOtherProcessException(ex.InnerException);
            }

            return res;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the path mapper.
        /// </summary>
        /// <value>The path mapper.</value>
        public IObjectIdPathMapper PathMapper
        {
            get { return pathMapper; }
            set { pathMapper = value; }
        }

        internal IGlobalMetadataStore Gmds
        {
            get { return gmds; }
            set { gmds = value; }
        }

        internal IGlobalMetadataStoreWriter GmdsWriter
        {
            get { return gmdsWriter; }
            set { gmdsWriter = value; }
        }

        private static IPropertyKey largeThumbnailPropertyKey = PropertyKeyFactory.CreateFromCustomKey(".thul");
        private static IPropertyKey smallThumbnailPropertyKey = PropertyKeyFactory.CreateFromCustomKey(".thus");
        private static IPropertyKey miniThumbnailPropertyKey = PropertyKeyFactory.CreateFromCustomKey(".thum");

        /// <summary>
        /// Maps a size to its static key. Sizes other than Large, Small and Mini yield null.
        /// </summary>
        public IPropertyKey GetThumbnailPropertyKey(ThumbnailSize size)
        {
                IPropertyKey pk = null;
                switch (size)
                {
                    case ThumbnailSize.Large:
                        pk = largeThumbnailPropertyKey;
                        break;
                    case ThumbnailSize.Small:
                        pk = smallThumbnailPropertyKey;
                        break;
                    case ThumbnailSize.Mini:
                        pk = miniThumbnailPropertyKey;
                        break;
                }

                return pk;
        }

        /// <summary>
        /// Gets or sets the OutOfProcess application id.
        /// </summary>
        /// <value>The application id.</value>
        [Import("SmmConfiguration.EllemexApplicationId")]
        public int EllemexApplicationId { get { return OutOfProcess.EllemexApplicationIdAsInt; } set { OutOfProcess.EllemexApplicationIdAsInt = value; } }

        /// <summary>
        /// Gets or sets an integer representing the policy parameters.
        /// </summary>
        /// <value>The policy parameters.</value>
        [Import("SmmConfiguration.PolicyParameters")]
        public PolicyParameters PolicyParameters { get { return (PolicyParameters)OutOfProcess.PolicyParameters; } set { OutOfProcess.PolicyParameters = (int)value; } }
        #endregion

        #region Metadata methods

        // Properties read from the metadata store to determine the UPnP media class and the media type.

        static IPropertyKey upnpMediaClassKey = PropertyKeyFactory.Create(PredefinedPropertyKey.UPnPMediaClass);
        static IPropertyKey mediaTypeKey = PropertyKeyFactory.Create(PredefinedPropertyKey.MediaType);
        /// <summary>
        /// Only these two properties are requested from the metadata store when extraction input is
        /// built.
        /// </summary>
        static IPropertyKey[] helpfulProperties = new IPropertyKey[] { upnpMediaClassKey, mediaTypeKey };

        internal virtual ExtractThumbnailInvokeData GetExtractThumbnailInvokeData(MediaObjectId sourceId, DateTime fileModificationTime, IMediaPath thumbMediaPath, ThumbnailSize size, out IObjectMetadata metadata, ref GtnpCourse course)
        {
            List<ThumbnailFileAndSize> storagedicts = new List<ThumbnailFileAndSize>();
            // Builds a one-entry target list for this size. Without a thumbnail path the entry has
            // a null file, so no directory is created for it.
            if (thumbMediaPath != null)
                storagedicts.Add(new ThumbnailFileAndSize(GetFileUri(thumbMediaPath).LocalPath, size));
            else
                storagedicts.Add(new ThumbnailFileAndSize(null, size));

            ExtractThumbnailInvokeData itnid = GetExtractThumbnailInvokeData(sourceId, fileModificationTime, storagedicts, out metadata, ref course);
            return itnid;
        }

        /// <summary>
        /// Gets the UPnP media class, the thumbnail management category and the MediaType for the thumbnail extraction.
        /// </summary>
        /// <param name="sourceId">The source id.</param>
        /// <param name="fileModificationTime">The file modification time.</param>
        /// <param name="fas">The thumbnail files and sizes.</param>
        /// <returns></returns>
        internal ExtractThumbnailInvokeData GetExtractThumbnailInvokeData(IMediaObjectId sourceId, DateTime fileModificationTime, List<ThumbnailFileAndSize> fas, out IObjectMetadata metadata, ref GtnpCourse course)
        {
            MediaObjectId monsterId = sourceId as MediaObjectId;

            // Only the helpfulProperties keys are requested for this source at the given
            // modification time. A missing record is replaced by empty metadata, so the
            // HasProperty checks below simply find nothing.
            metadata = gmds.GetMetadata(monsterId, fileModificationTime, new List<IPropertyKey>(helpfulProperties));
            if (metadata == null)
            {
                metadata = gmds.CreateEmptyObjectMetadata();
            }
            else if (metadata.ExtractionInfo.IsPoisoned && metadata.ExtractionInfo.FileModificationTime == fileModificationTime)
            {
                // A poisoned record for the same file modification time returns null, so the
                // extraction is not repeated. A newer file time lets it run again.
                course |= GtnpCourse.PoisonedInGmds;
                return null;
            }

            Uri uri = GetFileUri(monsterId);
            if (uri == null)
            {
                // When the id has no path, null is returned with a course flag instead of an
                // exception.
                course |= GtnpCourse.Failed2GetUriFromSourceId;
                return null;
            }

            string absuri = uri.AbsoluteUri;
            MediaKind kind = MediaKind.Unspecified;
            // Without a UPnP media class the kind stays Unspecified and no media-kind flag is
            // added. With one, the converted kind adds exactly one flag.
            if (metadata.GeneralMetadata.HasProperty(upnpMediaClassKey))
            {
                kind = UPnPMediaClassToMediaKindConverter.Convert(metadata.GeneralMetadata.GetString(upnpMediaClassKey));
                switch (kind)
                {
                    case MediaKind.Unspecified:
                        course |= GtnpCourse.MediaKindUnspecified;
                        break;
                    case MediaKind.Music:
                        course |= GtnpCourse.MediaKindMusic;
                        break;
                    case MediaKind.Picture:
                        course |= GtnpCourse.MediaKindPicture;
                        break;
                    case MediaKind.Video:
                        course |= GtnpCourse.MediaKindVideo;
                        break;
                    default:
                        course |= GtnpCourse.MediaKindOther;
                        break;
                }
            }

            // The media type is null when the store has no such property.
            string mediatype =
                metadata.GeneralMetadata.HasProperty(mediaTypeKey) ? metadata.GeneralMetadata.GetString(mediaTypeKey) : null;
            // The invoke data carries the absolute source Uri, the kind, the media type and the
            // source id's LongHash.
            ExtractThumbnailInvokeData itnid = new ExtractThumbnailInvokeData(absuri, kind, mediatype, monsterId.LongHash);
            foreach (ThumbnailFileAndSize fasx in fas)
            {
                // Each target file's directory is created up front. Directory.CreateDirectory does
                // nothing for a directory that already exists.
                if (fasx.ThumbnailFile != null)
                    CreateDirectory(fasx.ThumbnailFile);
            }
            itnid.FilesAndSizes = fas;
            return itnid;
        }

        internal static void CreateDirectory(string fileName)
        {
            string dir = Path.GetDirectoryName(fileName);
            Directory.CreateDirectory(dir);
        }

        protected Uri GetFileUri(MediaObjectId sourceId)
        {
            try
            {
                IMediaPath mediaPath = pathMapper.GetPathToObject(sourceId);
                // A path mapper that knows no path yields null here, whereas a path without a Uri
                // throws from the overload below.
                if (mediaPath == null) return null;
                return GetFileUri(mediaPath);
            }
            catch (PathMapperException ex)
            {
                // Path mapper failures are rethrown as ThumbnailProviderException, with the id in
                // the message and the original exception as the inner exception.
                throw new ThumbnailProviderException(string.Format(CultureInfo.InvariantCulture, "Can not GetFileUri({0}), PathMapperException occurred.", sourceId != null ? sourceId.ToString() : "null"), ex);
            }
        }

        internal static Uri GetFileUri(IMediaPath mediaPath)
        {
            // This throws rather than returning null, so callers of this overload always get a
            // Uri.
            Uri fileUri = mediaPath.FindUri();
            if (fileUri == null)
                throw new ThumbnailProviderException(string.Format(CultureInfo.InvariantCulture, "Cannot find uri for media path: {0}",
                                                                    mediaPath));
            return fileUri;
        }

        /// <summary>
        /// Stores music metadata for music file thumbnail location.
        /// </summary>
        /// <param name="poisoned">if set to <c>true</c> [poisoned].</param>
        /// <param name="thumbPaths">The music file thumbnail name.</param>
        /// <param name="metadata">The metadata.</param>
        /// <param name="fileModificationTime">The file modification time.</param>
        /// <param name="sourceId">The source id.</param>
        internal void StoreMetadata(bool poisoned, List<IMediaPath> thumbPaths, IObjectMetadata metadata, DateTime fileModificationTime, MediaObjectId sourceId, GmdsUpdate updateMode)
        {
            // Only fixed-disk paths that carry a property key and exist on disk are recorded per
            // thumbnail. The source-wide record below is stored in every case, even for an empty
            // list.
            for (int i = thumbPaths.Count, j = 0; j < i; j++)
            {
                FixedDiskMediaPath fdmp = thumbPaths[j] as FixedDiskMediaPath;
                if (fdmp != null && fdmp.PropertyKey != null && fdmp.IsExisting())
                {
                    StoreMetadataForOneThumb(thumbPaths[j].FindUri().LocalPath, fileModificationTime, metadata, fdmp.PropertyKey);
                }
            }

            StoreMetadataForAllThumbs(sourceId, metadata, poisoned, fileModificationTime, updateMode);
        }

        public virtual void ForceGmdsUpdate()
        {
            // Delegates to the writer's ForceUpdate, so GmdsWriter must be assigned.
            gmdsWriter.ForceUpdate();
        }

        internal static void StoreMetadataForOneThumb(string thumbnailFileName, DateTime fileModificationTime, IObjectMetadata metadata, IPropertyKey key)
        {
            if (!string.IsNullOrEmpty(thumbnailFileName))
            {
                // IsThumbnailCurrent later compares against this stamp, the source file's
                // modification time, so the thumbnail counts as current until the source time
                // changes.
                thumbnailFileName.SafeSetLastWriteTimeUtc(fileModificationTime);
            }
            // An empty string under the key marks that this thumbnail exists. Its source type is
            // recorded as extracted from the file.
            metadata.GeneralMetadata.SetString(key, string.Empty);
            metadata.ExtractionInfo.SetPropertySourceType(key, PropertySource.ExtractedFromFile);
        }

        /// <summary>
        /// Stores music metadata in the GMDS.
        /// </summary>
        /// <param name="poisoned">if set to <c>true</c> [poisoned].</param>
        /// <param name="metadata">The metadata.</param>
        /// <param name="fileModificationTime">The file modification time.</param>
        /// <param name="sourceId">The source id.</param> 
        internal void StoreMetadataForAllThumbs(MediaObjectId sourceId, IObjectMetadata metadata, bool poisoned, DateTime fileModificationTime, GmdsUpdate updateMode)
        {
            // The poisoned flag and the file time are stored together.
            // GetExtractThumbnailInvokeData checks this pair to skip retrying a poisoned file.
            metadata.ExtractionInfo.IsPoisoned = poisoned;
            metadata.ExtractionInfo.FileModificationTime = fileModificationTime;
            // Immediate writes go straight to the metadata store. Any other mode goes through the
            // GmdsWriter.
            if (updateMode == GmdsUpdate.Immediate)
            {
                gmds.Store(sourceId, metadata);
            }
            else
            {
                gmdsWriter.Store(sourceId, metadata);
            }
        }
        #endregion

        /// <summary>
        /// Offsets of one and two hours in either direction are also accepted as current, each with
        /// a one-second tolerance.
        /// </summary>
        double[] plusMinusSeconds = new double[] { 3600, -3600, 7200, -7200 };

        internal bool IsThumbnailCurrent(IThumbnailQuery query, DateTime thumbModificationTime)
        {
            // ignoring modification times is a special mode for neroscout
            if (query.ExtractionMode.HasFlag(ThumbnailExtraction.Forced))
            {
                query.Course |= GtnpCourse.ThumbnailFileIsHereAndCurrent;
                return true;
            }

            // The difference is positive when the thumbnail is newer than the source file. The
            // subtraction ignores DateTimeKind, so both times are compared as given.
            TimeSpan ts = thumbModificationTime - query.FileModificationTimeUtc;
            // <1s meaning close enough to FileTime granularity for the usecases here
            if (ts.TotalSeconds > -1 && ts.TotalSeconds < 1)
            {
                query.Course |= GtnpCourse.ThumbnailFileIsHereAndCurrent;
            }
            else
            {
                foreach (double seconds in plusMinusSeconds)
                {
                    double cmpSecs = (double)seconds;
                    // For example, a thumbnail time of 10:00:00.4 against a source time of
                    // 09:00:00 gives 3600.4 seconds, inside 3599 to 3601, so both flags are set. A
                    // difference of 5 seconds matches no entry and adds no flag.
                    if (ts.TotalSeconds > cmpSecs - 1 && ts.TotalSeconds < cmpSecs + 1)
                    {
                        query.Course |= GtnpCourse.DiffIsMultipleOfOneHour | GtnpCourse.ThumbnailFileIsHereAndCurrent;
                        break;
                    }
                }
            }
            // The result is read back from query.Course, so it is true whenever the current flag
            // is present, including one set before this call.
            return query.Course.HasFlag(GtnpCourse.ThumbnailFileIsHereAndCurrent);
        }
    }
}
