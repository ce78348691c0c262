// Stand-in for the native NMCoFoundation component's COM interop: the NMCFStringStringDictionary
// coclass, a writable string-to-string dictionary. This one stores its pairs in memory in the
// order they were first set; setting an existing key replaces its value. Reading a missing key
// fails like the native one, with a COMException of HRESULT 0x80070490 (element not found).
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace NMCoFoundationLib
{
    public class NMCFStringStringDictionaryClass : INMCFStringStringDictionary
    {
        private readonly List<KeyValuePair<string, string>> _pairs = new List<KeyValuePair<string, string>>();

        public void SetValue(string key, string value)
        {
            int index = _pairs.FindIndex(pair => pair.Key == key);
            if (index >= 0)
                _pairs[index] = new KeyValuePair<string, string>(key, value);
            else
                _pairs.Add(new KeyValuePair<string, string>(key, value));
        }

        public string GetValue(string key)
        {
            int index = _pairs.FindIndex(pair => pair.Key == key);
            if (index < 0)
                throw new COMException("Element not found.", unchecked((int)0x80070490));
            return _pairs[index].Value;
        }

        public INMCFStringStringDictionaryEnumerator GetEnumerator()
        {
            return new Enumerator(new List<KeyValuePair<string, string>>(_pairs));
        }

        // Enumerates a snapshot taken when GetEnumerator was called.
        private class Enumerator : INMCFStringStringDictionaryEnumerator
        {
            private readonly List<KeyValuePair<string, string>> _pairs;
            private int _index = -1;

            public Enumerator(List<KeyValuePair<string, string>> pairs)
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

            public string GetValue()
            {
                return _pairs[_index].Value;
            }
        }
    }
}
