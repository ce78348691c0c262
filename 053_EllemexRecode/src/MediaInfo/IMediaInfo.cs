/*
 * Read-only description of a media file: its title, audio details (channels, bitrate mode, average
 * and maximum bitrate, sample rate, codec), its IMediaSource, and its file name, folder, size and
 * last-modified time.
 */
using System;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;

namespace Ellemex.Recode.MediaInfo
{
    public interface IMediaInfo
    {
        String Title { get; }

        Int32 AudioChannels { get; }

        BitrateMode AudioBitRateMode { get; }

        Int32 AudioBitRate { get; }

        Int32 AudioMaxBitRate { get; }

        Int32 AudioSampleRate { get; }

        String AudioCodec { get; }

        IMediaSource MediaSource { get; }

        String FileName { get; }

        String FolderPath { get; }

        Int64 FileSize { get; }

        DateTime LastModified { get; }
    }
}
