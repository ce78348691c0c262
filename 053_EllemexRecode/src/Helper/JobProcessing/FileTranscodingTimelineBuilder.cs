/*
 * Builds a timeline XML document that describes one or more media files, then hands it to a
 * transcoder. TimelineHelpers makes the individual Value, Property, Effect and Source elements.
 * FileTranscodingTimelineBuilder owns the document, creates the video and audio groups on first
 * need and appends sources to their tracks. Each AddMediaSource call places its streams after
 * those of earlier calls by advancing a running offset, so files follow one another in call order.
 * AttachToTranscoder serializes the document as it stands when called, so it belongs after the
 * sources have been added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;
using Ellemex.Recode.JobManager;
using Ellemex.Recode.ViewModels;
using NMTTranscoderLib;
using System.Runtime.InteropServices.ComTypes;

namespace Ellemex.Recode.Helper.JobProcessing
{
	internal static class TimelineHelpers
	{
		/// <summary>
		/// Metadata keys passed to MetadataHelper.GetFileMetaData. AddMediaSource reads these per
		/// stream: duration, stream type and resolution. A new per-stream read needs its key added
		/// here.
		/// </summary>
		public static readonly IEnumerable<IPropertyKey> PropertyKeys = new List<IPropertyKey>()
		{
			PropertyKeyFactory.Create(PredefinedPropertyKey.DurationExact),
			PropertyKeyFactory.Create(PredefinedPropertyKey.StreamType),
			PropertyKeyFactory.Create(PredefinedPropertyKey.Resolution)
		};

		/// <summary>
		/// Builds a typed Value element whose text is the given value. When readOnly is false, the
		/// conditional yields null, which LINQ to XML skips, so the readOnly attribute is left out
		/// rather than written as 0.
		/// </summary>
		public static XElement CreateXmlValue(string type, string name, string value, bool readOnly = false)
		{
			return new XElement("Value",
				new XAttribute("type", type),
				new XAttribute("name", name),
				readOnly ? new XAttribute("readOnly", "1") : null,
				new XText(value));
		}

		/// <summary>
		/// Wraps the given Value elements in a Property with linear interpolation. The index
		/// becomes the idx attribute, which is the property's position inside its PropertySet.
		/// </summary>
		public static XElement CreateXmlProperty(string name, string type, int index, params XElement[] values)
		{
			return new XElement("Property",
				new XAttribute("name", name),
				new XAttribute("interp", "Linear"),
				new XAttribute("type", type),
				new XAttribute("idx", index.ToString()),
				values);
		}

		/// <summary>
		/// Wraps properties in a DynamicPropSets block numbered by index, holding a single
		/// DynamicPropSet at position 0 that contains all the given properties.
		/// </summary>
		public static XElement CreateXmlDynamicPropSets(int index, params XElement[] properties)
		{
			return new XElement("DynamicPropSets",
				new XAttribute("idx", index.ToString()),
				new XElement("DynamicPropSet",
					new XAttribute("position", "0"),
					new XElement("PropertySet", properties)));
		}

		/// <summary>
		/// Turns a crop given as fractions of the frame into the Position and Scale values of an
		/// Effect spanning timelineTime; anchor, angle and opacity are fixed. Example: Left 0.2 and
		/// Right 0 give valueX = 0.5 - 0.5/0.8 + 0.5/1 = 0.375 and Scale X = 100/0.8 = 125. Equal
		/// crops on both sides, such as 0.1 and 0.1, cancel in the position term, leaving valueX at
		/// 0.5 with Scale X at 125.
		/// </summary>
		public static XElement CreateCroppingEffect(CropRectD crop, TimeReference timelineTime)
		{
			double validatedValueX = 0.5 - 0.5 / (1.0 - crop.Left) + 0.5 / (1.0 - crop.Right);
			double validatedValueY = 0.5 - 0.5 / (1.0 - crop.Top) + 0.5 / (1.0 - crop.Bottom);

			// Scale is a percentage: the kept fraction of width or height stretched back to full
			// size, so keeping 80% of the width gives 125.
			double validatedScaleX = 100.0 / (1.0 - crop.Left - crop.Right);
			double validatedScaleY = 100.0 / (1.0 - crop.Top - crop.Bottom);

			// Invariant culture keeps the decimal separator as '.' in the written doubles,
			// whatever the user's locale.
			return new XElement("Effect",
							new XAttribute("prio", "0"),
							new XAttribute("GUID", "{52F11589-C16B-4465-A33A-930F55F9C8B4}"),
							new XAttribute("start", timelineTime.StartTime.ToString()),
							new XAttribute("stop", timelineTime.StopTime.ToString()),
							new XElement("PropConfig",
								CreateXmlDynamicPropSets(0,
									CreateXmlProperty("Anchor Point", "Position", 0,
										CreateXmlValue("DOUBLE", "valueX", "0.5"),
										CreateXmlValue("DOUBLE", "valueY", "0.5"))),
								CreateXmlDynamicPropSets(1,
									CreateXmlProperty("Position", "Position", 0,
										CreateXmlValue("DOUBLE", "valueX", validatedValueX.ToString(CultureInfo.InvariantCulture)),
										CreateXmlValue("DOUBLE", "valueY", validatedValueY.ToString(CultureInfo.InvariantCulture)))),
								CreateXmlDynamicPropSets(2,
									CreateXmlProperty("Scale X", "Double", 0,
										CreateXmlValue("DOUBLE", "fValue", validatedScaleX.ToString(CultureInfo.InvariantCulture)),
										CreateXmlValue("DOUBLE", "minValue", "0", true),
										CreateXmlValue("DOUBLE", "maxValue", "600", true)),
									CreateXmlProperty("Scale Y", "Double", 1,
										CreateXmlValue("DOUBLE", "fValue", validatedScaleY.ToString(CultureInfo.InvariantCulture)),
										CreateXmlValue("DOUBLE", "minValue", "0", true),
										CreateXmlValue("DOUBLE", "maxValue", "600", true))),
								CreateXmlDynamicPropSets(3,
									CreateXmlProperty("Angle(degree)", "Double", 0,
										CreateXmlValue("DOUBLE", "fValue", "0"),
										CreateXmlValue("DOUBLE", "minValue", "-9999", true),
										CreateXmlValue("DOUBLE", "maxValue", "9999", true))),
								CreateXmlDynamicPropSets(4,
									CreateXmlProperty("Opacity", "Long", 0,
										CreateXmlValue("LONG", "lValue", "100"),
										CreateXmlValue("LONG", "minValue", "0", true),
										CreateXmlValue("LONG", "maxValue", "100", true),
										CreateXmlValue("LONG", "valueStep", "1", true)))));
		}

		/// <summary>
		/// Describes one stream of a file as a Source. The start and stop attributes place it on
		/// the timeline, mStart and mStop select the portion of the media file, and idx picks the
		/// stream by its index within the file.
		/// </summary>
		public static XElement CreateXmlSource(string path, int streamIndex, TimeReference timelineTime,
			TimeReference mediaTime)
		{
			return new XElement("Source",
				new XAttribute("start", timelineTime.StartTime.ToString()),
				new XAttribute("stop", timelineTime.StopTime.ToString()),
				new XElement("Content",
					new XAttribute("desc", "File Content"),
					new XAttribute("type", "File"),
					new XElement("MediaFileConfig",
						new XAttribute("name", path),
						new XAttribute("idx", streamIndex.ToString()),
						new XAttribute("mStart", mediaTime.StartTime.ToString()),
						new XAttribute("mStop", mediaTime.StopTime.ToString()))));
		}
	}

    internal class FileTranscodingTimelineBuilder
    {
		/// <summary>
		/// The document being built; _rootElement is its Timeline element, to which the groups are
		/// added.
		/// </summary>
		protected XDocument _timelineXml;
		/// <summary>
		/// Timeline position where the next AddMediaSource call starts its sources; each call
		/// advances it by the longest stream it handled.
		/// </summary>
		protected TimeSpan _offset;
		/// <summary>
		/// Track elements of the video and audio groups. Each stays null until the first stream of
		/// that kind arrives, which is what keeps each group from being created twice.
		/// </summary>
		protected XElement _videoTrack;
		protected XElement _audioTrack;
		protected XElement _rootElement;

		public FileTranscodingTimelineBuilder()
		{
			_videoTrack = null;
			_audioTrack = null;
			_offset = new TimeSpan(0);
			// The assignment inside the constructor call keeps a reference to the Timeline
			// element, so groups can be appended later without searching the document.
			_timelineXml = new XDocument(
				new XDeclaration("1.0", "UTF-8", "yes"),
				_rootElement =
				new XElement("Timeline",
					new XAttribute("creator", "Timeline Persistence"),
					new XAttribute("version", "0.9.0.0")));
		}

		/// <summary>
		/// Returns false only when transcoder is null. Otherwise it serializes the current
		/// document, passes it to the source's timeline configurator and returns true.
		/// </summary>
		public bool AttachToTranscoder(INMTranscoder transcoder)
		{
			if (transcoder != null)
			{
				// Output is tab-indented and written without a byte order mark.
				var settings = new XmlWriterSettings();
				settings.Encoding = new UTF8Encoding(false, false);
				settings.Indent = true;
				settings.IndentChars = "\t";

				StringBuilder timelineXml = new StringBuilder();
	
				var writer = XmlWriter.Create(timelineXml, settings);
				_timelineXml.Save(writer);
				writer.Close();

				INMTranscoderSource source = transcoder.GetTranscoderSource();

				const string timelineConfigId = "NMT.Configurator.Source.Timeline..{EEFF1FFA-B69B-4420-ADC9-BAA3DA0213BF}";
				INMTranscoderConfiguratorTimeline configurator = source.GetSourceConfigurator(timelineConfigId) as INMTranscoderConfiguratorTimeline;
				using (var stream = new Ellemex.Framework.GlobalThumbnailProvider.StreamAdapter(new MemoryStream(), true))
				{
					// The XML text is encoded as UTF-8, so a file path outside ASCII stays as it is.
					UTF8Encoding encoding = new UTF8Encoding(false);
					byte[] bytes = encoding.GetBytes(timelineXml.ToString());
					stream.OriginalStream.Write(bytes, 0, bytes.GetLength(0));
					// Rewinds the memory stream so the configurator reads the XML from its first
					// byte rather than from the end where writing stopped.
					stream.OriginalStream.Seek(0, SeekOrigin.Begin);
					int index = configurator.GetTimelineCount();
					configurator.AddTimeline(index - 1, stream);
				}

				return true;
			}
			return false;
		}

		/// <summary>
		/// Adds the Video group with its output settings and an empty track, storing that track in
		/// _videoTrack. When the profile keeps the original rate, the frame rate comes from the
		/// source media, or stays at 30 if no video info exists. Otherwise it is the profile value
		/// in thousandths, e.g. 29970 becomes 29.97.
		/// </summary>
		protected void CreateVideoGroup(MediaContentJobVM videoJob)
		{
			double frameRate = 30;
			if (videoJob.CurrentBaseProfileInfo.FrameRateID.ID == Ellemex.Recode.CommonContracts.Encoding.FrameRate.KeepOriginal)
			{
				Ellemex.Recode.MediaInfo.IVideoMediaInfo videoInfo = videoJob.MediaInfo as Ellemex.Recode.MediaInfo.IVideoMediaInfo;
				if (videoInfo != null)
					frameRate = videoInfo.FrameRate;
			}
			else
			{
				frameRate = (double)videoJob.CurrentBaseProfileInfo.FrameRateID.NumValue / 1000;
			}

			// frameDura is ten million divided by the frame rate, truncated: 25 fps gives 400000
			// and 29.97 gives 333667. A rate of 0 is treated as 1.
			_rootElement.Add(
				new XElement("Group",
					new XAttribute("type", "Video"),
					new XElement("VideoOutput", 
						new XAttribute("width", videoJob.CurrentBaseProfileInfo.ResolutionX.ToString()),
						new XAttribute("height", videoJob.CurrentBaseProfileInfo.ResolutionY.ToString()),
						new XAttribute("frameDura", ((long)(10000000.0 / (frameRate == 0 ? 1.0 : frameRate))).ToString()),
						new XAttribute("aspectRatio", "Custom"),
						new XAttribute("colorSpace", "RGB32"),
						new XAttribute("previewQuality", "low")),
					new XElement("VTrack",
						new XAttribute("visible", "1"),
						_videoTrack = new XElement("Track",
							new XAttribute("mix", "0"),
							new XAttribute("standalone", "0")))));
		}

		/// <summary>
		/// Adds the Audio group and stores its track in _audioTrack. Each output setting comes from
		/// the job's first audio encoder when that encoder exists and supports it. Otherwise each
		/// falls back on its own to 48000 Hz, 2 channels or 16 bits.
		/// </summary>
		private void CreateAudioGroup(MediaContentJobVM videoJob)
		{
			Ellemex.Recode.CommonContracts.Encoding.IAudioEncoder audioEncoder = videoJob.Encoder != null ? videoJob.Encoder.Default.FirstAudio : null;

			int samplingRate = (audioEncoder != null && audioEncoder.SampleRate.IsSupported) ? (int) audioEncoder.SampleRate.Value : 48000;
			int channels = (audioEncoder != null && audioEncoder.Channels.IsSupported) ? (int) audioEncoder.Channels.Value : 2;
			int sampleBits = (audioEncoder != null && audioEncoder.BitsPerSample.IsSupported) ? audioEncoder.BitsPerSample.Value : 16;

			_rootElement.Add(
				new XElement("Group",
					new XAttribute("type", "Audio"),
					new XElement("AudioOutput",
						new XAttribute("samplingRate", samplingRate.ToString()),
						new XAttribute("sampleBits", sampleBits.ToString()),
						new XAttribute("channels", channels.ToString())),
					new XElement("VTrack",
						new XAttribute("visible", "1"),
						_audioTrack = new XElement("Track",
							new XAttribute("mix", "0"),
							new XAttribute("standalone", "0")))));
		}

		/// <summary>
		/// Appends the first enabled video stream and the first enabled audio stream of the job's
		/// source file at the current offset, then moves the offset past the longest video or audio
		/// stream seen. Returns false only for a null job. When no metadata can be read, it returns
		/// true and leaves the document and offset unchanged.
		/// </summary>
		public bool AddMediaSource(MediaContentJobVM videoJob)
		{
			if (videoJob == null)
				return false;

			var metadata = Ellemex.Recode.Helper.MetadataHelper.GetFileMetaData(videoJob.Job.MediaSourcePath, TimelineHelpers.PropertyKeys);

			if (metadata != null)
			{
				// Trim and crop come from the root title item. Without that item, both trim values
				// are zero ticks and no crop is applied.
				var job = videoJob.Job.AllJobMediaSourceItems.Where(a => a.UniqueID == Ellemex.Recode.Encoding.PttFileMediaSource.RootTitleName + "0").FirstOrDefault();
				var trimStart = job == null ? new TimeSpan(0) : job.Trim.Start;
				var trimEnd = job == null ? new TimeSpan(0) : job.Trim.End;

				// Only enabled stream items are used, ordered by Index, so the first video and
				// audio streams found are those with the lowest Index.
				var allJobs = videoJob.Job.AllJobMediaSourceItems.Where(a => a.Enabled && a.UniqueID.StartsWith("Stream")).OrderBy(a => a.Index);
				TimeSpan maxDuration = new TimeSpan(0);

				bool isVideoAdded = false, isAudioAdded = false;

				foreach (var item in allJobs)
				{
					int index;
					// The index follows the 'Stream' prefix, e.g. 'Stream2' refers to metadata
					// stream 2. Names that do not parse, or that point at or past the file's
					// stream count, are skipped.
					if (!int.TryParse(item.UniqueID.Substring("Stream".Length), out index) || index >= metadata.StreamCount)
					{
						continue;
					}

					var streamMetadata = metadata.GetStreamMetadata(index);

					// DurationExact is multiplied by 1000 and rounded up to whole milliseconds,
					// e.g. 12.3456 becomes 12346 ms.
					long duration = (long)Math.Ceiling(1000 * (streamMetadata.GetDoubleValue(PredefinedPropertyKey.DurationExact)));
					// A trim end of -1 tick selects the stream's own duration. The media range
					// runs from trimStart to relativeEnd, and the timeline range has the same
					// length starting at _offset. Example: offset 10 s with trim 2 s to 7 s places
					// media 2–7 s at 10–15 s on the timeline.
					TimeSpan relativeEnd = trimEnd != new TimeSpan(-1) ? trimEnd : TimeSpan.FromMilliseconds(duration);
					TimeSpan relativeElapsed = relativeEnd - trimStart;

					var mediaTime = new TimeReference(trimStart, relativeEnd);
					var timelineTime = new TimeReference(_offset, _offset + relativeElapsed);

					switch (streamMetadata.GetStringValue(PredefinedPropertyKey.StreamType))
					{
						case "VIDEO":
							if (!isVideoAdded)
							{
								CropRectD cropRect = null;
								// The crop is held in pixels and divided by the stream's
								// resolution, e.g. 64 px off a 1280-wide frame gives 0.05. A zero
								// dimension, or any exception while reading the resolution, leaves
								// the video uncropped.
								if (job != null && job.Crop != null && !job.Crop.IsEmpty)
								{
									try
									{
										var dimension = streamMetadata.GetDimension(PropertyKeyFactory.Create(PredefinedPropertyKey.Resolution));
										if (dimension.Height != 0 && dimension.Width != 0)
										{
											cropRect = new CropRectD()
											{
												Left = (double)job.Crop.Left / (double)dimension.Width,
												Top = (double)job.Crop.Top / (double)dimension.Height,
												Right = (double)job.Crop.Right / (double)dimension.Width,
												Bottom = (double)job.Crop.Bottom / (double)dimension.Height,
											};
										}
									}
									catch (Exception) { }
								}

								// The group is created once per builder, not per call, so later
								// files share the same track.
								if (_videoTrack == null)
									CreateVideoGroup(videoJob);

								XElement xs = TimelineHelpers.CreateXmlSource(videoJob.Job.MediaSourcePath, index, timelineTime, mediaTime);
								_videoTrack.Add(xs);

								// The crop effect follows its source in the track and spans the
								// same timeline range.
								if (cropRect != null)
								{
									_videoTrack.Add(TimelineHelpers.CreateCroppingEffect(cropRect, timelineTime));
								}
							}
							// Set even when the stream was not added, so at most one video stream
							// per call reaches the track.
							isVideoAdded = true;
							break;
						case "AUDIO" :
							if (!isAudioAdded)
							{
								if (_audioTrack == null)
									CreateAudioGroup(videoJob);
								_audioTrack.Add(TimelineHelpers.CreateXmlSource(videoJob.Job.MediaSourcePath, index, timelineTime, mediaTime));
							}
							isAudioAdded = true;
							break;
						// Other stream types skip the duration update below, so they never extend
						// the offset.
						default: continue;
					}

					if (relativeElapsed > maxDuration)
					{
						maxDuration = relativeElapsed;
					}
				}
				
				// Advancing by the longest stream makes the next file start after every video and
				// audio stream of this one has ended.
				_offset += maxDuration;
			}

			return true;
		}
    }
}
