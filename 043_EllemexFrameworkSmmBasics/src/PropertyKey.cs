/*
 * Represents one metadata property key, which is either a PredefinedPropertyKey enum value or a
 * custom string name. A predefined key sets the enum value, and a custom key leaves the enum at
 * None and sets the name. A static table, built once by reflection, maps each enum value to the
 * MetadataIdMappingAttribute on its field, and LegacyId and ExtractionLevel read from that table.
 * Equality and hashing compare the enum value for predefined keys and the name for custom keys, so
 * keys work as dictionary and set entries in PropertyKeyFactory.
 */
using System;
using System.Collections.Generic;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.SmmBasics
{
    /// <summary>
    /// defines a logical type of media meta data value
    /// </summary>
    internal class PropertyKey : IPropertyKey
    {
        /// <summary>
        /// None marks a custom key; Equals, GetHashCode and ToString branch on this value.
        /// </summary>
        private PredefinedPropertyKey predefinedPropertyKey = PredefinedPropertyKey.None;
        /// <summary>
        /// Set only by the string constructor and stays null for predefined keys.
        /// </summary>
        private string propertyName = null; // custom metadata for example meta extractor can add/remove additional properties

        /// <summary>
        /// Filled once in the static constructor and only read afterwards; an enum value whose
        /// field has no mapping attribute has no entry.
        /// </summary>
        private static readonly Dictionary<PredefinedPropertyKey, MetadataIdMappingAttribute> lookupAttribute;
        
        static PropertyKey()
        {
            lookupAttribute = new Dictionary<PredefinedPropertyKey, MetadataIdMappingAttribute>();
            // Enum.GetValues includes None, so None also gets an entry if its field carries the
            // attribute.
            foreach (PredefinedPropertyKey propertyKey in Enum.GetValues(typeof(PredefinedPropertyKey)))
            {
                AddLookupAttribute(propertyKey);
            }
        }
        private static void AddLookupAttribute(PredefinedPropertyKey predefinedPropertyKey)
        {
            // Finds the enum field by the value's name, because the attributes sit on the enum
            // fields.
            var fieldInfo = typeof(PredefinedPropertyKey).GetField(predefinedPropertyKey.ToString());
            // Only the first attribute found is used, and inherited attributes are not searched.
            object[] attributeArray = fieldInfo.GetCustomAttributes(typeof(MetadataIdMappingAttribute), false);
            
            if (attributeArray.Length <= 0)
            {
                // no attribute => do nothing
                return;
            }

            var attr = attributeArray[0] as MetadataIdMappingAttribute;
            if (attr != null)
            {
                lookupAttribute.Add(predefinedPropertyKey, attr);
            }
            else
            {
                // The key is then left out of the table, and LegacyId returns an empty string for
                // it.
                Logger.Error("Predefinded property key with unknown attribute.");
            }
           
        }

        internal PropertyKey(PredefinedPropertyKey propertyKey)
        {
            predefinedPropertyKey = propertyKey;
        }

        internal PropertyKey(string customKey)
        {
            // Names that fail IsAllowedCustomKey are rejected here, so every custom key built this
            // way has a non-blank name outside the two reserved prefixes.
            if (!IsAllowedCustomKey(customKey))
            {
                throw new ArgumentException("Invalid customKey. null? empty? Is it a LegacyId?",
                                            "customKey");
            }
            propertyName = customKey;
        }

        /// <summary>
        /// Rejects null, empty and whitespace names and names that start, case-sensitively, with
        /// "NMDS.MetaData" or "NMDS.UserData", the prefixes of the ids in WritableProperties and
        /// StreamOnlyProperties; for example ".thul" passes and "NMDS.MetaData.Title" fails.
        /// </summary>
        public static bool IsAllowedCustomKey(string customKey)
        {
            bool isAllowed = true;
            if (string.IsNullOrWhiteSpace(customKey))
            {
                isAllowed = false;
            }
            else if (customKey.StartsWith("NMDS.MetaData", StringComparison.Ordinal))
            {
                isAllowed = false;
            }
            else if (customKey.StartsWith("NMDS.UserData", StringComparison.Ordinal))
            {
                isAllowed = false;
            }
            return isAllowed;
        }

        public PredefinedPropertyKey Key
        {
            get { return predefinedPropertyKey; }
        }

        public string PropertyName
        {
            get { return propertyName; }
        }

        public string LegacyId
        {
            get
            {
                MetadataIdMappingAttribute retVal;
                // Custom keys look up None, so they get an empty string unless None itself carries
                // a mapping attribute.
                if (lookupAttribute.TryGetValue(predefinedPropertyKey, out retVal))
                {
                    return retVal.LegacyId;
                }
                return "";
            }
        }

        /// <summary>
        /// Returns ExtractionLevel.Fast when no mapping attribute exists, which includes every
        /// custom key.
        /// </summary>
        public ExtractionLevel ExtractionLevel
        {
            get
            {
                MetadataIdMappingAttribute retVal;
                if (lookupAttribute.TryGetValue(predefinedPropertyKey, out retVal))
                {
                    return retVal.ExtractionLevel;
                }
                return ExtractionLevel.Fast;
            }
        }
        #region IEquatable<IPropertyKey> Members

        public bool Equals(IPropertyKey other)
        {
            if (other == null)
            {
                return false;
            }

            var impl = other as PropertyKey;
            if (impl != null)
            {
                // Two custom keys compare by name with ordinal string equality, while a custom key
                // and a predefined key differ because their enum values differ.
                if((predefinedPropertyKey == PredefinedPropertyKey.None)
                    && (impl.predefinedPropertyKey == PredefinedPropertyKey.None))
                {
                    return propertyName == impl.propertyName;
                }
                return (predefinedPropertyKey == impl.predefinedPropertyKey);
            }

            // Any other IPropertyKey implementation is logged and raises NotImplementedException
            // instead of returning false.
            Logger.Error("Unknown implementation of IPropertyKey");
            throw new NotImplementedException();
        }

        #endregion

        public override bool Equals(object other)
        {
            // A non-IPropertyKey argument becomes null here and so yields false.
            return Equals(other as IPropertyKey);
        }


        public override int GetHashCode()
        {
            // Predefined keys hash to their enum number, which matches Equals because Equals
            // compares only the enum value for them.
            if(predefinedPropertyKey != PredefinedPropertyKey.None)
                return (int)predefinedPropertyKey;
            return propertyName.GetHashCode();
        }


        public override string ToString()
        {
            // Custom keys print their name and predefined keys their enum name.
            if(predefinedPropertyKey == PredefinedPropertyKey.None)
            {
                return propertyName;
            }
            return predefinedPropertyKey.ToString();
        }
    }
}
