using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Ellemex.Recode.ViewModels;
using Ellemex.Recode.Views;

namespace Ellemex.Recode.Converters
{
    /// <summary>
    /// The view of a rip job's target: the disc target (recorder, copies, label) for DVD output,
    /// the file target (folder) for any other output.
    /// </summary>
    public class JobTypeToViewTemplateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var job = value as MediaContentJobVM;
            Type view = job != null && job.OutputIsDVD ? typeof(DvdTargetControl) : typeof(FileTargetControl);
            return new ControlTemplate(typeof(ContentControl)) { VisualTree = new FrameworkElementFactory(view) };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
