using System;
using System.IO;
using MITETOR.WebCommunity.Core.Interfaces;
using System.Windows.Media.Imaging;

namespace MITETOR.WebCommunity.Core.Model.Data
{
    /// <summary>
    /// Represents a media item.
    /// </summary>
    public class MediaItem : IMediaItem, IDisposable
    {
        private BitmapFrame _thumbnail;

        /// <summary>
        /// When set, the Thumbnail getter calls this once with ThumbnailStream and caches the
        /// result; it is not called again while a frame is cached.
        /// </summary>
        public Func<Stream, BitmapFrame> ThumbnailFactoryMethod { get; set; }
        public Stream ThumbnailStream { get; set; }

        public MediaItem(string id, string title, string description)
        {
            Id = id;
            Title = title;
            Description = description;
        }

        #region IMediaItem Member

        public string Id { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Webcommunities always need BitmapFrames as thumbnail representation of the media items.
        /// If the owner of this MediaItem doesn't need those just leave the ThumbnailFactoryMethod property
        /// empty and Webcommunities are able to create an appropriate image with the given Thumbnail property.
        /// </summary>
        public BitmapFrame Thumbnail
        {
            get
            {
                // A null factory result is not cached, so the factory runs again on the next read.
                if (_thumbnail == null)
                {
                    // Without a factory the getter returns null and caches nothing, leaving the
                    // caller to supply a default image.
                    if (ThumbnailFactoryMethod == null)
                    {
                        return null;
                    }

                    _thumbnail = ThumbnailFactoryMethod(ThumbnailStream);
                }

                return _thumbnail;
            }
            set
            {
                _thumbnail = value;
            }
        }

        public string FriendlyName { get; set; }

        public string MimeType { get; set; }

        public long Size { get; set; }

        public string URI { get; set; }

        public long Duration { get; set; }

        public ResultType Result { get; set; }

        public bool NeedsTranscoding { get; set; }

        public string ErrorDescription { get; set; }

        #endregion IMediaItem Member

        #region IDisposable Member

        public void Dispose()
        {
            // Reading Thumbnail here can run the factory, so a frame may be built only to be
            // dropped.
            if (Thumbnail != null)
            {
                Thumbnail = null;
            }

            if (ThumbnailStream != null)
            {
                // ThumbnailStream is disposed here, so a caller must not share it with another
                // owner that still reads it.
                ThumbnailStream.Dispose();
            }
        }

        #endregion IDisposable Member
    }
}
