/*
 * Turns a multi-binding into a numbered caption. It counts how many bound values are
 * Visibility.Visible, adds one, and puts that number before a localized string looked up by the
 * converter parameter.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Linq;
using Ellemex.Recode.Resources;
using System.Globalization;

namespace Ellemex.Recode.Controls
{
    public class CategoryTextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string categoryText = string.Empty;
            try
            {
                // Every value is unboxed as Visibility. For example, {Visible, Collapsed, Visible}
                // gives a count of 2, so the caption is "3. " followed by the loaded text. A null
                // array, a null or non-Visibility value, or a failing lookup is swallowed below,
                // and the empty string is returned.
                categoryText = string.Format("{0}. {1}",
                                            (((from v in values where (((Visibility)v) == Visibility.Visible) select v).Count()) + 1),
                                            StringLoader.LoadString((parameter as String)));
            }
            catch (Exception)
            {
            }

            return categoryText;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Only the source-to-target direction is supported. Binding back always throws.
            throw new System.NotImplementedException();
        }
    }
}
