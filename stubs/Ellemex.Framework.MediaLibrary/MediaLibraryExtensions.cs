// Stand-in for the suite's media library, absent from the first commit: helpers on paths and URIs
// the scanning tasks use.
using System;
using Ellemex.Framework.MediaLibrary.Helper;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.MediaLibrary
{
    public static class MediaLibraryExtensions
    {
        /// <summary>
        /// A local folder path as the library names folders ("C:\Photos" gives "\Photos\").
        /// </summary>
        public static string GetFolderPathWithoutDrive(this string folderPath)
        {
            return LibraryPathHelper.GetLocalFolderNamePart(folderPath);
        }

        /// <summary>
        /// Thumbnails of local files are extracted out of process; others are only read.
        /// </summary>
        public static ThumbnailExtraction GetThumbnailExtractionMode(this Uri uri)
        {
            return uri.IsFile ? ThumbnailExtraction.OutOfProcess : ThumbnailExtraction.DoNotCreate;
        }
    }
}
