// Stand-in for the suite's media library, absent from the first commit: the scanner's settings. With
// SkipSmallFiles, files below the size of their kind (pictures 10 KB, music 100 KB, videos 1 MB)
// are too small to be indexed.
using System.Collections.Generic;
using System.Linq;
using Ellemex.Framework.SmmContracts.MediaLibrary;

namespace Ellemex.Framework.MediaLibrary
{
    public class FileScannerSettings
    {
        public bool SkipSmallFiles { get; set; }

        public bool IsTooSmall(long fileSize, MediaKind mediaKind)
        {
            if (!SkipSmallFiles)
                return false;
            switch (mediaKind)
            {
                case MediaKind.Picture:
                    return fileSize < 10 * 1024;
                case MediaKind.Music:
                    return fileSize < 100 * 1024;
                case MediaKind.Video:
                    return fileSize < 1024 * 1024;
                default:
                    return false;
            }
        }

        public bool IsTooSmall(MetadataProvider metadata)
        {
            return metadata != null && IsTooSmall(metadata.FileSize, metadata.MediaKind);
        }

        /// <summary>
        /// The library's files that are too small, read at once.
        /// </summary>
        public IEnumerable<File> GetExcludedFiles(MediaLibrary mediaLibrary)
        {
            return mediaLibrary.Entities.File.ToList().Where(file => IsTooSmall(file.FileSize, file.MediaKind)).ToList();
        }
    }
}
