/*
 * Wraps a COM string-to-string dictionary of volume identification properties and offers
 * factories, XML round-tripping and volume comparison. Factories resolve a drive name, DriveInfo
 * or volume URI through VolumeIdPathMapper. A name whose second character is the volume separator
 * goes the DriveInfo route, and anything else is parsed as a URI. Serialize and Deserialize share
 * a static two-way cache between XML strings and dictionaries, guarded by locking that cache, so
 * descriptors built from the same XML share one dictionary object. CompareTo checks the perfect
 * identifier first and falls back to the mapper's score.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using Ellemex.Framework.SmmContracts;
using NMCoFoundationLib;
using NMDataServicesLib;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.SmmBasics
{
    [SuppressMessage(
        "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "COM runtime calls requires the number of dependencies.")]
    public class VolumeDescriptor : IVolumeDescriptor
    {
        private const string NamespaceUri = "http://www.ellemex.com/2009/volumedescriptor";
        private const string NamespacePrefix = "nmds";
        private const string VolumeDescriptorTag = "volume_descriptor";
        private const string DataTag = "data";
        private const string KeyAttribute = "key";
        private const string ValueAttribute = "value";
        private const char keyValuePairSeparator = (char)0xF6;
        private const char keyValueSeparator = '=';

        /// <summary>
        /// Static and shared by every instance; it also serves as the lock object for
        /// serialization.
        /// </summary>
        private static StringStringDictionarySerializationCache volumeDescriptorCache =
            new StringStringDictionarySerializationCache();

        /// <summary> Read from the external DLL. </summary>
        private INMCFConstStringStringDictionary dictionary;
        
        /// <summary>
        /// Takes the dictionary reference unchecked; a null dictionary fails only when a member
        /// reads it.
        /// </summary>
        internal VolumeDescriptor(INMCFConstStringStringDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        public string VolumeLabel
        {
            get
            {
                // No exception is caught here, unlike GetPropertyValue, so a missing name surfaces
                // as whatever the COM dictionary throws.
                return dictionary.GetValue("NMDS.Vid.VolumeName");
            }
        }

        # region Factories

        //NOTE: driveName includes ::\ or :///
        public static VolumeDescriptor FromDriveName(string driveName)
        {
            if (driveName == null)
            {
                throw new ArgumentNullException("driveName");
            }

            if (driveName.Length < 2)
            {
                throw new ArgumentException("Invalid format, driveName must be at least 2 characters long.",
                    "driveName");
            }

            if (driveName[1] == Path.VolumeSeparatorChar)
            {
                // DriveInfo throws ArgumentException for a name it cannot accept, and that
                // exception reaches the caller unchanged.
                return FromDriveInfo(new DriveInfo(driveName));
            }

            try
            {
                // Either route may return null when no volume information is found.
                return FromVolumeUri(new Uri(driveName));
            }
            catch (UriFormatException ex)
            {
                throw new ArgumentException("Invalid driveName format.", ex);
            }
        }

        //Similar behavior to the DriveInfo
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "TryFromDriveName has the 'Try' prefix and does not return on exception - same as the Try-style methods of DriveInfo.")]
        public static VolumeDescriptor TryFromDriveName(string driveName)
        {
            VolumeDescriptor volumeDescriptor = null;
            try
            {
                // ArgumentException includes ArgumentNullException, so a null name is logged and
                // gives null. SmmException is swallowed silently, and other exceptions propagate.
                volumeDescriptor = FromDriveName(driveName);
            }
            catch (ArgumentException ex)
            {
                Logger.Error(driveName, ex);
            }
            catch (SmmException)
            {
            }
            return volumeDescriptor;
        }

        //NOTE: On Mac 1xMedia (ISO 9660) try to describe the volume even if the disk isn't ready
        // e.g. you have a working device-path, but the disk has been ejected.
        // So always use try/catch statement to prevent IOExceptions.
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Ownership of the C++-allocated memory is transferred to the .NET runtime after this function returns.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Try to call even if the drive is no longer there. For example on Mac there can be no in-memory structures describing the ejected volume.")]
        public static VolumeDescriptor FromDriveInfo(DriveInfo driveInfo)
        {
            if (driveInfo == null)
            {
                throw new ArgumentNullException("driveInfo");
            }

            try
            {
                // A drive that is not ready yields null rather than an exception.
                if (driveInfo.IsReady)
                {
                    var volumeInfo =
                        VolumeIdPathMapper.GetVolumeInfo(new Uri(driveInfo.Name));
                    if (volumeInfo != null)
                    {
                        return new VolumeDescriptor((INMCFConstStringStringDictionary)volumeInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only COM errors are wrapped in SmmException; other exceptions keep their
                // original type.
                if (ex.IsComException())
                {
                    throw new SmmException("VolumeIdPathMapper", ex);
                }
                throw;
            }
            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Same behavior as DriveInfo.")]
        public static VolumeDescriptor TryFromDriveInfo(DriveInfo driveInfo)
        {
            VolumeDescriptor volumeDescriptor = null;
            try
            {
                // Only SmmException is swallowed; a null DriveInfo still throws
                // ArgumentNullException.
                volumeDescriptor = FromDriveInfo(driveInfo);
            }
            catch (SmmException)
            {
            }
            return volumeDescriptor;
        }
        #endregion

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Ownership of the C++-allocated memory is transferred to the .NET runtime after this function returns.")]
        private static VolumeDescriptor FromVolumeUri(Uri volumeUri)
        {
            try
            {
                var volumeInfo = VolumeIdPathMapper.GetVolumeInfo(volumeUri);
                if (volumeInfo != null)
                {
                    return new VolumeDescriptor(volumeInfo);
                }
                return null;
            }
            catch (Exception ex)
            {
                // FileNotFoundException is grouped with COM errors and wrapped in SmmException, so
                // TryFromDriveName turns it into null.
                if (ex.IsComException() || (ex is FileNotFoundException)) // can be thrown if the volume handler of the scheme is not present
                {
                    throw new SmmException("VolumeIdPathMapper", ex);
                }
                throw;
            }
        }

        #region Serialization

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Ownership of the C++-allocated memory is transferred to the .NET runtime after this function returns.")]
        private static INMCFConstStringStringDictionary RawDeserialize(string xml)
        {
            var volumeDictionary = new NMCFStringStringDictionaryClass();

            var volumeDescriptorXml = new XmlDocument();
            // Clearing the resolver keeps LoadXml from fetching external entities or DTDs
            // referenced by the input.
            volumeDescriptorXml.XmlResolver = null;
            try
            {
                volumeDescriptorXml.LoadXml(xml);
            }
            catch (XmlException)
            {
                Trace.TraceError("Invalid XML for a volume descriptor.");
                return null;
            }

            // Only the first volume_descriptor element in the namespace is read. Null is returned
            // for unparsable XML, a missing root or no data elements.
            var volumeDescriptorElements = volumeDescriptorXml.GetElementsByTagName(VolumeDescriptorTag, NamespaceUri);
            if (volumeDescriptorElements.Count == 0)
            {
                return null;
            }

            var volumeDescriptorElement = volumeDescriptorElements[0] as XmlElement;
            if (volumeDescriptorElement == null)
            {
                return null; // XML invalid as class does not match
            }

            var dataElements = volumeDescriptorElement.GetElementsByTagName(DataTag, NamespaceUri);
            if (dataElements.Count == 0)
            {
                return null;
            }

            foreach (var dataElementAsObject in dataElements)
            {
                var dataElement = dataElementAsObject as XmlElement;
                if (dataElement != null)
                {
                    // GetAttribute returns an empty string for a missing attribute, so such an
                    // element still stores an entry with an empty key or value.
                    var key = dataElement.GetAttribute(KeyAttribute);
                    var value = dataElement.GetAttribute(ValueAttribute);
                    ((INMCFCoStringStringDictionary) volumeDictionary).SetValue(key, value);
                }
            }

            return volumeDictionary;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Ownership of the C++-allocated memory is transferred to the .NET runtime after this function returns.")]
        public static VolumeDescriptor Deserialize(string xml)
        {
            INMCFConstStringStringDictionary volumeDictionary = null;
            // One thread should do the parsing since it involves a COM object. We cannot access this object with aribitrary threads.
            lock (volumeDescriptorCache)
            {
                // Keyed by the exact XML text, so equivalent XML that differs in whitespace or
                // attribute order is parsed again. Failed parses are not cached and repeat on each
                // call.
                if (!volumeDescriptorCache.TryGetValue(xml, out volumeDictionary))
                {
                    volumeDictionary = RawDeserialize(xml);
                    if (volumeDictionary == null)
                    {
                        return null;
                    }
                    volumeDescriptorCache.Add(xml, volumeDictionary);
                }
            }
            // The new instance shares the cached dictionary with every other descriptor
            // deserialized from the same text.
            return new VolumeDescriptor(volumeDictionary);
        }

        private string RawSerialize()
        {
            var volumeXml = new XmlDocument();
            // Builds a prefixed root element with one data child per dictionary entry, in
            // enumerator order, using the tags and namespace that RawDeserialize reads.
            var volumeRootElement = volumeXml.CreateElement(NamespacePrefix, VolumeDescriptorTag, NamespaceUri);

            INMCFStringStringDictionaryEnumerator dictionaryEnumerator = dictionary.GetEnumerator();
            while (dictionaryEnumerator.MoveNext())
            {
                var dataElement = volumeXml.CreateElement(NamespacePrefix, DataTag, NamespaceUri);
                dataElement.SetAttribute(KeyAttribute, dictionaryEnumerator.GetKey());
                dataElement.SetAttribute(ValueAttribute, dictionaryEnumerator.GetValue());
                volumeRootElement.AppendChild(dataElement);
            }

            volumeXml.AppendChild(volumeRootElement);
            return volumeXml.OuterXml;
        }

        public string Serialize()
        {
            string xml = null;
            // One thread should do the parsing since it involves a COM object. We cannot access this object with aribitrary threads.
            lock (volumeDescriptorCache)
            {
                // Looked up by dictionary object, so two dictionaries with equal contents are
                // serialized separately.
                if (!volumeDescriptorCache.TryGetValue(dictionary, out xml))
                {
                    xml = RawSerialize();
                    // Registers both directions, so a later Deserialize of this XML reuses this
                    // dictionary, unless that text was already mapped to another one.
                    volumeDescriptorCache.Add(xml, dictionary);
                }
            }
            return xml;
        }
        #endregion

        #region IVolumeDescriptor Members

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Invariant argument check with ArgumentNullException gives unhelpful error messages")]
        public MatchingScore CompareTo(IVolumeDescriptor other)
        {
            if (other == null)
            {
                throw new System.ArgumentNullException("other");
            }

            // Both sides must be VolumeDescriptor because the other side's raw dictionary is read
            // below.
            var otherTyped = other as VolumeDescriptor;
            if (otherTyped == null)
            {
                throw new System.ArgumentException("Wrong type.","other");
            }


            // The NMDataServices documantation suggests we should start the comparison with PerfectIdentificator.
            try
            {
                var pi = dictionary.GetValue("NMDS.Vid.PerfectIdentificator");
                var thatPi = otherTyped.dictionary.GetValue("NMDS.Vid.PerfectIdentificator");   
                // Outcomes depend on this side's identifier. If it equals the other's, the result
                // is PerfectMatch. If it is non-null but different, including when the other's is
                // null, the result is SureMismatch. If it is null, control falls through to the
                // mapper, so only a null on this side triggers the fallback.
                if (pi != null && pi.Equals(thatPi)) //null.equals() throws
                {
                    return MatchingScore.PerfectMatch;
                }
                else if (pi != null && !pi.Equals(thatPi))
                {
                    return MatchingScore.SureMismatch;
                }
                // Else no perfect match - maybe a partial match covered by MediaPath.CompareTo - don't return yet.
            }
            catch (COMException ex)
            {
                // Element-not-found means this dictionary lacks the identifier, so control falls
                // through to the mapper score; any other COM error is rethrown.
                const int E_ELEMENT_NOT_FOUND_FROM_CPP = unchecked((int)0x80070490);
                if (ex.ErrorCode != E_ELEMENT_NOT_FOUND_FROM_CPP)
                {
                    throw; // Rethrow - don't know this error from the volume identificator.
                }
                // Else no perfect match - maybe a partial match covered by MediaPath.CompareTo - don't return yet.
            }
            // CompareVolumeDescriptors casts the mapper's integer score to MatchingScore.
            return VolumeIdPathMapper.CompareVolumeDescriptors(dictionary, otherTyped.dictionary);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Ownership of the C++-allocated memory is transferred to the .NET runtime after this function returns.")]
        public string FindPathToVolume()
        {
            string pathToVolume = CachedVolumeIdPathMapper.FindPathToVolume(dictionary);
            return pathToVolume;
        }
        #endregion

        /// <summary>
        /// Goes through Serialize, so it takes the cache lock and may add cache entries.
        /// </summary>
        public override string ToString()
        {
            return Serialize();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "To be crash resistant if a property does not exist in the volume descriptor.")]
        public string GetPropertyValue(string name)
        {
            try
            {
                return dictionary.GetValue(name);
            }                                             
            catch (COMException ex)
            {
                // A missing name gives null. Other COM errors are rethrown, and non-COM exceptions
                // are not caught.
                const int E_ELEMENT_NOT_FOUND_FROM_CPP = unchecked((int)0x80070490);
                if (ex.ErrorCode != E_ELEMENT_NOT_FOUND_FROM_CPP)
                {
                    throw;
                }
            }
            return null;
        }

        public bool IsLocalFileSystem()
        {
            string provider = GetPropertyValue("NMDS.Vid.Provider");
            // Case-sensitive ordinal match against "LocalFS"; a missing or empty provider gives
            // false.
            bool isLocalFs = !string.IsNullOrEmpty(provider) && provider.Equals("LocalFS");
            return isLocalFs;
        }
    }

    /// <summary>
    /// Keeps two maps, one from XML to dictionary and one from dictionary to XML. It takes no lock
    /// itself and relies on its callers locking it.
    /// </summary>
    internal class StringStringDictionarySerializationCache
    {
        Dictionary<string, INMCFConstStringStringDictionary> xmlSsdCache = new Dictionary<string, INMCFConstStringStringDictionary>();
        Dictionary<INMCFConstStringStringDictionary, string> ssdXmlCache = new Dictionary<INMCFConstStringStringDictionary, string>();

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "DictionaryCache<TKey, TValue> is a translation layer that tries to keep track of memory that is unmanaged.")]
        public bool TryGetValue(string xml, out INMCFConstStringStringDictionary dictionary)
        {
            var result = xmlSsdCache.TryGetValue(xml, out dictionary);
            return result;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "DictionaryCache<TKey, TValue> is a translation layer that tries to keep track of memory that is unmanaged.")]
        public bool TryGetValue(INMCFConstStringStringDictionary ssd, out string xml)
        {
            var result = ssdXmlCache.TryGetValue(ssd, out xml);
            return result;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "DictionaryCache<TKey, TValue> is a translation layer that tries to keep track of memory that is unmanaged.")]
        public void Add(string xml, INMCFConstStringStringDictionary ssd)
        {
            // An existing key keeps its first value, so re-adding never overwrites a mapping.
            if (!xmlSsdCache.ContainsKey(xml))
            {
                xmlSsdCache.Add(xml, ssd);
            }
            if (!ssdXmlCache.ContainsKey(ssd))
            {
                // Only the dictionary-to-XML map is trimmed. When it holds 101 entries, the next
                // new dictionary clears it before being added, leaving one entry. The
                // XML-to-dictionary map is not trimmed here.
                if (ssdXmlCache.Count > 100)
                {
                    ssdXmlCache.Clear();
                }
                ssdXmlCache.Add(ssd, xml);
            }
        }
    }
}
