// Stand-in for the native NMCoFoundation component's COM interop: the NMCFStringList coclass, a list of
// strings kept in memory in the order they were added.
using System.Collections.Generic;

namespace NMCoFoundationLib
{
    public class NMCFStringListClass : INMCFConstStringList
    {
        private readonly List<string> _items = new List<string>();

        public void Add(string item)
        {
            _items.Add(item);
        }

        public int GetCount()
        {
            return _items.Count;
        }

        public string GetItem(int lIndex)
        {
            return _items[lIndex];
        }

        public INMCFStringEnumerator GetEnumerator()
        {
            return new Enumerator(new List<string>(_items));
        }

        // Enumerates a snapshot taken when GetEnumerator was called.
        private class Enumerator : INMCFStringEnumerator
        {
            private readonly List<string> _items;
            private int _index = -1;

            public Enumerator(List<string> items)
            {
                _items = items;
            }

            public bool MoveNext()
            {
                if (_index < _items.Count)
                    _index++;
                return _index < _items.Count;
            }

            public string GetCurrent()
            {
                return _items[_index];
            }
        }
    }
}
