using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;

namespace Ellemex.Framework.UXLibrary.Controls {
    /// <summary>
    /// Window whose look comes from a theme style keyed by this type; CornerRadius, AllowsResize
    /// and Menu are dependency properties so that style can bind to them.
    /// </summary>
    public class MainWindow : Window
    {

        /// <summary>
        /// Gets or sets the corner radius.
        /// </summary>
        /// <value>The corner radius.</value>
        public CornerRadius CornerRadius {
            get {
                return (CornerRadius)GetValue (CornerRadiusProperty);
            }
            set {
                SetValue (CornerRadiusProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allows resize].
        /// </summary>
        /// <value><c>true</c> if [allows resize]; otherwise, <c>false</c>.</value>
        public bool AllowsResize {
            get {
                return (bool)GetValue (AllowsResizeProperty);
            }
            set {
                SetValue (AllowsResizeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the main window's menu.
        /// </summary>
        public Menu Menu {
            get {
                return (Menu)GetValue (MenuProperty);
            }
            set {
                SetValue (MenuProperty, value);
            }
        }

        /// <summary>The corner radius dependency property. </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register (
                "CornerRadius",
                typeof (CornerRadius),
                typeof (MainWindow));

        /// <summary>
        /// Allows resize dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowsResizeProperty =
            DependencyProperty.Register (
                "AllowsResize",
                typeof (bool),
                typeof (MainWindow),
                new UIPropertyMetadata (true));

        /// <summary>
        /// Main window's menu dependency property.
        /// </summary>
        public static readonly DependencyProperty MenuProperty =
            DependencyProperty.Register ("Menu", typeof (Menu), typeof (MainWindow));

        /// <summary>
        /// Points the default style key at MainWindow so the theme style for this type is used
        /// instead of the plain Window template; without it the three properties have no visual
        /// effect.
        /// </summary>
        static MainWindow () {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata (
                typeof (MainWindow),
                new FrameworkPropertyMetadata (typeof (MainWindow)));
        }
    }
}
