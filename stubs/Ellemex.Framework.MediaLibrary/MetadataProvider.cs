// Stand-in for the suite's media library, absent from the first commit: the metadata the scanner
// reads from a media file before it creates or updates its row. Here it reads what the file system
// tells: the size, and the media kind the file's extension gives; tags and DRM protection are not
// known without the native metadata extractor (no tags, protection unknown). A file that cannot be
// read throws its IO exception, which the callers handle.
using System;
using System.Collections.Generic;
using System.IO;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts.MediaLibrary;

namespace Ellemex.Framework.MediaLibrary
{
    public class MetadataProvider
    {
        private MetadataProvider(Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException("uri");
            if (!uri.IsFile)
                throw new NotSupportedException("Only local files are read: " + uri);

            var info = new FileInfo(uri.LocalPath);
            FileSize = info.Length;
            MediaKind = FileExtensions.GuessMediaKindByExtension(info.Name);
            Tags = new string[0];
        }

        public long FileSize { get; private set; }

        public MediaKind MediaKind { get; private set; }

        public IEnumerable<string> Tags { get; private set; }

        public bool? IsProtectedContent { get; private set; }

        /// <summary>
        /// The container format, the stream formats and the bit rate are read by the native
        /// metadata extractor only: here they are not known (null, no streams, 0).
        /// </summary>
        public string MimeType { get; private set; }

        public IEnumerable<string> VideoStreams { get { return new string[0]; } }

        public IEnumerable<string> AudioStreams { get { return new string[0]; } }

        public int Bitrate { get; private set; }

        public static MetadataProvider Create(Uri uri)
        {
            return new MetadataProvider(uri);
        }

        public static MetadataProvider Create(Uri uri, bool lazyGmdsUpdate, bool forceExtraction)
        {
            return new MetadataProvider(uri);
        }

        /// <summary>
        /// Writes the metadata still held back to the metadata store, when there is one.
        /// </summary>
        public static void ForceGmdsUpdate()
        {
            var provider = MediaLibrary.GlobalMetadataProvider;
            if (provider != null)
                provider.ForceGmdsUpdate();
        }
    }
}
