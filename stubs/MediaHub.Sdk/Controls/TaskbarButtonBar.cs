// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// TaskbarButtonBar: the host's taskbar row; ButtonWidth is the width its buttons take.

using System.Windows;
using System.Windows.Controls;

namespace Elnolin.Sdk.Controls
{
    public class TaskbarButtonBar : ItemsControl
    {
        public static readonly DependencyProperty ButtonWidthProperty =
            DependencyProperty.Register("ButtonWidth", typeof(double), typeof(TaskbarButtonBar), new PropertyMetadata(90d));

        public double ButtonWidth
        {
            get { return (double)GetValue(ButtonWidthProperty); }
            set { SetValue(ButtonWidthProperty, value); }
        }
    }
}
