/*
 * Two skins flagged as high contrast that share the compiled HighContrastSkin.xaml part. Each one
 * first adds its own fake skin part, HiContrastFakeSkinPart or HiContrastFake2SkinPart, and that
 * part is the only difference between them.
 */
using System.Windows;

namespace Ellemex.Framework.UXLibrary.Skins
{
    internal class HighContrastFakeSkin : ComposedSkin
    {
        internal HighContrastFakeSkin()
        {
            this.Name = "HighContrastFake";
            this.IsHighContrast = true;
            skinParts.Add(new HiContrastFakeSkinPart());
            skinParts.Add(new CompiledUXLibXamlSkinPart("HighContrastFake", "Resources/Skins/HighContrast/HighContrastSkin.xaml"));
        }
    }

    internal class HighContrastFake2Skin : ComposedSkin
    {
        internal HighContrastFake2Skin()
        {
            Name = "HighContrastFake2";
            IsHighContrast = true;
            skinParts.Add(new HiContrastFake2SkinPart());
            skinParts.Add(new CompiledUXLibXamlSkinPart("HighContrastFake2", "Resources/Skins/HighContrast/HighContrastSkin.xaml"));
        }
    }
}
