using System;
using System.Globalization;
using System.Windows.Data;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.Converters
{
    /// <summary>
    /// Shows an enum value by its localized description.
    /// </summary>
    public class EnumToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var enumValue = value as Enum;
            return enumValue != null ? enumValue.GetLocalizedDescription() : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
