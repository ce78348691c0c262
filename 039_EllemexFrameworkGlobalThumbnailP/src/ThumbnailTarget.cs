using System;
using System.IO;
using System.Linq;
using Ellemex.Framework.SmmBasics;

namespace Ellemex.Framework.GlobalThumbnailProvider
{
    /// <summary>
    /// Opens the place in the data file where a thumbnail is written.
    /// </summary>
    internal static class ThumbnailTarget
    {
        private const int hashPrefixLength = 4;

        /// <summary>
        /// Chooses the smallest free slot that holds the thumbnail plus its hash prefix, else the
        /// end of the file, writes the low 32 bits of the source hash there (ReadOnce checks them)
        /// and returns the file positioned for the thumbnail's bytes. The caller closes it.
        /// </summary>
        public static Stream GetStorageStream(StorageSlots slots, long length, long hash, out StorageSlot slot)
        {
            if (slots == null)
            {
                throw new ArgumentNullException("slots");
            }
            long needed = length + hashPrefixLength;
            if (needed > ushort.MaxValue)
            {
                throw new ThumbnailProviderException("Thumbnail is too big to be stored.");
            }

            StorageSlot free = slots.Slots.Where(s => s.Length >= needed).OrderBy(s => s.Length).FirstOrDefault();
            slot = free != null
                ? new StorageSlot(free.Position, (ushort)needed, slots.ThumbnailSize, false)
                : new StorageSlot(slots.EndOfFile, (ushort)needed, slots.ThumbnailSize, true);

            FileStream file = new FileStream(slots.ThumbFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite);
            file.Seek(slot.Position, SeekOrigin.Begin);
            file.Write(BitConverter.GetBytes((int)(hash & 0x00000000ffffffff)), 0, hashPrefixLength);
            return file;
        }
    }
}
