/*
 * Holds one detected face together with the photo it sits on. The photo's values are copied from a
 * library File or from another item, and the item offers them to bindings and, through the
 * explicit IMediaItem members, as a picture media item. Face images load lazily: RenderingStarted
 * reads the file at FacePath once and appends the item to a static list shared by all items.
 * CutDownThumbnailCache later clears the oldest entries' images so they load again on the next
 * rendering, and until then FaceThumbnail returns a shared 1x1 placeholder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using EvdaZa;
using Ellemex.MediaLibrary;
using Elnolin.Plugins.FaceRecognition.Helpers;
using File = Ellemex.Framework.MediaLibrary.File;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    /// <summary>
    /// One face on one photo, as the face views show it: the face row's values (kind, person, match)
    /// and the photo's (file, folder, size), with the face image loaded while the item is rendered.
    /// As a media item it stands for its photo.
    /// </summary>
    public class FaceItemViewModel : INotifyPropertyChanged, IUIMediaItem, IMediaItem, IVirtualizingAware
    {
        /// <summary>
        /// The face images loaded so far, oldest first (CutDownThumbnailCache drops the oldest).
        /// </summary>
        private static readonly List<FaceItemViewModel> thumbnailCache = new List<FaceItemViewModel>();

        /// <summary>
        /// Built once for the type and frozen, so every item without a loaded image shares the same
        /// placeholder.
        /// </summary>
        private static readonly ImageSource defaultFaceThumbnail = CreateDefaultFaceThumbnail();

        /// <summary>
        /// FaceKey -1 makes IsEmptyFace true, so RenderingStarted never loads an image for this
        /// shared instance and its thumbnail stays the placeholder.
        /// </summary>
        private static readonly FaceItemViewModel empty = new FaceItemViewModel { FaceKey = -1, PersonKey = -1 };

        private ImageSource faceThumbnail;
        private string personName;
        private bool isMarked;
        private bool isPhotoView;
        private FaceState faceKind;

        public FaceItemViewModel()
        {
            // MatchedFaceKey starts at -1, while FaceKey and FileKey stay 0, so a plain new item
            // is an empty face and outside the library.
            this.MatchedFaceKey = -1;
            this.UnnamedFaceState = UnnamedFaceState.Undefined;
        }

        /// <summary>
        /// An item for a photo of the library, with the photo's values only.
        /// </summary>
        public FaceItemViewModel(File file)
            : this()
        {
            // Only photo values are taken from the file. FaceKey stays 0, so the item counts as an
            // empty face and never loads a face image.
            this.UpdateFromFile(file);
        }

        public static event EventHandler<FaceActionEventArgs> FaceChanged;

        public static event EventHandler IsMarkedChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public static FaceItemViewModel Empty
        {
            get { return empty; }
        }

        public static ImageSource DefaultFaceThumbnail
        {
            get { return defaultFaceThumbnail; }
        }

        public long FaceKey { get; set; }

        public string FaceGuid { get; set; }

        /// <summary>
        /// The face's place on the photo ("x,y,w,h").
        /// </summary>
        public string FaceLocation { get; set; }

        public FaceState FaceKind
        {
            get { return this.faceKind; }
            set
            {
                this.faceKind = value;
                // IsConfirmed and IsSuggested are computed from FaceKind, so their change is
                // reported with it on every set, even when the value is the same.
                this.ReportPropertyChanged("FaceKind", "IsConfirmed", "IsSuggested");
            }
        }

        public int FaceKindAsNumber
        {
            get { return (int)this.FaceKind; }
            // Goes through FaceKind, so setting the number raises the same three notifications as
            // setting the kind.
            set { this.FaceKind = (FaceState)value; }
        }

        public bool IsConfirmed
        {
            get { return this.FaceKind == FaceState.Confirmed; }
        }

        public bool IsSuggested
        {
            get { return this.FaceKind == FaceState.Suggested; }
        }

        public long MatchedFaceKey { get; set; }

        public double MatchingScore { get; set; }

        /// <summary>
        /// For an unnamed face: whether its match is certain enough to count it to the same unnamed
        /// person (Confirmed) or only suggested (Suggested).
        /// </summary>
        public UnnamedFaceState UnnamedFaceState { get; private set; }

        public long PersonKey { get; set; }

        public string PersonName
        {
            get { return this.personName; }
            set
            {
                this.personName = value;
                this.ReportPropertyChanged("PersonName");
            }
        }

        public long PersonKeyFace { get; set; }

        public FacesPersonViewModel Person { get; set; }

        public bool IsEmptyFace
        {
            // True for 0, the key of items built from a File or with the default constructor, and
            // for -1, the key of Empty.
            get { return this.FaceKey <= 0; }
        }

        public string FacePath
        {
            get { return FaceOperations.GetFaceImageFilePath(this.FaceGuid); }
        }

        public ImageSource FaceThumbnail
        {
            // Falls back to the placeholder while the field is null, which is before the first
            // load and after CutDownThumbnailCache clears it.
            get { return this.faceThumbnail ?? DefaultFaceThumbnail; }
            private set
            {
                this.faceThumbnail = value;
                this.ReportPropertyChanged("FaceThumbnail");
            }
        }

        public bool IsPhotoView
        {
            get { return this.isPhotoView; }
            set
            {
                this.isPhotoView = value;
                this.ReportPropertyChanged("IsPhotoView");
            }
        }

        public long FileKey { get; set; }

        public long FolderKey { get; set; }

        /// <summary>
        /// The folder's name as the library keeps it (a path on the drive).
        /// </summary>
        public string RawFolderName { get; set; }

        public string DriveName { get; set; }

        public string FileName { get; set; }

        public string Extension { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public DateTime FileModificationTime { get; set; }

        public DateTime FileCreationTime { get; set; }

        public long FileSize { get; set; }

        public string EventName { get; set; }

        public bool IsMarked
        {
            get { return this.isMarked; }
            set
            {
                // Only a real change is reported: the instance PropertyChanged first, then the
                // static IsMarkedChanged with this item as sender.
                if (this.isMarked != value)
                {
                    this.isMarked = value;
                    this.ReportPropertyChanged("IsMarked");
                    var handler = IsMarkedChanged;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
            }
        }

        public Uri Uri
        {
            get
            {
                // The four parts are joined with no separator added, so each must carry its own.
                // For example "C:" + "\Pics\" + "cat" + ".jpg" gives C:\Pics\cat.jpg. An item
                // without a file name has no Uri.
                return string.IsNullOrEmpty(this.FileName) ? null : new Uri(this.DriveName + this.RawFolderName + this.FileName + this.Extension);
            }
        }

        public bool IsFileOffline
        {
            // Checks the disk on every read, and counts an item without a Uri as offline.
            get { return this.Uri == null || !System.IO.File.Exists(this.Uri.LocalPath); }
        }

        /// <summary>
        /// Drops the face images of all but the newest reservedPercent of the loaded items; they are
        /// loaded again when rendered.
        /// </summary>
        public static void CutDownThumbnailCache(int reservedPercent)
        {
            lock (thumbnailCache)
            {
                // The kept count is Count × clamped percent / 100 in integer arithmetic, rounded
                // down, and the rest is dropped. For example, 50 items at 20 keep 10 and drop 40,
                // and 7 items at 20 keep 1 and drop 6. A percent above 100 drops none, and one
                // below 0 drops all.
                int drop = thumbnailCache.Count - (thumbnailCache.Count * Math.Max(0, Math.Min(100, reservedPercent)) / 100);
                // Taking from the front picks the oldest, since RenderingStarted appends. ToList
                // copies them first, so removing from the list does not disturb the enumeration.
                foreach (var item in thumbnailCache.Take(drop).ToList())
                {
                    // The field is cleared directly rather than through the property, so no
                    // FaceThumbnail change is raised for it.
                    item.faceThumbnail = null;
                    thumbnailCache.Remove(item);
                }
            }
        }

        /// <summary>
        /// Decides how an unnamed face counts: without a match (noMatch) or with a close match it
        /// is counted to the unnamed person, else only suggested.
        /// </summary>
        public void CalculateUnnamedFaceState(bool noMatch, FaceItemViewModel matchedFace = null)
        {
            // matchedFace is only tested for null. The score compared is this item's own
            // MatchingScore, and a score equal to MinMatchedScore already counts as Confirmed.
            if (noMatch || matchedFace == null)
            {
                this.UnnamedFaceState = UnnamedFaceState.Confirmed;
            }
            else
            {
                this.UnnamedFaceState = this.MatchingScore >= Elnolin.Sdk.Properties.CommonSettings.Instance.MinMatchedScore ? UnnamedFaceState.Confirmed : UnnamedFaceState.Suggested;
            }

            // Reported after either branch, even when the state did not change.
            this.ReportPropertyChanged("UnnamedFaceState");
        }

        /// <summary>
        /// Takes over the photo's values of an item made from the modified file.
        /// </summary>
        public void UpdateFromFaceItemViewModel(FaceItemViewModel other)
        {
            // A null item leaves every value unchanged.
            if (other == null)
            {
                return;
            }

            // FileKey, the face values and the person are not taken over; only the photo's file
            // and folder values are.
            this.FolderKey = other.FolderKey;
            this.RawFolderName = other.RawFolderName;
            this.DriveName = other.DriveName;
            this.FileName = other.FileName;
            this.Extension = other.Extension;
            this.Width = other.Width;
            this.Height = other.Height;
            this.FileModificationTime = other.FileModificationTime;
            this.FileCreationTime = other.FileCreationTime;
            this.FileSize = other.FileSize;
            this.EventName = other.EventName;
            // Only these three changes are reported, so bindings on the size, times or event name
            // are not told of their new values.
            this.ReportPropertyChanged("Uri", "FileName", "IsFileOffline");
        }

        public void RenderingStarted(FrameworkElement itemContainer)
        {
            // Loads at most once per item until CutDownThumbnailCache clears the field, and never
            // for an empty face.
            if (this.faceThumbnail != null || this.IsEmptyFace)
            {
                return;
            }

            string path = this.FacePath;
            // A missing face file leaves the placeholder in place and keeps the item out of the
            // cache, so the next rendering tries again.
            if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
            {
                return;
            }

            var image = new BitmapImage();
            image.BeginInit();
            // OnLoad reads the whole file during EndInit and then lets go of it. Freeze makes the
            // image immutable, so threads other than the creating one can use it.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.UriSource = new Uri(path);
            image.EndInit();
            image.Freeze();
            this.FaceThumbnail = image;
            // Appended under the same lock CutDownThumbnailCache takes, so the end of the list
            // holds the newest images.
            lock (thumbnailCache)
            {
                thumbnailCache.Add(this);
            }
        }

        public void RenderingStopped(FrameworkElement itemContainer)
        {
        }

        internal void UpdateFromFile(File file)
        {
            var folder = file.Folder;
            this.FileKey = file.PKFile;
            this.FolderKey = file.FKFolder;
            // Without a folder, or a folder without a drive, these name parts stay null; a missing
            // width or height becomes 0 below.
            this.RawFolderName = folder != null ? folder.FolderName : null;
            this.DriveName = folder != null && folder.Drive != null ? folder.Drive.DriveName : null;
            this.FileName = file.FileName;
            this.Extension = file.Extension;
            this.Width = file.Width ?? 0;
            this.Height = file.Height ?? 0;
            this.FileModificationTime = file.FileModificationTime;
            this.FileCreationTime = file.FileCreationTime;
            this.FileSize = file.FileSize;
            this.EventName = file.EventName;
        }

        private static ImageSource CreateDefaultFaceThumbnail()
        {
            // One 8-bit gray pixel of value 0 at 96 dpi with a stride of 1 byte, frozen so all
            // items and threads can share it.
            var image = BitmapSource.Create(1, 1, 96, 96, PixelFormats.Gray8, null, new byte[] { 0 }, 1);
            image.Freeze();
            return image;
        }

        private void ReportPropertyChanged(params string[] propertyNames)
        {
            // Read once into a local so one delegate list serves every name in the call; with no
            // subscribers nothing is raised.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                foreach (var propertyName in propertyNames)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        #region IMediaItem Members (the photo)

        MediaKind IMediaItemBase.MediaKind
        {
            get { return MediaKind.Picture; }
        }

        Ellemex.Framework.SmmContracts.MediaObjectId IMediaItem.ObjectId
        {
            get { return null; }
        }

        string IMediaItem.DisplayName
        {
            get { return this.FileName; }
        }

        string IMediaItem.Artist
        {
            get { return null; }
        }

        string IMediaItem.AlbumArtist
        {
            get { return null; }
        }

        string IMediaItem.Title
        {
            get { return this.FileName; }
        }

        string IMediaItem.Album
        {
            get { return null; }
        }

        string IMediaItem.Genre
        {
            get { return null; }
        }

        TimeSpan IMediaItem.Duration
        {
            get { return TimeSpan.Zero; }
        }

        int IMediaItem.TrackNumber
        {
            get { return 0; }
        }

        int IMediaItem.ProductionYear
        {
            // The year of the file's creation time; ItemImportTime below returns that same time.
            get { return this.FileCreationTime.Year; }
        }

        DateTime IMediaItem.ItemCreationTime
        {
            get { return this.FileCreationTime; }
        }

        DateTime IMediaItem.ItemImportTime
        {
            get { return this.FileCreationTime; }
        }

        string IMediaItem.MimeType
        {
            get { return null; }
        }

        bool IMediaItem.IsDeleted
        {
            get { return false; }
        }

        bool IMediaItem.IsInLibrary
        {
            // Library membership rests only on FileKey being above 0, and IsMediaItemInLibrary
            // reads it through this member.
            get { return this.FileKey > 0; }
        }

        float IMediaItem.AspectRatio
        {
            // Width over height as a float, so 4000 × 3000 gives about 1.333. A height of 0 gives
            // 0 instead of dividing.
            get { return this.Height == 0 ? 0 : (float)this.Width / this.Height; }
        }

        int IMediaItem.DiskNumber
        {
            get { return 0; }
        }

        int IMediaItem.Rating
        {
            get { return 0; }
        }

        bool IMediaItem.IsHidden
        {
            get { return false; }
        }

        Ellemex.Framework.SmmContracts.MediaLibrary.ErrorState IMediaItem.ErrorState
        {
            get { return default(Ellemex.Framework.SmmContracts.MediaLibrary.ErrorState); }
        }

        int IMediaItem.PostProcessingRotation
        {
            get { return 0; }
        }

        void IMediaItem.SetIsMarked(bool value)
        {
            // Goes through IsMarked, so a mark set from the media item side raises the same
            // events.
            this.IsMarked = value;
        }

        /// <summary>
        /// These setters and update calls leave the item unchanged, so IsHidden, ErrorState and the
        /// rotation keep the fixed values above.
        /// </summary>
        void IMediaItem.SetIsHidden(bool value)
        {
        }

        void IMediaItem.SetErrorState(Ellemex.Framework.SmmContracts.MediaLibrary.ErrorState value)
        {
        }

        void IMediaItem.SourceUpdating()
        {
        }

        void IMediaItem.SourceUpdated(SourceUpdatedOptions options)
        {
        }

        void IMediaItem.SetPostProcessingRotation(int value)
        {
        }

        #endregion
    }
}
