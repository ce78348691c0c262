using System;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.GlobalThumbnailProvider
{
    /// <summary>
    /// One thumbnail the extractor has to make: its size and where it goes, either a file
    /// (ThumbnailFile) or the packed data file of its size (StorageSlots).
    /// </summary>
    [Serializable]
    internal class ThumbnailFileAndSize
    {
        public ThumbnailFileAndSize(string thumbnailFile, ThumbnailSize thumbnailSize)
        {
            ThumbnailFile = thumbnailFile;
            ThumbnailSize = thumbnailSize;
        }

        public ThumbnailFileAndSize(ThumbnailSize thumbnailSize, StorageSlots storageSlots)
        {
            ThumbnailSize = thumbnailSize;
            StorageSlots = storageSlots;
        }

        public string ThumbnailFile { get; private set; }

        public ThumbnailSize ThumbnailSize { get; private set; }

        public StorageSlots StorageSlots { get; private set; }

        public int SizeInPixels
        {
            get { return ThumbnailProvider.ConvertSize(ThumbnailSize); }
        }

        /// <summary>
        /// Length in bytes of the JPEG the extractor wrote.
        /// </summary>
        public long StoredSize { get; set; }
    }
}
