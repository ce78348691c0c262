/*
 * Chains value converters. Convert runs them in list order, each receiving the previous result,
 * and ConvertBack runs them in reverse. As the content property, Converters receives the
 * converters nested inside it in XAML. An empty chain returns the value unchanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace EvdaZa.Converters
{
    [ContentProperty("Converters")]
    public class CompositeConverter : IValueConverter
    {
        readonly IList<IValueConverter> converters = new List<IValueConverter>();

        /// <summary>
        /// Collection&lt;T&gt; wraps the private list without copying it, so items added through
        /// this property, including XAML content, land in the converter chain.
        /// </summary>
        public Collection<IValueConverter> Converters
        {
            get
            {
                return new Collection<IValueConverter>(converters);
            }
        }

        #region IValueConverter Members

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            foreach (IValueConverter converter in Converters)
            {
                value = converter.Convert(value, targetType, parameter, culture);
            }

            return value;
        }

        /// <summary>
        /// Reversal makes the last converter undo its step first, so a chain A then B converts back
        /// through B then A.
        /// </summary>
        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            foreach (IValueConverter converter in Converters.Reverse())
            {
                value = converter.ConvertBack(value, targetType, parameter, culture);
            }

            return value;
        }

        #endregion
    }
}
