/*
 * Base for value converters that turn an OpticalMedia into a string. Convert returns null for a
 * null or non-OpticalMedia value and otherwise passes the disc to the subclass's ConvertInternal.
 * ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
    abstract class OpticalMediaConverter: IValueConverter
    {
        /// <summary>
        /// Called only with a non-null disc, so implementations need no null check on it.
        /// </summary>
        protected abstract string ConvertInternal(OpticalMedia disc);

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            OpticalMedia disc = value as OpticalMedia;

            if (disc == null)
            {
                return null;
            }
            else
            {
                return ConvertInternal(disc);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
