using System.Windows;
using System.Windows.Controls.Primitives;

namespace Ellemex.Recode.Controls
{
	/// <summary>
	/// Follow steps 1a or 1b and then 2 to use this custom control in a XAML file.
	///
	/// Step 1a) Using this custom control in a XAML file that exists in the current project.
	/// Add this XmlNamespace attribute to the root element of the markup file where it is 
	/// to be used:
	///
	///     xmlns:MyNamespace="clr-namespace:Ellemex.Recode.Controls"
	///
	///
	/// Step 1b) Using this custom control in a XAML file that exists in a different project.
	/// Add this XmlNamespace attribute to the root element of the markup file where it is 
	/// to be used:
	///
	///     xmlns:MyNamespace="clr-namespace:Ellemex.Recode.Controls;assembly=RecodeCore"
	///
	/// You will also need to add a project reference from the project where the XAML file lives
	/// to this project and Rebuild to avoid compilation errors:
	///
	///     Right click on the target project in the Solution Explorer and
	///     "Add Reference"->"Projects"->[Browse to and select this project]
	///
	///
	/// Step 2)
	/// Go ahead and use your control in the XAML file.
	///
	///     <MyNamespace:ProgressiveDisclosureButton/>
	///
	/// </summary>
	/// 
	public class ProgressiveDisclosureButton : ToggleButton
	{
		static ProgressiveDisclosureButton()
		{
			// A separate flag from IsMouseOver, defaulting to false.
			MyIsMouseOverProperty = DependencyProperty.Register("MyIsMouseOver", typeof(bool), typeof(ProgressiveDisclosureButton), new UIPropertyMetadata(false));
			// Makes WPF look up the default style keyed by this type rather than the ToggleButton
			// one, so the theme must supply a style for it.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ProgressiveDisclosureButton), new FrameworkPropertyMetadata(typeof(ProgressiveDisclosureButton)));
		}
		public static readonly DependencyProperty MyIsMouseOverProperty;
		public ProgressiveDisclosureButton()
		{
		}

		/// <summary>
		/// Unlike the read-only IsMouseOver, this flag can be set, so a template or caller can
		/// drive the hover look.
		/// </summary>
		public bool MyIsMouseOver
		{
			get
			{
				return (bool)GetValue(MyIsMouseOverProperty);
			}
			set
			{
				SetValue(MyIsMouseOverProperty, value);
			}
		}
	}
}
