/*
 * Caches one PropertyKey per PredefinedPropertyKey value other than None, and indexes those keys
 * by the legacy id in their MetadataIdMappingAttribute so that legacy id strings can be turned
 * back into keys. The static constructor fills these tables and, for each legacy id shared by
 * exactly two keys, records a thorough-to-fast pair. The named key sets (thumbnail,
 * path-dependent, writable, stream-only, inseparable and dependent) are built from these tables,
 * or from the string lists in WritableProperties and StreamOnlyProperties, on first read and then
 * reused. Custom keys are not cached, so each request makes a new PropertyKey.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.SmmBasics
{
    /// <summary>
    /// provides central access to well known IPropertyKeys
    /// (using custom keys is allowed)
    /// </summary>
    public static class PropertyKeyFactory
    {
        /// <summary>
        /// The static field initializers below run before this body, so the dictionaries already
        /// exist when it fills them.
        /// </summary>
        static PropertyKeyFactory()
        {
            var fields = typeof(PredefinedPropertyKey).GetFields();
            // Filtering out special-name fields leaves only the enum's named constants.
            foreach(var fieldInfo in fields.Where((f => !f.IsSpecialName)))
            {
                // The constants are static fields, so GetValue takes a null instance.
                var predefinedPropertyKey = (PredefinedPropertyKey)fieldInfo.GetValue(null);

                // None is never cached, so Create(None) throws SmmException.
                if ( predefinedPropertyKey != PredefinedPropertyKey.None ) // predefinedPropertyKey == 0 <=> none
                {
                    var propertyKey = new PropertyKey(predefinedPropertyKey);
                    predefinedKeys.Add(predefinedPropertyKey, propertyKey);

                    var attributeArray = fieldInfo.GetCustomAttributes(typeof(MetadataIdMappingAttribute), false);
                    if (attributeArray.Length > 0)
                    {
                        var legacyId = ((MetadataIdMappingAttribute) attributeArray[0]).LegacyId;
                        IList<IPropertyKey> keys;
                        // Several enum values can share one legacy id; they are collected under
                        // that id in field order.
                        if (reverseLookup.TryGetValue(legacyId, out keys))
                        {
                            keys.Add(propertyKey);
                        }
                        else
                        {
                            reverseLookup.Add(legacyId, new List<IPropertyKey> { propertyKey});
                        }
                    }
               

                }
            }

            // Only ids shared by exactly two keys take part. The first key of the pair marked
            // Thorough becomes the map key, and the other key becomes its value. An id with one
            // key, with three or more keys, or with no Thorough member adds no entry. For example,
            // keys A (Thorough) and B (Fast) under one id give multiMappedProperties[A] = B.
            foreach (var item in reverseLookup)
            {
                if (item.Value.Count == 2)
                {
                    if (item.Value[0].ExtractionLevel == ExtractionLevel.Thorough)
                    {
                        multiMappedProperties[item.Value[0]] = item.Value[1];
                    }
                    else if (item.Value[1].ExtractionLevel == ExtractionLevel.Thorough)
                    {
                        multiMappedProperties[item.Value[1]] = item.Value[0];
                    }
                }
            }
        }

        /// <summary>
        /// Create a wellknown PropertyKey
        /// </summary>
        /// <param name="propertyKey"></param>
        /// <returns></returns>
        public static IPropertyKey Create(PredefinedPropertyKey propertyKey)
        {
            IPropertyKey result;
            // Returns the cached instance, so repeated calls for one value give the same object.
            if (predefinedKeys.TryGetValue(propertyKey, out result))
            {
                return result;
            }

            throw new SmmException(string.Format(CultureInfo.InvariantCulture, "PropertyKeyFactory cannot create {0}",
                                                 propertyKey.ToString()));
        }

        public static IEnumerable<IPropertyKey> Create(IEnumerable<PredefinedPropertyKey> propertyKeys)
        {
            // The HashSet drops repeated values, so each key appears once and the result has no
            // guaranteed order.
            var retVal = new HashSet<IPropertyKey>();
            if (propertyKeys == null)
            {
                throw new ArgumentNullException("propertyKeys");
            }
            foreach (var predefinedPropertyKey in propertyKeys)
            {
                IPropertyKey result;
                if (predefinedKeys.TryGetValue(predefinedPropertyKey, out result))
                {
                    retVal.Add(result);
                }
                else
                {
                    // The first unknown value, including None, aborts the whole call and no
                    // partial result is returned.
                    throw new SmmException(string.Format(CultureInfo.InvariantCulture,
                                                         "PropertyKeyFactory cannot create {0}",
                                                         predefinedPropertyKey.ToString()));
                }
            }
            return retVal;
        }

        /// <summary>
        /// create a custom propertykey
        /// </summary>
        /// <param name="key">name of the key</param>
        /// <returns>the key</returns>
        public static IPropertyKey CreateFromCustomKey(string key)
        {
            // Makes a new instance on every call; instances with equal names still compare equal
            // through PropertyKey.Equals.
            return new PropertyKey(key);
        }



        /// <summary>
        /// tries to convert the given legacyId into IPropertyKey
        /// </summary>
        /// <param name="legacyIdentifier">the legacy ID to convert</param>
        /// <param name="requestedKeys">if legacyId e.g. ".s" maps to more than one IPropertyKey, the first matching entry of this list will be returned, if null is given, or no match found, the first entry matching extractionLevel will be given</param>
        /// <param name="extractionLevel">determines if ".s" will be converted to ".s1" (fast) or ".sf" (thorough)</param>
        /// <returns>null if given not in given list</returns>
        public static IPropertyKey TryCreateFromLegacyId(
            string legacyIdentifier, 
            IEnumerable<IPropertyKey> requestedKeys = null, 
            ExtractionLevel extractionLevel = ExtractionLevel.Fast
            )
        {
            IList<IPropertyKey> possibleResults;
            if (reverseLookup.TryGetValue(legacyIdentifier, out possibleResults))
            {
                // A single match is returned even when it is not in requestedKeys and has a
                // different extraction level.
                if (possibleResults.Count == 1)
                {
                    return possibleResults.First();
                }
                if (requestedKeys != null)
                {
                    // Intersect keeps the order of requestedKeys and compares with PropertyKey's
                    // Equals and GetHashCode, so the first requested key that maps to this id
                    // wins.
                    IEnumerable<IPropertyKey> headSegment = requestedKeys.Intersect(possibleResults);
                    IPropertyKey firstMatch = headSegment.FirstOrDefault();
                    if (firstMatch != null)
                    {
                        return firstMatch;
                    }
                }
                // Returns null when none of the keys for this id has exactly the given extraction
                // level; the default Fast picks the fast key of a fast/thorough pair.
                return possibleResults.Where(key => key.ExtractionLevel == extractionLevel).FirstOrDefault();
            }
            else
            {
                // For an unknown id the extraction level plays no part; the call logs a warning
                // and returns null.
                Logger.WarnFormat("Can't create IPropertyKey from '{0}', extractionLevel={1}", legacyIdentifier, extractionLevel.ToString());
                return null;
            }

            
        }

        /// <summary>
        /// converts the given legacyId into IPropertyKey
        /// </summary>
        /// <param name="legacyIdentifier">the legacy ID to convert</param>
        /// <param name="requestedKeys">if legacyId e.g. ".s" maps to more than one IPropertyKey, the first matching entry of this list will be returned, if null is given, or no match found, the first entry matching extractionLevel will be given</param>
        /// <param name="extractionLevel">determines if ".s" will be converted to ".s1" (fast) or ".sf" (thorough)</param>
        /// <returns>throws SmmException if given not in given list</returns>
        public static IPropertyKey CreateFromLegacyId(
            string legacyIdentifier, 
            IEnumerable<IPropertyKey> requestedKeys = null, 
            ExtractionLevel extractionLevel = ExtractionLevel.Fast
            )
        {
            // Runs the same lookup as TryCreateFromLegacyId but turns a null result into
            // SmmException.
            var key = TryCreateFromLegacyId(legacyIdentifier, requestedKeys, extractionLevel);
            if (key == null)
                throw new SmmException("Can't create IPropertyKey from '" + legacyIdentifier + "', extractionLevel=" + extractionLevel.ToString());
            return key;
        }

        public static IEnumerable<IPropertyKey> ThumbnailPropertyKeys
        {
            get
            {
                // Built on first read and then reused; both names are custom keys, so they bypass
                // the predefined cache.
                if (thumbnailKeys == null)
                {
                    var _thumbnailKeys = new HashSet<IPropertyKey>();
                    _thumbnailKeys.Add(CreateFromCustomKey(".thul"));
                    _thumbnailKeys.Add(CreateFromCustomKey(".thus"));
                    thumbnailKeys = _thumbnailKeys;
                }
                return thumbnailKeys;
            }
        }

        public static IEnumerable<IPropertyKey> PathDependentProperties
        {
            get
            {
                if (pathDependentKeys == null)
                {
                    var _pathDependentKeys = new HashSet<IPropertyKey>();
                    _pathDependentKeys.Add(Create(PredefinedPropertyKey.Album));
                    _pathDependentKeys.Add(Create(PredefinedPropertyKey.Creator));
                    _pathDependentKeys.Add(Create(PredefinedPropertyKey.Genre));
                    pathDependentKeys = _pathDependentKeys;
                }

                return pathDependentKeys;
            }
        }

        public static IEnumerable<IPropertyKey> WritableProperties
        {
            get
            {
                if (writableProperties == null)
                {
                    var writableProps = new HashSet<IPropertyKey>();
                    // Each string is resolved through CreateFromLegacyId, so an entry with no
                    // matching legacy id makes the first read throw SmmException; the field then
                    // stays null and the next read tries again.
                    foreach (var item in Ellemex.Framework.SmmBasics.WritableProperties.Get())
                    {
                        // For example, "NMDS.MetaData.CoverArtFrontImage." is looked up as
                        // "NMDS.MetaData.CoverArtFrontImage.0".
                        var itemFixed = item.EndsWith(".", StringComparison.OrdinalIgnoreCase) ? item + "0" : item; // handle Id without index, as in "NMDS.MetaData.CoverArtFrontMimeType."
                        writableProps.Add(CreateFromLegacyId(itemFixed));
                    }
                    writableProperties = writableProps;
                }
                return writableProperties;
            }
        }

        public static IEnumerable<IPropertyKey> MultiMappedThoroughProperties
        {
            // Keys are the thorough members of the pairs built in the static constructor, and
            // MultiMappedFastProperties enumerates their fast partners in the same order.
            get { return multiMappedProperties.Keys; }
        }

        public static IEnumerable<IPropertyKey> MultiMappedFastProperties
        {
            get { return multiMappedProperties.Values; }
        }

        public static IDictionary<IPropertyKey, IPropertyKey> MultiMappedProperties
        {
            // Returns the shared dictionary itself, so any change made through it is seen by every
            // caller.
            get { return multiMappedProperties; }
        }

        public static IEnumerable<IPropertyKey> StreamOnlyProperties
        {
            get
            {
                if (streamOnlyProperties == null)
                {
                    var writableProps = new HashSet<IPropertyKey>();
                    // Resolved the same way as WritableProperties: a trailing dot gets index 0,
                    // and an unknown id throws on the first read.
                    foreach (var item in Ellemex.Framework.SmmBasics.StreamOnlyProperties.Get())
                    {
                        var itemFixed = item.EndsWith(".", StringComparison.OrdinalIgnoreCase) ? item + "0" : item; // handle Id without index, as in "NMDS.MetaData.CoverArtFrontMimeType."
                        writableProps.Add(CreateFromLegacyId(itemFixed));
                    }
                    streamOnlyProperties = writableProps;
                }
                return streamOnlyProperties;
            }
        }

        public static IDictionary<IPropertyKey, IPropertyKey> InseparableProperties
        {
            get
            {
                if (inseparableProperties == null)
                {
                    var result = new Dictionary<IPropertyKey, IPropertyKey>();
                    foreach (PredefinedPropertyKey key in Enum.GetValues(typeof(PredefinedPropertyKey)))
                    {
                        // A name such as "CoverArtFrontImage1" gives group 1 "CoverArtFront" and
                        // group 2 "1", so the partner name becomes "CoverArtFrontMimeType1".
                        var m = MatchInseparableProperty(key);
                        if (m.Success)
                        {
                            string matchingMimeTypeKeyString = m.Groups[1].ToString() + "MimeType" + m.Groups[2].ToString();
                            // Enum.Parse throws ArgumentException if no partner value of that name
                            // exists; the first read then fails and the cache stays null.
                            var matchingMimeTypeKey = (PredefinedPropertyKey)Enum.Parse(typeof(PredefinedPropertyKey), matchingMimeTypeKeyString);
                            // Both directions are stored so that either key of a pair finds the
                            // other.
                            result.Add(Create(key), Create(matchingMimeTypeKey));
                            result.Add(Create(matchingMimeTypeKey), Create(key));
                        }

                    }
                    inseparableProperties = result;
                }
                return inseparableProperties;
            }
        }

        public static IDictionary<IPropertyKey, IPropertyKey> DependentProperties
        {
            get
            {
                if (dependentProperties == null)
                {
                    var result = new Dictionary<IPropertyKey, IPropertyKey>();

                    foreach (PredefinedPropertyKey key in Enum.GetValues(typeof(PredefinedPropertyKey)))
                    {
                        if (key != PredefinedPropertyKey.None)
                        {
                            var depKeyDeps = Create(key);
                            // Only keys that match a CoverArt…Image or Chapter…Start pattern have
                            // a count partner; all other keys give null and are skipped.
                            IPropertyKey associatedKeyDeps = TryGetAssociatedCountProperty(depKeyDeps);
                            if (associatedKeyDeps != null)
                            {
                                result.Add(depKeyDeps, associatedKeyDeps);
                            }
                        }

                    }
                    dependentProperties = result;
                }
                return dependentProperties;
            }
        }


        #region private members
        /// <summary>
        /// Maps each enum value to its cached key, with None excluded; only the static constructor
        /// fills it.
        /// </summary>
        private static Dictionary<PredefinedPropertyKey, IPropertyKey> predefinedKeys = new Dictionary<PredefinedPropertyKey, IPropertyKey>();
        /// <summary>
        /// Maps each legacy id to every key that carries it, in field order; TryCreateFromLegacyId
        /// reads it.
        /// </summary>
        private static readonly Dictionary<string, IList<IPropertyKey>> reverseLookup = new Dictionary<string, IList<IPropertyKey>>();
        /// <summary>
        /// Maps each thorough key to its fast partner and is filled in the static constructor.
        /// </summary>
        private static readonly Dictionary<IPropertyKey, IPropertyKey> multiMappedProperties = new Dictionary<IPropertyKey, IPropertyKey>();
        /// <summary>
        /// This field and the five below stay null until their property is first read.
        /// </summary>
        private static IEnumerable<IPropertyKey> thumbnailKeys = null;
        private static IEnumerable<IPropertyKey> pathDependentKeys = null;
        private static IEnumerable<IPropertyKey> writableProperties = null;
        private static IEnumerable<IPropertyKey> streamOnlyProperties = null;
        private static Dictionary<IPropertyKey, IPropertyKey> inseparableProperties = null;
        private static Dictionary<IPropertyKey, IPropertyKey> dependentProperties = null;
        /// <summary>
        /// The patterns are unanchored, so they match anywhere in an enum name, and the greedy
        /// group 1 ends at the last "Image" or "Start" that is followed by digits.
        /// </summary>
        private static readonly Regex coverArtImageRegex = new Regex("(CoverArt.*)Image([0-9]+)");
        private static readonly Regex chapterImageRegex = new Regex("(Chapter.*)Image([0-9]+)");
        private static readonly Regex chapterStartRegex = new Regex("(Chapter.*)Start([0-9]+)");

        /// <summary>
        /// Tries the cover-art pattern first and otherwise returns the chapter-image match, which
        /// may be unsuccessful, so callers check Success.
        /// </summary>
        private static Match MatchInseparableProperty(PredefinedPropertyKey key)
        {
            var cai = coverArtImageRegex.Match(key.ToString());
            if (cai.Success)
                return cai;
            var ci = chapterImageRegex.Match(key.ToString());
            return ci;
        }

        /// <summary>
        /// Works like MatchInseparableProperty, but in the chapter case it matches Start instead of
        /// Image.
        /// </summary>
        private static Match MatchAssociatedProperty(PredefinedPropertyKey key)
        {
            var cai = coverArtImageRegex.Match(key.ToString());
            if (cai.Success)
                return cai;

            var ci = chapterStartRegex.Match(key.ToString());
            return ci;
        }

        /// <summary>
        /// Builds the count key's name from group 1 plus "Count"; for example "ChapterStart3" gives
        /// "ChapterCount" and "CoverArtFrontImage2" gives "CoverArtFrontCount". Custom keys have
        /// Key None, which matches neither pattern, so they return null.
        /// </summary>
        public static IPropertyKey TryGetAssociatedCountProperty(IPropertyKey key)
        {
            if (key == null)
                throw new ArgumentNullException("key");

            IPropertyKey associatedKey = null;
            var m = MatchAssociatedProperty(key.Key);
            if (m.Success)
            {
                var associatedKeyName = m.Groups[1].ToString() + "Count";
                // Enum.Parse throws ArgumentException if the derived count name is not an enum
                // value.
                var associatedKeyEnum = (PredefinedPropertyKey)Enum.Parse(typeof(PredefinedPropertyKey), associatedKeyName);
                associatedKey = PropertyKeyFactory.Create(associatedKeyEnum);
            }
            return associatedKey;
        }
        #endregion
    }
}
