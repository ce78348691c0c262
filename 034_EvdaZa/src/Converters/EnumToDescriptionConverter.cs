/*
 * Converts an enum value to the description attached to its field. It looks up the field named
 * after the value's string form and passes it to the GetDescription extension. Null or
 * empty-string input yields an empty string. Any exception is reported through Trace.Fail and
 * rethrown. Parse offers the same conversion outside bindings.
 */
using System;
using System.Windows.Data;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;

using EvdaZa.Extensions;

namespace EvdaZa.Converters
{
    public class EnumToDescriptionConverter : IValueConverter
    {
        #region IValueConverter Members

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null)
                    return string.Empty;

                string valueAsString = value.ToString();
                if (String.IsNullOrEmpty(valueAsString))
                    return string.Empty;

                // An enum's ToString gives its member name, which is also the name of the public
                // static field that carries the attributes.
                ICustomAttributeProvider attrProvider = value.GetType().GetField(valueAsString);
                return attrProvider.GetDescription();
            }
            catch (Exception ex)
            {
                Trace.Fail(ex.ToString());
                throw;
            }
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// Uses a fresh converter with invariant culture and no target type, and casts the result
        /// to string.
        /// </summary>
        public static string Parse(object value)
        {
            return (string)new EnumToDescriptionConverter().Convert(value, null, null, CultureInfo.InvariantCulture);
        }
    }
}
