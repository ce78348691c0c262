/*
 * A high-contrast skin built on SystemColorSkin from a single RealHiContrastSkinPart. When system
 * colors change, its part list is cleared and refilled, so the part is replaced by a freshly
 * constructed one.
 */
using System.Windows;

namespace Ellemex.Framework.UXLibrary.Skins
{
    using System.Windows.Controls;
    using Toolkit;

    internal class HighContrastSkin : SystemColorSkin
    {
        internal HighContrastSkin()
        {
            this.Name = "HighContrast";
            this.IsHighContrast = true;
            this.AddSkinParts();
        }

        public override void SystemColorsChanged()
        {
            skinParts.Clear();
            AddSkinParts();
        }

        private void AddSkinParts()
        {
            // HighContrast additions
            skinParts.Add(new RealHiContrastSkinPart("HighContrast", "Resources/Skins/HighContrast/HighContrastSkin.xaml"));
        }
    }
}
