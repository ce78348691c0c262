/*
 * Extends IMediaInfo with video details: resolution, frame rate, duration, codec, aspect ratio,
 * scan type, bitrate figures and a thumbnail.
 */
using System;
using System.Windows.Media.Imaging;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Resolution = Ellemex.Recode.CommonContracts.Resolution;

namespace Ellemex.Recode.MediaInfo
{
    public interface IVideoMediaInfo : IMediaInfo
    {
        Resolution Resolution { get; }

        double FrameRate { get; }

        TimeSpan Duration { get; }

        /// <summary>
        /// Thumbnail is the only settable member here or in IMediaInfo, so callers can assign it
        /// apart from the other values.
        /// </summary>
        BitmapImage Thumbnail { get; set; }

        String VideoCodec { get; }

        Double AspectRatio { get; }

        VideoScanType ScanType { get; }

        BitrateMode VideoBitRateMode { get; }

        Int32 VideoBitRate { get; }

        Int32 VideoMaxBitRate { get; }
    }
}
