namespace Ellemex.Framework.UXLibrary.Skins {
    using System.Windows;

    /// <summary>
    /// Xaml skins compiled into the assembly
    /// </summary>
    internal class CompiledXamlSkinResourceDictionary : SkinResourceDictionary {
        public CompiledXamlSkinResourceDictionary(CompiledXamlSkinPart skin) {
            // AddOn is assigned before Source, because setting Source loads the dictionary from
            // the pack URI.
            this.AddOn = skin;
            Source = skin.PackUri;
        }
    }
}
