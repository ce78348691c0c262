using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Ellemex.Framework.UXLibrary.Skins;
using SR = System.Resources.ResourceManager;
using Colors = System.Windows.Media.ColorConverter;

namespace Ellemex.Framework.UXLibrary.Helper
{
	/// <summary>
	/// Which side of a button its icon sits on.
	/// </summary>
	public enum ButtonIconHorizontalAlignment
    {
		/// <summary>
		/// Align left.
		/// </summary>
		Left,

		/// <summary>
		/// Align right.
		/// </summary>
		Right
	}
}
