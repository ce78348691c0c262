// Example host: the library page of its options dialog ("LibraryOptionTab"): the library options
// (LibraryOptionsView over the SDK's LibraryOptionsViewModel), then the extensions that the
// plug-ins export for it (the external playlists' option, for one).

using System.ComponentModel.Composition;
using Elnolin.Sdk.Attributes;
using Elnolin.ViewModels;

namespace PluginHost
{
    [ExportOptionTab(1000)]
    public class LibraryOptionTab : ExtendedOptionTab
    {
        [ImportingConstructor]
        public LibraryOptionTab(LibraryOptionsViewModel libraryOptions)
            : base("LibraryOptionTab", new LibraryOptionsView { DataContext = libraryOptions }, libraryOptions)
        {
        }
    }
}
