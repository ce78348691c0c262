// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// LibraryItemViewModel: a file of the media library as the views show it, read from its library row
// (File). Two items are equal when they stand for the same file (FileKey). Values the row does not
// hold are empty; SetIsMarked / SetIsHidden / SetErrorState / SetPostProcessingRotation keep the new
// value on the item, SourceUpdating / SourceUpdated report nothing.

using System;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using Ellemex.MediaLibrary;
using File = Ellemex.Framework.MediaLibrary.File;

namespace Elnolin.Sdk.ViewModels
{
    public class LibraryItemViewModel : IUIMediaItem, IMediaItem
    {
        private readonly File file;
        private readonly Uri uri;
        private bool isMarked;
        private bool isHidden;
        private ErrorState errorState;
        private int rotation;

        public LibraryItemViewModel(File file)
        {
            if (file == null)
            {
                throw new ArgumentNullException("file");
            }

            this.file = file;
            this.uri = file.Uri;
            this.isHidden = file.IsHidden == true;
        }

        public long FileKey
        {
            get { return file.PKFile; }
        }

        public Uri Uri
        {
            get { return uri; }
        }

        public MediaKind MediaKind
        {
            get { return file.MediaKind; }
        }

        public MediaObjectId ObjectId
        {
            get { return null; }
        }

        public string DisplayName
        {
            get { return string.IsNullOrEmpty(file.Title) ? file.FileName : file.Title; }
        }

        public string Artist
        {
            get { return null; }
        }

        public string AlbumArtist
        {
            get { return null; }
        }

        public string Title
        {
            get { return file.Title; }
        }

        public string Album
        {
            get { return null; }
        }

        public string Genre
        {
            get { return null; }
        }

        public TimeSpan Duration
        {
            get { return TimeSpan.Zero; }
        }

        public int TrackNumber
        {
            get { return 0; }
        }

        public int ProductionYear
        {
            get { return 0; }
        }

        public int Width
        {
            get { return file.Width ?? 0; }
        }

        public int Height
        {
            get { return file.Height ?? 0; }
        }

        public DateTime FileCreationTime
        {
            get { return file.FileCreationTime; }
        }

        public DateTime FileModificationTime
        {
            get { return file.FileModificationTime; }
        }

        public DateTime ItemCreationTime
        {
            get { return file.FileCreationTime; }
        }

        public DateTime ItemImportTime
        {
            get { return file.RecordAddedTime; }
        }

        public DateTime LastPlayedTime
        {
            get { return file.LastPlayedTime; }
        }

        public long FileSize
        {
            get { return file.FileSize; }
        }

        public string MimeType
        {
            get { return null; }
        }

        public string EventName
        {
            get { return file.EventName; }
        }

        public bool IsMarked
        {
            get { return isMarked; }
        }

        public bool IsDeleted
        {
            get { return file.IsRemoved; }
        }

        public bool IsInLibrary
        {
            get { return file.PKFile != 0; }
        }

        public float AspectRatio
        {
            get { return Height == 0 ? 0f : (float)Width / Height; }
        }

        public int DiskNumber
        {
            get { return 0; }
        }

        public int Rating
        {
            get { return (int)file.Rating; }
        }

        public bool IsHidden
        {
            get { return isHidden; }
        }

        public ErrorState ErrorState
        {
            get { return errorState; }
        }

        public bool IsFileOffline
        {
            get { return uri == null || !System.IO.File.Exists(uri.LocalPath); }
        }

        public string FileName
        {
            get { return file.FileName; }
        }

        public string Extension
        {
            get { return file.Extension; }
        }

        public int PostProcessingRotation
        {
            get { return rotation; }
        }

        public void SetIsMarked(bool value)
        {
            isMarked = value;
        }

        public void SetIsHidden(bool value)
        {
            isHidden = value;
        }

        public void SetErrorState(ErrorState value)
        {
            errorState = value;
        }

        public void SourceUpdating()
        {
        }

        public void SourceUpdated(SourceUpdatedOptions options)
        {
        }

        public void SetPostProcessingRotation(int value)
        {
            rotation = value;
        }

        public override bool Equals(object obj)
        {
            var other = obj as LibraryItemViewModel;
            return other != null && other.FileKey == FileKey;
        }

        public override int GetHashCode()
        {
            return FileKey.GetHashCode();
        }
    }
}
