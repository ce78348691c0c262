// Stand-in for the native NMCoFoundation component's COM interop: the NMCFStringVariantDictionary
// coclass, a writable string-to-VARIANT dictionary. This one stores its pairs in memory in the
// order they were first set; setting an existing key replaces its value.
using System.Collections.Generic;

namespace NMCoFoundationLib
{
    public class NMCFStringVariantDictionaryClass : INMCFConstStringVariantDictionary
    {
        private readonly List<KeyValuePair<string, object>> _pairs = new List<KeyValuePair<string, object>>();

        public void SetValue(string key, object value)
        {
            int index = _pairs.FindIndex(pair => pair.Key == key);
            if (index >= 0)
                _pairs[index] = new KeyValuePair<string, object>(key, value);
            else
                _pairs.Add(new KeyValuePair<string, object>(key, value));
        }

        /// <summary>
        /// The value set for the key; null when it was not set.
        /// </summary>
        public object GetValue(string key)
        {
            int index = _pairs.FindIndex(pair => pair.Key == key);
            return index >= 0 ? _pairs[index].Value : null;
        }

        public INMCFStringVariantDictionaryEnumerator GetEnumerator()
        {
            return new Enumerator(new List<KeyValuePair<string, object>>(_pairs));
        }

        // Enumerates a snapshot taken when GetEnumerator was called.
        private class Enumerator : INMCFStringVariantDictionaryEnumerator
        {
            private readonly List<KeyValuePair<string, object>> _pairs;
            private int _index = -1;

            public Enumerator(List<KeyValuePair<string, object>> pairs)
            {
                _pairs = pairs;
            }

            public bool MoveNext()
            {
                if (_index < _pairs.Count)
                    _index++;
                return _index < _pairs.Count;
            }

            public string GetKey()
            {
                return _pairs[_index].Key;
            }

            public object GetValue()
            {
                return _pairs[_index].Value;
            }
        }
    }
}
