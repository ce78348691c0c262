/*
 * The skin named Null, not high contrast, with no skin parts added.
 */
using System.Windows;

namespace Ellemex.Framework.UXLibrary.Skins
{
    using System.Windows.Controls;

    internal class NullSkin : ComposedSkin
    {
        internal NullSkin()
        {
            Name = "Null";
            IsHighContrast = false;
        }
    }
}
