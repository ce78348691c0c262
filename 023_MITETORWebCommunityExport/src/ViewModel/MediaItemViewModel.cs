/*
 * Wraps one media item for binding. Title and Description read and write straight through to the
 * item and raise change notifications only when the new value differs, while Thumbnail is
 * read-only.
 */
namespace MITETOR.WebCommunity.Export.ViewModel
{
    using Core.Interfaces;
    using System.Windows.Media.Imaging;
    using Utils.Client.Abstract;

    public class MediaItemViewModel : ViewModelBase, ViewModel.Interfaces.IMediaItemViewModel
    {
        /// <summary>
        /// Holds no copies of the values, so edits made here change the item passed to the
        /// constructor.
        /// </summary>
        private IMediaItem MediaItem { get; set; }

        public MediaItemViewModel(IMediaItem mediaItem)
            : base()
        {
            this.MediaItem = mediaItem;
        }

        public string Title
        {
            get
            {
                return this.MediaItem.Title;
            }
            set
            {
                // An equal value returns early, so bound controls get no redundant change
                // notifications.
                if (this.MediaItem.Title == value) return;
                this.MediaItem.Title = value;
                this.OnPropertyChanged(() => this.Title);
            }
        }

        public string Description
        {
            get
            {
                return this.MediaItem.Description;
            }
            set
            {
                if (this.MediaItem.Description == value) return;
                this.MediaItem.Description = value;
                this.OnPropertyChanged(() => this.Description);
            }
        }

        public BitmapFrame Thumbnail
        {
            get
            {
                return this.MediaItem.Thumbnail;
            }
        }
    }
}
