namespace Elnolin.StartPage.Controls
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Value converter that translates Double value to GridLength 
    /// structure for GridRowDefinition.Height and GridColumnDefinition.Width.
    /// Inspired by issue 1879 http://wpf.codeplex.com/workitem/1879
    /// Applicable only in one-way binding.
    /// </summary>
    public class DoubleToGridLengthConverter : IValueConverter
    {
        /// <summary>
        /// Type of the resulting value
        /// </summary>
        public GridUnitType UnitType
        {
            get;
            set;
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws if value is not a boxed double, such as null or an int. UnitType defaults to
            // Auto unless set; with Star, 2.0 becomes 2*.
            double dblValue = (double)value;
            return new GridLength(dblValue, this.UnitType);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Always returns 0.0, whatever the input.
            return 0.0;
        }

        #endregion
    }
}
