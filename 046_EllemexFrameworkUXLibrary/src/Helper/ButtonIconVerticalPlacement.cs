using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Ellemex.Framework.UXLibrary.Skins;
using SR = System.Resources.ResourceManager;
using Colors = System.Windows.Media.ColorConverter;

namespace Ellemex.Framework.UXLibrary.Helper
{
	/// <summary>
	/// Whether a button icon takes up its own height or overlaps the button.
	/// </summary>
	public enum ButtonIconVerticalPlacement
    {
		/// <summary>
		/// Inline - the button height will adopt.
		/// </summary>
		Inline,

		/// <summary>
		/// Overlap.
		/// </summary>
		Overlap,
	}
}
