/*
 * Declares conversions from NMCoFoundationLib string enumerators and string-string and
 * string-variant dictionaries into .NET lists and dictionaries. String-string dictionaries convert
 * either from the dictionary itself or from an enumerator over it. Only string-variant
 * dictionaries also convert back from a .NET dictionary. NMCoFoundationConverter implements it.
 */
using NMCoFoundationLib;
using System.Collections.Generic;

namespace MITETOR.Utils.Client.Interface
{
    public interface INMCoFoundationConverter
    {
        IList<string /* Strings */> StringEnumeratorToStringList(INMCFStringEnumerator stringEnumerator);
        IDictionary<string /* Key */, string /* Vaule */> StringStringDictionaryToCSDictionary(INMCFConstStringStringDictionary stringStringDictionary);
        IDictionary<string /* Key */, string /* Vaule */> StringStringDictionaryEnumeratorToCSDictionary(INMCFStringStringDictionaryEnumerator stringStringDictionaryEnumerator);
        IDictionary<string /* Key */, object /* Vaule */> StringVariantDictionaryToCSDictionary(INMCFConstStringVariantDictionary stringVariantDictionary);
        INMCFConstStringVariantDictionary CSDictionaryToStringVariantDictionary(IDictionary<string /* Key */, object /* Vaule */> stringObjectDictionary);
    }
}
