// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// ProfilePropertyContainer: the properties of a profile of the plain engine. It takes every property and any
// value (its restriction is "infinite") and keeps the values set; a property never set has no value yet
// (reading it fails like a COM call). Its supported properties are listed in the order they were first set.
using System.Collections.Generic;

namespace NMTTranscoderLib
{
    internal class ProfilePropertyContainer : INMProfilePropertyContainer
    {
        private readonly List<string> _names = new List<string>();
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public int SupportedPropertyCount
        {
            get
            {
                lock (_values)
                {
                    return _names.Count;
                }
            }
        }

        public INMProfilePropertyValues get_CurrentValues(string bstrProperty)
        {
            return ProfilePropertyValues.Infinite;
        }

        public INMProfilePropertyValues get_SupportedValues(string bstrProperty)
        {
            return ProfilePropertyValues.Infinite;
        }

        public bool get_IsPropertyReadOnly(string bstrProperty)
        {
            return false;
        }

        public bool get_IsPropertySupported(string bstrProperty)
        {
            return true;
        }

        public object get_PropertyValue(string bstrProperty)
        {
            lock (_values)
            {
                object value;
                if (!_values.TryGetValue(bstrProperty, out value))
                {
                    throw EngineError.InvalidArgument("The property " + bstrProperty + " has no value.");
                }
                return value;
            }
        }

        public string get_SupportedPropertyByIndex(int lIndex)
        {
            lock (_values)
            {
                if (lIndex < 0 || lIndex >= _names.Count)
                {
                    throw EngineError.InvalidArgument("There is no property " + lIndex + ".");
                }
                return _names[lIndex];
            }
        }

        public string get_ValueType(string bstrProperty)
        {
            object value = get_PropertyValue(bstrProperty);
            return value == null ? string.Empty : value.GetType().Name;
        }

        public void set_PropertyValue(string bstrProperty, object pvarValue)
        {
            lock (_values)
            {
                if (!_values.ContainsKey(bstrProperty))
                {
                    _names.Add(bstrProperty);
                }
                _values[bstrProperty] = pvarValue;
            }
        }
    }
}
