using System.Windows;

namespace Ellemex.Framework.UXLibrary.Helper {
	/// <summary>
	/// Base of helper elements that compute values through bindings and resource references. They
	/// are placed in the element tree (or in resources) only so that bindings and dynamic
	/// resources resolve; they are collapsed and take no space.
	/// </summary>
	public class InvisibleHelperElement : FrameworkElement {
		public InvisibleHelperElement () {
			Visibility = Visibility.Collapsed;
		}
	}
}
