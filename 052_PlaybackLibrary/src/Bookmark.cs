/*
 * Holds the values saved for one bookmark: media and disc identifiers, a drive letter and a COM
 * IStream.
 */
using System.Runtime.InteropServices.ComTypes;

namespace PlaybackLibrary
{
    /// <summary>
    /// Class of bookmark.
    /// </summary>
    public class Bookmark
    {
        public string MediaId { get; set; }

        public string DvdName { get; set; }

        public IStream BookmarkStream { get; set; }

        public string DriveLetter { get; set; }
    }
}
