namespace Ellemex.Framework.SmmBasics
{
    /// <summary>
    /// The file extensions of the media kinds, upper-case with a leading dot. Every call returns
    /// a new array, so callers may sort it in place.
    /// </summary>
    public static class StandardFileExtensions
    {
        public static string[] GetImageExtensions()
        {
            return new[] { ".JPG", ".JPEG", ".JPE", ".JFIF", ".PNG", ".BMP", ".DIB", ".GIF", ".TIF", ".TIFF", ".ICO", ".WDP", ".HDP", ".JXR" };
        }

        public static string[] GetAudioExtensions()
        {
            return new[] { ".MP3", ".WMA", ".WAV", ".AAC", ".M4A", ".OGG", ".FLAC", ".AIF", ".AIFF", ".MP2", ".MPA", ".AC3" };
        }

        public static string[] GetVideoExtensions()
        {
            return new[] { ".AVI", ".WMV", ".ASF", ".MPG", ".MPEG", ".MPE", ".M1V", ".M2V", ".VOB", ".DIVX", ".MKV", ".FLV" };
        }

        /// <summary>
        /// Video formats that Windows 7 and later play without extra codecs.
        /// </summary>
        public static string[] GetWin7VideoExtensions()
        {
            return new[] { ".MP4", ".M4V", ".MOV", ".3GP", ".3G2", ".MTS", ".M2TS", ".M2T", ".TS" };
        }
    }
}
