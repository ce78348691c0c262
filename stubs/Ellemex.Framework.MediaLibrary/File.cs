// Stand-in for the suite's media library, absent from the first commit: a file row: a media file
// of a folder, with what the scanner read from it (size, times, media kind) and the states the
// tasks keep on it.
using System;
using System.Data;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.SmmContracts.MediaLibrary;

namespace Ellemex.Framework.MediaLibrary
{
    public class File
    {
        private Folder folder;

        internal Entities Context { get; set; }

        public long PKFile { get; set; }

        public long FKFolder { get; set; }

        public string FileName { get; set; }

        public string Extension { get; set; }

        public string Title { get; set; }

        public long FileSize { get; set; }

        public DateTime FileModificationTime { get; set; }

        public DateTime FileCreationTime { get; set; }

        public string MediaKindString { get; set; }

        public string EventName { get; set; }

        public string Guid { get; set; }

        public ThumbnailState ThumbnailState { get; set; }

        public byte ErrorState { get; set; }

        public bool? IsHidden { get; set; }

        public FileStates State { get; set; }

        public FileState FileState { get; set; }

        public bool IsSourceUpdating { get; set; }

        /// <summary>
        /// Bit flags the face scanner keeps on the file (bit 0: faces detected); null until set.
        /// </summary>
        public int? StateInternal { get; set; }

        public bool IsFaceDetected
        {
            get { return StateInternal.HasValue && (StateInternal.Value & (int)SpecialState.FaceDetected) != 0; }
        }

        /// <summary>
        /// The names of the properties the last reported change of the file touched (set by the
        /// library's save that reports the file as modified).
        /// </summary>
        public System.Collections.Generic.IEnumerable<string> ChangedProperties { get; set; }

        public int? Width { get; set; }

        public int? Height { get; set; }

        public bool IsRemoved { get; set; }

        public double Rating { get; set; }

        public DateTime RecordAddedTime { get; set; }

        public DateTime LastPlayedTime { get; set; }

        /// <summary>
        /// The file this one was made from (a thumbnail of an online video); null for own files.
        /// </summary>
        public File FKFileNavigation { get; set; }

        /// <summary>
        /// The face rows of this file.
        /// </summary>
        public System.Collections.Generic.ICollection<Face> Face
        {
            get { return Context == null ? new System.Collections.Generic.List<Face>() : System.Linq.Enumerable.ToList(System.Linq.Queryable.Where(Context.Face, face => face.FKFile == PKFile)); }
        }

        public Folder Folder
        {
            get { return folder ?? (Context != null ? Context.FindFolder(FKFolder) : null); }
            set
            {
                folder = value;
                if (value != null)
                    FKFolder = value.PKFolder;
            }
        }

        public MediaKind MediaKind
        {
            get
            {
                MediaKind kind;
                return Enum.TryParse(MediaKindString, true, out kind) ? kind : MediaKind.Unspecified;
            }
        }

        /// <summary>
        /// Pictures and videos get their thumbnail made explicitly (by the thumbnail extraction);
        /// music is shown from the file.
        /// </summary>
        public bool NeedsExplicitThumbnail
        {
            get { return MediaKind == MediaKind.Picture || MediaKind == MediaKind.Video; }
        }

        public Uri Uri
        {
            get
            {
                var parent = Folder;
                var drive = parent != null ? parent.Drive : null;
                if (drive == null)
                    return null;
                return new Uri(drive.DriveName + parent.FolderName + FileName + Extension);
            }
        }

        public EntityState EntityState
        {
            get
            {
                if (Context == null)
                    return EntityState.Detached;
                return PKFile == 0 ? EntityState.Added : EntityState.Unchanged;
            }
        }

        public static File CreateFile(long pkFile, long fkFolder, string fileName, string extension, long fileSize,
            DateTime fileModificationTime, DateTime fileCreationTime, string mediaKind, string eventName, string guid, DateTime addedTime)
        {
            return new File
            {
                PKFile = pkFile,
                FKFolder = fkFolder,
                FileName = fileName,
                Extension = extension,
                FileSize = fileSize,
                FileModificationTime = fileModificationTime,
                FileCreationTime = fileCreationTime,
                MediaKindString = mediaKind,
                EventName = eventName,
                Guid = guid,
                RecordAddedTime = addedTime
            };
        }

        public static File GetFile(Entities entities, long pkFile)
        {
            return System.Linq.Queryable.FirstOrDefault(entities.File, file => file.PKFile == pkFile);
        }

        public static IMediaObjectId GetMediaObjectId(File file, long mediaObjectFolderId, bool isNamePlain)
        {
            string baseName = file.FileName + file.Extension;
            if (!isNamePlain)
                baseName = Uri.UnescapeDataString(baseName);
            return MediaLibrary.ObjectIdPathMapper.GetObjectIdFromWindowsBaseName(mediaObjectFolderId, baseName);
        }

        public void UpdateMetadataFrom(MetadataProvider metadata)
        {
            FileSize = metadata.FileSize;
            MediaKindString = metadata.MediaKind.ToString();
        }

        /// <summary>
        /// Has the thumbnail provider make the file's thumbnail; Extracted when it gave one, None
        /// (nothing to show) otherwise.
        /// </summary>
        public ThumbnailState UpdateThumbnail(MediaObjectId mediaObjectId, ThumbnailExtraction extractionMode)
        {
            var provider = SmmComponents.GlobalThumbnailProvider;
            if (provider == null)
                throw new SmmException("The thumbnail provider is not available.");
            var thumbnail = provider.GetThumbnail(mediaObjectId, ThumbnailSize.Large, FileModificationTime, GmdsUpdate.Lazy, extractionMode);
            return thumbnail != null ? ThumbnailState.Extracted : ThumbnailState.None;
        }
    }
}
