/*
 * Converts between a video bitrate, the frame size and rate, and two quality scales: a
 * per-encoding quality factor, which is bitrate per pixel per frame, and a quality value from 0 to
 * 1. Per-encoding preset tables feed GetQualityFactorForQualityPreset. VideoProperties gathers
 * width, height, framerate and encoding from either a live encoder or a profile with media info.
 * GetBitrateForQualityValue and GetQualityValueForBitrate split the 0..1 scale into thirds. Those
 * thirds map onto the Low, Good and TooHigh bitrate subranges that EncoderQualityRanges builds
 * from the encoder's supported range, and within a subrange each method undoes the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.MediaInfo;
using Ellemex.Recode.JobManager;

namespace Ellemex.Recode.Encoding
{
	/// <summary>
	/// This is a calculation helper class to handle
	/// bitrate &lt;-&gt; resolution &lt;-&gt; framerate &lt;-&gt; quality
	/// relations
	/// </summary>
	public static class EncoderQuality
	{
		public class QualityFactors
		{
			/// <summary>
			/// Indexed by the QualityFactor cast to int, so the array must hold at least four
			/// entries ordered Low, Moderate, Good, VeryGood.
			/// </summary>
			private double[] _qualityFactors;

			public QualityFactors(double[] qualityFactors)
			{
				_qualityFactors = qualityFactors;
			}

			public double this[QualityFactor qualityFactor]
			{
				get
				{
					return _qualityFactors[(int)qualityFactor];
				}
			}

			public double Low
			{
				get
				{
					return this[QualityFactor.Low];
				}
			}

			public double Moderate
			{
				get
				{
					return this[QualityFactor.Moderate];
				}
			}

			public double Good
			{
				get
				{
					return this[QualityFactor.Good];
				}
			}

			public double VeryGood
			{
				get
				{
					return this[QualityFactor.VeryGood];
				}
			}

		}

		public class QualityValues
		{
			public QualityValues(double[] qualityFactors, double thresholdLow, double tresholdTooHigh)
			{
				QualityFactors = new QualityFactors(qualityFactors);
				ThresholdLow = thresholdLow;
				ThresholdTooHigh = tresholdTooHigh;

			}

			public QualityFactors QualityFactors { get; private set; }

			public double ThresholdLow { get; private set; }
			public double ThresholdTooHigh { get; private set; }
		}

		/// <summary>
		/// Each array lists factors in QualityFactor order; an encoding missing from this map makes
		/// GetQualityFactorForQualityPreset throw.
		/// </summary>
		public static readonly Dictionary<VideoEncoding, QualityValues> EncodingQualityMap =
			new Dictionary<VideoEncoding, QualityValues>
			{
					{VideoEncoding.eAVCAAC_MP3, new QualityValues(new double[]{0.2, 0.22, 0.26, 0.40}, 0.21, 0.42) },
					{VideoEncoding.eHEVCAAC_MP3, new QualityValues(new double[]{0.06, 0.10, 0.18, 0.24}, 0.07, 0.25) },
					{VideoEncoding.eMPEG2AC3_BD_10Mbps, new QualityValues(new double[]{0.34, 0.4, 0.64, 0.78}, 0.35, 0.8) },
					{VideoEncoding.eAVCMP3_Stereo, new QualityValues(new double[]{0.09, 0.15, 0.22, 0.28}, 0.10, 0.30) },
					{VideoEncoding.eVP8AAC_MP3, new QualityValues(new double[]{0.13, 0.17, 0.24, 0.30}, 0.15, 0.33) },
					{VideoEncoding.eMPEG4ASPMP3, new QualityValues(new double[]{0.13, 0.17, 0.24, 0.30}, 0.15, 0.33) },
			};

		public enum QualityFactor
		{
			Low,
			Moderate,
			Good,
			VeryGood,
			/// <summary>
			/// Default shares the value of Good, so it reads the third array entry.
			/// </summary>
			Default = Good
		}

		public static readonly Dictionary<QualityFactor, double> EncodingVBRQualityMap =
			new Dictionary<QualityFactor, double>
			{
					{QualityFactor.Low, 0.2 },
					{QualityFactor.Moderate, 0.5 },
					{QualityFactor.Good, 0.6 },
					{QualityFactor.VeryGood, 0.8 },
			};

		/// <summary>
		/// Looks up the encoding, then picks the factor matching the preset; an unlisted encoding
		/// or any preset other than the four named ones throws ArgumentException.
		/// </summary>
		public static double GetQualityFactorForQualityPreset(VideoEncoding encoding, OutputSizeTypes quality)
		{
			double qualityFactor = 0;
			QualityValues values;

			if (EncodingQualityMap.TryGetValue(encoding, out values))
			{
				switch (quality)
				{
					case OutputSizeTypes.Low:
						qualityFactor = values.QualityFactors.Low;
						break;
					case OutputSizeTypes.Moderate:
						qualityFactor = values.QualityFactors.Moderate;
						break;
					case OutputSizeTypes.Good:
						qualityFactor = values.QualityFactors.Good;
						break;
					case OutputSizeTypes.VeryGood:
						qualityFactor = values.QualityFactors.VeryGood;
						break;
					default:
						throw new ArgumentException("Invalid quality");
				}
			}
			else
			{
				throw new ArgumentException("Invalid encoding");
			}

			return qualityFactor;
		}


		public class VideoProperties
		{
			public VideoProperties(IVideoEncoder encoder)
			{
				var framerate = encoder.Framerate;
				// Unsupported properties become 0, and an unknown or unsupported encoding falls
				// back to eAVCMP3_Stereo.
				Framerate = framerate.IsSupported ? framerate.Value : 0;
				var width = encoder.Width;
				Width = width.IsSupported ? width.Value : 0;
				var height = encoder.Height;
				Height = height.IsSupported ? height.Value : 0;
				var encoding = encoder.Encoding;
				Encoding = (encoding.IsSupported && encoding.Value != VideoEncoding.Unknown)
					? encoding.Value : VideoEncoding.eAVCMP3_Stereo;
			}

			public VideoProperties(RecodeBaseProfile profile, IMediaInfo mediaInfo)
			{
                if (profile.FrameRateID.ID == FrameRate.KeepOriginal && mediaInfo != null)
                {
                    Framerate = (mediaInfo as IVideoMediaInfo).FrameRate;
                }
                else
                {
                    // NumValue is divided by 1000, so 25000 gives a framerate of 25.0.
                    Framerate = (double)profile.FrameRateID.NumValue / 1000.0;
                }

                // A non-positive framerate is clamped to 1.0 so later divisions by Framerate never
                // divide by zero.
                if (Framerate <= 0.0)
                {
                    Framerate = 1.0;
                }


				Width = profile.ResolutionX;
				Height = profile.ResolutionY;

				this.Encoding = (profile.VideoFormatID.ID != VideoEncoding.Unknown)
					? profile.VideoFormatID.ID : VideoEncoding.eAVCMP3_Stereo;
			}

			public double Framerate { get; set; }
			public int Width { get; set; }
			public int Height { get; set; }
			public VideoEncoding Encoding { get; set; }
		}

		/// <summary>
		/// Inverse of GetBitrateForQualityFactor: the bitrate divided in turn by width, height and
		/// framerate.
		/// </summary>
		public static double GetQualityFactorForBitrate(VideoProperties video, int bitrate)
		{
			double qualityFactor = ((double)bitrate) / video.Width / video.Height / video.Framerate;
			return qualityFactor;
		}

		public static int GetBitrateForQualityFactor(VideoProperties video, double qualityFactor)
		{
			// For 1920x1080 at 25 with factor 0.2: 0.2 * 1920 * 1080 * 25 = 10,368,000; the cast
			// truncates any fraction.
			int bitrate = (int)(qualityFactor * video.Width * video.Height * video.Framerate);
			return bitrate;
		}

		public static int GetBitrateForQualityValue(EncoderQuality.VideoProperties video,
			IEncoderProperty<int> videoBitrate,
			double qualityValue)
		{
			// Returns 0 when the bitrate property is unsupported or has no range to split.
			if (!videoBitrate.IsSupported || videoBitrate.SupportedRange == null)
			{
				return 0;
			}

			var qualityRanges = EncoderQualityRanges.GetBitrateQualityRanges(
				video, videoBitrate.SupportedRange.Min, videoBitrate.SupportedRange.Max);

			// Stays the result, before step rounding, if none of the three subranges exists.
			int bitrate = videoBitrate.Value;

			// Each third of the 0..1 scale is stretched linearly over its subrange. If TooHigh is
			// absent, a value above 2/3 reaches the Good branch, where the fraction exceeds 1 and
			// the result lies above Good.Max.
			if ((qualityValue > (2.0 / 3.0)) && qualityRanges.Subranges.ContainsKey(EncoderQualityRanges.QualityRange.TooHigh))
			{
				var tooHighSubrange = qualityRanges.Subranges[EncoderQualityRanges.QualityRange.TooHigh];
				bitrate = (int)((tooHighSubrange.Max-tooHighSubrange.Min) * ((qualityValue - (2.0 / 3.0)) / (1.0 / 3.0)))
					+ tooHighSubrange.Min;
			}
			else if ((qualityValue > (1.0 / 3.0)) && qualityRanges.Subranges.ContainsKey(EncoderQualityRanges.QualityRange.Good))
			{
				var goodSubrange = qualityRanges.Subranges[EncoderQualityRanges.QualityRange.Good];
				// Example: value 0.5 with Good 2000..4000 gives 2000 * 0.5 + 2000 = 3000.
				bitrate = (int)((goodSubrange.Max - goodSubrange.Min) * ((qualityValue - (1.0 / 3.0)) / (1.0 / 3.0)))
					+ goodSubrange.Min;
			}
			else if (qualityRanges.Subranges.ContainsKey(EncoderQualityRanges.QualityRange.Low))
			{
				var lowSubrange = qualityRanges.Subranges[EncoderQualityRanges.QualityRange.Low];
				bitrate = (int)((lowSubrange.Max - lowSubrange.Min) * (qualityValue / (1.0 / 3.0)))
				 + lowSubrange.Min;
			}

			// Rounds to the nearest multiple of Step by adding half a step before integer
			// division; with Step 500, 3100 becomes 3000 and 3300 becomes 3500.
			bitrate = (bitrate + videoBitrate.SupportedRange.Step / 2) / videoBitrate.SupportedRange.Step * videoBitrate.SupportedRange.Step;

			return bitrate;
		}

		public static double GetQualityValueForBitrate(EncoderQuality.VideoProperties video,
			int bitrate,
			IEncoderProperty<int> videoBitrate)
		{
			if (!videoBitrate.IsSupported || videoBitrate.SupportedRange == null)
			{
				return 0;
			}

			var qualityRanges = EncoderQualityRanges.GetBitrateQualityRanges(video, videoBitrate.SupportedRange.Min, videoBitrate.SupportedRange.Max);

			double qualityValue;

			// The first subrange containing the bitrate decides the result; a bitrate in none of
			// them yields 0.
			foreach (var qualityRange in qualityRanges.Subranges)
			{
				if (qualityRange.Value.Contains(bitrate))
				{
					switch (qualityRange.Key)
					{
						case EncoderQualityRanges.QualityRange.Low:
							qualityValue = ((double)bitrate - qualityRange.Value.Min) * (1.0 / 3.0) / (qualityRange.Value.Max - qualityRange.Value.Min);
							break;
						case EncoderQualityRanges.QualityRange.Good:
							// Example: 3000 in Good 2000..4000 gives 1000 / 2000 / 3 + 1/3 = 0.5,
							// matching the forward mapping.
							qualityValue = ((double)bitrate - qualityRange.Value.Min) * (1.0 / 3.0) / (qualityRange.Value.Max - qualityRange.Value.Min) + 1.0 / 3.0;
							break;
						case EncoderQualityRanges.QualityRange.TooHigh:
							qualityValue = ((double)bitrate - qualityRange.Value.Min) * (1.0 / 3.0) / (qualityRange.Value.Max - qualityRange.Value.Min) + 2.0 / 3.0;
							break;
						default:
							// Other range kinds are skipped and the search goes on.
							continue;
					}

					return qualityValue;
				}
			}
			return 0;
		}
	}
}
