/*
 * Binding converter that turns any non-null value into the Properties of a new ObjectPropertiesVM,
 * and null into null. Converting back throws NotSupportedException.
 */
using System;
using Ellemex.Recode.ViewModels;
using System.Windows.Data;
using System.Globalization;

namespace Ellemex.Recode.Dialogs
{
    public class ToPropertyVMConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null ? new ObjectPropertiesVM(value).Properties : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
