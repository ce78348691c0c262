/*
 * Adapts UPnP media class strings to media kinds for metadata value conversion, matching the
 * image, video and audio item class prefixes.
 */
using System;
using Ellemex.Framework.SmmContracts.MediaLibrary;

namespace Ellemex.Framework.SmmBasics.Helper
{
    public class UPnPMediaClassToMediaKindConverter : IMetadataValueConverter
    {
        #region IMetadataValueConverter members

        public object Convert(object value)
        {
            // A value that is not a string becomes null through the as cast, and so maps to
            // MediaKind.Unspecified instead of throwing.
            var UPnPMediaClass = value as string;
            return Convert(UPnPMediaClass);
        }

        #endregion

        /// <summary>
        /// Matching is by prefix and case-sensitive, so subclasses such as
        /// "object.item.imageItem.photo" also map to Image. Null, empty or unknown classes give
        /// MediaKind.Unspecified.
        /// </summary>
        public static MediaKind Convert(string UPnPMediaClass)
        {
            if (!string.IsNullOrEmpty(UPnPMediaClass))
            {
                if (UPnPMediaClass.StartsWith("object.item.imageItem", StringComparison.Ordinal))
                {
                    return MediaKind.Picture;
                }
                if (UPnPMediaClass.StartsWith("object.item.videoItem", StringComparison.Ordinal))
                {
                    return MediaKind.Video;
                }
                if (UPnPMediaClass.StartsWith("object.item.audioItem", StringComparison.Ordinal))
                {
                    return MediaKind.Music;
                }
            }
            return MediaKind.Unspecified;
        }
    }
}
