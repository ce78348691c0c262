/*
 * Keys for metadata fields, passed to IMetadata.GetProperty and listed by IMetadata.Properties.
 */
namespace Ellemex.Recode.Helper.Metadata
{
    public enum Property
    {
        FileName,
        FileSize,
        FileFormat,
        FolderPath,
        LastModified,


        /// <summary>
        /// Video fields start here, after the file fields.
        /// </summary>
        Duration,
        VideoCodec,
        VideoBitRate,
        VideoMaxBitrate,
        VideoBitRateMode,
        Resolution,
        FrameRate,
        ScanType,
        AspectRatio,
        PixelAspectRatio,

        /// <summary>
        /// Audio stream fields, followed by music tag fields such as Album and Genre.
        /// </summary>
        AudioCodec,
        AudioBitRate,
        AudioMaxBitRate,
        AudioBitRateMode,
        AudioChannels,
        AudioSampleRate,
        Album,
        Artist,
        TrackNumber,
        Genre,
        ProductionYear
    }
}
