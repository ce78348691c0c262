using System;
using System.Collections.Generic;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.GlobalThumbnailProvider
{
    /// <summary>
    /// The places a new thumbnail of one size may go: the end of the data file, or one of the
    /// free slots the deleted catalog offers. Serializable, since it travels to the extractor.
    /// </summary>
    [Serializable]
    internal class StorageSlots
    {
        private readonly List<StorageSlot> slots = new List<StorageSlot>();

        public StorageSlots(string thumbFileName, ThumbnailSize thumbnailSize, long endOfFile)
        {
            ThumbFileName = thumbFileName;
            ThumbnailSize = thumbnailSize;
            EndOfFile = endOfFile;
        }

        public string ThumbFileName { get; private set; }

        public ThumbnailSize ThumbnailSize { get; private set; }

        public long EndOfFile { get; private set; }

        /// <summary>
        /// The free slots, not the end of the file.
        /// </summary>
        public IEnumerable<StorageSlot> Slots
        {
            get { return slots; }
        }

        public void Add(ThumbnailEntry freeEntry)
        {
            slots.Add(new StorageSlot(freeEntry.ThumbnailPosition, freeEntry.Size, ThumbnailSize, false));
        }
    }
}
