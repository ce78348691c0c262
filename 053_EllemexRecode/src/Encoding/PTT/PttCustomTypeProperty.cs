/*
 * Lets a PTT property of raw type T1 be used as type T through a caller-supplied dictionary
 * converter. Reads look the raw value up as a key and writes search the values for a matching key,
 * each falling back to a default pair given at construction.
 */
using NMTTranscoderLib;
using Ellemex.Recode.CommonContracts.Encoding;
using System;
using System.Collections.Generic;
using System.Text;

namespace Ellemex.Recode.Encoding.PTT
{
    public class PttCustomTypeProperty<T1, T> : PttEncoderProperty<T>
    {
        protected PropertyConverter<T1, T> Converter { get; private set; }
        protected override T Convert(object value)
        {
            return Converter.Convert(value);
        }

        protected override object ConvertBack(T value)
        {
            return Converter.ConvertBack(value);
        }

        public PttCustomTypeProperty(INMProfilePropertyContainer container, string propertyName, PropertyConverter<T1, T> converter)
            : base(container, propertyName)
        {
            Converter = converter;
        }
    }

    public class PropertyConverter<T1,T2> : Dictionary<T1, T2>
    {
        private T1 _defKey;
        private T2 _defValue;
        
        public PropertyConverter(T1 defKey,T2 defValue)
        {
            _defKey = defKey;
            _defValue = defValue;
        }

        public T2 Convert(object value)
        {
            T2 result;
            // The value must be a boxed T1, since the cast unboxes it; keys absent from the
            // dictionary yield the default value.
            if (!TryGetValue((T1)value, out result))
                return _defValue;
            return result;
        }

        public object ConvertBack(T2 value)
        {
            // Linear scan in enumeration order; if several keys share a value, the first one found
            // is returned.
            foreach (var entry in this)
            {
                if (entry.Value.Equals(value))
                    return entry.Key;
            }
            return _defKey;
        }
    }
}
