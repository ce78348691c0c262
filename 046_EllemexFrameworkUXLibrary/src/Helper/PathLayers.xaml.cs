/*
 * Code-behind for a user control that exposes two dependency properties, Target (a Control) and
 * Geometry, for bindings from its XAML and from callers. The constructor only loads the XAML
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ellemex.Framework.UXLibrary.Helper {
	/// <summary>
	/// Interaction logic for PathLayers.xaml
	/// </summary>
	public partial class PathLayers : UserControl {
		public PathLayers() {
			this.InitializeComponent();
		}

        /// <summary>
        /// Registered without metadata, so no default value or change callback runs here; any
        /// reaction to a new value comes through bindings.
        /// </summary>
        public static readonly DependencyProperty TargetProperty = DependencyProperty.Register("Target", typeof(Control), typeof(PathLayers));

        public Control Target {
            get { return (Control)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }


        public static readonly DependencyProperty GeometryProperty =
            DependencyProperty.Register("Geometry", typeof(System.Windows.Media.Geometry), typeof(PathLayers));

        public System.Windows.Media.Geometry Geometry {
            get { return (System.Windows.Media.Geometry)GetValue(GeometryProperty); }
            set { SetValue(GeometryProperty, value); }
        }
    }
}
