/*
 * Keeps an index of thumbnail entries, keyed by a 64-bit hash, and persists it as a file made of a
 * fixed-size header followed by an append-only log of change records. Each mutating method first
 * replays records appended by other instances through Update(), then applies its change in memory
 * through InnerAdd/InnerDelete, and finally appends a record and broadcasts a change notice.
 * Read() and Update() replay the log by calling the same mutating methods with isReading set, so
 * replaying does not write the records back. Live entries tile one storage area from offset 0 up
 * to nextThumbnailPosition, and freed space is kept in the deleted list.
 */
using System;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmBasics.Helper;
using Ellemex.Framework.SmmContracts;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Diagnostics;

namespace Ellemex.Framework.GlobalThumbnailProvider
{
    internal class ThumbnailCatalog : IDisposable
    {
        /// <summary>
        /// Sixteen bytes is enough for a Rename record, which holds two 8-byte hashes; Delete and
        /// LastChangeIndex records use only the first eight bytes.
        /// </summary>
        private byte[] hashReadBuffer = new byte[16];

        private const string ellemexThumbnailCatalog = "" + 
            "Ellemex Thumbnail Catalog";
        private const ushort ellemexThumbnailCatalogVersion = 
            3;
        private const int 
            headerSize = 100;
        private Dictionary<long, ThumbnailEntry> catalog;
        private DeletedCatalog deleted; 
        private string 
            filename;
        /// <summary>
        /// End offset of the used thumbnail storage. Add places new entries here, and removing the
        /// last entry moves it back.
        /// </summary>
        private long nextThumbnailPosition;
        /// <summary>
        /// Count of applied changes. UseValidation uses it to decide whether to run CheckIsValid.
        /// </summary>
        private int changes;
        private FileStream storage;
        /// <summary>
        /// Set while ReadEntry applies a record, so the mutating methods skip Update() and do not
        /// append the record again.
        /// </summary>
        private bool isReading;
        /// <summary>
        /// Set during Update() so the mutating methods that replaying calls do not start a nested
        /// Update().
        /// </summary>
        private bool isUpdating;
        private bool debugOutput;
        private ILastChangeIndexProvider
            lastChangeIndexProvider;
        private ISimpleBroadcast ipc;
        private NamedMultiReaderSingleWriter rwlock;
        private bool 
            assertLock;
        /// <summary>
        /// The process id is cast to 16 bits, and those two bytes end every record this process
        /// writes.
        /// </summary>
        private static ushort procid = 
            (ushort)Process.GetCurrentProcess().Id;
        private static byte[]
            procidBytes = BitConverter.GetBytes(procid);
        private static byte[]
            readProcidBytes = new byte[2];

        /// <summary>
        /// Starts at -1 so that the first record read is logged as number 0.
        /// </summary>
        private int nReadEntries = -1;

        /// <exception cref="System.IO.InvalidDataException"></exception>
        public ThumbnailCatalog(ISimpleBroadcast ipc,
                ILastChangeIndexProvider lastChangeIndexProvider,
                NamedMultiReaderSingleWriter rwlock,
                bool assertLock,
                string filename = null,
                bool debugOutput = false
        ) 
        {
            // The lock fields are set before the try block because any Read() inside it goes
            // through ReadEntry, which takes the writer lock.
            this.assertLock = assertLock;
            this.rwlock = rwlock;
            try
            {
                this.lastChangeIndexProvider = lastChangeIndexProvider;
                this.ipc = ipc;
                this.debugOutput = debugOutput;
                if (debugOutput)
                    Validation = Validation.Continuous;
                this.filename = filename;
                catalog = new Dictionary<long, ThumbnailEntry>();
                deleted = new DeletedCatalog();
                if (!string.IsNullOrEmpty(filename))
                {
                    // A missing or zero-length file gets a fresh header and an initial
                    // LastChangeIndex record of 0. Any other file is parsed and replayed, and an
                    // invalid header throws InvalidDataException.
                    if (!File.Exists(filename) || new FileInfo(filename).Length == 0)
                        Write(true);
                    else
                        Read();
                }
            }
            catch (Exception)
            {
                // Closes a stream that may already be open before the exception is rethrown.
                Clear(true);
                throw;
            }
        }

        

        #region IDisposable implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);    
        }

        protected virtual void Dispose(bool isDisposing)
        {
            Clear(isDisposing);
        }

        /// <summary>
        /// Returns early once catalog is null, so a second Dispose does nothing.
        /// </summary>
        private void Clear(bool isDisposing)
        {
            if (catalog == null)
                return;
            if (isDisposing)
            {
                catalog = null;
                deleted = null;
            }
            if (storage != null)
                storage.Close();
            storage = null;
            catalog = null;
        }
        
        #endregion IDisposable

        /// <summary>
        /// Appends the entry at the end of the storage area. For example, with
        /// nextThumbnailPosition 15 and Size 5, the entry gets position 15 and the end becomes 20.
        /// </summary>
        public void Add(long hash, ThumbnailEntry thumbnailEntry)
        {
            if (!isUpdating && !isReading)
                Update();
            thumbnailEntry.ThumbnailPosition = nextThumbnailPosition;
            nextThumbnailPosition += thumbnailEntry.Size;
            ThumbnailEntry te;
            // An existing entry with Size 0, such as a poisoned one, is replaced. Any other
            // existing entry stays, and Dictionary.Add in InnerAdd then throws ArgumentException.
            if (catalog.TryGetValue(hash, out te) && te.Size == 0)
                catalog.Remove(hash);
            InnerAdd(hash, thumbnailEntry);
            changes++;
            if (UseValidation)
                CheckIsValid();
            if (!isReading)
                AppendEntry(CatalogEntry.Add, hash, thumbnailEntry);
        }

        /// <summary>
        /// Marks a hash as poisoned with the file's modification time. A poisoned entry has no
        /// storage: CheckIsValid requires size 0 and position 0.
        /// </summary>
        public void Poison(long hash, DateTime fileModificationTimeUtc)
        {
            if (!isUpdating && !isReading)
                Update();
            ThumbnailEntry te;
            bool isNew = true;
            if (catalog.TryGetValue(hash, out te))
            {
                if (te.IsPoisoned)
                {
                    // Re-poisoning with the same time leaves the state unchanged, so no record is
                    // written and no change is counted.
                    if (te.FileModificationTimeUtc == fileModificationTimeUtc)
                        return; // change nothing
                    te.FileModificationTimeUtc = fileModificationTimeUtc;
                    // A new change index is taken only for live calls. During replay the index
                    // already stored in the record is kept.
                    if (!isUpdating && !isReading)
                        te.ChangeIndex = (uint)(++LastChangeIndex);
                    isNew = false;
                }
                else
                    InnerDelete(hash, te);
            }
            if (isNew)
            {
                te = new ThumbnailEntry() { IsPoisoned = true, FileModificationTimeUtc = fileModificationTimeUtc };
                te.ChangeIndex = (uint)(++LastChangeIndex);
                InnerAdd(hash, te);
            }
            changes++;
            if (UseValidation)
                CheckIsValid();
            if (!isReading)
                AppendEntry(CatalogEntry.Poison, hash, te);
        }

        /// <summary>
        /// Moves the entry from oldHash to newHash, deleting any entry already under newHash. If
        /// oldHash is absent it returns null and writes no record, although the change is still
        /// counted.
        /// </summary>
        internal ThumbnailEntry Rename(long oldHash, long newHash)
        {
            if (!isUpdating && !isReading)
                Update();
            ThumbnailEntry te;
            if (catalog.TryGetValue(oldHash, out te))
            {
                ThumbnailEntry newThumbnail;
                if (catalog.TryGetValue(newHash, out newThumbnail))
                    InnerDelete(newHash, newThumbnail);
                catalog.Remove(oldHash);
                InnerAdd(newHash, te);
                if (!isReading)
                    AppendEntry(CatalogEntry.Rename, oldHash, newHash);
            }
            changes++;
            if (UseValidation)
                CheckIsValid();
            return te;
        }

        public void Revive(long hash, ThumbnailEntry thumbnailEntry)
        {
            if (!isUpdating && !isReading)
                Update();
            // Unlike the other mutations, the record is appended before the in-memory change.
            if (!isReading)
                AppendEntry(CatalogEntry.Revive, hash, thumbnailEntry);
            ThumbnailEntry te = deleted.Revive(thumbnailEntry);
            // If the deleted list does not hold the entry, the entry must sit exactly at the
            // current end of storage, and ReviveFromNirvana extends the end over it.
            if (te == null) // war nicht in Deleted
                te = ReviveFromNirvana(thumbnailEntry);
            InnerAdd(hash, te);
            changes++;
            if (UseValidation)
                CheckIsValid();
        }

        public void DetoxifyAll()
        {
            if (!isUpdating && !isReading)
                Update();
            // The matches are copied to a list first because entries cannot be removed from a
            // dictionary while it is being enumerated. Poisoned entries own no storage, so nothing
            // goes to the deleted list.
            List<KeyValuePair<long, ThumbnailEntry>> l = catalog.Where(kvp => kvp.Value.IsPoisoned).ToList();
            foreach (KeyValuePair<long, ThumbnailEntry> e in l)
                catalog.Remove(e.Key);
            changes++;
            if (UseValidation)
                CheckIsValid();
            if (!isReading)
                AppendEntry(CatalogEntry.DetoxifyAll, 0, null);
        }

        public void Delete(long hash, bool allowRemoveAtEnd = true)
        {
            if (!isUpdating && !isReading)
                Update();
            ThumbnailEntry te;
            if (catalog.TryGetValue(hash, out te))
            {
                // Evaluated before InnerDelete, because InnerDelete can move nextThumbnailPosition
                // and change what IsLastEntry returns.
                bool LastEntryNoRemoveAtEnd = !te.IsPoisoned && IsLastEntry(te) && !allowRemoveAtEnd;
                InnerDelete(hash, te, allowRemoveAtEnd);
                changes++;
                if (UseValidation)
                    CheckIsValid();
                // Writing DeleteNoRemoveAtEnd only for a live last entry lets replay pass the same
                // allowRemoveAtEnd to Delete. In every other case InnerDelete ignores the flag, so
                // a plain Delete record gives the same result.
                if (!isReading)
                    if (LastEntryNoRemoveAtEnd)
                        AppendEntry(CatalogEntry.DeleteNoRemoveAtEnd, hash, null);
                    else
                        AppendEntry(CatalogEntry.Delete, hash, null);
            }
        }

        public bool TryGetValue(long hash, out ThumbnailEntry te)
        {
            if (!isUpdating && !isReading)
                Update();
            return catalog.TryGetValue(hash, out te);
        }

        public bool Equals(ThumbnailCatalog other)
        {
            return Equals(this, other);
        }

        public int Count
        {
            get { return catalog.Count(); }
        }

        public IEnumerable<long> GetChangesBetweenIndexes(long firstIndex, long lastIndex)
        {
            // Selects entries whose change index lies in the half-open range (firstIndex,
            // lastIndex]. For example, with 5 and 8, the indexes 6, 7 and 8 match and 5 does not.
            var kvps = catalog.Where(kvp => (long)kvp.Value.ChangeIndex > firstIndex && (long)kvp.Value.ChangeIndex <= lastIndex);
            var keys = kvps.Select(kvp => kvp.Key).ToList(); // to list is important to get the values of the changes
            // immediately for all keys.
            return keys;
        }

        /// <summary>
        /// The counter lives in the injected provider rather than in this object, so anything
        /// sharing the provider sees the same value.
        /// </summary>
        public long LastChangeIndex
        {
            get
            {
                return lastChangeIndexProvider.LastChangeIndex;
            }
            set
            {
                lastChangeIndexProvider.LastChangeIndex = value;
            }
        }

        public StorageSlots GetCurrentStorageSlots(string thumbFileName, ThumbnailSize size, bool recycle)
        {
            // The slots start at the current end of storage. With recycle set, they are also
            // handed to the deleted list.
            StorageSlots ss = new StorageSlots(thumbFileName, size, nextThumbnailPosition);
            if (recycle)
                deleted.AddCurrentStorageSlots(ss);
            return ss;
        }

        /// <exception cref="IOException">Could not lock the file.</exception>
        /// <exception cref="InvalidThumbnailFileException">The thumbnail file is no valid file. Probably it is an old version's file.</exception>
        /// <exception cref="FileNotFoundException">The thumbnail file could not be found.</exception>
        /// <exception cref="NotSupportedException">The file path does not exist.</exception>
        public void Read()
        {
            // Does nothing when no filename is set or the file does not exist.
            if (!string.IsNullOrEmpty(filename) && File.Exists(filename))
                Read(Storage);
        }

        /// <summary>
        /// Liest alle vorhandenen Catalog-Entries und wendet sie auf den Inhalt an
        /// </summary>
        public void Update()
        {
            // Reads from the stream's current position to its end. That position marks how far
            // this instance has already replayed or written, so only records appended later by
            // others are applied.
            try
            {
                isUpdating = true;
                if (!string.IsNullOrEmpty(filename))
                    while (ReadEntry(Storage)) { }
            }
            finally
            {
                isUpdating = false;
            }
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are compiled only in DEBUG
        /// builds.
        /// </summary>
        [Conditional("DEBUG")]
        private void AssertWriter()
        {
            if(assertLock && !rwlock.IsCurrentThreadWriter)
                throw new ThumbnailProviderException("Current thread has not the writer lock.");
        }

        [Conditional("DEBUG")]
        private void AssertReader()
        {
            if (assertLock && !rwlock.IsCurrentThreadReader && !rwlock.IsCurrentThreadWriter)
                throw new ThumbnailProviderException("Current thread has not a reader lock.");
        }

        /// <exception cref="NotSupportedException">The file path does not exist.</exception>
        private void Write(bool isNew)
        {
            if (!string.IsNullOrEmpty(filename))
            {
                // Writes the full snapshot from offset 0 over the existing contents.
                Storage.Seek(0, SeekOrigin.Begin);
                Write(Storage, isNew);
                Storage.Flush();
            }
        }

        /// <summary>
        /// Ziemlicher Hack, eigentlich wird der catalog-Eintrag gelöscht, statt ihn auf Deleted zu setzen
        /// </summary>
        private ThumbnailEntry ReviveFromNirvana(ThumbnailEntry thumbnailEntry)
        {
            // Only the two lowest flag bits are cleared; all other flags keep their values.
            thumbnailEntry.Flags = (ThumbnailEntryFlags)((byte)thumbnailEntry.Flags & 0xfc); // clear deleted flags
            // For example, an entry at 20 with size 5 is accepted only when the end is 20, and the
            // end then becomes 25. Any other position throws.
            if (nextThumbnailPosition == thumbnailEntry.ThumbnailPosition)
                nextThumbnailPosition += thumbnailEntry.Size;
            else
                throw new InvalidDataException("ReviveFromNirvana != != != ");
            return thumbnailEntry;
        }

        /// <summary>
        /// Removing the last non-poisoned entry, when allowed, shrinks the storage end to that
        /// entry's start, and the deleted list may shrink it further through the ref argument.
        /// Other removals keep the space as a deleted entry.
        /// </summary>
        private void InnerDelete(long hash, ThumbnailEntry te, bool allowRemoveAtEnd = true)
        {
            catalog.Remove(hash);
            if (!te.IsPoisoned)
            {
                te.IsDeleted = true;
                if (IsLastEntry(te) && allowRemoveAtEnd)
                {
                    // Example: entries at 0 (size 10) and 10 (size 5) with the end at 15. Deleting
                    // the second one sets the end to 10 before deleted.RemoveAtEnd adjusts it.
                    nextThumbnailPosition = te.ThumbnailPosition;
                    deleted.RemoveAtEnd(ref nextThumbnailPosition);
                }
                else
                    deleted.Add(te);
            }
        }

        private void InnerAdd(long hash, ThumbnailEntry te)
        {
            // Throws ArgumentException on a duplicate hash, so callers remove or check first.
            catalog.Add(hash, te);
            // Raises the shared counter to the highest index seen, so that loaded entries never
            // carry an index above LastChangeIndex.
            if ((long)te.ChangeIndex > LastChangeIndex)
                LastChangeIndex = te.ChangeIndex;
        }

        private bool IsLastEntry(ThumbnailEntry te)
        {
            // True when the entry ends exactly at the storage end. For example, position 10 and
            // size 5 against an end of 15.
            return te.ThumbnailPosition + te.Size == nextThumbnailPosition;
        }

        /// <exception cref="Exception"></exception>
        internal void Write(Stream s, bool isNew)
        {
            Write(s, this, isNew);
        }

        /// <exception cref="Exception"></exception>
        internal void Read(Stream s)
        {
            Read(this, s);
        }

        private void AppendEntry(CatalogEntry c, long hash, ThumbnailEntry te)
        {
            // Gives an entry its change index when it has none yet, so the index is written into
            // the record and replay can restore it.
            if (te != null && te.ChangeIndex == 0)
                te.ChangeIndex = (uint)(++LastChangeIndex);
            if (Storage != null)
            {
                // Seeks to the end because the shared position may not be there. After the write,
                // it marks this record as already known to this instance.
                Storage.Seek(0, SeekOrigin.End);
                AppendEntry(Storage, c, hash, te);
                Storage.Flush();
            }
            // Tells other processes that the file has grown, so they can call Update.
            if(ipc != null)
                ipc.Broadcast(SimpleIpcMessage.ThumbnailChanged);
        }

        private void AppendEntry(CatalogEntry c, long oldHash, long newHash)
        {
            if (Storage != null)
            {
                Storage.Seek(0, SeekOrigin.End);
                Storage.WriteByte((byte)c);
                Storage.Write(BitConverter.GetBytes(oldHash), 0, 8);
                Storage.Write(BitConverter.GetBytes(newHash), 0, 8);
                // The check byte is the low byte of oldHash. ReadEntry compares it against the
                // oldHash it has read.
                Storage.WriteByte((byte)oldHash);
                Storage.Write(procidBytes, 0, 2);
                Storage.Flush();
            }
        }

        /// <exception cref="NotImplementedException"></exception>
        private static void AppendEntry(Stream s, CatalogEntry c, long hash, ThumbnailEntry te)
        {
            // Every record starts with its type byte and ends with the two process-id bytes. The
            // payload in between depends on the type.
            s.WriteByte((byte)c);
            switch (c)
            {
                case CatalogEntry.IsExisting:
                    ThumbnailEntry.WriteThumbnailEntry(s, hash, te);
                    break;
                case CatalogEntry.IsDeleted:
                    // Deleted entries are written with a fixed hash value, because the reader
                    // ignores the hash for IsDeleted records.
                    ThumbnailEntry.WriteThumbnailEntry(s, 1104, te);
                    break;
                case CatalogEntry.Poison:
                case CatalogEntry.Add:
                case CatalogEntry.Revive:
                    ThumbnailEntry.WriteThumbnailEntry(s, hash, te);
                    break;
                case CatalogEntry.DetoxifyAll:
                    // The type byte is written a second time as the payload. ReadEntry checks for
                    // this extra byte.
                    s.WriteByte((byte)c);
                    break;
                case CatalogEntry.DeleteNoRemoveAtEnd:
                case CatalogEntry.Delete:
                    s.Write(BitConverter.GetBytes(hash), 0, 8);
                    // The low byte of the hash follows as a check byte. For example, hash 0x1234
                    // is followed by 0x34.
                    s.WriteByte((byte)(hash & 0xff));
                    break;
                case CatalogEntry.LastChangeIndex:
                    s.Write(BitConverter.GetBytes(hash), 0, 8);
                    s.WriteByte((byte)(hash & 0xff));
                    break;
                default:
                    throw new NotImplementedException("Wrong CatalogEntry");
            }
            s.Write(procidBytes, 0, 2);
        }

        /// <exception cref="InvalidDataException"></exception>
        /// <exception cref="NotImplementedException"></exception>
        /// <exception cref="Exception"></exception>
        private bool ReadEntry(Stream s)
        {
            // Returns false at the end of the stream, which ends the replay loops in Read and
            // Update.
            int bt = s.ReadByte();
            if (bt == -1)
                return false;
            CatalogEntry c = (CatalogEntry)bt;
            long hash = 0;
            ThumbnailEntry te = null;
            ushort procid = ushort.MaxValue;
            try
            {
                // Each record is applied under the writer lock, with isReading set so the mutating
                // methods neither re-enter Update nor append.
                rwlock.EnterWriter();
                isReading = true;
                nReadEntries++;
                switch (c)
                {
                    case CatalogEntry.IsExisting:
                        hash = ThumbnailEntry.ReadThumbnailEntry(s, out te);
                        // Snapshot records go straight to InnerAdd, so the stored position is
                        // kept. Add would assign a new position at the end instead.
                        InnerAdd(hash, te);
                        break;
                    case CatalogEntry.IsDeleted:
                        ThumbnailEntry.ReadThumbnailEntry(s, out te);
                        deleted.Add(te);
                        break;
                    case CatalogEntry.Add:
                        hash = ThumbnailEntry.ReadThumbnailEntry(s, out te);
                        // Log records go through Add, which reassigns the position from
                        // nextThumbnailPosition. This gives the same layout as long as the replay
                        // order matches the original order.
                        Add(hash, te);
                        break;
                    case CatalogEntry.DeleteNoRemoveAtEnd:
                    case CatalogEntry.Delete:
                        s.Read(hashReadBuffer, 0, 8);
                        hash = BitConverter.ToInt64(hashReadBuffer, 0);
                        byte hashDeleteByte = (byte)s.ReadByte();
                        if (hashDeleteByte != (byte)hash)
                            throw new InvalidDataException("ThumbnailCatalog.ReadEntry Delete");
                        // Only a Delete record allows removal at the end. DeleteNoRemoveAtEnd
                        // replays with that removal disabled.
                        Delete(hash, c == CatalogEntry.Delete);
                        break;
                    case CatalogEntry.LastChangeIndex:
                        s.Read(hashReadBuffer, 0, 8);
                        long lastChange = BitConverter.ToInt64(hashReadBuffer, 0);
                        byte hashLastChangeIndexByte = (byte)s.ReadByte();
                        if (hashLastChangeIndexByte != (byte)lastChange)
                            throw new InvalidDataException("ThumbnailCatalog.ReadEntry LastChangeIndex");
                        LastChangeIndex = lastChange;
                        break;
                    case CatalogEntry.Revive:
                        hash = ThumbnailEntry.ReadThumbnailEntry(s, out te);
                        Revive(hash, te);
                        break;
                    case CatalogEntry.Poison:
                        hash = ThumbnailEntry.ReadThumbnailEntry(s, out te);
                        Poison(hash, te.FileModificationTimeUtc);
                        break;
                    case CatalogEntry.DetoxifyAll:
                        // expecting another 0xa1
                        byte detoxifyByte = (byte)s.ReadByte();
                        if (detoxifyByte != 0xa1)
                            throw new InvalidDataException("ThumbnailCatalog.ReadEntry DetoxifyAll");
                        DetoxifyAll();
                        break;
                    case CatalogEntry.Rename:
                        s.Read(hashReadBuffer, 0, 16);
                        long oldHash = BitConverter.ToInt64(hashReadBuffer, 0);
                        long newHash = BitConverter.ToInt64(hashReadBuffer, 8);
                        byte hashRenameByte = (byte)s.ReadByte();
                        if (hashRenameByte != (byte)oldHash)
                            throw new InvalidDataException("ThumbnailCatalog.ReadEntry Rename");
                        Rename(oldHash, newHash);
                        break;
                    default:
                        throw new InvalidDataException("Wrong CatalogEntry when reading.");
                }
                // Reads the two process-id bytes that close every record, used only for the debug
                // log line.
                s.Read(readProcidBytes, 0, 2);
                procid = BitConverter.ToUInt16(readProcidBytes, 0);
            }
            catch (Exception e)
            {
                // In debug mode a bad record is logged and skipped rather than rethrown, and
                // reading continues with the next byte.
                if (debugOutput)
                {
                    Console.WriteLine(GetLine(c, hash, te, procid));
                    Console.WriteLine(e.ToString());
                }
                else
                    throw;
            }
            finally
            {
                isReading = false;
                rwlock.LeaveWriter();
            }
            if (debugOutput)
                Console.WriteLine(GetLine(c, hash, te, procid));
            return true;
        }

        string GetLine(CatalogEntry c, long hash, ThumbnailEntry te, ushort readProcId)
        {
            // Produces the entry number right-aligned to 4 places, the record type, the process id
            // and hash in hex, then the entry text.
            string logline = string.Format(CultureInfo.InvariantCulture,
                                    "{4,4}:{0}, {3:X02} {1:X} {2}",
                                    c,
                                    hash,
                                    te == null ? "(null)" : te.ToString(),
                                    readProcId,
                                    nReadEntries);
            return logline;
        }

        internal static void Read(ThumbnailCatalog tc, Stream s)
        {
            // The stream must be at offset 0. The whole fixed-size header is read before any
            // record is parsed.
            byte[] buffer = new byte[headerSize];
            s.Read(buffer, 0, headerSize);
            // The ASCII signature fills the first bytes of the header, followed by a 16-bit
            // version, a 32-bit entry count and a 64-bit storage end.
            string cn = Encoding.ASCII.GetString(buffer, 0, ellemexThumbnailCatalog.Length);
            bool isValidThumbnailCatalog = cn.Equals(ellemexThumbnailCatalog);
            if (!isValidThumbnailCatalog)
                throw new System.IO.InvalidDataException("This is not a Ellemex Thumbnail Catalog.");
            int offset = ellemexThumbnailCatalog.Length;
            ushort currentCataloVersion = BitConverter.ToUInt16(buffer, offset);
            if (currentCataloVersion != ellemexThumbnailCatalogVersion)
                throw new InvalidDataException("This is not a Ellemex Thumbnail Catalog version " + ellemexThumbnailCatalogVersion + ".");
            offset += 2; // a short for the version
            int count = BitConverter.ToInt32(buffer, offset);
            offset += 4;
            tc.nextThumbnailPosition = BitConverter.ToInt64(buffer, offset);
            // After the header, every snapshot and log record is replayed up to the end of the
            // file.
            while (tc.ReadEntry(s)) { }
        }

        /// <exception cref="Exception"></exception>
        internal static void Write(Stream s, ThumbnailCatalog catalog, bool isNew)
        {
            // A snapshot is written as live entries first, then deleted entries, and then a
            // LastChangeIndex record. A new file records 0.
            WriteHeader(s, catalog);
            var c = catalog.catalog;

            foreach (long hash in c.Keys)
                AppendEntry(s, CatalogEntry.IsExisting, hash, c[hash]);
            foreach (ThumbnailEntry te in catalog.deleted.Items)
                AppendEntry(s, CatalogEntry.IsDeleted, 0, te);
            long currentLastChangeIndex = isNew ? 0 : catalog.LastChangeIndex;
            AppendEntry(s, CatalogEntry.LastChangeIndex, currentLastChangeIndex, null);
        }

        private static void WriteHeader(Stream s, ThumbnailCatalog catalog)
        {
            List<byte[]> wl = new List<byte[]>();
            wl.Add(Encoding.ASCII.GetBytes(ellemexThumbnailCatalog));
            wl.Add(BitConverter.GetBytes(ellemexThumbnailCatalogVersion));
            // The count covers live entries plus deleted ones.
            wl.Add(BitConverter.GetBytes(catalog.catalog.Count() + catalog.deleted.Items.Count()));
            wl.Add(BitConverter.GetBytes(catalog.nextThumbnailPosition));
            int offset = 0;
            foreach (var w in wl)
            {
                s.Write(w, 0, w.Length);
                offset += w.Length;
            }
            // With the 25-character signature, the header fields use 25+2+4+8 = 39 bytes, so 61
            // padding bytes fill it to headerSize.
            int remaining = headerSize - offset;
            for (int i = 0; i < remaining; i++)
                s.WriteByte(0x2b);
        }

        /// <summary>
        /// Checks the counts, the storage end and each live entry by hash, then deleted entries in
        /// b that are missing from a, and finally the change counters.
        /// </summary>
        private static bool Equals(ThumbnailCatalog a, ThumbnailCatalog b)
        {
            bool equal = a.catalog.Count() == b.catalog.Count() &&
                   a.nextThumbnailPosition == b.nextThumbnailPosition;
            if (equal)
            {
                foreach (long hash in a.catalog.Keys)
                {
                    ThumbnailEntry te = a.catalog[hash], t2;
                    if (b.catalog.TryGetValue(hash, out t2))
                    {
                        if (!te.Equals(t2))
                        {
                            equal = false;
                            break;
                        }
                    }
                    else
                    {
                        equal = false;
                        break;
                    }
                }
            }
            if (equal)
            {
                IEnumerable<ThumbnailEntry> et = b.deleted.Items.Except(a.deleted.Items);
                if (et.Any())
                    equal = false;
            }
            if (equal)
                equal = a.LastChangeIndex == b.LastChangeIndex;
            return equal;
        }

        /// <summary>
        /// Sorts live and deleted entries by position and requires the non-poisoned ones to cover 0
        /// to nextThumbnailPosition with no gap or overlap. For example, entries of sizes 10 and 5
        /// at positions 0 and 10 need an end of 15.
        /// </summary>
        internal void CheckIsValid(string message = "")
        {
            if (message == null)
                message = "";
            List<ThumbnailEntry> z = catalog.Values.ToList();
            z.AddRange(deleted.Items);
            var l = z.OrderBy(te => te.ThumbnailPosition);
            int off = 0;
            foreach (ThumbnailEntry te in l)
            {
                if (te.IsPoisoned)
                {
                    if (te.Size != 0 || te.ThumbnailPosition != 0)
                        throw new SmmException("Catalog is not valid: 0, " + message);
                }
                else if (off == te.ThumbnailPosition)
                    off += te.Size;
                else 
                    throw new SmmException("Catalog is not valid: 1, " + message);
            }
            if (off != nextThumbnailPosition)
                throw new SmmException("Catalog is not valid: 2, " + message);
            deleted.CheckIsValid(message);
        }

        internal Validation Validation { get; set; }

        internal bool UseValidation
        {
            get 
            {
                // In OnePercent mode, validation runs whenever changes is a multiple of
                // headerSize, which is 100: that is, on the 100th change, the 200th, and so on.
                return Validation == Validation.Continuous ||
                    (Validation == Validation.OnePercent && changes % headerSize == 0);
            }
        }

        internal long GetRandomHash(Random r)
        {
            var hashList = catalog.Keys.ToList();
            // Returns 0 when the catalog is empty.
            if (hashList.Count == 0)
                return 0;
            var i = r.Next(hashList.Count);
            return hashList[i];
        }

        /// <exception cref="IOException">Could not lock the file.</exception>
        /// <exception cref="InvalidThumbnailFileException">The thumbnail file is no valid file. Probably it is an old version's file.</exception>
        /// <exception cref="FileNotFoundException">The thumbnail file could not be found.</exception>
        /// <exception cref="NotSupportedException">The file path does not exist.</exception>
        private FileStream Storage
        {
            get
            {
                // Opens the file lazily, with FileShare.ReadWrite so that other processes can open
                // it at the same time. With no filename the result is null and the catalog stays
                // in memory only.
                if (storage == null && !string.IsNullOrEmpty(filename))
                    storage = new FileStream(filename, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                return storage;
            }
        }
    }
}
