using System.Windows.Media;

namespace Ellemex.Framework.UXLibrary.Skins
{
    /// <summary>
    /// Maps one colour to another, for skins that support colour transformation.
    /// </summary>
    public interface IMediaColorTransformation {
		/// <summary>
		/// Performs color transformation of <paramref name="color"/>.
		/// </summary>
		/// <param name="color">The color to transform.</param>
		/// <returns>The transformed color.</returns>
		Color Transform (Color color);
	}
}
