/*
 * Maps a metadata Property value to its localized label. It looks up the resource key for the
 * property in a fixed table, then loads the text through StringLoader. Properties missing from the
 * table, and values that are not a Property, give an empty string instead of an exception.
 */
using System;
using System.Windows.Data;
using Ellemex.Recode.Helper.Metadata;
using System.Collections.Generic;
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Converters
{
    class MetadataPropertyToStringConverter : IValueConverter
    {
        /// <summary>
        /// Static and shared by every converter instance, and only read, never changed. A Property
        /// without an entry here is shown with an empty label.
        /// </summary>
        private static Dictionary<Property, string> _dictionary = new Dictionary<Property, string>()
            {
                { Property.FileName,                    "idsFileName" },
                { Property.FileSize,                    "idsFileSize" },
                { Property.FileFormat,                  "idsFileFormat" },
                { Property.FolderPath,                  "idsFolderPath" },
                { Property.LastModified,                "idsLastModified" },
                { Property.Duration,                    "idsDurationLabel" },
                { Property.VideoCodec,                  "idsProfileDescriptionVideo" },
                { Property.VideoBitRate,                "idsVideoBitrate" },
                { Property.VideoMaxBitrate,             "idsVideoMaxBitrate" },
                { Property.VideoBitRateMode,            "idsVideoBitrateMode" },
                { Property.Resolution,                  "idsResolution" },
                { Property.FrameRate,                   "idsFrameRate" },
                { Property.ScanType,                    "idsScanType" },
                { Property.AspectRatio,                 "idsAspectRatio" },
                { Property.PixelAspectRatio,            "idsPixelAspectRatio" },
                { Property.AudioCodec,                  "idsProfileDescriptionAudio" },
                { Property.AudioBitRate,                "idsAudioBitrate" },
                { Property.AudioMaxBitRate,             "idsAudioMaxBitrate" },
                { Property.AudioBitRateMode,            "idsAudioBitrateMode" },
                { Property.AudioChannels,               "idsAudioChannels" },
                { Property.AudioSampleRate,             "idsSamplingRateLabel" },
                { Property.Album,                       "idsAlbumLabel" },
                { Property.Artist,                      "idsArtistLabel" },
                { Property.TrackNumber,                 "idsTrackNumber" },
                { Property.Genre,                       "idsGenre" },
                { Property.ProductionYear,              "idsProductionYear" }
            };

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Empty is the result for unmapped properties and for any exception.
            string result = string.Empty;
            try
            {
               string str = string.Empty;
               // Unboxing throws for a null or non-Property value; the exception is caught below,
               // leaving the result empty.
               if(_dictionary.TryGetValue((Property)value, out str))
               {
                   // The result is whatever StringLoader returns for the key, e.g. the localized
                   // text for "idsFileName".
                   result = StringLoader.LoadString(str);
               }
            }
            catch(Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Converts a value back
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, 
                                  System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
