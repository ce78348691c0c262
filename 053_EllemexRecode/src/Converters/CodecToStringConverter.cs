/*
 * Turns internal codec identifiers into readable codec names for display, and passes through any
 * identifier the table does not know.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;

namespace Ellemex.Recode.Converters
{
    internal class CodecToStringConverter : IValueConverter
    {
        /// <summary>
        /// Keys use the default case-sensitive ordinal comparer, so "mpeg2" is not found and is
        /// returned unchanged.
        /// </summary>
        static Dictionary<string, string> _codecMap = new Dictionary<string, string>
        {
            {"MPEG1", "MPEG-1"},
            {"MPEG2", "MPEG-2"},
            {"MPEG4_P2", "MPEG-4 Part 2"},
            {"MPEG4_H261", "H.261"},
            {"MPEG4_H263", "H.263"},
            {"MPEG4_H264", "H.264/MPEG-4 AVC"},
            {"DIVX", "DivX"},
            {"XVID", "Xvid"},
            {"THEORA", "Theora"},
            {"WMV", "Windows Media Video"},
            {"VC1", "VC-1"},
            {"AMR", "Adaptive Multi-Rate"},
            {"AMR-WB", "Adaptive Multi-Rate Wideband"},
            {"AC3", "Dolby Digital"},
            {"AAC", "Advanced Audio Coding"},
            {"MPEG1_L1", "MPEG-1 Audio Layer I"},
            {"MPEG1_L2", "MPEG-1 Audio Layer II"},
            {"MPEG1_L3", "MPEG-1 Audio Layer III"},
            {"VORBIS", "Vorbis"},
            {"MPEG4_ALS", "MPEG-4 Audio Lossless Coding"},
            {"ALAC", "Apple Lossless"},            
            {"WMA_LL", "WMA lossless"},
            {"VP8", "VP8"},
            {"DTS", "DTS"},
            {"DTS_HD", "DTS-HD"},
            {"DTS_HD_Lossless", "DTS-HD Master Audio"},
            {"MONKEYSAUDIO", "Monkey's Audio"},
        };        
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or non-string values become the empty string, which has no entry and so comes
            // back as "".
            var strName = value as string ?? string.Empty;

            string strCodecName;
            if (false == _codecMap.TryGetValue(strName, out strCodecName))
            {
                // An unknown identifier is shown as it is, e.g. "OPUS" stays "OPUS".
                strCodecName = strName;
            }

            return strCodecName;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
