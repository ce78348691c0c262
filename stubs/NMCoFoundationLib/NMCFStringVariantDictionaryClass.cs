// Stand-in for the native NMCoFoundation component's COM interop: the NMCFStringVariantDictionary
// coclass, a writable string-to-VARIANT dictionary (its pairs kept as NMCFStringDictionary keeps
// them).
using System.Collections.Generic;

namespace NMCoFoundationLib
{
    public class NMCFStringVariantDictionaryClass : NMCFStringDictionary<object>, INMCFConstStringVariantDictionary
    {
        /// <summary>
        /// The value set for the key; null when it was not set.
        /// </summary>
        public object GetValue(string key)
        {
            int index = IndexOf(key);
            return index >= 0 ? Pairs[index].Value : null;
        }

        public INMCFStringVariantDictionaryEnumerator GetEnumerator()
        {
            return new Enumerator(Pairs);
        }

        private class Enumerator : PairEnumerator, INMCFStringVariantDictionaryEnumerator
        {
            public Enumerator(List<KeyValuePair<string, object>> pairs)
                : base(pairs)
            {
            }
        }
    }
}
