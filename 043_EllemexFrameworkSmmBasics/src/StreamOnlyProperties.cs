/*
 * Lists, as legacy id strings, the properties that PropertyKeyFactory.StreamOnlyProperties turns
 * into keys through CreateFromLegacyId; every entry must resolve to a predefined key, or that
 * property's first read throws SmmException.
 */
namespace Ellemex.Framework.SmmBasics
{
    static class StreamOnlyProperties
    {
        /// <summary>
        /// Returns a new array on each call; the factory reads it once and caches the resulting
        /// set.
        /// </summary>
        public static string[] Get()
        {
            return new string[]
                       {
                           "NMDS.MetaData.AspectRatio",
                           "NMDS.MetaData.CodecVersionInfo",
                           "NMDS.MetaData.ColorDepth",
                           "NMDS.MetaData.FormatTag",
                           "NMDS.MetaData.FourCC",
                           "NMDS.MetaData.FrameRate",
                           "NMDS.MetaData.Interlaced",
                           "NMDS.MetaData.MinBitRate",
                           "NMDS.MetaData.NumberOfChannels",
                           "NMDS.MetaData.NumberOfIndexedColorsUsed",
                           "NMDS.MetaData.OriginalStreamNumber",
                           "NMDS.MetaData.Resolution",
                           "NMDS.MetaData.SampleSize",
                           "NMDS.MetaData.SamplingRate",
                           "NMDS.MetaData.StreamFormat",
                           "NMDS.MetaData.StreamNumber",
                           "NMDS.MetaData.StreamType"
                       };
        }
    }
}
