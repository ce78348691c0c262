/*
 * Parses an XML history of extractor versions into the highest version number plus, per file type,
 * a set of fixed property keys, then keeps metadata records in a data store consistent with the
 * highest version recorded there. The stream is validated in one full pass, rewound, and read
 * again, and the FixedField entries of every version are merged into one dictionary keyed by
 * FileType name. The public constructor compares the parsed version with the stored history,
 * rewrites records whose stored version differs by stripping those fixed keys, and starts a timer
 * that polls the store for a changed highest version. FilterMetadataWhenWrite and
 * FilterMetadataWhenRead apply the same stripping to single objects, sharing fixedContent and
 * highestVersion with the timer callback.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;

using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.SmmBasics.Extensions;

#endregion

namespace Ellemex.Framework.GlobalMetadataStore
{
    internal class ExtractorVersionHandler : IDisposable
    {
        #region extractor version history parse
        /// <summary>
        /// Allowed element names in their required nesting order from root to leaf; CheckElement
        /// uses an element's index here as its depth, so this order must match the document's
        /// nesting.
        /// </summary>
        private static string[] nodeNames = { "ExtractorVersions", "ExtractorVersion", "FileType", "FixedField" };
        private const string errorMessage = "Invalid extractor version history file";
        private const string headerName = "ExtractorVersions";
        private const string versionName = "ExtractorVersion";
        private const string fileTypeName = "FileType";
        private const string fixedFieldName = "FixedField";
        private const string versionAttrName = "version";
        private const string nameAttrName = "name";
        /// <summary>
        /// Key of the general property holding the file type name, which selects the fixed-key set
        /// FilterMetadata applies.
        /// </summary>
        private static IPropertyKey keyFileType = PropertyKeyFactory.Create(PredefinedPropertyKey.FileType);

        /// <summary>
        /// Parse-only construction: Dispose runs even when parsing succeeds, which clears the
        /// adapter and suppresses finalization, so only FixedContent and CurrentVersion carry
        /// results and Version stays 0.
        /// </summary>
        internal ExtractorVersionHandler(Stream extractorVersionHistory)
        {
            try
            {
                ParseExtractorVersions(extractorVersionHistory);
            }
            finally
            {
                Dispose();
            }
        }

        /// <summary>
        /// File type name mapped to its fixed keys, merged across all versions in the file.
        /// </summary>
        internal Dictionary<string, HashSet<IPropertyKey>> FixedContent
        {
            get
            {
                return fixedContent;
            }
        }

        internal int CurrentVersion
        {
            get
            {
                return currentVersion;
            }
        }

        /// <summary>
        /// Element names are matched ignoring case here; attribute names in CheckAttribute, and
        /// element names while parsing, use exact comparison instead.
        /// </summary>
        private static bool AreNameEqual(string one, string other)
        {
            return string.Compare(one, other, StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Validates the whole stream before any data is used, tracking open non-empty elements on
        /// a stack; an element still open at the end is an error. The stream must be seekable
        /// because it is rewound for the second, parsing pass. Clearing XmlResolver keeps external
        /// resources such as a DTD from being resolved.
        /// </summary>
        private static void CheckXML(Stream extractorVersionHistory)
        {
            XmlTextReader reader = new XmlTextReader(extractorVersionHistory);
            reader.XmlResolver = null;
            Stack<string> elements = new Stack<string>();
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element || reader.NodeType == XmlNodeType.EndElement)
                {
                    CheckElement(elements, reader);
                }
            }
            if (elements.Any())
            {
                throw new GlobalMetadataStoreException(errorMessage);
            }
            extractorVersionHistory.Seek(0, SeekOrigin.Begin);
        }

        /// <summary>
        /// Called only for non-root elements; end elements carry no attributes and pass. A start
        /// element needs exactly one attribute: version on ExtractorVersion, or name on FileType or
        /// FixedField, with the attribute name matched exactly. The reader is left positioned on
        /// that attribute.
        /// </summary>
        private static void CheckAttribute(string elementName, XmlTextReader reader)
        {
            if (reader.NodeType == XmlNodeType.EndElement)
            {
                return;
            }

            if (reader.AttributeCount != 1)
            {
                throw new GlobalMetadataStoreException(errorMessage);
            }

            reader.MoveToAttribute(0);

            if ((reader.Name == versionAttrName && AreNameEqual(elementName, versionName)) ||
                (reader.Name == nameAttrName && (AreNameEqual(elementName, fixedFieldName) || AreNameEqual(elementName, fileTypeName))))
            {
                return;
            }

            throw new GlobalMetadataStoreException(errorMessage);
        }

        /// <summary>
        /// An element's depth is its index in nodeNames, counted by the side effect inside Any,
        /// which stops at the first match; FileType gives level 2. Unknown names throw. The root
        /// may only open on an empty stack and close when it is the only open element. Any other
        /// element must leave the stack, after CheckOneNode, holding exactly the nodeNames prefix
        /// up to its parent (end or empty element) or up to itself (open element).
        /// </summary>
        private static void CheckElement(Stack<string> elements, XmlTextReader reader)
        {
            string name = reader.Name;
            
            XmlNodeType type = reader.NodeType;
            int level = -1;
            if (!nodeNames.Any(n =>
                {
                    ++level;
                    return AreNameEqual(n, name);
                }))
            {
                throw new GlobalMetadataStoreException(errorMessage);
            }

            if (level == 0)
            {
                if (((type == XmlNodeType.Element) && elements.Any()) ||
                    ((type == XmlNodeType.EndElement) && (elements.Count != 1)))
                {
                    throw new GlobalMetadataStoreException(errorMessage);
                }
                CheckOneNode(elements, reader);
            }
            else
            {
                CheckOneNode(elements, reader);
                int lastIndex = 0;
                // Example: an open FileType (level 2) leaves three entries, so lastIndex is 2; an
                // empty FixedField (level 3) pushes nothing, so lastIndex is 2 and its parent
                // chain is checked; the FileType end tag pops back to two entries, so lastIndex is
                // 1.
                if (type == XmlNodeType.EndElement || reader.IsEmptyElement)
                {
                    lastIndex = level - 1;
                }
                else
                {
                    lastIndex = level;
                }
                if (lastIndex + 1 != elements.Count)
                {
                    throw new GlobalMetadataStoreException(errorMessage);
                }

                // Stack.ToArray lists the top first, so index lastIndex - i walks from the bottom:
                // i = 0 compares the oldest entry with ExtractorVersions.
                for (int i = 0; i <= lastIndex; i++)
                {
                    if (!AreNameEqual(elements.ToArray()[lastIndex - i], nodeNames[i]))
                    {
                        throw new GlobalMetadataStoreException(errorMessage);
                    }
                }
                CheckAttribute(name, reader);
            }
        }

        /// <summary>
        /// Pushes non-empty start elements and pops on end elements, requiring the end tag to match
        /// the popped name ignoring case; empty elements have no end tag and never touch the stack.
        /// </summary>
        private static void CheckOneNode(Stack<string> elements, XmlTextReader reader)
        {
            string name = reader.Name;

            XmlNodeType type = reader.NodeType;
            if (type == XmlNodeType.Element && !reader.IsEmptyElement)
            {
                elements.Push(name);
            }
            else if (type == XmlNodeType.EndElement)
            {
                string startMember = elements.Pop();
                if (string.Compare(name, startMember, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    throw new GlobalMetadataStoreException(errorMessage);
                }
            }
        }

        /// <summary>
        /// Reads every ExtractorVersion after the root and keeps the largest version number in
        /// currentVersion, so the order of versions in the file does not matter. Element names are
        /// matched exactly here, so an element that passed validation under different casing is
        /// skipped.
        /// </summary>
        private void ParseExtractorVersions(Stream extractorVersionHistory)
        {
            CheckXML(extractorVersionHistory);

            XmlTextReader reader = new XmlTextReader(extractorVersionHistory);
            reader.XmlResolver = null;
            // Throws when the root element is not found before the end of input.
            if (!ReaderHeader(reader))
            {
                throw new GlobalMetadataStoreException(errorMessage);
            }

            while (reader.Read())
            {
                XmlNodeType type = reader.NodeType;
                switch (type)
                {
                    case XmlNodeType.Element:
                        if (reader.Name == versionName)
                        {
                            currentVersion = Math.Max(currentVersion, ReadVersionInfo(reader));
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Advances until the current node's name equals the root name or input runs out; false
        /// means the end was reached first.
        /// </summary>
        private static bool ReaderHeader(XmlTextReader reader)
        {
            do
            {
            } while (reader.Read() && (reader.Name != headerName));

            return !reader.EOF;
        }

        /// <summary>
        /// Handles one ExtractorVersion: reads its version and, for a non-empty element, adds
        /// FixedField keys to fixedContent under the most recent FileType until the version's end
        /// tag. A FileType written as an empty element is registered with an empty set and then
        /// forgotten, since no end tag will reset it. Reaching the end of input first throws.
        /// </summary>
        private int ReadVersionInfo(XmlTextReader reader)
        {
            // Read before ReadVersion, because moving to the attribute node makes IsEmptyElement
            // report false.
            bool isEmptyVersion = reader.IsEmptyElement;
            int size = ReadVersion(reader);
            if (isEmptyVersion)
            {
                return size;
            }

            string fileType = null;
            while (reader.Read())
            {
                XmlNodeType type = reader.NodeType;
                switch (type)
                {
                    case XmlNodeType.Element:
                        {
                            bool isEmpty = reader.IsEmptyElement;

                            if (reader.Name == versionName)
                            {
                                return size;
                            }
                            else if (reader.Name == fileTypeName)
                            {
                                // The same FileType under several versions reuses one set, so keys
                                // accumulate. Example: version 1 fixes X for type a and version 2
                                // fixes Y for a; fixedContent[a] ends as {X, Y} and currentVersion
                                // as 2.
                                fileType = ReadAttribute(reader);
                                if (!fixedContent.ContainsKey(fileType))
                                {
                                    fixedContent[fileType] = new HashSet<IPropertyKey>();
                                }
                                if (isEmpty)
                                {
                                    fileType = null;
                                }
                            }
                            else if (reader.Name == fixedFieldName)
                            {
                                string name = ReadAttribute(reader);
                                // A name recognized as a legacy id maps to that predefined key;
                                // any other name becomes a custom key.
                                IPropertyKey key = PropertyKeyFactory.TryCreateFromLegacyId(name) ??
                                                   PropertyKeyFactory.CreateFromCustomKey(name);

                                // Validation requires FixedField to sit inside a non-empty
                                // FileType, so fileType is set at this point.
                                fixedContent[fileType].Add(key); ;
                            }
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name == versionName)
                        {
                            return size;
                        }
                        else if (reader.Name == fileTypeName)
                        {
                            fileType = null;
                        }
                        break;
                }
            }

            throw new GlobalMetadataStoreException(errorMessage);
        }

        /// <summary>
        /// Parses the element's single attribute as a decimal integer; non-numeric text makes
        /// Convert throw.
        /// </summary>
        private static int ReadVersion(XmlTextReader reader)
        {
            return Convert.ToInt32(ReadAttribute(reader), 10);
        }

        /// <summary>
        /// Moves to the first attribute, which validation ensured is the only one.
        /// </summary>
        private static string ReadAttribute(XmlTextReader reader)
        {
            reader.MoveToAttribute(0);
            return reader.Value;
        }
        #endregion

        #region updadte data store
        /// <summary>
        /// Filters with the version this process parsed: when it equals the store's highest version
        /// nothing is removed; otherwise the fixed keys for the object's file type are stripped in
        /// place.
        /// </summary>
        public void FilterMetadataWhenWrite(IObjectMetadata metadatda)
        {
            FilterMetadata(metadatda, currentVersion, null);
        }

        /// <summary>
        /// Filters an object stored under version: any version other than the highest strips the
        /// fixed keys, and a version above the highest throws.
        /// </summary>
        public void FilterMetadataWhenRead(IObjectMetadata metadatda, int version)
        {
            FilterMetadata(metadatda, version, null);
        }

        /// <summary>
        /// Highest version known to the store and refreshed by the timer, as opposed to
        /// CurrentVersion, which comes from the parsed file.
        /// </summary>
        public int Version
        {
            get
            {
                return highestVersion;
            }
        }

        /// <summary>
        /// Suppressing finalization keeps an explicitly disposed object from reaching the finalizer
        /// path.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing the timer stops future ticks, but a callback may already be running or queued;
        /// clearing adapter under the lock the callback takes makes every later callback return
        /// without touching the store.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (monitorTimer != null)
                {
                    monitorTimer.Dispose();
                    monitorTimer = null;
                }
                lock (thisLock)
                {
                    adapter = null;
                }
            }
            else
            {
                // Reached only from the finalizer when Dispose was never called; nothing is
                // released, only NotDisposedError is invoked.
                this.NotDisposedError();
            }
        }

        ~ExtractorVersionHandler()
        {
            Dispose(false);
        }

        internal const int invalidExtractorVersion = 0;
        /// <summary>
        /// Delay and period, in milliseconds, of the version-polling timer.
        /// </summary>
        private const int timeSpan = 3000;
        /// <summary>
        /// Volatile because the timer callback swaps in a whole new dictionary while other threads
        /// read it; after parsing it is only replaced, never edited.
        /// </summary>
        private volatile Dictionary<string, HashSet<IPropertyKey>> fixedContent = new Dictionary<string, HashSet<IPropertyKey>>();
        private IDataStorageAdapter adapter;
        /// <summary>
        /// Guards adapter between Dispose and the timer callback.
        /// </summary>
        private object thisLock = new object();
        private string basePath;
        /// <summary>
        /// Highest version found in the parsed file.
        /// </summary>
        private int currentVersion;
        /// <summary>
        /// Highest version recorded in the store's history; 0 until read from the store.
        /// </summary>
        private volatile int highestVersion;
        private Timer monitorTimer;

        /// <summary>
        /// Selects what UpdateAllMetadata writes per record: stripped metadata, the stored version,
        /// or both.
        /// </summary>
        [Flags]
        private enum UpdateContent
        {
            None = 0,
            Metadata = 1,
            ExtractorVersion = 2,
        }

        /// <summary>
        /// Full construction: parses the history, reconciles the store with it, and starts polling;
        /// disposing the instance stops the polling.
        /// </summary>
        public ExtractorVersionHandler(Stream extractorVersionHistory, IDataStorageAdapter adapter, string basePath)
        {
            Initialize(extractorVersionHistory, adapter, basePath);
        }

        /// <summary>
        /// Removes, in place, each fixed key for the object's file type from its general metadata
        /// and from every stream's metadata, returning the same object if at least one key was
        /// removed and null otherwise. Nothing is removed when version equals highestVersion, no
        /// fixed fields exist, or the object has no file type. When removeBinaryKeys is given it
        /// collects removed keys whose values were byte arrays.
        /// </summary>
        private IObjectMetadata FilterMetadata(IObjectMetadata metadatda, int version, HashSet<IPropertyKey> removeBinaryKeys)
        {
            IObjectMetadata filtered = null;
            // A version newer than the store's highest means the history and the data disagree.
            if (version > highestVersion)
            {
                throw new GlobalMetadataStoreException("Extractor version chaos");
            }
            // highestVersion is read before fixedContent, the reverse of the order in which the
            // monitor writes them.
            if (version != highestVersion && fixedContent.Any() && metadatda.GeneralMetadata.HasProperty(keyFileType))
            {
                string fileType = metadatda.GeneralMetadata.GetString(keyFileType);
                HashSet<IPropertyKey> fixeds = null;
                if (fixedContent.TryGetValue(fileType, out fixeds))
                {
                    foreach (var k in fixeds)
                    {
                        if (RemoveKey(metadatda.GeneralMetadata, k, removeBinaryKeys) && filtered == null)
                        {
                            filtered = metadatda;
                        }
                        for (int i = 0; i < metadatda.StreamCount; ++i)
                        {
                            if (RemoveKey(metadatda.GetStreamMetadata(i), k, removeBinaryKeys) && filtered == null)
                            {
                                filtered = metadatda;
                            }
                        }
                    }
                }
            }
            return filtered;
        }

        /// <summary>
        /// Loads every record whose stored extractor version differs from highestVersion or is
        /// missing, through a separate non-transactional accessor that is disposed before
        /// returning.
        /// </summary>
        private IEnumerable<DBMetadata> GetAllOldMetadata()
        {
            DBMetadata db = new DBMetadata
                {
                    PKMediaObject = 0,
                    ObjectId = "",
                    Metadata = new byte[0],
                    ExtractorVersion = 0
                };
            string where = "WHERE ExtractorVersion != " + highestVersion + " OR ExtractorVersion ISNULL";

            IEnumerable<DBMetadata> dbMds = null;
            using (IDataStorageConnector accessor = adapter.BeginActions(BeginActionTypes.None))
            {
                dbMds = adapter.GetAllMetadataWhere(accessor, db, where);
            }

            return dbMds;
        }

        /// <summary>
        /// Rewrites records in transactions of up to 600 stored records, opening an accessor lazily
        /// on the first record after each batch. A record is written only when filtering removed
        /// something or its version needs updating. If anything throws, the open batch is disposed
        /// with NeededToCommit cleared and its pending binary removals never run.
        /// </summary>
        private void UpdateAllMetadata(IEnumerable<DBMetadata> dbMds, UpdateContent updateContent)
        {
            if (dbMds == null || !dbMds.Any())
            {
                return;
            }
            if (updateContent == UpdateContent.None)
            {
                return;
            }
            const BeginActionTypes actionTypes = BeginActionTypes.StartTransaction | BeginActionTypes.CommitResult;
            IDataStorageConnector accessor = null;
            try
            {
                int count = 0;
                var pendingBinaryRemovals = new List<KeyValuePair<BinaryDataHandler, HashSet<IPropertyKey>>>();
                foreach (var dbMd in dbMds)
                {
                    if (accessor == null)
                    {
                        accessor = adapter.BeginActions(actionTypes);
                    }

                    MediaObjectId id = new MediaObjectId(dbMd.ObjectId);
                    BinaryDataHandler handler = new BinaryDataHandler(basePath, id, (long)dbMd.PKMediaObject);
                    ObjectMetadata metadata = MetadataConverter.DeserializeMetadata(new MemoryStream(dbMd.Metadata), null, handler);
                    HashSet<IPropertyKey> remiveBinaryKeys = new HashSet<IPropertyKey>();

                    // A missing stored version counts as 0, which differs from any nonzero highest
                    // version, so such records are filtered too.
                    int oldVersion = 0;
                    if (dbMd.ExtractorVersion != null)
                    {
                        oldVersion = (int)(long)dbMd.ExtractorVersion;
                    }

                    DBMetadata newdb = null;
                    if ((updateContent & UpdateContent.Metadata) != 0)
                    {
                        var filtered = FilterMetadata(metadata, oldVersion, remiveBinaryKeys);
                        if (filtered != null)
                        {
                            newdb = new DBMetadata
                            {
                                Metadata = MetadataConverter.SerializeMetadata(filtered, handler).ToArray()
                            };
                        }
                    }
                    if ((updateContent & UpdateContent.ExtractorVersion) != 0)
                    {
                        // Example: with highest 5, a record at 3 or with no version gets
                        // ExtractorVersion 5, either on the filtered record or on a record
                        // carrying only the version.
                        if (dbMd.ExtractorVersion == null || dbMd.ExtractorVersion.Value != highestVersion)
                        {
                            if (newdb != null)
                            {
                                newdb.ExtractorVersion = highestVersion;
                            }
                            else
                            {
                                newdb = new DBMetadata { ExtractorVersion = highestVersion };
                            }
                        }
                    }
                    if (newdb != null)
                    {
                        adapter.StoreMetadata(accessor, dbMd.ObjectId, newdb);
                        ++count;
                        // Binary files are deleted only after the record without those fields has
                        // been committed.
                        if (remiveBinaryKeys.Any())
                        {
                            pendingBinaryRemovals.Add(new KeyValuePair<BinaryDataHandler, HashSet<IPropertyKey>>(handler, remiveBinaryKeys));
                        }
                    }

                    // Closing the accessor ends this batch's transaction; its binary files are
                    // removed only afterwards, followed by a short pause before the next batch.
                    if (count == 600)
                    {
                        count = 0;
                        var tmp = accessor;
                        accessor = null;
                        tmp.Dispose();
                        RemovePendingBinaryFiles(pendingBinaryRemovals);

                        Thread.Sleep(100);
                    }
                }
                {
                    // Closes the last, partial batch the same way.
                    if (accessor != null)
                    {
                        var tmp = accessor;
                        accessor = null;
                        tmp.Dispose();
                        RemovePendingBinaryFiles(pendingBinaryRemovals);
                    }
                }
            }
            finally
            {
                // Non-null only when an exception left a batch open; clearing NeededToCommit
                // before disposing keeps that partial batch from being committed.
                if (accessor != null)
                {
                    accessor.NeededToCommit = false;
                    accessor.Dispose();
                    accessor = null;
                }
            }
        }

        /// <summary>
        /// Deletes the binary files for each collected key set, then empties the list so a batch's
        /// removals run once.
        /// </summary>
        private static void RemovePendingBinaryFiles(List<KeyValuePair<BinaryDataHandler, HashSet<IPropertyKey>>> pending)
        {
            foreach (var p in pending)
            {
                p.Key.RemoveBinaryFiles(p.Value);
            }
            pending.Clear();
        }

        /// <summary>
        /// Parsing precedes assigning the adapter, so a malformed history throws before the store
        /// is touched.
        /// </summary>
        private void Initialize(Stream extractorVersionHistory, IDataStorageAdapter dbAdapter, string dbBasePath)
        {
            ParseExtractorVersions(extractorVersionHistory);
            adapter = dbAdapter;
            basePath = dbBasePath;
            InitialzeDatabase();
        }

        /// <summary>
        /// Reconciles the store's history with the parsed one in one transaction, then rewrites
        /// affected records after that accessor is closed. UseGlobalAccessor and
        /// ReleaseGlobalAccessor bracket the whole process, with the release running even on
        /// failure. On any failure Dispose clears the timer and adapter and the exception is
        /// rethrown.
        /// </summary>
        private void InitialzeDatabase()
        {
            try
            {
                GMDSFunctionalImpl.UseGlobalAccessor();

                UpdateContent updateContent = UpdateContent.None;
                IEnumerable<DBMetadata> dbMds = null;
                using (IDataStorageConnector accessor = adapter.BeginActions(BeginActionTypes.StartTransaction))
                {
                    DBExtractorVersionHistory info = new DBExtractorVersionHistory { FixedContent = new byte[0] };
                    if (adapter.GetExtractorVersionHistory(accessor, info))
                    {
                        highestVersion = info.ExtractorVersion;
                    }

                    // The file is newer than the store, or the store has no history and
                    // highestVersion is still 0: the stored history becomes the parsed version and
                    // fixed fields, and records at any other version are stripped. Example: stored
                    // 3 and parsed 5 give highest 5, set before GetAllOldMetadata so its filter
                    // uses 5.
                    if (highestVersion < currentVersion)
                    {
                        highestVersion = currentVersion;
                        dbMds = GetAllOldMetadata();
                        updateContent = UpdateContent.Metadata;

                        var next = new DBExtractorVersionHistory
                        {
                            ExtractorVersion = currentVersion,
                            FixedContent = MetadataConverter.SerializeExtractorVersionInfo(fixedContent).ToArray()
                        };

                        adapter.StoreExtractorVersionHistory(accessor, next);
                        accessor.NeededToCommit = true;
                    }
                    else if (highestVersion > currentVersion)
                    {
                        var cur = new DBExtractorVersionHistory { FixedContent = new byte[0] };
                        if (adapter.GetExtractorVersionHistory(accessor, cur))
                        {
                            fixedContent = MetadataConverter.DeserializeExtractorVersionInfo(new MemoryStream(cur.FixedContent));
                        }

                        dbMds = GetAllOldMetadata();
                        updateContent = UpdateContent.Metadata | UpdateContent.ExtractorVersion;
                    }
                    else if (highestVersion != 0 && fixedContent.Any())
                    {
                        dbMds = GetAllOldMetadata();
                        updateContent = UpdateContent.Metadata | UpdateContent.ExtractorVersion;
                    }
                }
                if (updateContent != UpdateContent.None)
                {
                    UpdateAllMetadata(dbMds, updateContent);
                }

                // Polling starts only after reconciliation succeeds; the first tick comes after
                // timeSpan.
                monitorTimer = new Timer(HighestVersionMonitor, null, timeSpan, timeSpan);
            }
            catch
            {
                Dispose();
                throw;
            }
            finally
            {
                GMDSFunctionalImpl.ReleaseGlobalAccessor();
            }
        }

        /// <summary>
        /// Timer callback on a thread-pool thread: when the stored highest version changes, reloads
        /// the stored fixed fields and then the version. Returns at once once Dispose has cleared
        /// the adapter.
        /// </summary>
        private void HighestVersionMonitor(object state)
        {
            lock (thisLock)
            {
                if (adapter == null)
                {
                    return;
                }

                using (IDataStorageConnector accessor = adapter.BeginActions(BeginActionTypes.None))
                {
                    var next = new DBExtractorVersionHistory();
                    if (adapter.GetExtractorVersionHistory(accessor, next))
                    {
                        if (highestVersion != next.ExtractorVersion)
                        {
                            var cur = new DBExtractorVersionHistory { FixedContent = new byte[0] };
                            adapter.GetExtractorVersionHistory(accessor, cur);
                            // fixedContent is assigned before highestVersion; with both volatile,
                            // a FilterMetadata call that sees the new version also sees the
                            // matching fixed fields.
                            fixedContent = MetadataConverter.DeserializeExtractorVersionInfo(new MemoryStream(cur.FixedContent));
                            highestVersion = next.ExtractorVersion;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns Remove's result for a present key and false for an absent one; a value whose
        /// runtime type is exactly byte[] is recorded for later file removal, but only when a
        /// collector is given.
        /// </summary>
        private static bool RemoveKey(IPropertyContainer container, IPropertyKey key, HashSet<IPropertyKey> removedBinaryKeys)
        {
            var value = container.TryGetObject(key);
            if (value != null)
            {
                if (removedBinaryKeys != null && value.GetType() == typeof(byte[]))
                {
                    removedBinaryKeys.Add(key);
                }
                return container.Remove(key);
            }

            return false;
        }
        #endregion
    }
}
