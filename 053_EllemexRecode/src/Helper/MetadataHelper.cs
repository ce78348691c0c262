/*
 * Reads and stores media metadata through the global metadata provider of the SmmHelper instance,
 * and classifies files as video or audio from their UPnP media class. It also reads typed values
 * from a transcoder item's meta information. DetermineMediaSourceType calls GetFileMetaData with
 * the MediaType set, which holds only the UPnP class key. The three readers are synchronized so
 * they run one at a time, while StoreFileMetaData is not and swallows its errors.
 */
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmBasics.Helper;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using Ellemex.Recode.CommonContracts;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Ellemex.Recode.Helper
{
    public static class MetadataHelper
    {
        /// <summary>
        /// MethodImplOptions.Synchronized on a static method locks on the MetadataHelper type, so
        /// this method and the other two synchronized readers exclude each other; the nested
        /// GetFileMetaData call re-enters that lock on the same thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static MediaSourceType DetermineMediaSourceType(string path)
        {
            // Unknown is returned when no metadata comes back or the media class maps to anything
            // other than video or music.
            MediaSourceType type = MediaSourceType.Unknown;

            IObjectMetadata metadata = GetFileMetaData(path, PropertySets.MediaType);
            if (null != metadata)
            {
                MediaKind kind = UPnPMediaClassToMediaKindConverter.Convert(metadata.GeneralMetadata.GetStringValue(PredefinedPropertyKey.UPnPMediaClass));
                if (kind == MediaKind.Video)
                    type = MediaSourceType.VideoFile;
                else if (kind == MediaKind.Music)
                    type = MediaSourceType.AudioFile;
            }

            return type;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static IObjectMetadata GetFileMetaData(string path,IEnumerable<IPropertyKey> propertiesToRetrieve)
        {
            MediaPath mediaPath = new MediaPath(path, false);
            // The file's last write time from TryGetLastWriteTimeUtc is passed along with the path
            // and keys; exceptions from the provider are not caught and reach the caller.
            IObjectMetadata metadata = SmmHelper.GetInstance().GlobalMetadataProvider.GetMetadata(mediaPath, propertiesToRetrieve, mediaPath.TryGetLastWriteTimeUtc());
            
            return metadata;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static IObjectMetadata GetFileMetaDataAndThumbnail(string path, IEnumerable<IPropertyKey> propertiesToRetrieve, out Bitmap thumbnail)
        {
            IObjectMetadata metadata = null;
            thumbnail = null;

            MediaPath mediaPath = new MediaPath(path, false);
            metadata = SmmHelper.GetInstance().GlobalMetadataProvider
                .GetMetadata(mediaPath, propertiesToRetrieve, mediaPath.TryGetLastWriteTimeUtc());

            // Only the thumbnail step is guarded: if it throws, thumbnail stays null and the
            // metadata already fetched is still returned.
            try
            {
                var thumbnailstream = SmmHelper.GetInstance().GetThumbnailStream(mediaPath);
                if (null != thumbnailstream)
                {
                    // The stream is not disposed here; a GDI+ Bitmap built from a stream needs
                    // that stream to stay open for the Bitmap's lifetime.
                    thumbnail = new Bitmap(thumbnailstream);
                }
            }
            catch (Exception) { }
            
            return metadata;
        }

        /// <summary>
        /// Writes only the general property container and skips the store when it is null; any
        /// exception, including one from a null metaData, is swallowed, so the caller gets no
        /// failure signal.
        /// </summary>
        public static void StoreFileMetaData(string path, IObjectMetadata metaData)
        {
            try
            {
                IMediaPath mediaPath = new MediaPath(path, false);
                if (mediaPath != null)
                {
                    IPropertyContainer generalMetadata = metaData.GeneralMetadata;
                    // Passes new DateTime(), which is DateTime.MinValue, where the readers pass
                    // the file's last write time.
                    if (generalMetadata != null)
                        SmmHelper.GetInstance().GlobalMetadataProvider.StoreMetadata(mediaPath, generalMetadata, new DateTime());
                }
            }
            catch (Exception) { }
        }

        #region NMTTranscoderItemConfigurator Extensions

        /// <summary>
        /// Returns string.Empty when the configurator has no meta information, but null when
        /// GetValue returns anything that is not a string, including null.
        /// </summary>
        public static string GetMetaInfoStringValue(this NMTTranscoderLib.INMTranscoderItemConfigurator configurator, string key)
        {
            var dict = configurator.GetItemMetaInformation();
            if (dict == null)
                return string.Empty;

            return dict.GetValue(key) as string;
        }

        /// <summary>
        /// Convert.ToInt64 turns a null value into 0, parses strings, and throws FormatException or
        /// InvalidCastException for values it cannot convert; missing meta information also gives
        /// 0.
        /// </summary>
        public static long GetMetaInfoLongValue(this NMTTranscoderLib.INMTranscoderItemConfigurator configurator, string key)
        {
            var dict = configurator.GetItemMetaInformation();
            if (dict == null)
                return 0;

            return Convert.ToInt64(dict.GetValue(key));
        }

        /// <summary>
        /// Same pattern as the long reader; Convert.ToInt32 also throws OverflowException for
        /// values outside the int range, e.g. a stored 3000000000.
        /// </summary>
        public static int GetMetaInfoIntValue(this NMTTranscoderLib.INMTranscoderItemConfigurator configurator, string key)
        {
            var dict = configurator.GetItemMetaInformation();
            if (dict == null)
                return 0;

            return Convert.ToInt32(dict.GetValue(key));
        }

        public static double GetMetaInfoDoubleValue(this NMTTranscoderLib.INMTranscoderItemConfigurator configurator, string key)
        {
            var dict = configurator.GetItemMetaInformation();
            if (dict == null)
                return 0;

            return Convert.ToDouble(dict.GetValue(key));
        }

        #endregion


        #region Property sets
        /// <summary>
        /// Fixed key lists, built once when the nested class is first used, for the
        /// propertiesToRetrieve argument of the readers above.
        /// </summary>
        public static class PropertySets
        {
            /// <summary>
            /// Holds just the UPnP media class key, which is all DetermineMediaSourceType needs.
            /// </summary>
            public static readonly IEnumerable<IPropertyKey> MediaType = new List<IPropertyKey> 
                                                                         {
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.UPnPMediaClass),
                                                                         };

            public static readonly IEnumerable<IPropertyKey> General = new List<IPropertyKey> 
                                                                         {
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.ItemUri),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.ReleaseDate),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.DurationExact),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.StreamType),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.Album),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.Creator),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.AlbumArtist),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.Genre),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.TrackNumber),
                                                                         };

            public static readonly IEnumerable<IPropertyKey> Video = new List<IPropertyKey> 
                                                                         {
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.Resolution),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.Resolution),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.Resolution),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.Bitrate),
                                                                         };

            public static readonly IEnumerable<IPropertyKey> Audio = new List<IPropertyKey> 
                                                                         {
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.Bitrate),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.Bitrate),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.SamplingRate),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.NumberOfChannels),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.OriginalAudioTracks),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.OriginalSubTitleTracks),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.Subtitles),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.SubtitlesTrackIndexAndLanguage),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.SubtitlesTrackIndexAndLanguage2),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.SubtitlesTrackIndexAndLanguage3),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.SubtitlesTrackIndexAndLanguage4),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.Protocol),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.StreamFormat),
                                                                             PropertyKeyFactory.Create(PredefinedPropertyKey.ContainerFormat)
                                                                         };
            /// <summary>
            /// Concat is lazy and keeps order, so enumerating All yields the General, then Audio,
            /// then Video keys, with repeated keys left in.
            /// </summary>
            public static readonly IEnumerable<IPropertyKey> All = General.Concat(Audio).Concat(Video);
        }
        #endregion
    }
}
