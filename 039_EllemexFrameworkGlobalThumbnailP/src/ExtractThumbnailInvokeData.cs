using System;
using System.Collections.Generic;
using Ellemex.Framework.SmmContracts.MediaLibrary;

namespace Ellemex.Framework.GlobalThumbnailProvider
{
    /// <summary>
    /// What the extractor gets, in process or in the Oops server: the source and the thumbnails
    /// to make from it.
    /// </summary>
    [Serializable]
    internal class ExtractThumbnailInvokeData
    {
        public ExtractThumbnailInvokeData(string sourceUri, MediaKind mediaKind, string mediaType, long sourceHash)
        {
            SourceUri = sourceUri;
            SourceHash = sourceHash;
        }

        public string SourceUri { get; private set; }

        /// <summary>
        /// Hash of the source id; its low 32 bits prefix every thumbnail in a data file.
        /// </summary>
        public long SourceHash { get; private set; }

        public List<ThumbnailFileAndSize> FilesAndSizes { get; set; }
    }
}
