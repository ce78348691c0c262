/*
 * Value converter that wraps a bound enumerable in a new BindingCollectionIndexer on each
 * conversion. A non-null value that is not IEnumerable fails the cast with an
 * InvalidCastException. Converting back is not supported.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;

using EvdaZa.Helper;

namespace EvdaZa.Converters
{
    public class CollectionIndexerConverter : IValueConverter
    {
        #region IValueConverter Members

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return new BindingCollectionIndexer((IEnumerable)value);
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
