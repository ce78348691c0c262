/*
 * Supplies the default thumbnail for a media type, loading each of the three images by key from
 * the resource source given to the base class and caching it on first access.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using MITETOR.Utils.Client.Extensions;
using MITETOR.Utils.Client.Tools;
using MITETOR.WebCommunity.Core.Interfaces;
using MITETOR.WebCommunity.Core.Model.Data;

namespace MITETOR.WebCommunity.Core.Model
{
    public class ThumbnailProvider : ResourceProviderBase, IThumbnailProvider
    {
        public ThumbnailProvider(string resourceUri)
            : base(resourceUri)
        {
        }

        #region IThumbnailProvider Member

        /// <summary>
        /// Unknown media falls back to the image thumbnail; any value not listed here returns null.
        /// </summary>
        public BitmapFrame DefaultThumbnailForMediaType(MediaType mediaType)
        {
            if (mediaType == MediaType.Audio)
                return DefaultAudioThumbnail;
            if (mediaType == MediaType.Video)
                return DefaultVideoThumbnail;
            if (mediaType == MediaType.Image)
                return DefaultImageThumbnail;
            if (mediaType == MediaType.Unknown)
                return DefaultImageThumbnail;

            return null;
        }

        private BitmapFrame _defaultAudioThumbnail; 

        public BitmapFrame DefaultAudioThumbnail
        {
            get
            {
                if (_defaultAudioThumbnail == null)
                {
                    // The as cast yields null when the key is missing or holds something other
                    // than a BitmapFrame; the field then stays null and the lookup is retried on
                    // the next access.
                    _defaultAudioThumbnail = ValueForResourceKey("DefaultAudioThumbnail") as BitmapFrame;
                }

                return _defaultAudioThumbnail;
            }
        }

        private BitmapFrame _defaultVideoThumbnail;

        public BitmapFrame DefaultVideoThumbnail
        {
            get
            {
                if (_defaultVideoThumbnail == null)
                {
                    // Same lazy load as the audio thumbnail, under the video key.
                    _defaultVideoThumbnail = ValueForResourceKey("DefaultVideoThumbnail") as BitmapFrame;
                }

                return _defaultVideoThumbnail;
            }
        }

        private BitmapFrame _defaultImageThumbnail;

        public BitmapFrame DefaultImageThumbnail
        {
            get
            {
                if (_defaultImageThumbnail == null)
                {
                    // Same lazy load as the audio thumbnail, under the image key.
                    _defaultImageThumbnail = ValueForResourceKey("DefaultImageThumbnail") as BitmapFrame;
                }

                return _defaultImageThumbnail;
            }
        }

        #endregion
    }
}
