/*
 * Provides media metadata by pairing a path-to-id mapper with a metadata store, and fills gaps by
 * extracting properties from the files through COM data services. A read maps a path to a
 * MediaObjectId and loads what the store holds. It then works out which requested keys are missing
 * or outdated, extracts only those, merges them, and saves the fresh part either at once or
 * through a deferred writer. A write goes the other way: values go into the database and writable
 * keys also go into the file, whose new write time then becomes the stored change time. A
 * reflection layer finds the attributed properties and methods of a receiver object, derives the
 * keys they need and pushes the values into them. Rename, move, delete and change-index calls keep
 * the mapper and store in step and report what changed between two index values.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

using Ellemex.Framework.Oops;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.Toolkit;

using NMCoFoundationLib;
using NMDataServicesLib;

using Com = Ellemex.Framework.SmmContracts.Com;

namespace Ellemex.Framework.GlobalMetadataProvider
{
    /// <summary>
    /// Exported through MEF as IGlobalMetadataProvider. Each explicit Com interface member turns
    /// its non-generic arguments into typed sequences and forwards them to the matching public
    /// member.
    /// </summary>
    [Export(typeof(IGlobalMetadataProvider))]
    public class MetadataProvider : IGlobalMetadataProvider, ITestGlobalMetadataProvider, Com.IGlobalMetadataProvider
    {
        /// <summary>
        /// Guards the property and method reflection caches. Both are read and filled only while
        /// this lock is held, so concurrent callers asking about the same type build its list once.
        /// </summary>
        object informationCacheLocker = new object();
        /// <summary>
        /// Maps a receiver type to its instance properties that carry a
        /// BasicMetadataIdentifierAttribute. GetPropertyInformation fills it lazily and nothing
        /// here removes entries.
        /// </summary>
        Dictionary<Type, IEnumerable<PropertyAssignmentInfo>> propertyInformationCache = new Dictionary<Type, IEnumerable<PropertyAssignmentInfo>>();
        /// <summary>
        /// Maps a receiver type to its public methods that carry a
        /// BasicMetadataIdentifierAttribute. GetMethodInformation fills it lazily.
        /// </summary>
        Dictionary<Type, IEnumerable<MethodInvocationInfo>> methodInformationCache = new Dictionary<Type, IEnumerable<MethodInvocationInfo>>();
        /// <summary>
        /// Holds, per receiver type, the set of keys its attributed properties and methods ask for.
        /// GetRequiredPropertyKeys builds it once and reuses it.
        /// </summary>
        Dictionary<Type, IEnumerable<IPropertyKey>> requiredKeysCache = new Dictionary<Type, IEnumerable<IPropertyKey>>();


        private readonly IGlobalMetadataStore globalMetadataStore;
        private readonly IObjectIdPathMapper pathMapper;
        /// <summary>
        /// Deferred writer taken from the store. Lazy-mode stores queue through it, and
        /// ForceGmdsUpdate calls its ForceUpdate.
        /// </summary>
        private IGlobalMetadataStoreWriter gmdsWriter;

        [ImportingConstructor]
        public MetadataProvider(IGlobalMetadataStore globalMetadataStore, IObjectIdPathMapper pathMapper)
        {
            this.globalMetadataStore = globalMetadataStore;
            this.pathMapper = pathMapper;
            // The fields are assigned before this check, so a null store throws here before
            // GetGmdsWriter is reached.
            if (globalMetadataStore == null)
                throw new ArgumentNullException("globalMetadataStore");

            // The writer is obtained once per provider, and every later Lazy store shares it.
            gmdsWriter = globalMetadataStore.GetGmdsWriter(600);
        }

        #region IGlobalMetadataProvider Members
        IObjectMetadata Com.IGlobalMetadataProvider.GetMetadata(IMediaPath mediaPath, IEnumerable keySet, DateTime lastChangeTime, GmdsUpdate mode)
        {
            // Going through the generic interface binds the call to the typed public overload
            // instead of back into this explicit member.
            IGlobalMetadataProvider @this = this;
            // OfType drops elements that are not property keys instead of throwing.
            return @this.GetMetadata(mediaPath, keySet.OfType<IPropertyKey>(), lastChangeTime, mode);
        }

        IEnumerable Com.IGlobalMetadataProvider.GetManyMetadata(IEnumerable mediaPaths, IEnumerable keySet, IEnumerable lastChangeTimes, GmdsUpdate mode)
        {
            IGlobalMetadataProvider @this = this;
            // OfType filters each sequence on its own. A dropped element in one list therefore
            // shifts the positional pairing that GetManyMetadata builds with Zip.
            return @this.GetManyMetadata(mediaPaths.OfType<IMediaPath>(), keySet.OfType<IPropertyKey>(), lastChangeTimes.OfType<DateTime>(), mode);
        }

        IObjectMetadata Com.IGlobalMetadataProvider.GetMetadataForOfflineFile(IMediaPath mediaPath, IEnumerable keySet)
        {
            IGlobalMetadataProvider @this = this;
            // Forwards to GetMetadataForOfflineFile, which throws NotSupportedException for every
            // call.
            return @this.GetMetadataForOfflineFile(mediaPath, keySet.OfType<IPropertyKey>());
        }

        public IObjectMetadata GetMetadata(IMediaPath mediaPath, IEnumerable<IPropertyKey> keySet, DateTime lastChangeTime, GmdsUpdate mode)
        {
            // The course flags are discarded, so callers that need to know whether extraction ran
            // must call GetMetadataWithCourseInfo.
            IObjectMetadata objectMetadata = GetMetadataWithCourseInfo(mediaPath, keySet, lastChangeTime, out GmdpCourse _, mode);

            return objectMetadata;

        }

        /// <summary>
        /// Throws when the key set holds both members of any MultiMappedProperties pair. For
        /// example, asking for key A together with the key A maps to is rejected, while asking for
        /// either one alone passes.
        /// </summary>
        private static void CheckUnallowedReading(IEnumerable<IPropertyKey> keySet)
        {
            foreach (IPropertyKey key in PropertyKeyFactory.MultiMappedProperties.Keys)
            {
                if (keySet.Contains(key) && keySet.Contains(PropertyKeyFactory.MultiMappedProperties[key]))
                {
                    throw new GlobalMetadataProviderException(
                        string.Format(CultureInfo.InvariantCulture, "Cannot get both {0} and {1} at the same time.", key,
                                      PropertyKeyFactory.MultiMappedProperties[key]));
                }
            }
        }

        /// <summary>
        /// Reads the whole batch from the store in one GetMetadataForRange call, then runs each
        /// query through GetMetadataInternal for validation, extraction and storing. Results keep
        /// the order of queryList. The store's dictionary is indexed with every query's ObjectId,
        /// so it must contain each one; a null value is handled downstream as "nothing stored".
        /// </summary>
        private IEnumerable<IObjectMetadata> GetManyMetadataOneBatch(IEnumerable<MetadataQueryWithMediaPath> queryList, IEnumerable<IPropertyKey> keySet, GmdsUpdate mode)
        {
            if (queryList == null)
                throw new ArgumentNullException("queryList");

            List<IObjectMetadata> result = new List<IObjectMetadata>();
            IDictionary<MediaObjectId, IObjectMetadata> storedMetadata = globalMetadataStore.GetMetadataForRange(queryList, keySet);

            foreach (MetadataQueryWithMediaPath query in queryList)
            {
                // The course for each item is not reported to callers of the batch path.
                GmdpCourse course = default(GmdpCourse);
                IObjectMetadata mdo = GetMetadataInternal(query.ObjectId, query.MediaPath, storedMetadata[query.ObjectId], keySet, query.FileChangeDate, out course, mode);
                result.Add(mdo);
            }

            return result;
        }

        /// <summary>
        /// Resolves the paths to ids in one mapper call, pairs ids, change times and paths by
        /// position, and feeds them to GetManyMetadataOneBatch in slices. Results are appended in
        /// input order, so the output lines up with mediaPaths as long as the three sequences line
        /// up.
        /// </summary>
        public IEnumerable<IObjectMetadata> GetManyMetadata(IEnumerable<IMediaPath> mediaPaths, IEnumerable<IPropertyKey> keySet, IEnumerable<DateTime> lastChangeTimes, GmdsUpdate mode)
        {
            if (mediaPaths == null)
                throw new ArgumentNullException("mediaPaths");
            if (lastChangeTimes == null)
                throw new ArgumentNullException("lastChangeTimes");

            // For example, 45 paths give batches of 20 and 20 inside the loop, at counts 20 and
            // 40, and a final batch of 5 after it.
            int batchSize = 20;

            List<IObjectMetadata> result = new List<IObjectMetadata>();

            IEnumerable<MediaObjectId> objectIds = pathMapper.GetObjectIds(mediaPaths);

            // Zip stops at the shorter sequence, so extra ids or times are ignored. Local times
            // are converted to UTC to match the stored FileModificationTime; Unspecified and Utc
            // values pass through unchanged.
            IEnumerable<MetadataQueryWithMediaPath> queryListx = objectIds.Zip(lastChangeTimes, (a, b) => new MetadataQueryWithMediaPath { ObjectId = a, FileChangeDate = (b.Kind == DateTimeKind.Local) ? b.ToUniversalTime() : b });
            // A second Zip attaches each media path. The query sequence is lazy and is evaluated
            // once, by the foreach below.
            IEnumerable<MetadataQueryWithMediaPath> queryList = queryListx.Zip(mediaPaths, (a, b) => a.SetMediaPath(b));

            // A single list is reused for every batch. GetManyMetadataOneBatch builds its own
            // result list, so clearing this one afterwards does not affect results already
            // collected.
            IList<MetadataQueryWithMediaPath> queryBatch = new List<MetadataQueryWithMediaPath>();

            int batchCounter = 0;
            foreach (MetadataQueryWithMediaPath query in queryList)
            {
                queryBatch.Add(query);

                batchCounter++;
                if (batchCounter % batchSize == 0)
                {
                    // Every batch is read with GmdsUpdate.Lazy, so any freshly extracted values
                    // are queued on gmdsWriter rather than stored immediately.
                    IEnumerable<IObjectMetadata> resultBatch = GetManyMetadataOneBatch(queryBatch, keySet, GmdsUpdate.Lazy);
                    result.AddRange(resultBatch);

                    queryBatch.Clear();
                }
            }
            // Flushes the remainder that did not fill a whole batch. With an empty input nothing
            // is queried and an empty list is returned.
            if (queryBatch.Count() > 0)
            {
                IEnumerable<IObjectMetadata> resultBatch = GetManyMetadataOneBatch(queryBatch, keySet, GmdsUpdate.Lazy);
                result.AddRange(resultBatch);
            }
                return result;
        }

        /// <summary>
        /// Reads by object id straight from the store, with no extraction and no path lookups. The
        /// result has one entry per id in input order, and the entry is null where the store has
        /// nothing.
        /// </summary>
        public IEnumerable<IObjectMetadata> GetManyMetadata(IEnumerable<MediaObjectId> mediaObjectIds, IEnumerable<IPropertyKey> keySet, IEnumerable<DateTime> lastChangeTimes)
        {
            if (mediaObjectIds == null)
                throw new ArgumentNullException("mediaObjectIds");
            if (lastChangeTimes == null)
                throw new ArgumentNullException("lastChangeTimes");

            List<MetadataQuery> queryList = new List<MetadataQuery>();

            // Pairs ids and times by index using ElementAt, so lastChangeTimes needs at least as
            // many elements as mediaObjectIds; ElementAt throws ArgumentOutOfRangeException past
            // the end.
            for (int i = 0; i < mediaObjectIds.Count(); ++i)
            {
                DateTime changeTime = lastChangeTimes.ElementAt(i);
                MetadataQuery query = new MetadataQuery
                {
                    ObjectId = mediaObjectIds.ElementAt(i),
                    FileChangeDate = (changeTime.Kind == DateTimeKind.Local) ? changeTime.ToUniversalTime() : changeTime
                };

                queryList.Add(query);
            }

            {
                List<IObjectMetadata> resultList = new List<IObjectMetadata>();
                // All queries go to the store in one range call before the results are matched
                // back by id.
                IDictionary<MediaObjectId, IObjectMetadata> storedMetadataList = globalMetadataStore.GetMetadataForRange(queryList, keySet);

                foreach (MediaObjectId mediaObjectId in mediaObjectIds)
                {
                    IObjectMetadata mdo = null;
                    // TryGetValue leaves mdo null for an id the store did not return, which keeps
                    // the output aligned with the input.
                    storedMetadataList.TryGetValue(mediaObjectId, out mdo);
                    resultList.Add(mdo);
                }

                return resultList;
            }
        }

        /// <summary>
        /// Single-object read. The course stays default unless file extraction actually runs, in
        /// which case GmdpCourse.Extraction is set.
        /// </summary>
        public IObjectMetadata GetMetadataWithCourseInfo(IMediaPath mediaPath, IEnumerable<IPropertyKey> keySet, DateTime lastChangeTime, out GmdpCourse course, GmdsUpdate mode)
        {
            course = default(GmdpCourse);
            if (mediaPath == null)
            {
                throw new ArgumentNullException("mediaPath");
            }

            // The forbidden combinations are rejected before any mapper or store work is done.
            CheckUnallowedReading(keySet);
            MediaObjectId objectId = pathMapper.GetObjectId(mediaPath);


            // Normalizes to UTC so the store lookup and the later FileModificationTime comparison
            // use the same kind of time as stored records.
            if (lastChangeTime.Kind == DateTimeKind.Local)
                lastChangeTime = lastChangeTime.ToUniversalTime();

            // A null result from the store means no record exists. GetMetadataInternal treats that
            // as invalid stored data and extracts every requested key.
            IObjectMetadata storedMetadata = globalMetadataStore.GetMetadata(objectId, lastChangeTime, keySet);
            IObjectMetadata metadataObject = GetMetadataInternal(objectId, mediaPath, storedMetadata, keySet, lastChangeTime, out course, mode);

            return metadataObject;
        }


        /// <summary>
        /// Core merge step shared by single and batch reads. It decides which keys still need
        /// extraction, extracts them from the file into a fresh object, merges or replaces, records
        /// which keys were attempted, and stores the fresh object. It returns stored data unchanged
        /// whenever nothing needs extracting or the file is absent.
        /// </summary>
        private IObjectMetadata GetMetadataInternal(MediaObjectId objectId, IMediaPath mediaPath, IObjectMetadata storedMetadata, IEnumerable<IPropertyKey> keySet, DateTime lastChangeTime,
            out GmdpCourse course, GmdsUpdate mode)
        {
            course = default(GmdpCourse);
            if (objectId == null)
                throw new ArgumentNullException("objectId");

            // Checked again here because the batch path reaches this method without going through
            // GetMetadataWithCourseInfo.
            CheckUnallowedReading(keySet);

            bool storedMetadataValid = true; // Assume it is valid unless told otherwise
            // With no stored record, an empty object stamped with the caller's change time stands
            // in. Marking it invalid makes every requested key eligible and makes the fresh result
            // replace it later.
            if (storedMetadata == null)
            {
                storedMetadata = globalMetadataStore.CreateEmptyObjectMetadata();
                storedMetadata.ExtractionInfo.FileModificationTime = lastChangeTime;
                storedMetadataValid = false;
            }

            // For valid stored data only missing or outdated keys are kept. For invalid data the
            // full key set is used.
            IEnumerable<IPropertyKey> keysToTryToExtract = storedMetadataValid ? CheckRetrievedMetadata(keySet, storedMetadata, lastChangeTime, mediaPath) : keySet;

            // Nothing missing means no file access and no store write.
            if (!keysToTryToExtract.Any())
                return storedMetadata;

            // A file that no longer exists cannot be extracted, so the stored data is returned as
            // it is.
            if (!mediaPath.IsExisting())
                return storedMetadata;

            // Keys whose Key is PredefinedPropertyKey.None are never sent to extraction. A request
            // made only of such keys returns the stored object without opening the file.
            IEnumerable<IPropertyKey> neededKeysToExtract = keysToTryToExtract.Where(key => key.Key != PredefinedPropertyKey.None);

            if (!neededKeysToExtract.Any())
                return storedMetadata;

            course |= GmdpCourse.Extraction;

            Uri itemUri = mediaPath.FindUri();

            // Extraction targets a new empty object, so freshMetadata holds only what was just
            // read from the file. That object is what gets stored below.
            IObjectMetadata freshMetadata = RetrieveMetadata(itemUri, lastChangeTime, globalMetadataStore.CreateEmptyObjectMetadata(), neededKeysToExtract);

            // A deleted record or a missing one is replaced outright by the fresh data. Otherwise
            // the fresh values are merged into the stored object.
            if (storedMetadata.DatabaseInfo.IsDeleted || !storedMetadataValid)
                storedMetadata = freshMetadata;
            else
                storedMetadata.Combine(freshMetadata);

            // After the merge, every requested key still absent is marked as tried on the fresh
            // object. The next read then skips it until the file time differs, at which point
            // CheckRetrievedMetadata judges against a blank object instead.
            foreach (IPropertyKey key in keySet.Where(key => IsKeyNeededToExtract(key, storedMetadata)))
                freshMetadata.ExtractionInfo.SetHasPropertyBeenTriedToExtract(key);

            // Carries the stored object's tried flags into the fresh object, so storing it does
            // not lose earlier attempts.
            freshMetadata.ExtractionInfo.AddHasPropertyBeenTriedToExtract(storedMetadata as IMediaObjectExtractionInfo);

            // Immediate writes go straight to the store; any other mode queues the write on the
            // shared writer.
            if (mode == GmdsUpdate.Immediate)
            {
                globalMetadataStore.Store(objectId, freshMetadata);
            }
            else
            {
                gmdsWriter.Store(objectId, freshMetadata);
            }

            // Only when the stored object was merged is it a different instance from the fresh
            // one. Adopting the fresh DatabaseInfo gives the caller the database state of the
            // record just written.
            if (storedMetadata != freshMetadata)
                storedMetadata.AdoptDatabaseInfo(freshMetadata.DatabaseInfo);

            return storedMetadata;
        }

        /// <summary>
        /// Offline files are not handled: every call throws NotSupportedException.
        /// </summary>
        public IObjectMetadata GetMetadataForOfflineFile(IMediaPath mediaPath, IEnumerable<IPropertyKey> keySet)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the subset of keySet that still has to be extracted for a stored record. The
        /// result is a lazy Where, and each enumeration reruns IsKeyNeededToExtract against
        /// whichever object this method settled on.
        /// </summary>
        private IEnumerable<IPropertyKey> CheckRetrievedMetadata(IEnumerable<IPropertyKey> keySet,
                                                          IObjectMetadata metadataObject,
                                                          DateTime lastChangeTime,
                                                          IMediaPath mediaPath)
        {
            if (metadataObject.DatabaseInfo.IsDeleted)
            {
                // A deleted record for a file that is also gone needs nothing, so an empty key
                // list is returned.
                if (!mediaPath.IsExisting())
                    return new IPropertyKey[0];

                // The replacement is local to this method. Judged against a blank object, every
                // requested key counts as needed.
                metadataObject = globalMetadataStore.CreateEmptyObjectMetadata(); // Use a new blank metadata object
            }
            else if (metadataObject.ExtractionInfo.FileModificationTime != lastChangeTime) // Are the metadata outdated?
            {
                // An outdated non-empty record is logged and judged as blank, so all keys get
                // extracted again. An empty record is kept, and its FileModificationTime is
                // updated in place on the caller's object.
                if (!metadataObject.IsEmpty) // no need to log outdated metadata of empty MDO
                {
                    Logger.Error("Outdated metadata received");
                    metadataObject = globalMetadataStore.CreateEmptyObjectMetadata(); // Use a new blank metadata object
                }
                metadataObject.ExtractionInfo.FileModificationTime = lastChangeTime;
            }

            return keySet.Where(key => IsKeyNeededToExtract(key, metadataObject));
        }

        /// <summary>
        /// A key needs extraction only when no attempt has been recorded for it and no value is
        /// present.
        /// </summary>
        private static bool IsKeyNeededToExtract(IPropertyKey key, IObjectMetadata md)
        {
            bool ret = false;

            if (!md.ExtractionInfo.GetHasPropertyBeenTriedToExtract(key))
            {
                // Stream-only keys count as present when any stream holds them. With three streams
                // and the key only in stream 2, the loop stops after stream 2 and the key is not
                // needed.
                if (PropertyKeyFactory.StreamOnlyProperties.Contains(key))
                {
                    bool hasProperty = false;
                    for (int i = 0; i < md.StreamCount && !hasProperty; i++)
                    {
                        hasProperty = md.GetStreamMetadata(i).HasProperty(key);
                    }
                    if (!hasProperty)
                        ret = true;
                }
                else if (!md.GeneralMetadata.HasProperty(key))
                    ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Opens the item through COM data services, asks for the requested legacy ids, and copies
        /// general and stream values into targetMetadata, which it returns in every non-throwing
        /// case.
        /// </summary>
        private static IObjectMetadata RetrieveMetadata(Uri itemUri, DateTime timeStamp, IObjectMetadata targetMetadata, IEnumerable<IPropertyKey> requestedKeys)
        {
            // Determine maximum extraction level
            ExtractionLevel extractionLevel = requestedKeys.Max(key => key.ExtractionLevel);
            // The request flag depends only on the highest extraction level among the requested
            // keys.
            uint NMDS_GET_META_DATA_FLAG = (extractionLevel >= ExtractionLevel.Thorough) ? 256u : 1024u;

            // A further fixed set of bits is always added to the request.
            NMDS_GET_META_DATA_FLAG |= 136u;


            // The COM side identifies properties by LegacyId, so only those ids are sent.
            NMCFConstStringList keyList = new NMCFConstStringList(requestedKeys.Select(key => key.LegacyId));

            try
            {
                // A null result from OpenUriAs skips extraction, and the target comes back
                // untouched.
                INMDSGetObjectMetaData2 nmds = UriAccessFactory.OpenUriAs<INMDSGetObjectMetaData2>(itemUri);
                if (nmds != null)
                {
                    try
                    {
                        INMCFMediaObjectMetaData objectMetadata = nmds.GetObjectMetaData(NMDS_GET_META_DATA_FLAG, keyList);
                        if (objectMetadata != null)
                        {
                            try
                            {
                                // General values are copied before streams. FileModificationTime
                                // is set only after both copies finish, so a throw partway leaves
                                // the time unset.
                                RetrieveFileMetadata(objectMetadata, targetMetadata, requestedKeys, extractionLevel);
                                RetrieveStreamMetadata(objectMetadata, targetMetadata, requestedKeys, extractionLevel);
                                targetMetadata.ExtractionInfo.FileModificationTime = timeStamp;
                            }
                            finally
                            {
                                // Each COM object is released in its own finally, innermost first,
                                // so a throw while copying still frees both objects. An object that
                                // is not a COM object has no wrapper to release.
                                if (Marshal.IsComObject(objectMetadata)) Marshal.ReleaseComObject(objectMetadata);
                            }
                        }
                    }
                    finally
                    {
                        if (Marshal.IsComObject(nmds)) Marshal.ReleaseComObject(nmds);
                    }
                }
            }
            catch (Exception ex)
            {
                // COM and IO failures are traced, and every requested key still missing is marked
                // as tried. That way a file that fails once is not extracted again on every read.
                if (ex.IsComException() || ex.IsIORelatedException())
                {
                    Trace.TraceError(string.Format(CultureInfo.InvariantCulture, "Extraction for {0} failed: {1}", itemUri, ex));
                    foreach (IPropertyKey k in requestedKeys.Where(k => !targetMetadata.HasProperty(k)))
                        targetMetadata.ExtractionInfo.SetHasPropertyBeenTriedToExtract(k);
                    return targetMetadata;
                }
                // Any other exception propagates to the caller.
                throw;
            }
            return targetMetadata;
        }

        /// <summary>
        /// Copies the general property container. The extraction info is passed so each copied key
        /// gets its source type recorded.
        /// </summary>
        private static void RetrieveFileMetadata(INMCFMediaObjectMetaData objectMetadata, IObjectMetadata targetMetadata, IEnumerable<IPropertyKey> requestedKeys, ExtractionLevel extractionLevel)
        {
                IPropertyContainer container = targetMetadata.GeneralMetadata;
                // A container that does not implement INMCFPropertyContainer2 is skipped silently.
                INMCFPropertyContainer2 foundMetadataNMCF = objectMetadata.GetGeneralMetaData() as INMCFPropertyContainer2;
                if (foundMetadataNMCF != null)
                {
                    CopyINMCFPropertyContainerToIPropertyContainer(foundMetadataNMCF, container, requestedKeys, targetMetadata.ExtractionInfo, extractionLevel);
                }
        }

        /// <summary>
        /// Appends one target container per source stream that casts to INMCFPropertyContainer2. A
        /// stream that fails the cast is skipped, so the later streams take lower indices in the
        /// target.
        /// </summary>
        private static void RetrieveStreamMetadata(INMCFMediaObjectMetaData objectMetadata, IObjectMetadata targetMetadata, IEnumerable<IPropertyKey> requestedKeys, ExtractionLevel extractionLevel)
        {
            for (int i = 0; i < objectMetadata.GetStreamCount(); i++)
            {
                INMCFPropertyContainer2 foundStreamNMCF = objectMetadata.GetStreamMetaData(i) as INMCFPropertyContainer2;
                if (foundStreamNMCF != null)
                {
                    IPropertyContainer streamContainer = new PropertyContainer();
                    targetMetadata.AppendStream(streamContainer);
                    // Null extraction info means stream values get no source type recorded.
                    CopyINMCFPropertyContainerToIPropertyContainerOtherWay(foundStreamNMCF, streamContainer, requestedKeys, null, extractionLevel);
                }
            }
        }

        /// <summary>
        /// Copies each requested key the source reports by LegacyId. The finally releases the
        /// source, so the caller must not use that COM reference afterwards.
        /// </summary>
        private static void CopyINMCFPropertyContainerToIPropertyContainer(INMCFPropertyContainer2 source, IPropertyContainer target, IEnumerable<IPropertyKey> requestedKeys, IMediaObjectExtractionInfo extractionInfo, ExtractionLevel extractionLevel)
        {
            try
            {
                foreach (IPropertyKey propertyKey in requestedKeys)
                {
                    if (source.HasProperty(propertyKey.LegacyId))
                        SetPropertyValue(source, propertyKey.LegacyId, target, propertyKey, extractionInfo);
                }
            }
            finally
            {
                if (Marshal.IsComObject(source)) Marshal.ReleaseComObject(source);
            }
        }

        /// <summary>
        /// Works the opposite way from the general copy: it walks the property names the source
        /// lists and maps each back to a requested key. The source is released in the finally.
        /// </summary>
        private static void CopyINMCFPropertyContainerToIPropertyContainerOtherWay(INMCFPropertyContainer2 source, IPropertyContainer target, IEnumerable<IPropertyKey> requestedKeys, IMediaObjectExtractionInfo extractionInfo, ExtractionLevel extractionLevel)
        {
            if (source != null)
            {
                try
                {

                    // An ArgumentException anywhere in listing or copying ends this stream's copy
                    // quietly, and values already set stay in the target.
                    try
                    {
                        NMCFStringListEnumerable stringList = new NMCFStringListEnumerable(source.GetPropertyList());
                        foreach (string key in stringList)
                        {
                            // Ids that do not map to a requested key at this extraction level come
                            // back null and are skipped.
                            IPropertyKey propertyKey = PropertyKeyFactory.TryCreateFromLegacyId(key, requestedKeys, extractionLevel);
                            if (propertyKey != null)
                            {
                                SetPropertyValue(source, key, target, propertyKey, extractionInfo);
                            }
                        }
                    }
                    catch (ArgumentException)
                    {
                    }
                }
                finally
                {
                    if (Marshal.IsComObject(source)) Marshal.ReleaseComObject(source);
                }
            }
        }

        /// <summary>
        /// Converts one COM property value into the matching typed setter on the target, chosen by
        /// the basic type and, for complex values, by the exact type. COM and InvalidCast failures
        /// are logged and swallowed per property, so one bad value does not stop the copy.
        /// </summary>
        private static unsafe void SetPropertyValue(INMCFPropertyContainer2 sourceContainer, string propertyName, IPropertyContainer targetContainer, IPropertyKey targetKey, IMediaObjectExtractionInfo extractionInfo)
        {
            try
            {
                // Thrown inside the try, so the SmmException reaches the catch below and is
                // rethrown unless it is classified as a COM exception.
                if (targetKey == null)
                    throw new SmmException("Missing key for target property");

                // Stays true for every branch that sets a value. Only NMCF_PVBT_NONE clears it, so
                // an empty source value is not recorded as extracted.
                bool setSourceType = true;
                switch (sourceContainer.GetBasicTypeInfo(propertyName))
                {
                    case NMCFBasicPropertyValueType.NMCF_PVBT_STRING: targetContainer.SetString(targetKey, sourceContainer.GetString(propertyName)); break;
                    case NMCFBasicPropertyValueType.NMCF_PVBT_INTEGER: targetContainer.SetInt32(targetKey, (int)sourceContainer.GetLong(propertyName)); break;
                    case NMCFBasicPropertyValueType.NMCF_PVBT_INT64: targetContainer.SetInt64(targetKey, sourceContainer.GetInt64(propertyName)); break;
                    case NMCFBasicPropertyValueType.NMCF_PVBT_BOOLEAN: targetContainer.SetBoolean(targetKey, sourceContainer.GetBoolean(propertyName)); break;
                    case NMCFBasicPropertyValueType.NMCF_PVBT_REAL: targetContainer.SetDouble(targetKey, sourceContainer.GetDouble(propertyName)); break;
                    case NMCFBasicPropertyValueType.NMCF_PVBT_BYTES:
                        INMCFPropertyValueBytes sourceValueBytes = sourceContainer.GetBytes(propertyName) as INMCFPropertyValueBytes;
                        if (sourceValueBytes == null)
                            throw new SmmException("Property conversion byte array - type mismtach");

                        int length;
                        // The length is fetched first to size the managed array.
                        sourceValueBytes.GetLength(out length);
                        byte[] bytes = new byte[length];
                        IntPtr intPtr;
                        // Get writes an unmanaged buffer pointer into the local intPtr through its
                        // address.
                        sourceValueBytes.Get(out length, new IntPtr(&intPtr));
                        // The bytes are copied into managed memory before the unmanaged buffer is
                        // freed with the COM task allocator.
                        Marshal.Copy(intPtr, bytes, 0, length);
                        Marshal.FreeCoTaskMem(intPtr);

                        targetContainer.SetBytes(targetKey, bytes);
                        setSourceType = true;
                        break;
                    case NMCFBasicPropertyValueType.NMCF_PVBT_COMPLEX:
                        switch (sourceContainer.GetExactTypeInfo(propertyName))
                        {
                            // Time values go through ConvertToDateTime, which yields a local
                            // DateTime.
                            case NMCFPropertyValueType.NMCF_PVT_TIME: targetContainer.SetTimestamp(targetKey, ConvertToDateTime(sourceContainer, propertyName)); break;
                            case NMCFPropertyValueType.NMCF_PVT_DIMENSION:
                                int tempWidth = 0;
                                // GetDimension returns the height and passes the width back
                                // through the ref argument.
                                int tempHeight = sourceContainer.GetDimension(propertyName, ref tempWidth);
                                targetContainer.SetDimension(targetKey, new Dimension { Width = tempWidth, Height = tempHeight });

                                break;
                            // Position values are read and stored as plain doubles.
                            case NMCFPropertyValueType.NMCF_PVT_POSITION: targetContainer.SetDouble(targetKey, sourceContainer.GetDouble(propertyName)); break;
                            default:
                                throw new SmmException("Cannot convert metadata from DataServices format (Complex)");
                        }
                        break;
                    case NMCFBasicPropertyValueType.NMCF_PVBT_NONE:
                        setSourceType = false;
                        break;

                    default:
                        // An unknown basic type or complex subtype throws here, subject to the
                        // same catch classification.
                        throw new SmmException("Cannot convert metadata from DataServices format");
                }

                // Stream copies pass null extraction info, so only general values are tagged as
                // ExtractedFromFile.
                if (setSourceType && extractionInfo != null)
                    extractionInfo.SetPropertySourceType(targetKey, PropertySource.ExtractedFromFile);
            }
            catch (Exception ex)
            {
                // The failure is logged for this one property; the calling loop goes on with the
                // next key.
                if (ex.IsComException() || ex is InvalidCastException)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Fatal error while retrieving {0}: {1}", propertyName, ex.ToString()));
                }
                else
                {
                    throw;
                }
            }
        }

        private static DateTime ConvertToDateTime(INMCFPropertyContainer2 container, string propertyName)
        {
            _FILETIME fileTime = container.GetTimeStamp(propertyName);
            // Joins the high and low 32-bit halves into one 64-bit FILETIME count. For example, a
            // high part of 1 and a low part of 0 give 4294967296 hundred-nanosecond units.
            // FromFileTime returns that instant as local time.
            return DateTime.FromFileTime(fileTime.dwLowDateTime + ((long)fileTime.dwHighDateTime << 32));
        }

        /// <summary>
        /// Reflects once per type over its public and non-public instance properties and keeps
        /// those with a BasicMetadataIdentifierAttribute, paired with that attribute. Static
        /// properties are not included.
        /// </summary>
        private IEnumerable<PropertyAssignmentInfo> GetPropertyInformation(Type type)
        {
            lock (informationCacheLocker)
            {
                if (propertyInformationCache.TryGetValue(type, out IEnumerable<PropertyAssignmentInfo> info))
                    return info;

                List<PropertyAssignmentInfo> propertyInformation = new List<PropertyAssignmentInfo>();
                foreach (PropertyInfo propertyInfo in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Only the first matching attribute on a property is used.
                    BasicMetadataIdentifierAttribute attr = propertyInfo.GetCustomAttributes(typeof(BasicMetadataIdentifierAttribute), false).OfType<BasicMetadataIdentifierAttribute>().FirstOrDefault();
                    if (attr != null)
                        propertyInformation.Add(new PropertyAssignmentInfo(propertyInfo, attr));
                }

                // The entry is added while the lock is still held, so a second caller cannot add
                // the same type and hit a duplicate-key exception.
                propertyInformationCache.Add(type, propertyInformation);
                return propertyInformation;
            }
        }

        /// <summary>
        /// Same caching scheme as GetPropertyInformation, sharing its lock.
        /// </summary>
        private IEnumerable<MethodInvocationInfo> GetMethodInformation(Type type)
        {
            lock (informationCacheLocker)
            {
                if (methodInformationCache.TryGetValue(type, out IEnumerable<MethodInvocationInfo> infoCached))
                    return infoCached;

                List<MethodInvocationInfo> info = new List<MethodInvocationInfo>();
                // GetMethods without flags covers only public methods, both instance and static,
                // including inherited ones.
                foreach (MethodInfo methodInfo in type.GetMethods())
                {
                    BasicMetadataIdentifierAttribute attr = methodInfo.GetCustomAttributes(typeof(BasicMetadataIdentifierAttribute), false).OfType<BasicMetadataIdentifierAttribute>().FirstOrDefault();
                    if (attr is object)
                        info.Add(new MethodInvocationInfo(methodInfo, attr));
                }

                methodInformationCache.Add(type, info);
                return info;
            }
        }

        /// <summary>
        /// Pushes the writes queued by Lazy-mode calls through the shared writer.
        /// </summary>
        public void ForceGmdsUpdate()
        {
            this.gmdsWriter.ForceUpdate();
        }

        /// <summary>
        /// Derives the keys from the receiver's attributes, reads them through GetMetadata, then
        /// fills its properties and calls its attributed methods.
        /// </summary>
        public void AdvancedGetMetadata(IMediaPath mediaPath, object dataReceiver, DateTime lastChangeTime, GmdsUpdate mode)
        {
            if (dataReceiver == null)
                throw new ArgumentNullException("dataReceiver");

            IEnumerable<IPropertyKey> keySet = GetRequiredPropertyKeys(dataReceiver.GetType());
            // DateTime.MinValue works as a "no file time" marker: nothing is read and the receiver
            // is left untouched, though the key cache for its type is still built.
            if (lastChangeTime != DateTime.MinValue)
            {
                IObjectMetadata objectMetadata = GetMetadata(mediaPath, keySet, lastChangeTime, mode);
                // Properties are assigned before any processing method is invoked.
                AssignMetadataToProperties(dataReceiver, objectMetadata);
                PassMetadataToProcessingMethods(dataReceiver, objectMetadata);
            }
        }

        public IEnumerable<IPropertyKey> GetRequiredMetadata(Type typeOfDataReceiver)
        {
            return GetRequiredPropertyKeys(typeOfDataReceiver);
        }

        /// <summary>
        /// Pushes already-read metadata into a receiver without touching the store or the file.
        /// </summary>
        public void AssignMetadata(IObjectMetadata objectMetadata, object dataReceiver)
        {
            AssignMetadataToProperties(dataReceiver, objectMetadata);
            PassMetadataToProcessingMethods(dataReceiver, objectMetadata);
        }

        /// <summary>
        /// Caches the distinct keys per type. A type with no attributed members caches an empty
        /// set.
        /// </summary>
        private IEnumerable<IPropertyKey> GetRequiredPropertyKeys(Type type)
        {
            if (requiredKeysCache.TryGetValue(type, out IEnumerable<IPropertyKey> result))
                return result;

            result = new HashSet<IPropertyKey>(GetRequiredPropertyKeys2(type).Distinct());
            requiredKeysCache.Add(type, result);
            return result;
        }

        /// <summary>
        /// Lazy iterator that yields property keys before method keys. Duplicates are removed by
        /// the caller.
        /// </summary>
        private IEnumerable<IPropertyKey> GetRequiredPropertyKeys2(Type typeOfDataReceiver)
        {
            foreach (PropertyAssignmentInfo propertyInfo in GetPropertyInformation(typeOfDataReceiver))
            {
                foreach (IPropertyKey key in propertyInfo.Attribute.Keys)
                {
                    yield return key;
                }
            }
            foreach (MethodInvocationInfo methodInfo in GetMethodInformation(typeOfDataReceiver))
            {
                foreach (IPropertyKey key in methodInfo.Attribute.Keys)
                {
                    yield return key;
                }
            }
        }

        /// <summary>
        /// Fills each attributed property from general metadata or from streams, depending on the
        /// attribute's Source.
        /// </summary>
        private void AssignMetadataToProperties(object dataReceiver, IObjectMetadata objectMetadata)
        {
            IPropertyContainer container = objectMetadata.GeneralMetadata;

            foreach (PropertyAssignmentInfo propertyInfo in GetPropertyInformation(dataReceiver.GetType()))
            {
                BasicMetadataIdentifierAttribute attribute = propertyInfo.Attribute;
                if (attribute.Source == MetadataSource.General)
                {
                    foreach (IPropertyKey key in attribute.Keys)
                    {
                        // The attribute's keys act as a priority list. With keys [A, B] and both
                        // set, A wins and B is never looked at.
                        object value = container.TryGetObject(key);
                        if (!IsNullValue(value))
                        {
                            AssignMetadataValue(key, propertyInfo.PropertyInfo, attribute, value, dataReceiver);
                            break;
                        }
                    }
                }
                else
                {
                    foreach (IPropertyKey key in attribute.Keys)
                    {
                        // The break below leaves only the stream loop, so later keys can overwrite
                        // earlier ones. With keys [A, B], stream 0 holding A and stream 1 holding
                        // B, the property ends up with B's value.
                        for (int stream = 0; stream < objectMetadata.StreamCount; stream++)
                        {
                            IPropertyContainer streamContainer = objectMetadata.GetStreamMetadata(stream);
                            object value = streamContainer.TryGetObject(key);
                            if (!IsNullValue(value))
                            {
                                AssignMetadataValue(key, propertyInfo.PropertyInfo, attribute, value, dataReceiver);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Treats DateTime.MinValue as absent as well as null, so such a timestamp never overwrites
        /// a property.
        /// </summary>
        private static bool IsNullValue(object value)
        {
            if (value == null)
                return true;
            if (value is DateTime && (DateTime)value == DateTime.MinValue)
                return true;
            return false;
        }

        /// <summary>
        /// Converts the value through the attribute's converter or through IConvertible, then sets
        /// it on the receiver. A property without a setter throws SmmException.
        /// </summary>
        private static void AssignMetadataValue(IPropertyKey theKey, PropertyInfo propertyInfo, BasicMetadataIdentifierAttribute attribute, object value, object dataReceiver)
        {
            if (attribute.ConverterType != null)
            {
                // A new converter is created for every value, so ConverterType needs a public
                // parameterless constructor.
                IMetadataValueConverter converter = (IMetadataValueConverter)attribute.ConverterType.GetConstructor(Type.EmptyTypes).Invoke(null);

                // A converter that also implements IMetadataValueConverterWithKey is given the key
                // as well.
                if (converter is IMetadataValueConverterWithKey conv)
                    value = conv.Convert(value, theKey);
                else value = converter.Convert(value);
            }
            else if (value is IConvertible)
            {
                value = ConvertProperty(value, propertyInfo.PropertyType);
            }

            if (propertyInfo.CanWrite)
            {
                propertyInfo.SetValue(dataReceiver, value, null);
                return;
            }

            throw new SmmException("Readonly property with MetadataIdentifier attribute");
        }

        private static bool IsNullableType(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition().Equals(typeof(Nullable<>));
        }

        /// <summary>
        /// Changes the type of a value for the target property using the current culture. An
        /// InvalidCastException is logged and gives the default of the target type; any other
        /// conversion failure is logged and rethrown.
        /// </summary>
        private static object ConvertProperty(object value, Type targetType)
        {
            if (value != null)
            {
                try
                {
                    // Nullable targets convert to their underlying type. Because targetType is
                    // reassigned here, a failed cast to int? falls back to 0, not null.
                    if (IsNullableType(targetType))
                        targetType = Nullable.GetUnderlyingType(targetType);
                    return Convert.ChangeType(value, targetType, CultureInfo.CurrentCulture);
                }
                catch (Exception ex)
                {
                    // For example, a DateTime converted to int throws InvalidCastException and
                    // yields 0. The string "abc" converted to int throws FormatException, which is
                    // rethrown.
                    Logger.Error(ex.ToString());
                    if (!(ex is InvalidCastException))
                        throw;
                }
            }
            return DefaultValue(targetType);
        }

        /// <summary>
        /// Closing this generic over a runtime type yields default(T) boxed: null for reference
        /// types, zero for value types.
        /// </summary>
        private class DefaultValueProvider<T>
        {
            public static object Value => default(T);
        }

        private static object DefaultValue(Type targetType)
        {
            // Builds the closed type by reflection because the target type is known only at run
            // time.
            return typeof(DefaultValueProvider<>).MakeGenericType(targetType).GetProperty("Value").GetValue(null, null);
        }

        /// <summary>
        /// Calls each attributed method with (key, value) for every key that has a value. Unlike
        /// property assignment, every match is delivered, not just the first.
        /// </summary>
        private void PassMetadataToProcessingMethods(object dataReceiver, IObjectMetadata objectMetadata)
        {
            IPropertyContainer container = objectMetadata.GeneralMetadata;

            foreach (MethodInvocationInfo methodInfo in GetMethodInformation(dataReceiver.GetType()))
            {
                BasicMetadataIdentifierAttribute attribute = methodInfo.Attribute;
                if (attribute.Source == MetadataSource.General)
                {
                    foreach (IPropertyKey key in attribute.Keys)
                    {
                        object value = container.TryGetObject(key);
                        // Only null is skipped here, so a DateTime.MinValue value is still passed
                        // to the method.
                        if (value != null)
                        {
                            // The method must accept two arguments compatible with a key and an
                            // object.
                            methodInfo.MethodInfo.Invoke(dataReceiver, new object[] { key, value });
                        }
                    }
                }
                else
                {
                    foreach (IPropertyKey key in attribute.Keys)
                    {
                        for (int stream = 0; stream < objectMetadata.StreamCount; stream++)
                        {
                            IPropertyContainer streamContainer = objectMetadata.GetStreamMetadata(stream);
                            object value = streamContainer.TryGetObject(key);
                            if (value != null)
                            {
                                // The method is called once per stream that holds the key.
                                methodInfo.MethodInfo.Invoke(dataReceiver, new object[] { key, value });
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Offline storing is not handled: every call throws NotSupportedException.
        /// </summary>
        public void StoreMetadataForOfflineFile(IMediaPath mediaPath, IPropertyContainer propertiesToStore)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Builds a database record from the given properties. For writable keys it also tries to
        /// write into the file, takes the file's new write time as the change time, stores the
        /// record, and clears dependent properties. All COM objects acquired here are released in
        /// the finally.
        /// </summary>
        public void StoreMetadata(IMediaPath mediaPath, IPropertyContainer propertiesToStore, DateTime lastChangeTime)
        {
            if (mediaPath == null)
                throw new ArgumentNullException("mediaPath");
            if (propertiesToStore == null)
                throw new ArgumentNullException("propertiesToStore");

            // Inseparable pairs are validated before any file or store work.
            CheckUnallowedStoring(propertiesToStore);

            MediaObjectId objectId = pathMapper.GetObjectId(mediaPath);
            IObjectMetadata objectMetadata = globalMetadataStore.CreateEmptyObjectMetadata();

            // Convert time from local to UTC if necessary
            if (lastChangeTime.Kind == DateTimeKind.Local)
                lastChangeTime = lastChangeTime.ToUniversalTime();

            // The file is opened only when at least one key is in WritableProperties.
            bool someWritableProperties = propertiesToStore.PropertyList.Intersect(PropertyKeyFactory.WritableProperties).Any();

            Uri uri = null;
            try
            {
                uri = someWritableProperties ? mediaPath.FindUriRealFileName() : null;
            }
            catch (UriFormatException)
            {
                // An unusable file URI ends the call quietly, and nothing is stored in the
                // database either.
                return;
            }

            INMDSGetObjectMetaData mds = someWritableProperties ? UriAccessFactory.OpenUriAs<INMDSGetObjectMetaData>(uri) : null;
            // If the opened object lacks the write interface, nmdsWritable is null and no key is
            // written to the file.
            INMDSSetObjectMetaData2 nmdsWritable = someWritableProperties ? mds as INMDSSetObjectMetaData2 : null;
            INMCFMediaObjectMetaData objectGeneralMetadata = null;
            INMCFPropertyContainer generalContainer = null;
            INMCFPropertyValueTypeRegistry propertyValueRegistry = null;

            try
            {
                if (mds != null && nmdsWritable != null)
                {
                    // Uses the same fixed flag value that RetrieveMetadata always adds to its
                    // request.
                    objectGeneralMetadata = mds.GetObjectMetaData(136u);
                    generalContainer = objectGeneralMetadata.GetGeneralMetaData();
                    propertyValueRegistry = generalContainer.GetPropertyValueTypeRegistry();
                }

                bool writeMetadataToFile = false;
                foreach (IPropertyKey key in propertiesToStore.PropertyList)
                {
                    // Keys not written into the file keep the Unknown source.
                    PropertySource propertySource = PropertySource.Unknown;

                    object objectToStore = propertiesToStore.GetGenericObject(key);

                    // try to write metadata-to-be-stored to file
                    if (someWritableProperties && PropertyKeyFactory.WritableProperties.Contains(key))
                    {
                        // Keys without a LegacyId cannot be addressed in the file and are stored
                        // only in the database.
                        string legacyId = key.LegacyId;
                        if (!string.IsNullOrEmpty(legacyId))
                        {
                            // A successful write to the container marks the key as coming from the
                            // file and schedules the file write.
                            if (generalContainer != null && StorePropertyInINMCFPropertyContainer(legacyId, objectToStore, generalContainer, propertyValueRegistry))
                            {
                                writeMetadataToFile = true;
                                propertySource = PropertySource.ExtractedFromFile;
                            }
                        }
                    }

                    // Every key goes into the database record, whether or not the file accepted
                    // it.
                    objectMetadata.GeneralMetadata.SetObject(key, objectToStore);

                    objectMetadata.ExtractionInfo.SetPropertySourceType(key, propertySource);
                }

                if (writeMetadataToFile)
                {
                    // The change time passed by ref may be replaced with the file's new write
                    // time, so the stored record matches the file after the write.
                    WriteMetadataToFile(propertiesToStore, ref lastChangeTime, objectMetadata, mediaPath, nmdsWritable, objectGeneralMetadata);
                }

                // Store everything in database
                objectMetadata.ExtractionInfo.FileModificationTime = lastChangeTime;
                // The record is flagged as a storing write before it is handed to the store.
                objectMetadata.ExtractionInfo.IsStoring = true;
                globalMetadataStore.Store(objectId, objectMetadata);
                // Runs only after the main store succeeded.
                HandleDependentProperties(objectId, propertiesToStore);
            }
            finally
            {
                // Each reference is checked for null because an early failure can leave some of
                // them unassigned.
                if (propertyValueRegistry != null && Marshal.IsComObject(propertyValueRegistry))
                    Marshal.ReleaseComObject(propertyValueRegistry);
                if (objectGeneralMetadata != null && Marshal.IsComObject(objectGeneralMetadata))
                    Marshal.ReleaseComObject(objectGeneralMetadata);
                if (generalContainer != null && Marshal.IsComObject(generalContainer))
                    Marshal.ReleaseComObject(generalContainer);
                if (mds != null && Marshal.IsComObject(mds))
                    Marshal.ReleaseComObject(mds);
            }
        }

        /// <summary>
        /// For each stored key that has a dependent key, builds a record holding the dependent key
        /// with an empty string and marks it as tried. DeleteMetadata is called once for all of
        /// them, and only when at least one dependent exists.
        /// </summary>
        private void HandleDependentProperties(MediaObjectId objectId, IPropertyContainer propertiesToStore)
        {
            IObjectMetadata objectMetadata = globalMetadataStore.CreateEmptyObjectMetadata();
            IPropertyContainer objectPropertyContainer = objectMetadata.GeneralMetadata;
            bool hasDependentProperty = false;

            foreach (IPropertyKey key in propertiesToStore.PropertyList)
            {
                if (PropertyKeyFactory.DependentProperties.TryGetValue(key, out IPropertyKey dependentKey))
                {
                    objectPropertyContainer.SetObject(dependentKey, "");
                    hasDependentProperty = true;
                    objectMetadata.ExtractionInfo.SetHasPropertyBeenTriedToExtract(dependentKey);
                }
            }

            if (hasDependentProperty)
            {
                globalMetadataStore.DeleteMetadata(objectId, objectMetadata);
            }
        }

        /// <summary>
        /// Throws when a key listed in InseparableProperties arrives without its partner. The
        /// lookup runs from each stored key, so A mapped to B needs B present whenever A is stored.
        /// </summary>
        private static void CheckUnallowedStoring(IPropertyContainer propertiesToStore)
        {
            foreach (IPropertyKey key in propertiesToStore.PropertyList)
            {
                IPropertyKey otherKey = null;
                if (PropertyKeyFactory.InseparableProperties.TryGetValue(key, out otherKey))
                {
                    if (!propertiesToStore.HasProperty(otherKey))
                    {
                        throw new GlobalMetadataProviderException(string.Format(CultureInfo.InvariantCulture, "Cannot store {0} alone. You must store {1} at the same time.", key, otherKey));
                    }
                }
            }
        }

        /// <summary>
        /// Asks the COM writer to save the changed container to the file and reads back the list of
        /// names it could not write. Afterwards the file's write time replaces the change time. COM
        /// exceptions anywhere in here are swallowed.
        /// </summary>
        private static void WriteMetadataToFile(IPropertyContainer propertiesToStore, ref DateTime lastChangeTime, IObjectMetadata objectMetadata, IMediaPath mediaPath, INMDSSetObjectMetaData2 setObjectMetadata, INMCFMediaObjectMetaData generalMetadata)
        {
            try
            {
                INMCFConstStringList notWritten = null;

                try
                {
                    // The fixed write flags are passed unchanged on every call.
                    notWritten = setObjectMetadata.SetObjectMetaData(25u, generalMetadata);
                }
                catch (FileLoadException e)
                {
                    // Only that one failure is tolerated; any other FileLoadException message is
                    // rethrown. When it is tolerated, notWritten stays null and every key loses
                    // its file source.
                    if (!e.Message.Contains("0x80070020"))
                        throw;
                    // Otherwise it failed because the file was opened by another process
                }
                catch (UnauthorizedAccessException e)
                {
                    // Only an access failure with this code is tolerated, with the same null
                    // notWritten result.
                    if (!e.Message.Contains("0x80070005"))
                        throw;
                }

                HandleNotWrittenProperties(propertiesToStore, objectMetadata, notWritten);

                // A DateTime.MinValue result means the time could not be read, and the caller's
                // time is kept.
                DateTime fileTime = mediaPath.TryGetLastWriteTimeUtc();
                if (fileTime != DateTime.MinValue)
                    lastChangeTime = fileTime;
            }
            catch (Exception ex)
            {
                // A COM failure skips the rest, including the time update, without raising an
                // error.
                if (!ex.IsComException())
                    throw;
            }
        }

        /// <summary>
        /// Resets the source to Unknown for keys the file did not receive, so only keys really
        /// written keep ExtractedFromFile.
        /// </summary>
        private static void HandleNotWrittenProperties(IPropertyContainer propertiesToStore,
                                                       IObjectMetadata objectMetadata,
                                                       INMCFConstStringList notWritten)
        {
            // Without a result list nothing can be confirmed, so every key is reset.
            if (notWritten == null)
            {
                foreach (IPropertyKey key in propertiesToStore.PropertyList)
                {
                    objectMetadata.ExtractionInfo.SetPropertySourceType(key, PropertySource.Unknown);
                }
            }
            else
            {
                INMCFStringEnumerator stringEnum = notWritten.GetEnumerator();
                if (stringEnum != null)
                {
                    while (stringEnum.MoveNext())
                    {
                        // Names that do not map back to a stored key fail the Contains test and
                        // are ignored.
                        IPropertyKey notStoredKey = PropertyKeyFactory.TryCreateFromLegacyId(stringEnum.GetCurrent(), propertiesToStore.PropertyList, ExtractionLevel.Fast);
                        if (propertiesToStore.PropertyList.Contains(notStoredKey))
                        {
                            objectMetadata.ExtractionInfo.SetPropertySourceType(notStoredKey, PropertySource.Unknown);
                        }
                    }
                }
            }
            // Non-writable keys are always reset, whatever the writer reported.
            foreach (IPropertyKey key in propertiesToStore.PropertyList)
            {
                if (!PropertyKeyFactory.WritableProperties.Contains(key))
                    objectMetadata.ExtractionInfo.SetPropertySourceType(key, PropertySource.Unknown);
            }
        }

        /// <summary>
        /// Wraps a managed value in the matching COM property value, created by type name through
        /// the registry, and sets it on the container. Returns true on success and false on a COM
        /// or IO failure, so the caller does not mark the key as written.
        /// </summary>
        private static bool StorePropertyInINMCFPropertyContainer(string id, object value, INMCFPropertyContainer container, INMCFPropertyValueTypeRegistry propertyValueRegistry)
        {
            try
            {
                // A null value throws here, before any type test.
                Type type = value.GetType();

                // Types are matched exactly, so a boxed short or float reaches none of these
                // branches and ends at the unsupported-format exception.
                if (type == typeof(string))
                {
                    INMCFPropertyValueString pvString = (INMCFPropertyValueString)propertyValueRegistry.CreateInstanceOfType("NMCF.PVT.String");
                    pvString.Set(value as string);
                    container.SetProperty(id, pvString);
                    if (Marshal.IsComObject(pvString)) Marshal.ReleaseComObject(pvString);
                    return true;
                }

                if (type == typeof(int))
                {
                    INMCFPropertyValueLong pvInt = (INMCFPropertyValueLong)propertyValueRegistry.CreateInstanceOfType("NMCF.PVT.Long");
                    pvInt.Set((int)value);
                    container.SetProperty(id, pvInt);
                    if (Marshal.IsComObject(pvInt)) Marshal.ReleaseComObject(pvInt);
                    return true;
                }

                if (type == typeof(long))
                {
                    INMCFPropertyValueInt64 pvLong = (INMCFPropertyValueInt64)propertyValueRegistry.CreateInstanceOfType("NMCF.PVT.Int64");
                    pvLong.Set((long)value);
                    container.SetProperty(id, pvLong);
                    Marshal.ReleaseComObject(pvLong);
                    return true;
                }

                if (type == typeof(double))
                {
                    INMCFPropertyValueDouble pvDouble = (INMCFPropertyValueDouble)propertyValueRegistry.CreateInstanceOfType("NMCF.PVT.Double");
                    pvDouble.Set((double)value);
                    container.SetProperty(id, pvDouble);
                    Marshal.ReleaseComObject(pvDouble);
                    return true;
                }

                if (type == typeof(bool))
                {
                    INMCFPropertyValueBoolean pvBool = (INMCFPropertyValueBoolean)propertyValueRegistry.CreateInstanceOfType("NMCF.PVT.Boolean");
                    pvBool.Set((bool)value);
                    container.SetProperty(id, pvBool);
                    Marshal.ReleaseComObject(pvBool);
                    return true;
                }

                if (type == typeof(byte[]))
                {
                    INMCFPropertyValueBytes pvBytes = (INMCFPropertyValueBytes)propertyValueRegistry.CreateInstanceOfType("NMCF.PVT.Bytes");
                    byte[] array = (byte[])value;
                    // Passing ref buffer[0] needs at least one element. An empty array is swapped
                    // for a one-byte buffer while the length passed stays 0.
                    byte[] buffer = array.Length > 0 ? array : new byte[1];
                    pvBytes.Set(array.Length, ref buffer[0]);
                    container.SetProperty(id, pvBytes);
                    if (Marshal.IsComObject(pvBytes)) Marshal.ReleaseComObject(pvBytes);
                    return true;
                }

                if (type == typeof(DateTime))
                {
                    DateTime dt = (DateTime)value;

                    INMCFPropertyValueComplex pvDateTime = (INMCFPropertyValueComplex)propertyValueRegistry.CreateInstanceOfType("NMCF.PVT.DateTime");
                    if (pvDateTime.GetMember("Ticks") is INMCFPropertyValueInt64 pvTicks)
                    {
                        // Only UTC times are accepted. The ArgumentException propagates unless the
                        // catch below classifies it as COM or IO related.
                        if (dt.Kind != DateTimeKind.Utc)
                        {
                            throw new ArgumentException("PropertyContainer contains a time that is not DateTimeKind.Utc.");
                        }

                        // The Ticks member receives the FILETIME count from ToFileTimeUtc, not
                        // DateTime ticks.
                        long ticks = dt.ToFileTimeUtc();
                        pvTicks.Set(ticks);
                    }
                    else
                    {
                        throw new SmmException("Storing date/time failed.");
                    }

                    // The parts are read in the same order as valueNames. For example, a time at
                    // 13:05:09 gives Hour 13, Minute 5, Second 9 in positions 3 to 5.
                    long[] values = new long[] { dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second };
                    int i = 0;

                    string[] valueNames = new string[] { "Year", "Month", "Day", "Hour", "Minute", "Second" };
                    foreach (string valueName in valueNames)
                    {
                        // Every part member must be a long-typed value, or storing the time fails
                        // with SmmException.
                        if (pvDateTime.GetMember(valueName) is INMCFPropertyValueLong pvDateTimePart)
                        {
                            pvDateTimePart.Set((int)values[i++]);
                        }
                        else
                        {
                            throw new SmmException("Storing date/time failed.");
                        }
                    }

                    container.SetProperty(id, pvDateTime);
                    Marshal.ReleaseComObject(pvDateTime);

                    return true;
                }

                if (type == typeof(Dimension))
                {
                    INMCFPropertyValueComplex pvDim = (INMCFPropertyValueComplex)propertyValueRegistry.CreateInstanceOfType("NMCF.PVT.Dimension");
                    INMCFPropertyValueLong pvWidth = pvDim.GetMember("Width") as INMCFPropertyValueLong;
                    INMCFPropertyValueLong pvHeight = pvDim.GetMember("Height") as INMCFPropertyValueLong;
                    if (pvWidth != null && pvHeight != null)
                    {
                        pvWidth.Set(((Dimension)value).Width);
                        pvHeight.Set(((Dimension)value).Height);
                    }
                    else
                    {
                        throw new SmmException("Storing dimension failed.");
                    }
                    container.SetProperty(id, pvDim);
                    Marshal.ReleaseComObject(pvDim);
                    return true;
                }

                // Any other type, Nullable included once unboxed to something unlisted, throws
                // SmmException, which the catch rethrows unless it is classed as COM or IO.
                throw new SmmException(string.Format(CultureInfo.InvariantCulture, "Cannot store metadata of format {0}", type.Name));
            }
            catch (Exception ex)
            {
                if (!ex.IsComException() && !ex.IsIORelatedException())
                    throw;
            }

            return false;
        }


        /// <summary>
        /// Folders are renamed only in the mapper. A file rename yields an id change that the store
        /// applies to its record, so the metadata follows the file. Renaming between folder and
        /// file kinds throws.
        /// </summary>
        public void Rename(IMediaPath oldPath, IMediaPath newPath)
        {
            if (oldPath == null)
                throw new ArgumentNullException("oldPath");
            if (newPath == null)
                throw new ArgumentNullException("newPath");

            if (oldPath.IsDirectory)
            {
                if (newPath.IsDirectory)
                {
                    pathMapper.RenameFolder(oldPath, newPath);
                }
                else
                    throw new ArgumentException("Rename - cannot change folder to file.");
            }
            else
            {
                if (!newPath.IsDirectory)
                {
                    IMediaObjectIdChange change = pathMapper.Rename(oldPath, newPath);

                    globalMetadataStore.ApplyChange(change.OldValue, change.NewValue);
                }
                else
                    throw new ArgumentException("Rename - cannot change file to folder.");
            }
        }

        /// <summary>
        /// Same rules as Rename, going through the mapper's move operations.
        /// </summary>
        public void Move(IMediaPath oldPath, IMediaPath newPath)
        {
            if (oldPath == null)
                throw new ArgumentNullException("oldPath");
            if (newPath == null)
                throw new ArgumentNullException("newPath");

            if (oldPath.IsDirectory)
            {
                if (newPath.IsDirectory)
                {
                    pathMapper.MoveFolder(oldPath, newPath);

                }
                else
                    throw new ArgumentException("Move - cannot change folder to file.");
            }
            else
            {
                if (!newPath.IsDirectory)
                {
                    IMediaObjectIdChange change = pathMapper.Move(oldPath, newPath);

                    globalMetadataStore.ApplyChange(change.OldValue, change.NewValue);
                }
                else
                    throw new ArgumentException("Move - cannot change file to folder.");

            }
        }

        /// <summary>
        /// A folder is removed from the mapper only. A file's metadata is deleted from the store by
        /// its id.
        /// </summary>
        public void Delete(IMediaPath mediaPath)
        {
            if (mediaPath == null)
                throw new ArgumentNullException("mediaPath");

            if (mediaPath.IsDirectory)
            {
                pathMapper.DeleteFolder(mediaPath);
            }
            else
            {
                MediaObjectId objectId = pathMapper.GetObjectId(mediaPath);

                globalMetadataStore.Delete(objectId);
            }
        }

        public bool LicenseHasChanged()
        {
            // The out-of-process side is notified first, then the store's answer is returned.
            OutOfProcess.Default.LicenseHasChanged();
            return globalMetadataStore.LicenseHasChanged();
        }
        #endregion

        #region IGlobalMetadataProvider2 Members

        void Com.IGlobalMetadataProvider.DeleteRange(IEnumerable mediaPaths)
        {
            IGlobalMetadataProvider @this = this;
            // Cast throws InvalidCastException on a foreign element, unlike the OfType filtering
            // used by the read members.
            @this.DeleteRange(mediaPaths.Cast<IMediaPath>());
        }

        public void DeleteRange(IEnumerable<IMediaPath> mediaPaths)
        {
            if (mediaPaths == null)
                throw new ArgumentNullException("mediaPaths");

            // The ids are resolved from all paths before any folder entry is removed. The paths
            // are enumerated twice, once here and once in the loop.
            globalMetadataStore.DeleteRange(pathMapper.GetObjectIds(mediaPaths));

            foreach (IMediaPath mediaPath in mediaPaths)
            {
                if (mediaPath.IsDirectory)
                    pathMapper.DeleteFolder(mediaPath);
            }
        }
        #endregion

        #region IGlobalMetadataProvider3 Members

        /// <summary>
        /// Subscriptions are forwarded to the store, so events come straight from it.
        /// </summary>
        public event GlobalMetadataChangedEventHandler MetadataChanged
        {
            add
            {
                globalMetadataStore.MetadataChanged += value;
            }

            remove
            {
                globalMetadataStore.MetadataChanged -= value;
            }
        }

        long Com.IGlobalMetadataProvider.LastChangeMetadataIndex
        {
            get
            {
                IGlobalMetadataProvider @this = this;
                return @this.LastChangeMetadataIndex;
            }
        }
        public long LastChangeMetadataIndex { get { return globalMetadataStore.LastChangeIndex; } }

        /// <summary>
        /// Collects the lazy sequence into a dictionary. Dictionary.Add throws ArgumentException if
        /// two parameters share an OwnerId.
        /// </summary>
        IDictionary Com.IGlobalMetadataProvider.GetChangedMetadata(long start, long end, IEnumerable keySet, IEnumerable parameters)
        {
            IEnumerable<KeyValuePair<object, IObjectMetadata>> metadataEnumarator = GetChangedMetadata(start, end,
                                                                                   keySet.Cast<IPropertyKey>(),
                                                                                   parameters.Cast<IMetadataParameter>());
            Dictionary<object, IObjectMetadata> dictionary = new Dictionary<object, IObjectMetadata>();
            foreach (KeyValuePair<object, IObjectMetadata> keyValue in metadataEnumarator)
            {
                dictionary.Add(keyValue.Key, keyValue.Value);
            }
            return dictionary;
        }

        public IEnumerable<MediaObjectId> GetChangedObjectIds(long start, long end)
        {
            return globalMetadataStore.GetChangedObjectIds(start, end);
        }

        /// <summary>
        /// Yields stored metadata, keyed by OwnerId, for each parameter whose object changed
        /// between the two indexes. Empty records are left out. The iterator stops as soon as every
        /// changed id has been matched once.
        /// </summary>
        public IEnumerable<KeyValuePair<object, IObjectMetadata>> GetChangedMetadata(long start, long end, IEnumerable<IPropertyKey> keySet, IEnumerable<IMetadataParameter> parameters)
        {
            IEnumerable<MediaObjectId> changedObjectIds = globalMetadataStore.GetChangedObjectIds(start, end);
            // The changed ids are counted once and used as the number of matches still expected.
            int count = changedObjectIds == null ? 0 : changedObjectIds.Count();

            if (count > 0)
                foreach (var parameter in parameters)
                {
                    MediaObjectId objectId = parameter.MediaObjectId;

                    if (changedObjectIds.Contains(objectId))
                    {
                        // The count drops on every match, even when the record is empty and
                        // nothing is yielded. For example, 3 changed ids and 100 parameters stop
                        // after the third match instead of scanning the rest.
                        count--;
                        IObjectMetadata mdo = globalMetadataStore.GetMetadata(objectId, parameter.FileChangeTime, keySet);

                        if (mdo != null && !mdo.IsEmpty)
                            yield return new KeyValuePair<object, IObjectMetadata>(parameter.OwnerId, mdo);
                    }
                    if (count == 0)
                        yield break;
                }
        }

        public string GetConfiguration(string key)
        {
            return globalMetadataStore.GetConfiguration(key);
        }

        public void SetConfiguration(string key, string value)
        {
            globalMetadataStore.SetConfiguration(key, value);
        }

        string Com.IGlobalMetadataProvider.GetConfiguration(string key)
        {
            return globalMetadataStore.GetConfiguration(key);
        }

        void Com.IGlobalMetadataProvider.SetConfiguration(string key, string value)
        {
            globalMetadataStore.SetConfiguration(key, value);
        }

        #endregion

        /// <summary>
        /// Reports moved files for the given parameters. Each change is keyed by the path of its
        /// old object, and a parameter matches when its media path compares as a PerfectMatch
        /// against that old path. Like GetChangedMetadata, it stops once every change has been
        /// matched.
        /// </summary>
        public IEnumerable<IMovedFileInfo> GetMovedMediaFiles(long start, long end, IEnumerable<IMetadataParameter> parameters)
        {
            IEnumerable<IMediaObjectIdChange> changes = pathMapper.GetChangesBetweenIndexes(start, end);
            int count = changes == null ? 0 : changes.Count();
            if (count > 0)
            {
                // ToArray fixes the change list, but Select stays lazy, so each parameter's scan
                // calls ToPathChangePair and GetPathToObject again.
                var changePairs = changes.ToArray().Select(ToPathChangePair);
                foreach (IMetadataParameter parameter in parameters)
                {
                    // FirstOrDefault on a KeyValuePair gives a default pair with a null Key when
                    // nothing matches, which the test below catches.
                    var changeKeyValue = changePairs.Where(pair => pair.Key.CompareTo(parameter.MediaPath) == MatchingScore.PerfectMatch).FirstOrDefault();

                    if (changeKeyValue.Key != null)
                    {
                        count--;
                        // Both old and new object ids are turned back into paths for the result.
                        yield return new MovedFileInfo(pathMapper.GetPathToObject(changeKeyValue.Value.OldValue), pathMapper.GetPathToObject(changeKeyValue.Value.NewValue), parameter.OwnerId);
                    }
                    if (count == 0)
                        yield break;
                }
            }
        }
        public long LastChangePathMapperIndex { get { return pathMapper.LastChangeIndex; } }

        long Com.IGlobalMetadataProvider.LastChangePathMapperIndex
        {
            get
            {
                IGlobalMetadataProvider @this = this;
                return @this.LastChangePathMapperIndex;
            }
        }

        IEnumerable Com.IGlobalMetadataProvider.GetChangedObjectIds(long start, long end)
        {
            return globalMetadataStore.GetChangedObjectIds(start, end);
        }

        IEnumerable Com.IGlobalMetadataProvider.GetMovedMediaFiles(long start, long end, IEnumerable parameters)
        {
            // The direct cast throws InvalidCastException when the argument does not implement the
            // generic parameter interface.
            return GetMovedMediaFiles(start, end, (IEnumerable<IMetadataParameter>)parameters);
        }

        /// <summary>
        /// Clears the mapper's database through its test interface and deletes the shared store
        /// file. The cast throws if the mapper lacks that interface.
        /// </summary>
        public void Cleanup()
        {
            ((ITestObjectIdPathMapper)pathMapper).ClearDatabase();

            string ddbPath = System.IO.Path.Combine(DefaultSettings.BaseDirectoryForSharedData, "smm_gmds.db");
            // Deletion failures are ignored.
            try
            {
                if (System.IO.File.Exists(ddbPath))
                    System.IO.File.Delete(ddbPath);
            }
            catch (Exception) { }
        }

        public MediaObjectId GetObjectId(IMediaPath path)
        {
            return pathMapper.GetObjectId(path);
        }

        /// <summary>
        /// Extracts straight from the file into a new object, with no store read or write and no
        /// UTC conversion of the given time. A missing file gives an empty object.
        /// </summary>
        public IObjectMetadata ExtractMetadata(IMediaPath mediaPath, IEnumerable<IPropertyKey> keySet, DateTime lastChangeTime)
        {
            if (mediaPath == null)
                throw new ArgumentNullException("mediaPath");

            if (!mediaPath.IsExisting())
                return globalMetadataStore.CreateEmptyObjectMetadata();

            Uri itemUri = mediaPath.FindUri();

            IEnumerable<IPropertyKey> keysToTryToExtract = keySet.Where(key => key.Key != PredefinedPropertyKey.None);
            return RetrieveMetadata(itemUri, lastChangeTime, globalMetadataStore.CreateEmptyObjectMetadata(), keysToTryToExtract);
        }

        /// <summary>
        /// Store-only read: no extraction and no writing. With no stored record, an empty object
        /// stamped with the change time is returned.
        /// </summary>
        public IObjectMetadata GetMetadataDoNotExtract(IMediaPath mediaPath, IEnumerable<IPropertyKey> keySet, DateTime lastChangeTime)
        {
            if (mediaPath == null)
                throw new ArgumentNullException("mediaPath");

            MediaObjectId objectId = this.pathMapper.GetObjectId(mediaPath);
            if (lastChangeTime.Kind == DateTimeKind.Local)
                lastChangeTime = lastChangeTime.ToUniversalTime();
            var objectMetadata = globalMetadataStore.GetMetadata(objectId, lastChangeTime, keySet);
            if (objectMetadata == null)
            {
                objectMetadata = globalMetadataStore.CreateEmptyObjectMetadata();
                objectMetadata.ExtractionInfo.FileModificationTime = lastChangeTime;
            }

            return objectMetadata;

        }

        /// <summary>
        /// Writes one key as extracted-from-file data for the path's id, either straight to the
        /// store or queued on the shared writer.
        /// </summary>
        public void WriteToGmds(IMediaPath mediaPath, IPropertyKey key, object data, DateTime lastChangeTime, GmdsUpdate mode = GmdsUpdate.Immediate)
        {
            if (mediaPath == null)
                throw new ArgumentNullException("mediaPath");

            if (data == null)
                throw new ArgumentNullException("data");

            MediaObjectId objectId = pathMapper.GetObjectId(mediaPath);
            if (lastChangeTime.Kind == DateTimeKind.Local)
                lastChangeTime = lastChangeTime.ToUniversalTime();
            IObjectMetadata objectMetadata = globalMetadataStore.CreateEmptyObjectMetadata();
            objectMetadata.GeneralMetadata.SetObject(key, data);
            objectMetadata.ExtractionInfo.SetPropertySourceType(key, PropertySource.ExtractedFromFile);
            objectMetadata.ExtractionInfo.FileModificationTime = lastChangeTime;

            if (mode == GmdsUpdate.Immediate)
            {
                globalMetadataStore.Store(objectId, objectMetadata);
            }
            else
            {
                gmdsWriter.Store(objectId, objectMetadata);
            }
        }

        public MediaObjectId CreateFace(IMediaPath mediaPath, int left, int top, int width, int height)
        {
            return null;
        }
        /// <summary>
        /// Pairs each change with the path of its old object, which GetMovedMediaFiles matches
        /// against.
        /// </summary>
        private KeyValuePair<IMediaPath, IMediaObjectIdChange> ToPathChangePair(IMediaObjectIdChange change)
        {
            return new KeyValuePair<IMediaPath, IMediaObjectIdChange>(pathMapper.GetPathToObject(change.OldValue), change);
        }
    }
}
