// Stand-in for the native NMDataServices component's COM interop: the property container of the
// metadata the metadata accessor hands out, holding its values in memory. Reading a property that was
// never set fails like the native one, with a COMException of HRESULT 0x80070490 (element not found).
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    internal class NMDSPropertyContainer : INMCFPropertyContainer2
    {
        internal readonly Dictionary<string, object> Values;

        public NMDSPropertyContainer(Dictionary<string, object> values)
        {
            Values = values;
        }

        public void SetProperty(string id, object value)
        {
            Values[id] = value;
        }

        public string GetString(string id)
        {
            return (string)Find(id);
        }

        public void SetString(string id, string value)
        {
            Values[id] = value;
        }

        public int GetLong(string id)
        {
            return (int)Find(id);
        }

        public void SetLong(string id, int value)
        {
            Values[id] = value;
        }

        public object GetBytes(string id)
        {
            return (INMCFPropertyValueBytes)Find(id);
        }

        private object Find(string id)
        {
            object value;
            if (!Values.TryGetValue(id, out value))
                throw new COMException("Element not found.", unchecked((int)0x80070490));
            return value;
        }
    }
}
