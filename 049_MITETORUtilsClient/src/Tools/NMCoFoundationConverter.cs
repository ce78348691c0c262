/*
 * Copies data out of NMCoFoundationLib enumerators and dictionaries into new .NET lists and
 * dictionaries, and copies a .NET dictionary into a new NMCoFoundationLib string-variant
 * dictionary. Every method builds a fresh collection rather than wrapping its input. The methods
 * reading from NMCoFoundationLib return an empty collection for a null input. The string-string
 * dictionary conversion gets an enumerator from the dictionary and hands it to the enumerator
 * conversion, so both share one copy loop.
 */
using NMCoFoundationLib;
using MITETOR.Utils.Client.Interface;
using System.Collections.Generic;

namespace MITETOR.Utils.Client.Tools
{
    public class NMCoFoundationConverter : INMCoFoundationConverter
    {
        public IList<string /* Strings */> StringEnumeratorToStringList(INMCFStringEnumerator stringEnumerator)
        {
            var stringList = new List<string>();

            if (stringEnumerator == null) return stringList;

            var current = string.Empty;
            while (stringEnumerator.MoveNext())
            {
                // Null and empty strings are dropped while order is kept, so 'a', '', 'b' becomes
                // ['a', 'b'].
                if (!string.IsNullOrEmpty(current = stringEnumerator.GetCurrent()))
                {
                    stringList.Add(current);
                }
            }

            return stringList;
        }

        public IDictionary<string /* Keys */, string /* Values */> StringStringDictionaryToCSDictionary(INMCFConstStringStringDictionary stringStringDictionary)
        {
            if (stringStringDictionary == null) return new Dictionary<string, string>();

            // Reuses the enumerator conversion, so both entry points share the same copy loop and
            // duplicate-key behaviour.
            return StringStringDictionaryEnumeratorToCSDictionary(stringStringDictionary.GetEnumerator());
        }

        public IDictionary<string /* Keys */, string /* Values */> StringStringDictionaryEnumeratorToCSDictionary(INMCFStringStringDictionaryEnumerator stringStringDictionaryEnumerator)
        {
            IDictionary<string, string> stringStringDictionary = new Dictionary<string, string>();
            if (stringStringDictionaryEnumerator == null) return stringStringDictionary;
                
            while (stringStringDictionaryEnumerator.MoveNext())
            {
                // The indexer overwrites rather than adds, so a key seen twice keeps its last
                // value; a null key makes Dictionary throw ArgumentNullException.
                stringStringDictionary[stringStringDictionaryEnumerator.GetKey()] = stringStringDictionaryEnumerator.GetValue();
            }

            return stringStringDictionary;
        }

        public IDictionary<string /* Keys */, object /* Values */> StringVariantDictionaryToCSDictionary(INMCFConstStringVariantDictionary stringVariantDictionary)
        {
            IDictionary<string, object> stringVariantCSDictionary = new Dictionary<string, object>();
            if (stringVariantDictionary == null) return stringVariantCSDictionary;

            var stringVariantDictionaryEnumerator = stringVariantDictionary.GetEnumerator();
            while (stringVariantDictionaryEnumerator.MoveNext())
            {
                // Values are stored as whatever object GetValue returns, and a repeated key keeps
                // its last value.
                stringVariantCSDictionary[stringVariantDictionaryEnumerator.GetKey()] = stringVariantDictionaryEnumerator.GetValue();
            }

            return stringVariantCSDictionary;
        }

        /// <summary>
        /// Requires a non-null dictionary; each key is written in the dictionary's enumeration
        /// order into a new instance, returned as INMCFConstStringVariantDictionary.
        /// </summary>
        public INMCFConstStringVariantDictionary CSDictionaryToStringVariantDictionary(IDictionary<string /* Keys */, object /* Values */> stringObjectDictionary)
        {
            var stringVariantDictionary = new NMCFStringVariantDictionaryClass();

            foreach (var key in stringObjectDictionary.Keys)
            {
                stringVariantDictionary.SetValue(key, stringObjectDictionary[key]);
            }

            return stringVariantDictionary;
        }
    }
}
