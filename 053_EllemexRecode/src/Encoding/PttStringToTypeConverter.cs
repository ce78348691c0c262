/*
 * Maps strings to values of T by exact dictionary lookup, returning the default given at
 * construction for any key not present.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Ellemex.Recode.Encoding
{
    class PttStringToTypeConverter<T> : Dictionary<string, T>
    {
        private T _defValue;

        public PttStringToTypeConverter(T defValue)
        {
            _defValue = defValue;
        }

        public T Convert(string value)
        {
            T result;
            if (!TryGetValue(value, out result))
                return _defValue;
            return result;
        }
    }
}
