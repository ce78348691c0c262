using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.SmmBasics;

namespace Ellemex.Framework.GlobalMetadataStore
{
    /// <summary>
    /// Converter is a utility class whose internal methods are used to convert between different data
    /// e.g. properties, between database format and in-memory format.
    /// </summary>
    internal static class MetadataConverter
    {
        // current version. Every time change metadata format, need increase this value
        private const short currentVersion = 2;

        // every metadata block start with this flag
        private const short metadataIdMark = 0x4D44;

        /// <summary>
        /// This mark is not written or checked by any method in this class.
        /// </summary>
        private const short endOfStreamPropertyMark = 0x5345;

        private const short endOfMetadataMark = 0x4D45;  // every metadata block end with this flag

        private const short deletedFieldsIdMark = 0x4446; // deleted fields starts with this flag

        private const short extractedFieldsIdMark = 0x4546;

        private const short objectIdListMark = 0x494C;

        private const short storeExtensionMark = 0x4544;


        // indication of type of property key: if it is one of predefined key, it will be treated as int; 
        // if it is custom key, use string to restore property name
        private const byte predefineKey = 0;
        private const byte customKey = 1;

        /// <summary>
        /// This enum is not referenced by any method in this class.
        /// </summary>
        private enum TypeCodeEx
        {
            Bytes = 0,
            Dimension = 1,
            Link = 2,
        }

        /// <summary>
        /// convert metadata stored in memory to database format
        /// </summary>
        /// <param name="metadata"></param>
        /// <returns></returns>
        internal static MemoryStream SerializeMetadata(IObjectMetadata metadata,
            BinaryDataHandler handler = null)
        {
            if (metadata == null)
            {
                throw new ArgumentNullException("metadata");
            }
            var buffer = new MemoryStream(1024);
            var bw = new BinaryWriter(buffer);
            // write id mark
            bw.Write(metadataIdMark);

            // write version
            bw.Write(currentVersion);

            // write general metadata
            var gp = metadata.GeneralMetadata;
            if (gp == null)
            {
                throw new GlobalMetadataStoreException("general metadata does not exist in metadata");
            }
            // The general block gets a flag only when an object source name is present, for
            // example "OSN" followed by that name; otherwise the flag stays empty.
            string streamFlag = string.Empty;
            var obj = gp.TryGetObject(PropertyKeyFactory.Create(PredefinedPropertyKey.ObjectSourceName));
            if (obj != null)
            {
                streamFlag = "OSN" + obj;
            }
            PropertyConverter.WritePropertiesToStream(gp, bw, handler, streamFlag, 1024);

            bw.Write(metadata.StreamCount);
            for (int i = 0; i < metadata.StreamCount; i++)
            {
                var sp = metadata.GetStreamMetadata(i);
                if (sp == null)
                {
                    throw new GlobalMetadataStoreException("stream metadata does not exist in metadata");
                }

                // Stream blocks are flagged by their index, so the third stream gets "OSN2".
                streamFlag = "OSN" + i.ToString(CultureInfo.InvariantCulture);
                PropertyConverter.WritePropertiesToStream(sp, bw, handler, streamFlag, 1024);
            }
            // write end flag
            bw.Write(endOfMetadataMark);

            // set stream length to current position: make stream can be used again if
            // stream is from a used buffer
            buffer.SetLength(buffer.Position);
            // Rewinding lets the caller read the block from the start without seeking.
            buffer.Seek(0, SeekOrigin.Begin);
            return buffer;
        }

        /// <summary>
        /// Restore IObjectMetadata from database format. The metadata is stored in a memory stream.
        /// The metadata are stored in a predefined order instead of key value.
        /// Based on this keyset parameter, the sequence is restored to real key value
        /// </summary>
        /// <param name="metadata">metadata stored in memory stream from database</param>
        /// <param name="keySet">All key values associated with this metadata</param>
        /// <param name="handler">external data handler for big size data, e.g. thumbnail</param>
        /// <returns>metadata stored in IObjectMetadata</returns>
        internal static ObjectMetadata DeserializeMetadata(MemoryStream metadata, IEnumerable<IPropertyKey> keySet,
            BinaryDataHandler handler)
        {
            // A null or empty stream is reported as a null argument in both cases.
            if (metadata == null || metadata.Length <= 0)
            {
                throw new ArgumentNullException("metadata");
            }
            // The read always starts at offset 0, wherever the caller left the position.
            metadata.Seek(0, SeekOrigin.Begin);
            var br = new BinaryReader(metadata);

            // check flag
            short flag = br.ReadInt16();
            if (flag != metadataIdMark)   // mediameta flag
            {
                throw new GlobalMetadataStoreException("metadata block does not contain id flag");
            }

            // read metadata format version
            short version = br.ReadInt16();

            var om = new ObjectMetadata();

            // restore general metadata from stream
            var gp = om.GeneralMetadata;
            if (gp == null)
            {
                throw new GlobalMetadataStoreException("metadata object does not have general metadata");
            }
            // The version read above is passed on so that blocks written in older formats can
            // still be read.
            PropertyConverter.ReadPropertiesFromStream(gp, br, version, keySet, handler);
            // restore all additional stream metadata
            int streamCount = br.ReadInt32();
            for (var i = 0; i < streamCount; i++)
            {
                var sp = new PropertyContainer();
                PropertyConverter.ReadPropertiesFromStream(sp, br, version, keySet, handler);
                om.AppendStream(sp);
            }
            // check end flag
            var endFlag = br.ReadInt16();
            if (endFlag != endOfMetadataMark)
            {
                throw new GlobalMetadataStoreException("metadata block does not have end flag");
            }
            // Rewinding restores the position so the same stream can be read again.
            metadata.Seek(0, SeekOrigin.Begin);
            return om;
        }

        /// <summary>
        /// convert a set of property keys to a memory stream format for database store.
        /// All keys will be stored in a memory stream
        /// </summary>
        /// <param name="keys">a set of property keys</param>
        /// <returns>memory stream stores all key information</returns>
        internal static MemoryStream SerializePropertyKeyList(IEnumerable<IPropertyKey> keys)
        {
            if (keys == null)
            {
                throw new ArgumentNullException("keys");
            }
            var buffer = new MemoryStream(1024);
            var bw = new BinaryWriter(buffer);
            // start flag
            bw.Write(deletedFieldsIdMark);
            // Count() enumerates the keys once here and again in the loop, so the sequence must
            // produce the same keys both times.
            bw.Write(keys.Count());
            foreach (var pk in keys)
            {
                // all predefined key should have key values greater than 0
                bw.Write((int)pk.Key);
                // Only custom keys carry a name; predefined keys are identified by their integer
                // value alone.
                if (pk.Key == PredefinedPropertyKey.None)
                {
                    // if key is a custom key, write down its name 
                    bw.Write(pk.PropertyName);
                }
            }
            bw.Write(endOfMetadataMark);  // end flag
            // Trimming to the position drops stale bytes if the buffer has been reused.
            buffer.SetLength(buffer.Position);
            buffer.Seek(0, SeekOrigin.Begin);
            return buffer;
        }

        /// <summary>
        /// restore information from database format to a set of property keys
        /// </summary>
        /// <param name="buffer">storage in database format</param>
        /// <returns>a list of property keys</returns>
        internal static HashSet<IPropertyKey> DeserializePropertyKeyList(MemoryStream buffer)
        {
            if (buffer == null || buffer.Length <= 0)
            {
                throw new ArgumentNullException("buffer");
            }
            buffer.Seek(0, SeekOrigin.Begin);
            var br = new BinaryReader(buffer);

            // check start flag
            short flag = br.ReadInt16();
            if (flag != deletedFieldsIdMark)
            {
                throw new GlobalMetadataStoreException("buffer block does not contain id flag");
            }
            // Keys that come out equal are merged by the set, so the result can hold fewer entries
            // than the stored count.
            var keyList = new HashSet<IPropertyKey>();
            int count = br.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var key = (PredefinedPropertyKey)br.ReadInt32();
                IPropertyKey pk = null;
                // The reader must make the same Unknown test as the writer, or the stream would
                // fall out of step.
                if (key != PredefinedPropertyKey.None)
                {
                    pk = PropertyKeyFactory.Create(key);
                }
                else
                {
                    // read in a custom key name
                    var name = br.ReadString();
                    pk = PropertyKeyFactory.CreateFromCustomKey(name);
                }
                keyList.Add(pk);
            }

            // check end flag
            short endFlag = br.ReadInt16();
            if (endFlag != endOfMetadataMark)
            {
                throw new GlobalMetadataStoreException("buffer block does not contain end flag");
            }
            return keyList;
        }

        /// <summary>
        /// convert map of property keys : property source in memory to memory stream format in database
        /// </summary>
        /// <param name="sourceTypes">map of property key : source in memory format</param>
        /// <returns>memory stream format in database</returns>
        internal static MemoryStream SerializeSourceTypes(Dictionary<IPropertyKey, PropertySource> sourceTypes)
        {
            if (sourceTypes == null)
            {
                throw new ArgumentNullException("sourceTypes");
            }
            var buffer = new MemoryStream(1024);
            var bw = new BinaryWriter(buffer);
            // start flag
            bw.Write(extractedFieldsIdMark);
            bw.Write(sourceTypes.Count());
            foreach (var pk in sourceTypes.Keys)
            {
                bw.Write((int)pk.Key);
                // all predefined key should have key values greater than 0
                if (pk.Key == PredefinedPropertyKey.None)
                {
                    // if key is a custom key, write down its name 
                    bw.Write(pk.PropertyName);
                }
                // Each entry is written as the key, then the name for a custom key, then the
                // source as an int.
                var source = sourceTypes[pk];
                bw.Write((int)source);
            }
            bw.Write(endOfMetadataMark);  // end flag

            buffer.SetLength(buffer.Position);
            buffer.Seek(0, SeekOrigin.Begin);
            return buffer;
        }

        /// <summary>
        /// convert memory stream in database format to map of property key -> source in memory format
        /// </summary>
        /// <param name="buffer">memory stream format</param>
        /// <returns>map of property key to property source</returns>
        internal static Dictionary<IPropertyKey, PropertySource> DeserializeSourceTypes(MemoryStream buffer)
        {
            if (buffer == null || buffer.Length <= 0)
            {
                throw new ArgumentNullException("buffer");
            }
            buffer.Seek(0, SeekOrigin.Begin);
            var br = new BinaryReader(buffer);

            // start flag
            var startFlag = br.ReadInt16();
            if (startFlag != extractedFieldsIdMark)  // extracted field id
            {
                throw new GlobalMetadataStoreException("buffer does not contain id flag");
            }
            var map = new Dictionary<IPropertyKey, PropertySource>();
            int count = br.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var key = (PredefinedPropertyKey)br.ReadInt32();
                IPropertyKey pk = null;
                // if key is a custom key, read it's string
                if (key != PredefinedPropertyKey.None)
                {
                    pk = PropertyKeyFactory.Create(key);
                }
                else
                {
                    var name = br.ReadString();
                    pk = PropertyKeyFactory.CreateFromCustomKey(name);
                }
                var source = (PropertySource)br.ReadInt32();
                // Assigning by index rather than with Add lets a repeated key overwrite the
                // earlier entry instead of throwing.
                map[pk] = source;
            }
            // check end flag
            var endFlag = br.ReadInt16();
            if (endFlag != endOfMetadataMark)
            {
                throw new GlobalMetadataStoreException("buffer does not contain end flag");
            }
            return map;
        }

        /// <summary>
        /// Reading starts at the current position, so the caller must place the stream at the start
        /// of the block first.
        /// </summary>
        internal static HashSet<T> DeserializeTIdList<T>(MemoryStream buffer)
            where T : MediaObjectId, new()
        {
            var br = new BinaryReader(buffer);
            short startFlag = br.ReadInt16();
            if (startFlag != objectIdListMark)
            {
                throw new GlobalMetadataStoreException("MediaObjectId list block does not contain id flag");
            }
            var hs = new HashSet<T>();
            int count = br.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                // Ids are rebuilt from the string that SerializeObjectIdList wrote with ToString,
                // so SetId must accept that form.
                var mediaId = new T();
                mediaId.SetId(br.ReadString());
                hs.Add(mediaId);

            }
            short endFlag = br.ReadInt16();
            if (endFlag != endOfMetadataMark)
            {
                throw new GlobalMetadataStoreException("metadata block does not end flag");
            }
            return hs;
        }

        /// <summary>
        /// The returned stream is rewound to its start but is not trimmed, unlike the other
        /// serializers.
        /// </summary>
        internal static MemoryStream SerializeObjectIdList(IEnumerable<MediaObjectId> list)
        {
            var buffer = new MemoryStream(1024);
            var bw = new BinaryWriter(buffer);
            // write id mark
            bw.Write(objectIdListMark);
            bw.Write(list.Count());
            foreach (var mediaId in list)
            {
                bw.Write(mediaId.ToString());
            }
            // write end flag
            bw.Write(endOfMetadataMark);
            buffer.Seek(0, SeekOrigin.Begin);
            return buffer;
        }


        /// <summary>
        /// extractor version information is stored in database in following formation
        /// integer - count of extractor names
        /// {
        ///    utf-8string - extractor name
        ///    integer - count of property keys attached to this extractor
        ///	   {
        ///	       byte - 1 means property key is custom key
        ///	           string - id of the custom key
        ///        byte - is 0 (predefine key)
        ///           integer - id of the predefined key        
        ///     }
        ///  }
        /// </summary>
        internal static MemoryStream SerializeExtractorVersionInfo(Dictionary<string, HashSet<IPropertyKey>> fixedContent)
        {
            // This format has no start or end mark; it begins directly with the extractor count.
            var buffer = new MemoryStream(1024);
            var writer = new BinaryWriter(buffer);
            if (fixedContent == null)
            {
                // A null map is written as a count of 0, which reads back as an empty map.
                writer.Write(0);
                buffer.Seek(0, SeekOrigin.Begin);
                return buffer;
            }
            writer.Write(fixedContent.Count);
            foreach (var pair in fixedContent)
            {
                writer.Write(pair.Key);
                writer.Write(pair.Value.Count);
                foreach (var key in pair.Value)
                {
                    if (key.Key != PredefinedPropertyKey.None)
                    {
                        // A one-byte tag comes before each key; 0 means a predefined key followed
                        // by its int.
                        writer.Write(predefineKey);
                        writer.Write((int)key.Key);
                    }
                    else
                    {
                        writer.Write(customKey);
                        writer.Write(key.PropertyName);
                    }
                }
            }
            buffer.Seek(0, SeekOrigin.Begin);
            return buffer;
        }

        /// <summary>
        /// The using block disposes the reader, which also closes the buffer passed in.
        /// </summary>
        internal static Dictionary<string, HashSet<IPropertyKey>> DeserializeExtractorVersionInfo(MemoryStream buffer)
        {
            try
            {
                using (var reader = new BinaryReader(buffer))
                {
                    int extractorCount = reader.ReadInt32();
                    // The stored count sizes the dictionary up front; a negative count throws an
                    // ArgumentException, which is caught below.
                    var resultMap = new Dictionary<string, HashSet<IPropertyKey>>(extractorCount);

                    for (var i = 0; i < extractorCount; i++)
                    {
                        var extractorName = reader.ReadString();
                        int keyCount = reader.ReadInt32();
                        var keyValuePair = new HashSet<IPropertyKey>();
                        // A repeated extractor name throws an ArgumentException from Add, which is
                        // caught below and yields an empty map.
                        resultMap.Add(extractorName, keyValuePair);

                        for (var keyIndex = 0; keyIndex < keyCount; keyIndex++)
                        {
                            // Any tag other than 0 is read as a custom key name.
                            byte keyDefinition = reader.ReadByte();
                            if (keyDefinition == predefineKey)
                            {
                                var keyValue = (PredefinedPropertyKey)reader.ReadInt32();
                                keyValuePair.Add(PropertyKeyFactory.Create(keyValue));
                            }
                            else
                            {
                                var customKeyName = reader.ReadString();
                                keyValuePair.Add(PropertyKeyFactory.CreateFromCustomKey(customKeyName));
                            }
                        }
                    }
                    return resultMap;
                }
            }
            // Be tolerant about errors: don't fail anything, just pretend like we don't know which
            // version of extractors this metadata is from and move on
            // This will at worst force a reextract. 
            catch (ArgumentException) /*include ArgumentNullException*/
            {
            }
            catch (EndOfStreamException)
            {
            }

            // This empty result is returned only after a caught error; a stored count of 0 returns
            // through the normal path.
            return new Dictionary<string, HashSet<IPropertyKey>>();
        }
    }
}
