/*
 * Defines one fixed-size binary catalog record that locates a stored thumbnail: its byte position
 * and length in a thumbnail file, the source file's modification time, a change index and flag
 * bits. WriteThumbnailEntry serializes a record together with the caller's 64-bit media hash.
 * ReadThumbnailEntry parses the same layout back, returns that hash and rejects the record when
 * its trailing check byte disagrees with it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Ellemex.Framework.SmmBasics;

namespace Ellemex.Framework.GlobalThumbnailProvider
{
    internal class ThumbnailEntry
    {
        /// <summary>
        /// Record size in bytes: 8 + 8 + 2 + 8 + 4 + 1 + 1 = 32. Adding or resizing a field means
        /// changing this sum and both the read and write methods, in the same order.
        /// </summary>
        const int entryLength = sizeof(long) // mediaPath hash
                                + sizeof(long) // position
                                + sizeof(ushort) // size
                                + sizeof(long) // file modification time
                                + sizeof(uint) // change index
                                + sizeof(byte) // flags
                                + sizeof(byte); // consistency check code

        public ThumbnailEntry()
        { }

        /// <summary>
        /// Takes position and length from the storage slot; the long change index is narrowed to
        /// uint to fit its 4-byte field.
        /// </summary>
        public ThumbnailEntry(StorageSlot slot, DateTime fileModificationTimeUtc, long changeIndex)
        {
            ThumbnailPosition = slot.Position;
            Size = slot.Length;
            FileModificationTimeUtc = fileModificationTimeUtc;
            ChangeIndex = (uint)changeIndex;
        }

       

        #region public properties

        public long ThumbnailPosition { get; set; }

        public ushort Size { get; set; }

        public DateTime FileModificationTimeUtc { get; set; }

        /// <summary>
        /// Deleted and poisoned are separate bits in Flags; setting one leaves the other bits
        /// untouched, so an entry can carry both.
        /// </summary>
        public bool IsDeleted
        {
            get { return Flags.HasFlag(ThumbnailEntryFlags.Deleted); }
            set
            {
                if (value)
                {
                    Flags |= ThumbnailEntryFlags.Deleted;
                }
                else
                {
                    Flags &= ~ThumbnailEntryFlags.Deleted;
                }
            }
        }
        public bool IsPoisoned
        {
            get { return Flags.HasFlag(ThumbnailEntryFlags.Poisoned); }
            set
            {
                if (value)
                {
                    Flags |= ThumbnailEntryFlags.Poisoned;
                }
                else
                {
                    Flags &= ~ThumbnailEntryFlags.Poisoned;
                }
            }
        }


        public uint ChangeIndex { get; set; }

        internal ThumbnailEntryFlags Flags { get; set; }
        #endregion

        #region Equality
        /// <summary>
        /// Entries match when position, size, deleted bit, modification ticks and change index
        /// agree; the poisoned bit and the DateTime kind play no part.
        /// </summary>
        public bool Equals(ThumbnailEntry other)
        {
            bool ret = ThumbnailPosition == other.ThumbnailPosition;
            if (ret) ret = Size == other.Size;
            if (ret) ret = IsDeleted == other.IsDeleted;
            if (ret) ret = FileModificationTimeUtc.Ticks == other.FileModificationTimeUtc.Ticks;
            if (ret) ret = ChangeIndex == other.ChangeIndex;
            return ret;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (GetType() != obj.GetType()) return false;
            ThumbnailEntry other = (ThumbnailEntry)obj;
            return Equals(other);
        }

        /// <summary>
        /// Equal entries always share a position, so this hash stays consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)ThumbnailPosition;
        }
        #endregion

        public override string ToString()
        {
            string res = string.Format(CultureInfo.InvariantCulture, "Pos:{0} Size:{1} F:{2}, Time:{3}, ChgIdx:{4}", ThumbnailPosition, Size, Flags, FileModificationTimeUtc, ChangeIndex);
            return res;
        }

        /// <summary>
        /// Reads one 32-byte record from the stream's current position, in the order
        /// WriteThumbnailEntry uses and in BitConverter's machine byte order. Returns the stored
        /// media hash; the parsed entry comes back through te.
        /// </summary>
        internal static long ReadThumbnailEntry(Stream s, out ThumbnailEntry te)
        {
            byte[] data = new byte[entryLength];
            te = new ThumbnailEntry();
            s.Read(data, 0, entryLength);
            int index = 0;

            long hash = BitConverter.ToInt64(data, index);
            index += sizeof(long);

            te.ThumbnailPosition = BitConverter.ToInt64(data, index);
            index += sizeof(long);

            te.Size = BitConverter.ToUInt16(data, index);
            index += sizeof(ushort);

            long fileMT = BitConverter.ToInt64(data, index);
            te.FileModificationTimeUtc = DateTime.FromBinary(fileMT);
            index += sizeof(long);

            te.ChangeIndex = BitConverter.ToUInt32(data, index);
            index += sizeof(uint);

            te.Flags = (ThumbnailEntryFlags)data[index];
            index += sizeof(byte);

            byte cf = data[index];

            // The last byte must equal the low byte of the hash. For example, a hash of 0x1A2B
            // needs a check byte of 0x2B; any other value raises InvalidDataException.
            if (cf != (byte)hash)
            {
                throw new InvalidDataException("ReadThumbnailEntry");
            }
            return hash;
        }

        /// <summary>
        /// Writes the fields in the order ReadThumbnailEntry expects and ends with the low byte of
        /// hash as the check code.
        /// </summary>
        internal static void WriteThumbnailEntry(Stream s, long hash, ThumbnailEntry te)
        {
            List<byte[]> dataList = new List<byte[]>();

            dataList.Add(BitConverter.GetBytes(hash));

            dataList.Add(BitConverter.GetBytes(te.ThumbnailPosition));

            dataList.Add(BitConverter.GetBytes(te.Size));

            long fileModificationTimeUtc = te.FileModificationTimeUtc.ToBinary();
            dataList.Add(BitConverter.GetBytes(fileModificationTimeUtc));

            dataList.Add(BitConverter.GetBytes(te.ChangeIndex));

            dataList.Add(new byte[] { (byte)te.Flags });

            dataList.Add(new byte[] { (byte)hash });
            int realLength = 0;
            foreach (byte[] data in dataList)
            {
                s.Write(data, 0, data.Length);
                realLength += data.Length;
            }
            // Runs after every byte has been written, so a layout that no longer sums to
            // entryLength is reported only once the stream already holds it.
            if (realLength != entryLength)
            {
                throw new SmmException("Somebody has changed the catalog entry length.");
            }
        }
    }
}
