using System.Windows;
using System.Windows.Input;

namespace EvdaZa
{
	/// <summary>
	/// Tells whether the keyboard focus rests on a usable element.
	/// </summary>
	public static class FocusHelper
	{
		/// <summary>
		/// False when nothing has the focus, or the main window itself, or an element that is not
		/// loaded or not visible; callers then move the focus somewhere useful.
		/// </summary>
		public static bool IsKeyboardFocusValid
		{
			get
			{
				var element = Keyboard.FocusedElement as FrameworkElement;
				return element != null
					&& (Application.Current == null || element != Application.Current.MainWindow)
					&& element.IsLoaded
					&& element.IsVisible;
			}
		}
	}
}
