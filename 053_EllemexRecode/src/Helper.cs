/*
 * Turns metadata property values into display strings and groups the properties into general,
 * video and audio lists. ConvertToString first looks for a converter registered for the property
 * in a static table. Enums without one use a shared enum converter, and other values fall back to
 * culture-aware IFormattable formatting or plain ToString. All converters and arrays are static
 * and shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using Ellemex.Recode.Converters;

namespace
  Ellemex.Recode.Helper.Metadata
{
  public static class Helper
  {
    public static string ConvertToString(object value, Property property)
    {
      string result = string.Empty;

      // A null value gives an empty string, never null.
      if (value != null)
      {
        IValueConverter converter = null;
        if (!_propertyValueConverters.TryGetValue(property, out converter))
        {
          if (value is Enum)
          {
            // An enum whose name is "unknown", compared ignoring case, shows as an empty string;
            // this check only runs when the property has no registered converter.
            if (String.Compare("unknown", value.ToString(), true) == 0)
            {
              return result;
            }
            converter = _enumToStringConverter;
          }
        }

        if (converter != null)
        {
          // Converters get the current culture and no parameter; their result must be a string or
          // null for the cast to succeed.
          result = (string)converter.Convert(value, typeof(string), null, CultureInfo.CurrentCulture);
        }
        else if (value is IFormattable)
        {
          // Formattable values without a registered converter, such as plain numbers, use the
          // current culture, so separators follow the user's locale.
          result = (value as IFormattable).ToString(null, CultureInfo.CurrentCulture);
        }
        else
        {
          result = (value is string) ? (string)value : value.ToString();
        }
      }

      return result;
    }

    #region Global metadata arrays

    public static Property[] GeneralProperties = new Property[] {
      Property.FileName,
      Property.FileSize,
      Property.FileFormat,
      Property.FolderPath,
      Property.LastModified,
      Property.Duration
    };

    public static Property[] VideoProperties = new Property[] {
      Property.VideoCodec,
      Property.VideoBitRate,
      Property.VideoMaxBitrate,
      Property.VideoBitRateMode,
      Property.Resolution,
      Property.FrameRate,
      Property.ScanType,
      Property.AspectRatio,
      Property.PixelAspectRatio
    };

    public static Property[] AudioProperties = new Property[] {
      Property.AudioCodec,
      Property.AudioBitRate,
      Property.AudioMaxBitRate,
      Property.AudioBitRateMode,
      Property.AudioChannels,
      Property.AudioSampleRate,
      Property.Album,
      Property.Artist,
      Property.TrackNumber,
      Property.Genre,
      Property.ProductionYear
    };

    #endregion

    static EnumToStringConverter _enumToStringConverter = new EnumToStringConverter();

    /// <summary>
    /// Keyed by property rather than by value type, so one bitrate converter type serves four
    /// properties and the codec converter both audio and video codecs; properties missing here use
    /// the fallbacks in ConvertToString.
    /// </summary>
    static Dictionary<Property, IValueConverter> _propertyValueConverters = new Dictionary<Property, IValueConverter>()
    {
      {Property.FileSize, new FileSizeToStringConverter()},
      {Property.LastModified, new DateTimeToStringConverter()},
      {Property.Duration, new DurationToStringConverter()},
      {Property.VideoCodec, new CodecToStringConverter()},
      {Property.Resolution, new ResolutionToStringConverter()},
      {Property.FrameRate, new FramerateToStringConverter()},
      {Property.AspectRatio, new AspectRatioToStringConverter()},
      {Property.PixelAspectRatio, new AspectRatioToStringConverter()},
      {Property.VideoBitRate, new BitrateToStringConverter()},
      {Property.VideoMaxBitrate, new BitrateToStringConverter()},
      {Property.AudioCodec, new CodecToStringConverter()},
      {Property.AudioBitRate, new BitrateToStringConverter()},
      {Property.AudioMaxBitRate, new BitrateToStringConverter()},
      {Property.AudioChannels, new AudioChannelsToStringConverter()},
      {Property.AudioSampleRate, new SamplingRateToStringConverter()}
    };
  }
}
