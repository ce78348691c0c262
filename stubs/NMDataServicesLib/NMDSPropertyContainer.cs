// Stand-in for the native NMDataServices component's COM interop: the property container of the
// metadata the metadata accessor hands out, holding its values in memory. Reading a property that was
// never set fails like the native one, with a COMException of HRESULT 0x80070490 (element not found).
// A dimension (the picture size of a video) is kept as a Size. Its value type registry creates the values
// of the types that the metadata accessor writes into a file (strings, longs and bytes); a value set with
// SetProperty is kept as the plain value it holds.
using System.Collections.Generic;
using System.Drawing;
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
            var created = value as PropertyValue;
            Values[id] = created != null ? created.Value : value;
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

        public bool HasProperty(string id)
        {
            return Values.ContainsKey(id);
        }

        public INMCFConstStringList GetPropertyList()
        {
            var list = new NMCFStringListClass();
            foreach (string id in Values.Keys)
                list.Add(id);
            return list;
        }

        public INMCFPropertyValueTypeRegistry GetPropertyValueTypeRegistry()
        {
            return new PropertyValueTypeRegistry();
        }

        // The basic type follows the value kept: string, int, double, byte and dimension values
        // are what this container holds.
        public NMCFBasicPropertyValueType GetBasicTypeInfo(string id)
        {
            object value = Find(id);
            if (value is string) return NMCFBasicPropertyValueType.NMCF_PVBT_STRING;
            if (value is int) return NMCFBasicPropertyValueType.NMCF_PVBT_INTEGER;
            if (value is double) return NMCFBasicPropertyValueType.NMCF_PVBT_REAL;
            if (value is Size) return NMCFBasicPropertyValueType.NMCF_PVBT_COMPLEX;
            if (value is INMCFPropertyValueBytes) return NMCFBasicPropertyValueType.NMCF_PVBT_BYTES;
            return NMCFBasicPropertyValueType.NMCF_PVBT_NONE;
        }

        public NMCFPropertyValueType GetExactTypeInfo(string id)
        {
            if (Find(id) is Size) return NMCFPropertyValueType.NMCF_PVT_DIMENSION;
            throw new COMException("The property is not a complex value.", unchecked((int)0x80070057));
        }

        public long GetInt64(string id)
        {
            return (long)Find(id);
        }

        public double GetDouble(string id)
        {
            return (double)Find(id);
        }

        public bool GetBoolean(string id)
        {
            return (bool)Find(id);
        }

        public int GetDimension(string id, ref int width)
        {
            object value = Find(id);
            if (value is Size)
            {
                width = ((Size)value).Width;
                return ((Size)value).Height;
            }
            throw new COMException("The property is not a dimension.", unchecked((int)0x80070057));
        }

        public _FILETIME GetTimeStamp(string id)
        {
            throw new COMException("The property is not a time.", unchecked((int)0x80070057));
        }

        private object Find(string id)
        {
            object value;
            if (!Values.TryGetValue(id, out value))
                throw new COMException("Element not found.", unchecked((int)0x80070490));
            return value;
        }

        // The other types (Int64, Double, Boolean, DateTime, Dimension) are not registered here: the
        // accessor writes none of them into a file.
        private class PropertyValueTypeRegistry : INMCFPropertyValueTypeRegistry
        {
            public object CreateInstanceOfType(string typeName)
            {
                switch (typeName)
                {
                    case "NMCF.PVT.String":
                    case "NMCF.PVT.Long":
                        return new PropertyValue();
                    case "NMCF.PVT.Bytes":
                        return new NMCFPropertyValueBytesClass();
                    default:
                        throw NMDataServicesNotAvailable.Create();
                }
            }
        }

        private class PropertyValue : INMCFPropertyValueString, INMCFPropertyValueLong
        {
            internal object Value;

            public void Set(string value)
            {
                Value = value;
            }

            public void Set(int value)
            {
                Value = value;
            }
        }
    }
}
