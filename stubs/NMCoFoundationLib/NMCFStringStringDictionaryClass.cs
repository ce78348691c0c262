// Stand-in for the native NMCoFoundation component's COM interop: the NMCFStringStringDictionary
// coclass, a writable string-to-string dictionary (its pairs kept as NMCFStringDictionary keeps
// them). Reading a missing key fails like the native one, with a COMException of HRESULT
// 0x80070490 (element not found).
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace NMCoFoundationLib
{
    public class NMCFStringStringDictionaryClass : NMCFStringDictionary<string>, INMCFStringStringDictionary
    {
        public string GetValue(string key)
        {
            int index = IndexOf(key);
            if (index < 0)
                throw new COMException("Element not found.", unchecked((int)0x80070490));
            return Pairs[index].Value;
        }

        public INMCFStringStringDictionaryEnumerator GetEnumerator()
        {
            return new Enumerator(Pairs);
        }

        private class Enumerator : PairEnumerator, INMCFStringStringDictionaryEnumerator
        {
            public Enumerator(List<KeyValuePair<string, string>> pairs)
                : base(pairs)
            {
            }
        }
    }
}
