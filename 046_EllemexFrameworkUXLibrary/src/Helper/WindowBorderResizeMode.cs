using System.Windows;

namespace Ellemex.Framework.UXLibrary.Helper
{
    /// <summary>
    /// Which window edge or corner a border drag resizes; None means no resizing.
    /// </summary>
    public enum WindowBorderResizeMode
	{
		/// <summary>No resize.</summary>
		None,

		/// <summary>West mode.</summary>
		West,

		/// <summary>East mode.</summary>
		East,

		/// <summary>North mode.</summary>
		North,

		/// <summary>South mode.</summary>
		South,

		/// <summary>West+North mode.</summary>
		WestNorth,

		/// <summary>West+South mode.</summary>
		WestSouth,

		/// <summary>East+North mode.</summary>
		EastNorth,

		/// <summary>East+South mode.</summary>
		EastSouth
	}
}
