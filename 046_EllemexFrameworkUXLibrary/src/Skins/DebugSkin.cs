/*
 * The skin named Debug, not high contrast, built from one compiled XAML part from the Debug skin
 * folder.
 */
namespace Ellemex.Framework.UXLibrary.Skins
{
    using System.Windows;

    internal class DebugSkin : ComposedSkin
    {
        internal DebugSkin()
        {
            Name = "Debug";
            IsHighContrast = false;
            skinParts.Add(new CompiledUXLibXamlSkinPart("Debug", "Resources/Skins/Debug/DebugSkin.xaml"));
        }
    }
}
