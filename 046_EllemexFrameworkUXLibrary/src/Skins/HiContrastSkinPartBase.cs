/*
 * Builds high-contrast color dictionaries from a table of system color names. Each
 * CreateMyDictionary call refills sysColors with the current system colors and two fixed palettes.
 * It then maps every UX color key to one of those names through the subclass's GetColor, which
 * picks the real, the first fake or the second fake column. For each key it adds the color, a
 * fully transparent copy and a solid brush. RealHiContrastSkinPart instead loads compiled XAML,
 * located by pack URI, and merges the real-color dictionary into the nested colors dictionary.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Ellemex.Framework.UXLibrary.Helper;

namespace Ellemex.Framework.UXLibrary.Skins {
    internal abstract class HiContrastSkinPartBase : SystemColorSkinPart {
        internal HiContrastSkinPartBase(string name) : base(name) {
        }

        /// <summary>
        /// One row of the table. Real is read from System.Windows.SystemColors when SetColors runs;
        /// Fake and Fake2 are fixed Colors values used by the two fake subclasses.
        /// </summary>
        protected struct SysColor {
            public readonly Color Real;
            public readonly Color Fake;
            public readonly Color Fake2;
            internal SysColor(Color real, Color fake, Color fake2) {
                Real = real;
                Fake = fake;
                Fake2 = fake2;
            }
        }

        /// <summary>
        /// Keyed by short system color names such as "Control". GetColor implementations index it
        /// directly, so a name that SetColors does not fill throws KeyNotFoundException.
        /// </summary>
        protected Dictionary<string, SysColor> sysColors = new Dictionary<string, SysColor>();

        protected override ResourceDictionary CreateMyDictionary() {

            // Runs on every build, so Real holds the system colors as of this call.
            SetColors();

            // Tagged with this part as AddOn, so IsMyResourceDictionary in SystemColorSkinPart can
            // later find it by reference.
            var skinRD = new SystemColorSkinResourceDictionary(this);
            {
                // Every name must start with "UX" and end with "Color", because the loop below
                // cuts two characters from the front and five from the end to derive further keys.
                // Names must also be unique, since ResourceDictionary.Add throws on a repeated
                // key.
                IList<NamedColor> colors = new List<NamedColor>();

                #region Backgrounds

                // All eleven graded background keys map to the same Control color, so the shades
                // cannot be told apart in this skin.
                colors.Add(new NamedColor("UXUltraLightBackgroundColor", GetColor("Control")));
                colors.Add(new NamedColor("UXLightBackgroundColor", GetColor("Control")));
                colors.Add(new NamedColor("UXLight2BackgroundColor", GetColor("Control")));

                colors.Add(new NamedColor("UXMediumBackgroundColor", GetColor("Control")));
                colors.Add(new NamedColor("UXMedium2BackgroundColor", GetColor("Control")));

                colors.Add(new NamedColor("UXMediumDark1BackgroundColor", GetColor("Control")));
                colors.Add(new NamedColor("UXMediumDark2BackgroundColor", GetColor("Control")));
                colors.Add(new NamedColor("UXMediumDark3BackgroundColor", GetColor("Control")));
                colors.Add(new NamedColor("UXMediumDark4BackgroundColor", GetColor("Control")));

                colors.Add(new NamedColor("UXDarkBackgroundColor", GetColor("Control")));
                colors.Add(new NamedColor("UXUltraDarkBackgroundColor", GetColor("Control")));

                colors.Add(new NamedColor("UXHighlightedBackgroundColor", GetColor("Highlight")));

                // The illuminated backgrounds use ControlText, a text color, as their fill.
                colors.Add(new NamedColor("UXLightIlluminatedBackgroundColor", GetColor("ControlText")));
                colors.Add(new NamedColor("UXDarkIlluminatedBackgroundColor", GetColor("ControlText")));

                #endregion Backgrounds

                #region Borders/Donuts

                // The four lighter border keys take WindowText and all darker ones take
                // ControlLight.
                colors.Add(new NamedColor("UXUltraLightBorderColor", GetColor("WindowText")));
                colors.Add(new NamedColor("UXLightLightBorderColor", GetColor("WindowText")));
                colors.Add(new NamedColor("UXLightLight2BorderColor", GetColor("WindowText")));

                colors.Add(new NamedColor("UXLightBorderColor", GetColor("WindowText")));

                colors.Add(new NamedColor("UXMediumBorderColor", GetColor("ControlLight")));
                colors.Add(new NamedColor("UXMedium2BorderColor", GetColor("ControlLight")));
                colors.Add(new NamedColor("UXMedium3BorderColor", GetColor("ControlLight")));
                colors.Add(new NamedColor("UXMedium4BorderColor", GetColor("ControlLight")));

                colors.Add(new NamedColor("UXMediumDarkBorderColor", GetColor("ControlLight")));

                colors.Add(new NamedColor("UXDarkBorderColor", GetColor("ControlLight")));

                colors.Add(new NamedColor("UXUltraDarkBorderColor", GetColor("ControlLight")));
                colors.Add(new NamedColor("UXUltraDark2BorderColor", GetColor("ControlLight")));

                colors.Add(new NamedColor("UXWindowFrameColor", GetColor("WindowFrame")));

                #endregion Borders/Donuts

                #region Text

                colors.Add(new NamedColor("UXTextColor", GetColor("ControlText")));
                colors.Add(new NamedColor("UXWindowTextColor", GetColor("WindowText")));
                colors.Add(new NamedColor("UXHighlightedTextColor", GetColor("HighlightText")));

                colors.Add(new NamedColor("UXDisabledTextColor", GetColor("GrayText")));
                colors.Add(new NamedColor("UXDarkDisabledTextColor", GetColor("GrayText")));

                colors.Add(new NamedColor("UXInvertedTextColor", GetColor("HighlightText")));
                colors.Add(new NamedColor("UXInfoTextColor", GetColor("InfoText")));
                colors.Add(new NamedColor("UXUltraDarkTextColor", GetColor("ControlText")));

                colors.Add(new NamedColor("UXInfoBackgroundColor", GetColor("Info")));

                #region Hyperlink Colors

                // Hyperlink colors are fixed RGB values rather than table lookups; each one is
                // passed through ColorHelper.Brighten with 3 when IsBackgroundDark is true.
                colors.Add(new NamedColor("UXHyperlinkTextColor", GetHyperlinkColor()));
                colors.Add(new NamedColor("UXHyperlinkFollowedTextColor", GetHyperlinkFollowedColor()));

                colors.Add(new NamedColor("UXHyperlinkMouseOverTextColor", GetHyperlinkMouseOverColor()));

                #endregion Hyperlink Colors

                #endregion Text

                #region Specials

                #region Caption

                colors.Add(new NamedColor("UXCaptionBackgroundAColor", GetColor("ActiveCaption")));
                colors.Add(new NamedColor("UXCaptionBackgroundBColor", GetColor("ActiveCaption")));

                colors.Add(new NamedColor("UXInactiveCaptionBackgroundAColor", GetColor("InactiveCaption")));
                colors.Add(new NamedColor("UXInactiveCaptionBackgroundBColor", GetColor("InactiveCaption")));
                colors.Add(new NamedColor("UXInactiveCaptionTextColor", GetColor("InactiveCaptionText")));


                colors.Add(new NamedColor("UXCaptionTextColor", GetColor("ActiveCaptionText")));
                colors.Add(new NamedColor("UXCaptionTextHighlightedColor", GetColor("ActiveCaptionText")));
                colors.Add(new NamedColor("UXDialogCaptionTextColor", GetColor("ActiveCaptionText")));

                // The highlighted close button swaps the pair used by the plain button:
                // ControlText as background and Control as foreground.
                colors.Add(new NamedColor("UXCloseButtonHighlightBackgroundColor", GetColor("ControlText")));
                colors.Add(new NamedColor("UXCloseButtonHighlightForegroundColor", GetColor("Control")));

                colors.Add(new NamedColor("UXCloseButtonPressedBackgroundColor", GetColor("ControlDark")));
                colors.Add(new NamedColor("UXCloseButtonPressedForegroundColor", GetColor("Control")));

                colors.Add(new NamedColor("UXCloseButtonBackgroundColor", GetColor("Control")));
                colors.Add(new NamedColor("UXCloseButtonForegroundColor", GetColor("ControlText")));

                #endregion Caption

                #endregion Specials

                // Worked example for "UXTextColor" (11 characters): the color goes in under that
                // key. Substring(0, 6) gives "UXText", so a transparent copy is stored as
                // "UXTextLucentColor". Substring(2, 4) gives "Text", so a SolidColorBrush of the
                // color is stored as "TextBrush".
                foreach (var c in colors) {
                    skinRD.Add(c.Name, c.Color);
                    var luc = c.Color;
                    // Color is a struct, so luc is a copy; setting ScA to 0 makes the copy fully
                    // transparent and leaves c.Color unchanged.
                    luc.ScA = 0.0f;
                    var lucName = c.Name.Substring(0, c.Name.Length - 5) + "LucentColor";
                    skinRD.Add(lucName, luc);
                    var br = new SolidColorBrush(c.Color);
                    var brName = c.Name.Substring(2, c.Name.Length - 7) + "Brush";
                    skinRD.Add(brName, br);
                }
            }
            return skinRD;
        }

        /// <summary>
        /// Assigns through the indexer, so later calls overwrite entries instead of throwing on
        /// duplicate keys. Every key that CreateMyDictionary and IsBackgroundDark look up is filled
        /// here.
        /// </summary>
        private void SetColors() {
            sysColors["ActiveBorder"] = new SysColor(System.Windows.SystemColors.ActiveBorderColor, Colors.Blue, Colors.Gray);
            sysColors["ActiveCaption"] = new SysColor(System.Windows.SystemColors.ActiveCaptionColor, Colors.Blue, Colors.Black);
            sysColors["ActiveCaptionText"] = new SysColor(System.Windows.SystemColors.ActiveCaptionTextColor, Colors.White, Colors.White);
            sysColors["AppWorkspace"] = new SysColor(System.Windows.SystemColors.AppWorkspaceColor, Colors.Black, Colors.Gray);
            sysColors["Control"] = new SysColor(System.Windows.SystemColors.ControlColor, Colors.Black, Colors.White);
            sysColors["ControlDark"] = new SysColor(System.Windows.SystemColors.ControlDarkColor, Colors.DarkGray, Colors.Gray);
            sysColors["ControlLight"] = new SysColor(System.Windows.SystemColors.ControlLightColor, Colors.White, Colors.LightGray);
            sysColors["ControlLightLight"] = new SysColor(System.Windows.SystemColors.ControlLightLightColor, Colors.LightGray, Colors.LightGray);
            sysColors["ControlText"] = new SysColor(System.Windows.SystemColors.ControlTextColor, Colors.White, Colors.Black);
            sysColors["Desktop"] = new SysColor(System.Windows.SystemColors.DesktopColor, Colors.Black, Colors.White);
            sysColors["GradientActiveCaption"] = new SysColor(System.Windows.SystemColors.GradientActiveCaptionColor, Colors.Blue, Colors.Black);
            sysColors["GradientInactiveCaption"] = new SysColor(System.Windows.SystemColors.GradientInactiveCaptionColor, Colors.Cyan, Colors.White);
            sysColors["GrayText"] = new SysColor(System.Windows.SystemColors.GrayTextColor, Colors.LightGreen, Colors.Green);
            sysColors["Highlight"] = new SysColor(System.Windows.SystemColors.HighlightColor, Colors.Green, Colors.Black);
            sysColors["HighlightText"] = new SysColor(System.Windows.SystemColors.HighlightTextColor, Colors.White, Colors.White);
            sysColors["HotTrack"] = new SysColor(System.Windows.SystemColors.HotTrackColor, Colors.HotPink, Colors.Black);
            sysColors["InactiveBorder"] = new SysColor(System.Windows.SystemColors.InactiveBorderColor, Colors.Cyan, Colors.LightGray);
            sysColors["InactiveCaption"] = new SysColor(System.Windows.SystemColors.InactiveCaptionColor, Colors.Cyan, Colors.White);
            sysColors["InactiveCaptionText"] = new SysColor(System.Windows.SystemColors.InactiveCaptionTextColor, Colors.Black, Colors.Black);
            sysColors["Info"] = new SysColor(System.Windows.SystemColors.InfoColor, Colors.Black, Colors.White);
            sysColors["InfoText"] = new SysColor(System.Windows.SystemColors.InfoTextColor, Colors.Yellow, Colors.Black);
            sysColors["MenuBar"] = new SysColor(System.Windows.SystemColors.MenuBarColor, Colors.Black, Colors.White);
            sysColors["Menu"] = new SysColor(System.Windows.SystemColors.MenuColor, Colors.Black, Colors.White);
            sysColors["MenuHighlight"] = new SysColor(System.Windows.SystemColors.MenuHighlightColor, Colors.Green, Colors.Black);
            sysColors["MenuText"] = new SysColor(System.Windows.SystemColors.MenuTextColor, Colors.White, Colors.Black);
            sysColors["ScrollBar"] = new SysColor(System.Windows.SystemColors.ScrollBarColor, Colors.Black, Colors.White);
            sysColors["Window"] = new SysColor(System.Windows.SystemColors.WindowColor, Colors.Black, Colors.White);
            sysColors["WindowFrame"] = new SysColor(System.Windows.SystemColors.WindowFrameColor, Colors.White, Colors.Black);
            sysColors["WindowText"] = new SysColor(System.Windows.SystemColors.WindowTextColor, Colors.Yellow, Colors.Black);
        }

        /// <summary>
        /// Subclasses pick which column of sysColors to return for a short name. SetColors must
        /// have run before this is called.
        /// </summary>
        protected abstract Color GetColor(string shortName);

        /// <summary>
        /// Base color 39,29,237; the same brightening rule applies to the other two hyperlink
        /// colors.
        /// </summary>
        protected Color GetHyperlinkColor() {
            var result = Color.FromRgb(39, 29, 237);
            if (IsBackgroundDark)
                result = ColorHelper.Brighten(result, 3);
            return result;
        }

        protected Color GetHyperlinkFollowedColor() {
            var result = Color.FromRgb(103, 61, 114);
            if (IsBackgroundDark)
                result = ColorHelper.Brighten(result, 3);
            return result;
        }

        protected Color GetHyperlinkMouseOverColor() {
            var result = Color.FromRgb(204, 16, 16);
            if (IsBackgroundDark)
                result = ColorHelper.Brighten(result, 3);
            return result;
        }

        /// <summary>
        /// Averages R, G and B of the Window color with integer division and calls anything below
        /// 127 dark. Black gives 0, which is dark; 128,128,128 gives 128, which is not; white gives
        /// 255. It is evaluated on each read.
        /// </summary>
        protected bool IsBackgroundDark {
            get {
                var col = GetColor("Window");
                var hash = (col.R + col.B + col.G) / 3;
                var result = hash < 127;
                return result;
            }
        }
    }

    /// <summary>
    /// Reads the Real column, so its colors are the current system colors.
    /// </summary>
    internal class HiContrastSkinPart : HiContrastSkinPartBase {

        internal HiContrastSkinPart()
            : base("HiContrastSkin-nc") {

        }

        protected override Color GetColor(string shortName) {
            return sysColors[shortName].Real;
        }
    }

    public class CompiledXamlSkinPart : SkinPartBase {
        public string XamlFile { get; protected set; }
        public string AssemblyName { get; protected set; }

        public System.Uri PackUri {
            get {
                var stringUri = string.Format(System.Globalization.CultureInfo.InvariantCulture, "pack://application:,,,/{0};Component/{1}", AssemblyName, XamlFile);
                var result = new System.Uri(stringUri);
                return result;
            }
        }

        public CompiledXamlSkinPart(string skinName, string xamlFile, string assemblyName) : base(skinName) {
            XamlFile = xamlFile;
            AssemblyName = assemblyName;
        }

        public override string ToString() {
            return Name + ", " + AssemblyName;
        }

        /// <summary>
        /// Each call makes a new dictionary with this part as its owner.
        /// </summary>
        protected override ResourceDictionary CreateMyDictionary() {
            var rd = new CompiledXamlSkinResourceDictionary(this);
            return rd;
        }
    }

    internal class CompiledUXLibXamlSkinPart : CompiledXamlSkinPart {
        internal CompiledUXLibXamlSkinPart(string name, string xamlFile) : base(name, xamlFile, "Nfx.UXLibrary") {
        }
    }

    internal class RealHiContrastSkinPart : CompiledUXLibXamlSkinPart {
        /// <summary>
        /// Created along with the object, so the same HiContrastSkinPart supplies the colors each
        /// time CreateMyDictionary runs.
        /// </summary>
        HiContrastSkinPart highContrastPart = new HiContrastSkinPart();
        internal RealHiContrastSkinPart(string name, string xamlFile) : base(name, xamlFile) {
        }
        protected override ResourceDictionary CreateMyDictionary() {
            var skinRD = new CompiledXamlSkinResourceDictionary(this);

            // Looks for the nested HighContrastColors.xaml dictionary inside the newly made skin
            // dictionary. The real system color resources are then merged into that nested
            // dictionary rather than into the top level.
            var colorsRD = Helper.ResourcesHelper.TryFindDictionary("HighContrastColors.xaml", skinRD);

            highContrastPart.Add(colorsRD);

            return skinRD;
        }
    }

    /// <summary>
    /// Reads the Fake column, a fixed palette that ignores system settings; for example, Control is
    /// black and ControlText is white.
    /// </summary>
    internal class HiContrastFakeSkinPart : HiContrastSkinPartBase {
        internal HiContrastFakeSkinPart()
            : base("HiContrastFakeSkin-nc") {
        }

        protected override Color GetColor(string shortName) {
            return sysColors[shortName].Fake;
        }
    }

    /// <summary>
    /// Reads the Fake2 column, another fixed palette; for example, Control is white and ControlText
    /// is black.
    /// </summary>
    internal class HiContrastFake2SkinPart : HiContrastSkinPartBase {
        internal HiContrastFake2SkinPart()
            : base("HiContrastFake2Skin-nc") {
        }

        protected override Color GetColor(string shortName) {
            return sysColors[shortName].Fake2;
        }
    }
}
