/*
 * Turns a local file path into a MediaItem. CreateMediaItem gives it a new GUID id and the
 * caller's metadata, then hands it to UpdateMediaItem. That method reads size and MIME type from
 * the file info provider and installs a thumbnail factory. Within one update the provider is
 * pointed at the file, read, then reset, so it holds no file between calls.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using MITETOR.WebCommunity.Core.Interfaces;
using MITETOR.WebCommunity.Core.Model.Data;

namespace MITETOR.WebCommunity.Core.Model
{
    /// <summary>
    /// Builds media items from a local file: size and MIME type come from the file info provider,
    /// the thumbnail from the given stream or else the default for the media type.
    /// </summary>
    public class MediaItemFactory : IMediaItemFactory
    {
        private readonly IMediaFileInfoProvider _mediaFileInfo;
        private readonly IThumbnailProvider _thumbnailProvider;

        public MediaItemFactory(IMediaFileInfoProvider mediaFileInfo, IThumbnailProvider thumbnailProvider)
        {
            _mediaFileInfo = mediaFileInfo;
            _thumbnailProvider = thumbnailProvider;
        }

        #region IMediaItemFactory Member

        public IMediaItem CreateMediaItem(string filename, string title, string description, Stream thumbnail, long duration, bool needsTranscoding)
        {
            var mediaItem = new MediaItem(Guid.NewGuid().ToString(), title, description)
            {
                URI = filename,
                FriendlyName = Path.GetFileName(filename),
                Duration = duration,
                NeedsTranscoding = needsTranscoding,
                ThumbnailStream = thumbnail,
            };
            // Must run after the initializer, because it reads URI to point the provider at the
            // file.
            UpdateMediaItem(mediaItem);
            return mediaItem;
        }

        public void UpdateMediaItem(MediaItem mediaItem)
        {
            _mediaFileInfo.PointToFile(mediaItem.URI);
            mediaItem.Size = _mediaFileInfo.Length;
            // The registry's content type wins. The framework table is asked only when the
            // extension has no registered type, or its value is not a string.
            mediaItem.MimeType = _mediaFileInfo.GetContentTypeFromRegistry() ?? _mediaFileInfo.GetMimeTypeFromCoreComponents();
            // Clears the file so no path is kept; Length on a reset provider gives 0.
            _mediaFileInfo.Reset();

            // Computed once and captured, so the default thumbnail follows the MIME type at the
            // time of this update.
            var mediaType = MediaTypeOf(mediaItem.MimeType);
            // A supplied stream is decoded fully at once (OnLoad), so the frame does not depend on
            // the stream afterwards. A null stream gets the provider's default for the media type.
            mediaItem.ThumbnailFactoryMethod = stream => stream != null
                ? BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad)
                : _thumbnailProvider.DefaultThumbnailForMediaType(mediaType);
        }

        #endregion

        /// <summary>
        /// Maps by prefix, ignoring case: "Video/MP4" gives Video. Null, empty, or any other prefix
        /// such as "application/" gives Unknown.
        /// </summary>
        private static MediaType MediaTypeOf(string mimeType)
        {
            if (string.IsNullOrEmpty(mimeType)) return MediaType.Unknown;
            if (mimeType.StartsWith("video/", StringComparison.OrdinalIgnoreCase)) return MediaType.Video;
            if (mimeType.StartsWith("audio/", StringComparison.OrdinalIgnoreCase)) return MediaType.Audio;
            if (mimeType.StartsWith("image/", StringComparison.OrdinalIgnoreCase)) return MediaType.Image;
            return MediaType.Unknown;
        }
    }
}
