// Stand-in for the native NMCoFoundation component's COM interop: what the native string dictionary
// coclasses share (NMCFStringStringDictionary, NMCFStringVariantDictionary). The pairs are kept in
// memory in the order they were first set; setting an existing key replaces its value. An
// enumerator walks a snapshot taken when it was made.
using System.Collections.Generic;

namespace NMCoFoundationLib
{
    public abstract class NMCFStringDictionary<TValue>
    {
        protected readonly List<KeyValuePair<string, TValue>> Pairs = new List<KeyValuePair<string, TValue>>();

        public void SetValue(string key, TValue value)
        {
            int index = IndexOf(key);
            if (index >= 0)
                Pairs[index] = new KeyValuePair<string, TValue>(key, value);
            else
                Pairs.Add(new KeyValuePair<string, TValue>(key, value));
        }

        protected int IndexOf(string key)
        {
            return Pairs.FindIndex(pair => pair.Key == key);
        }

        protected class PairEnumerator
        {
            private readonly List<KeyValuePair<string, TValue>> _pairs;
            private int _index = -1;

            public PairEnumerator(List<KeyValuePair<string, TValue>> pairs)
            {
                _pairs = new List<KeyValuePair<string, TValue>>(pairs);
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

            public TValue GetValue()
            {
                return _pairs[_index].Value;
            }
        }
    }
}
