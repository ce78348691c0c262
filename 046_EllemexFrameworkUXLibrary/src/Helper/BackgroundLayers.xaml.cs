/*
 * Code-behind for a XAML-defined element that carries a Target control and registers three
 * attached properties: a hovered background brush, a disabled background brush and a corner
 * radius. The static Get/Set pairs follow the naming WPF needs for attached-property syntax in
 * XAML. None of these properties is registered with metadata, so none has a change callback, and
 * each falls back to its type's default.
 */
namespace Ellemex.Framework.UXLibrary.Helper
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public partial class BackgroundLayers
    {
        public BackgroundLayers()
        {
            InitializeComponent();
        }

        public Control Target
        {
            get { return (Control)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }
        /// <summary>
        /// Registered without metadata, so it reads null when unset.
        /// </summary>
        public static readonly DependencyProperty TargetProperty = DependencyProperty.Register("Target",
            typeof(Control), typeof(BackgroundLayers));


        #region Attached
        public static Brush GetHoveredBackground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(HoveredBackgroundProperty);
        }

        public static void SetHoveredBackground(DependencyObject obj, Brush value)
        {
            obj.SetValue(HoveredBackgroundProperty, value);
        }

        /// <summary>
        /// Can be set on any DependencyObject, not only on BackgroundLayers, and reads null when
        /// unset.
        /// </summary>
        public static readonly DependencyProperty HoveredBackgroundProperty =
            DependencyProperty.RegisterAttached("HoveredBackground", typeof(Brush), typeof(BackgroundLayers));

        public static Brush GetDisabledBackground(DependencyObject obj)
        {
            return (Brush)obj.GetValue(DisabledBackgroundProperty);
        }

        public static void SetDisabledBackground(DependencyObject obj, Brush value)
        {
            obj.SetValue(DisabledBackgroundProperty, value);
        }

        public static readonly DependencyProperty DisabledBackgroundProperty =
            DependencyProperty.RegisterAttached("DisabledBackground", typeof(Brush), typeof(BackgroundLayers));

        public static CornerRadius GetCornerRadius(DependencyObject obj)
        {
            return (CornerRadius)obj.GetValue(CornerRadiusProperty);
        }

        public static void SetCornerRadius(DependencyObject obj, CornerRadius value)
        {
            obj.SetValue(CornerRadiusProperty, value);
        }

        /// <summary>
        /// When unset, it reads as a CornerRadius of zero on every corner.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.RegisterAttached("CornerRadius", typeof(CornerRadius), typeof(BackgroundLayers));
        #endregion
    }
}
