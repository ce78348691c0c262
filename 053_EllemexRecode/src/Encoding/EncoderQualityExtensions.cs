/*
 * Extension methods that read and set an encoder's video bitrate through the EncoderQuality
 * scales. Each builds a fresh VideoProperties from the encoder's current width, height, framerate
 * and encoding.
 */
using System.Text;
using Ellemex.Recode.CommonContracts.Encoding;

namespace Ellemex.Recode.Encoding
{
	public static class EncoderQualityExtensions
	{
		public static double GetQualityValue(this IEncoder encoder)
		{
			var videoBitrate = encoder.Video.Bitrate;
			if (videoBitrate.IsSupported)
			{
				// Reads the current bitrate back as a 0..1 quality value; an unsupported bitrate
				// gives 0.
				return EncoderQuality.GetQualityValueForBitrate(new EncoderQuality.VideoProperties(encoder.Video), videoBitrate.Value, videoBitrate);
			}
			return 0;
		}

		public static void SetQualityValue(this IEncoder encoder, double qualityValue)
		{
			var videoBitrate = encoder.Video.Bitrate;
			if (videoBitrate.IsSupported)
			{
				videoBitrate.SetValueIfSupported(EncoderQuality.GetBitrateForQualityValue(new EncoderQuality.VideoProperties(encoder.Video), videoBitrate, qualityValue));
			}
		}

		public static void SetQualityFactor(this IEncoder encoder, double qualityFactor)
		{
			// Unlike the other two methods, this one does not check IsSupported and passes the
			// computed bitrate straight to NumericPropertiesHelper.SetBestMatchingSupportedValue.
			int bitrate = EncoderQuality.GetBitrateForQualityFactor(new EncoderQuality.VideoProperties(encoder.Video), qualityFactor);
			NumericPropertiesHelper.SetBestMatchingSupportedValue(encoder.Video.Bitrate, bitrate);
		}
	}
}
