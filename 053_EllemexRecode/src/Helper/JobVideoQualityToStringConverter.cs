using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Windows.Data;

using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Converters;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// This converter is used to get the job's video quality value as a string that will be displayed in the description element of the job view.
    /// </summary>
    public class JobVideoQualityToStringConverter : IValueConverter
    {
        #region IValueConverter Members
        /// <summary>
        /// Converts the given input to string.
        /// </summary>
        /// <param name="value">A <see cref="MediaContentJobVM"/>. <see cref="MediaContentJobVM.Encoder"/> and <see cref="MediaContentJobVM.MediaSource"/>.</param>
        /// <param name="targetType">This parameter is unused.</param>
        /// <param name="parameter">This parameter is unused.</param>
        /// <param name="culture">This parameter is unused.</param>
        /// <returns>Encoder.Video.Quality.Value if <see cref="MediaContentJobVM.OutputIsDVD"/> == false and Encoder.Video.Quality.Value is supported;
        /// MediaSource.CompressionRatio.This value always converted to percent value if <see cref="MediaContentJobVM.OutputIsDVD"/> == true and <see cref="MediaContentJobVM.MediaSource"/> is <see cref="ICompressableItem"/>;
        /// else <see cref="string.Empty"/>.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Every early exit and every unmatched branch returns this empty string, never null.
            var result = string.Empty;
            if (value == null)
            {
                return result;
            }

            // Only string targets are served; any other target type gets an empty string.
            if (targetType != typeof(string))
            {
                return result;
            }

            var job = value as MediaContentJobVM;
            if (job == null)
            {
                return result;
            }

            // A job without an encoder leaves @default null, which skips both the quality and
            // bitrate texts below.
            var @default = job.Encoder != null ? job.Encoder.Default : null;

            if (!job.OutputIsDVD)
            {
                // CurrentBaseProfileInfo is dereferenced without a check, so a non-DVD job must
                // always have a profile.
                var bitrateMode = job.CurrentBaseProfileInfo.VideoBitRateModeID.ID;
                // Without a bitrate mode the quality number is shown instead, with up to two
                // decimals, e.g. 23.5 stays "23.5" and 20 becomes "20".
                if (bitrateMode == BitrateMode.Unknown)
                {
                    if (@default != null && @default.Video.Quality.IsSupported)
                    {
                        result = string.Format("{0:0.##}", @default.Video.Quality.Value);
                    }
                }
                else if (@default != null && @default.Video.Bitrate.IsSupported)
                {
                    // Text becomes "<mode description>, <bitrate>", with the bitrate formatted by
                    // BitrateToStringConverter in the binding culture.
                    result = bitrateMode.GetLocalizedDescription();
                    result = result + ", ";
                    var converter = new BitrateToStringConverter();
                    result = result + (string)converter.Convert(@default.Video.Bitrate.Value, typeof(string), null, culture);
                }
            }
            else
            {
                if (job.MediaSource is ICompressableItem)
                {
                    // P0 multiplies by 100 and rounds to a whole percent in the current culture,
                    // e.g. a ratio of 0.853 shows as "85 %" or "85%".
                    result = string.Format("{0:P0}", (job.MediaSource as ICompressableItem).CompressionRatio);
                }
            }

            return result;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
