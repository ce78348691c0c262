using System.Drawing;

namespace Ellemex.Framework.Toolkit
{
    /// <summary>
    /// Maps one color to another, for example to shift the hue of a skin.
    /// </summary>
    public interface IColorTransformation
    {
        Color Transform(Color c);
    }
}
