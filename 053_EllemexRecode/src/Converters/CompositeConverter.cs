/*
 * Chains value converters declared as XAML content. Convert runs them in declaration order, each
 * receiving the previous result, and ConvertBack runs their ConvertBack methods in reverse order.
 * With no converters, both methods return the input unchanged. Every converter in the chain
 * receives the same targetType, parameter and culture.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace Ellemex.Recode.Converters
{
    /// <summary>
    /// ContentProperty lets converters be nested directly inside the element in XAML.
    /// </summary>
    [ContentProperty("Converters")]
    public class CompositeConverter : IValueConverter
    {
        private readonly IList<IValueConverter> converters = new List<IValueConverter>();

        public Collection<IValueConverter> Converters
        {
            get
            {
                // The Collection wraps the private list rather than copying it, so items the XAML
                // loader adds through this getter land in converters.
                return new Collection<IValueConverter>(converters);
            }
        }

        #region Implementation of IValueConverter

        public object Convert(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            return Converters.Aggregate(
                        value,
                        (current, converter) => converter.Convert(current,
                                                                  targetType,
                                                                  parameter,
                                                                  culture));
        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {            
            return
                Converters.Reverse().Aggregate(
                        value,
                        (current, converter) => converter.ConvertBack(current,
                                                                      targetType,
                                                                      parameter,
                                                                      culture));
        }

        #endregion

    }


}
