/*
 * The skin named Derived2, not high contrast, built from one compiled XAML part; ConcreteSkins
 * does not list it.
 */
namespace Ellemex.Framework.UXLibrary.Skins
{
    using System.Windows;

    internal class Derived2Skin : ComposedSkin
    {
        internal Derived2Skin()
        {
            Name = "Derived2";
            IsHighContrast = false;
            skinParts.Add(new CompiledUXLibXamlSkinPart("Derived2", "Resources/Skins/Derived2/Derived2Skin.xaml"));
        }
    }
}
