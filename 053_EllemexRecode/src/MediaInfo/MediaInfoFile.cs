/*
 * Describes a single-file media source, doing all the work in the constructor. Audio fields take
 * the first nonzero value found across the first child's audio streams, the peak bit rate comes
 * from stream metadata, and codec names accumulate over every stream. A thumbnail comes from the
 * source or else a packaged icon chosen by source type, and audio files also pick up artist,
 * album, year, genre and track number from general metadata. Video details come from the first
 * video stream when it is a PttFileVideoStream. File name, size, time and shell type name are read
 * from disk, and GetPropertyValues runs last to snapshot everything.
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

    public class MediaInfoFile : MediaInfo, IVideoMediaInfo, IMediaInfo
    {
        public MediaInfoFile(IMediaSource mediaSource) : base(mediaSource)
        {
            // Each field keeps the first nonzero value, with zero meaning unset: channel counts 0
            // then 6 give 6, while 2 then 6 give 2. A stream reporting 0 leaves the field open for
            // the next one.
            foreach (IAudioStream stream in from a in base.MediaSource.FirstChild.ImmediateChildren()
                where a is IAudioStream
                select (IAudioStream) a)
            {
                if (base.AudioChannels == 0)
                {
                    base.AudioChannels = stream.Channels;
                }
                if (base.AudioSampleRate == 0)
                {
                    base.AudioSampleRate = stream.SampleRate;
                }
                if (base.AudioBitRate == 0)
                {
                    base.AudioBitRate = stream.BitRate;
                }
                // The peak bit rate is read only from a PttFileAudioStream's metadata and only
                // when the MaxBitrate key is present, so other stream types leave it at 0 for a
                // later stream to fill.
                if (base.AudioMaxBitRate == 0)
                {
                    IPropertyContainer streamMetaData;
                    PttFileAudioStream stream2 = stream as PttFileAudioStream;
                    if (stream2 != null)
                    {
                        streamMetaData = stream2.StreamMetaData;
                    }
                    else
                    {
                        streamMetaData = null;
                    }
                    IPropertyContainer container = streamMetaData;
                    if ((container != null) && container.HasProperty(PropertyKeyFactory.Create(Ellemex.Framework.SmmContracts.PredefinedPropertyKey.MaxBitrate)))
                    {
                        base.AudioMaxBitRate = container.GetInt32(PropertyKeyFactory.Create(Ellemex.Framework.SmmContracts.PredefinedPropertyKey.MaxBitrate));
                    }
                }
                // Codec text grows with every stream, even after the numeric fields are settled.
                base.AudioCodec = stream.Format.AddAudioCodec(base.AudioCodec);
            }
            PttFileMediaSource source = mediaSource as PttFileMediaSource;
            if (source != null)
            {
                // Order of preference: the source's own thumbnail, then the audio icon for audio
                // files, else the generic video icon; both icons are pack URIs into the RecodeCore
                // assembly's resources.
                if (source.Thumbnail != null)
                {
                    this.Thumbnail = source.Thumbnail.BitmapToBitmapImage();
                }
                else if (source.SourceType == MediaSourceType.AudioFile)
                {
                    this.Thumbnail = new BitmapImage(new Uri("pack://application:,,,/RecodeCore;component/Resources/Icons/Audio Quarter.ico"));
                }
                else
                {
                    this.Thumbnail = new BitmapImage(new Uri("pack://application:,,,/RecodeCore;component/Resources/Icons/Icon Video 128.png"));
                }
                // Tag-style metadata is read only for audio files; each key is checked with
                // HasProperty first, so absent tags leave the property null or 0.
                if (source.SourceType == MediaSourceType.AudioFile)
                {
                    if (source.RetrievedMetaData.GeneralMetadata.HasProperty(PropertyKeyFactory.Create(Ellemex.Framework.SmmContracts.PredefinedPropertyKey.Creator)))
                    {
                        this.Artist = source.RetrievedMetaData.GeneralMetadata.GetString(PropertyKeyFactory.Create(Ellemex.Framework.SmmContracts.PredefinedPropertyKey.Creator));
                    }
                    if (source.RetrievedMetaData.GeneralMetadata.HasProperty(PropertyKeyFactory.Create(Ellemex.Framework.SmmContracts.PredefinedPropertyKey.Album)))
                    {
                        this.Album = source.RetrievedMetaData.GeneralMetadata.GetString(PropertyKeyFactory.Create(Ellemex.Framework.SmmContracts.PredefinedPropertyKey.Album));
                    }
                    if (source.RetrievedMetaData.GeneralMetadata.HasProperty(PropertyKeyFactory.Create(Ellemex.Framework.SmmContracts.PredefinedPropertyKey.ProductionYear)))
                    {
                        base.ProductionYear = source.RetrievedMetaData.GeneralMetadata.GetInt32(PropertyKeyFactory.Create(Ellemex.Framework.SmmContracts.PredefinedPropertyKey.ProductionYear));
                    }
                    if (source.RetrievedMetaData.GeneralMetadata.HasProperty(PropertyKeyFactory.Create(Ellemex.Framework.SmmContracts.PredefinedPropertyKey.Genre)))
                    {
                        base.Genre = source.RetrievedMetaData.GeneralMetadata.GetString(PropertyKeyFactory.Create(Ellemex.Framework.SmmContracts.PredefinedPropertyKey.Genre));
                    }
                    if (source.RetrievedMetaData.GeneralMetadata.HasProperty(PropertyKeyFactory.Create(Ellemex.Framework.SmmContracts.PredefinedPropertyKey.TrackNumber)))
                    {
                        base.TrackNumber = source.RetrievedMetaData.GeneralMetadata.GetInt32(PropertyKeyFactory.Create(Ellemex.Framework.SmmContracts.PredefinedPropertyKey.TrackNumber));
                    }
                }
            }
            // Video fields are filled only when the first video stream is a PttFileVideoStream;
            // any other type, or no video stream, leaves them at their defaults.
            PttFileVideoStream videoStream = this.GetVideoStream() as PttFileVideoStream;
            if (videoStream != null)
            {
                this.Resolution = videoStream.VideoResolution;
                this.FrameRate = videoStream.FrameRate;
                this.AspectRatio = videoStream.AspectRatio;
                this.VideoCodec = (string) new CodecToStringConverter().Convert(videoStream.Codec, null, null, CultureInfo.CurrentCulture);
                this.ScanType = videoStream.ScanType;
                // Bit rates come from optional metadata keys rather than the stream itself, so
                // either may stay 0.
                IPropertyContainer streamMetaData = videoStream.StreamMetaData;
                if (streamMetaData != null)
                {
                    if (streamMetaData.HasProperty(PropertyKeyFactory.Create(Ellemex.Framework.SmmContracts.PredefinedPropertyKey.Bitrate)))
                    {
                        this.VideoBitRate = streamMetaData.GetInt32(PropertyKeyFactory.Create(Ellemex.Framework.SmmContracts.PredefinedPropertyKey.Bitrate));
                    }
                    if (streamMetaData.HasProperty(PropertyKeyFactory.Create(Ellemex.Framework.SmmContracts.PredefinedPropertyKey.MaxBitrate)))
                    {
                        this.VideoMaxBitRate = streamMetaData.GetInt32(PropertyKeyFactory.Create(Ellemex.Framework.SmmContracts.PredefinedPropertyKey.MaxBitrate));
                    }
                }
            }
            // Milliseconds times 10000 gives ticks: 4000 ms becomes 40000000 ticks, 4 s. The cast
            // throws InvalidCastException for any other source type and is outside the try.
            this.Duration = new TimeSpan(((PttFileMediaSource) base.MediaSource).Duration * 10000L);
            // Failures are swallowed and the steps run in order, so a missing file makes
            // FileInfo.Length throw and leaves LastModified and FileFormat unset while FileName
            // and FolderPath are already filled.
            try
            {
                string localPath = Uri.UnescapeDataString(mediaSource.Uri.LocalPath);
                base.FileName = Path.GetFileName(localPath);
                base.FolderPath = Path.GetDirectoryName(localPath);
                FileInfo info = new FileInfo(localPath);
                base.FileSize = info.Length;
                base.LastModified = info.LastWriteTime;
                // Runs after FileName is assigned, since the lookup uses the bare file name.
                this.FileFormat = Utils.GetShellFileTypeName(this.FileName);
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
                // Ignores the assigned value and only raises a change notification; the getter
                // keeps reflecting the source name.
                base.OnPropertyChanged("Title");
            }
        }

        public Ellemex.Recode.CommonContracts.Resolution Resolution { get; private set; }

        public TimeSpan Duration { get; private set; }

        public double FrameRate { get; private set; }

        public string VideoCodec { get; protected set; }

        public BitmapImage Thumbnail { get; set; }

        /// <summary>
        /// Returns the first IVideoStream among the first child's direct children, or null when
        /// there is none.
        /// </summary>
        private IVideoStream GetVideoStream()
        {
            return base.MediaSource.FirstChild.ImmediateChildren().Where<IItem>(a => (a is IVideoStream)).Select<IItem, IVideoStream>(a => (IVideoStream) a).FirstOrDefault<IVideoStream>();
        }

        public VideoScanType ScanType { get; protected set; }

        public BitrateMode VideoBitRateMode { get; protected set; }

        public int VideoBitRate { get; protected set; }

        public int VideoMaxBitRate { get; protected set; }

        public string Artist { get; protected set; }

        public string Album { get; protected set; }

        public string FileFormat { get; protected set; }
    }
}
