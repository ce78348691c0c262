using System;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.GlobalThumbnailProvider
{
    /// <summary>
    /// Where one thumbnail lies in the data file of its size: Position and Length count the
    /// 4-byte hash prefix, so Length equals the catalog entry's Size. IsEndOfFile tells a slot at
    /// the end of the file (catalog Add) from a reused free slot (catalog Revive).
    /// </summary>
    [Serializable]
    internal class StorageSlot
    {
        public StorageSlot(long position, ushort length, ThumbnailSize thumbnailSize, bool isEndOfFile)
        {
            Position = position;
            Length = length;
            ThumbnailSize = thumbnailSize;
            IsEndOfFile = isEndOfFile;
        }

        public long Position { get; private set; }

        public ushort Length { get; private set; }

        public ThumbnailSize ThumbnailSize { get; private set; }

        public bool IsEndOfFile { get; private set; }
    }
}
