/*
 * The skin named Default, not high contrast, built from a single compiled XAML part from the
 * Default folder.
 */
namespace Ellemex.Framework.UXLibrary.Skins
{
    using System.Windows;

    internal class DefaultSkin : ComposedSkin
    {
        internal DefaultSkin()
        {
            Name = "Default";
            IsHighContrast = false;
            skinParts.Add(new CompiledUXLibXamlSkinPart("Default", "Resources/Skins/Default/DefaultSkin.xaml"));
        }
    }
}
