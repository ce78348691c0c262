/*
 * The skin named Derived1, not high contrast, built from one compiled XAML part; it appears in the
 * ConcreteSkins list.
 */
namespace Ellemex.Framework.UXLibrary.Skins
{
    using System.Windows;

    internal class Derived1Skin : ComposedSkin
    {
        internal Derived1Skin()
        {
            Name = "Derived1";
            IsHighContrast = false;
            skinParts.Add(new CompiledUXLibXamlSkinPart("Derived1", "Resources/Skins/Derived1/Derived1Skin.xaml"));
        }
    }
}
