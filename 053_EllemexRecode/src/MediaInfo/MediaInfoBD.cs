/*
 * Describes a media source whose local path is a directory, doing all the work in the constructor.
 * It takes the first child of the source, descending one level through a multi-angle title, then
 * folds its audio streams into the highest channel count, sample rate and bit rate plus a combined
 * codec string, and copies video details from the first PttBdVideoStream. Duration comes from the
 * source, and name, folder, size and modification time from the local path. GetPropertyValues runs
 * last so the snapshot holds every value set here.
 */
namespace Ellemex.Recode.MediaInfo
{
    using Ellemex.Framework.SmmBasics;
    using Ellemex.Framework.SmmContracts;
    using Ellemex.Recode;
    using Ellemex.Recode.CommonContracts;
    using Ellemex.Recode.CommonContracts.Encoding;
    using Ellemex.Recode.Converters;
    using Ellemex.Recode.Encoding;
    using Ellemex.Recode.Encoding.PTT.MediaSource;
    using Ellemex.Recode.Helper;
    using Ellemex.Recode.Helper.Metadata;
    using Ellemex.Recode.Utilities;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;

    public class MediaInfoBD : MediaInfo, IVideoMediaInfo, IMediaInfo
    {
        public MediaInfoBD(IMediaSource mediaSource) : base(mediaSource)
        {
            IItem firstChild = mediaSource.FirstChild;
            if (firstChild is IMultiAngleTitle)
            {
                firstChild = firstChild.FirstChild;
            }
            if (firstChild != null)
            {
                // Each maximum is taken independently, so the three values can come from different
                // streams; e.g. streams of 6 ch/48000 Hz and 2 ch/96000 Hz give 6 channels at
                // 96000 Hz.
                foreach (IAudioStream stream in from a in firstChild.ImmediateChildren()
                    where a is IAudioStream
                    select (IAudioStream) a)
                {
                    if (base.AudioChannels < stream.Channels)
                    {
                        base.AudioChannels = stream.Channels;
                    }
                    if (base.AudioSampleRate < stream.SampleRate)
                    {
                        base.AudioSampleRate = stream.SampleRate;
                    }
                    if (base.AudioBitRate < stream.BitRate)
                    {
                        base.AudioBitRate = stream.BitRate;
                    }
                    // Each stream's format adds to the codec text accumulated so far, which starts
                    // as the base constructor's empty string.
                    base.AudioCodec = stream.Format.AddAudioCodec(base.AudioCodec);
                }
                PttBdMediaSource source = mediaSource as PttBdMediaSource;
                if (((source != null) && (source.Thumbnail != null)) && (this.Thumbnail == null))
                {
                    this.Thumbnail = source.Thumbnail.BitmapToBitmapImage();
                }
                // Only PttBdVideoStream children count here; with none, the video properties keep
                // their defaults.
                IVideoStream stream2 = firstChild.ImmediateChildren().Where<IItem>(a => (a is PttBdVideoStream)).Select<IItem, IVideoStream>(a => (IVideoStream) a).FirstOrDefault<IVideoStream>();
                if (stream2 != null)
                {
                    this.Resolution = stream2.VideoResolution;
                    this.FrameRate = stream2.FrameRate;
                    this.AspectRatio = stream2.AspectRatio;
                    this.VideoCodec = (string) new CodecToStringConverter().Convert(stream2.Codec, null, null, CultureInfo.CurrentCulture);
                    this.ScanType = stream2.ScanType;
                    this.VideoBitRate = stream2.BitRate;
                }
            }
            // Milliseconds times 10000 gives ticks: 90000 ms becomes 900000000 ticks, 1.5 minutes.
            // The direct cast throws InvalidCastException for any other source type, and it sits
            // outside the try.
            this.Duration = new TimeSpan(((PttBdMediaSource) base.MediaSource).Duration * 10000L);
            // Path or I/O failures are swallowed and the steps run in order, so a failure in
            // Utils.Size leaves FileSize and LastModified at their defaults while the names are
            // already set.
            try
            {
                string localPath = Uri.UnescapeDataString(mediaSource.Uri.LocalPath);
                base.FileName = Path.GetFileName(localPath);
                base.FolderPath = Path.GetDirectoryName(localPath);
                DirectoryInfo info = new DirectoryInfo(localPath);
                base.FileSize = Utils.Size(info);
                base.LastModified = info.LastWriteTime;
            }
            catch (Exception)
            {
            }
            base.GetPropertyValues();
        }

        public double AspectRatio { get; protected set; }

        public override string Title
        {
            get
            {
                if (base.MediaSource == null)
                {
                    return "";
                }
                return base.MediaSource.Name;
            }
            set
            {
                // The setter ignores the value and only raises a change notification; the getter
                // keeps reading the source name.
                base.OnPropertyChanged("Title");
            }
        }

        public Ellemex.Recode.CommonContracts.Resolution Resolution { get; private set; }

        public TimeSpan Duration { get; private set; }

        public double FrameRate { get; private set; }

        public string VideoCodec { get; protected set; }

        public BitmapImage Thumbnail { get; set; }

        public VideoScanType ScanType { get; protected set; }

        public BitrateMode VideoBitRateMode { get; protected set; }

        public int VideoBitRate { get; protected set; }

        public int VideoMaxBitRate { get; protected set; }
    }
}
