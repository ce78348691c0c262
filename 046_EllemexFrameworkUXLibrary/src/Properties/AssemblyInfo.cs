using System.Windows;

// The default looks of the library's controls (ToolWindow's, keyed by its DefaultStyleKey) are in
// themes/generic.xaml of this assembly; there are no per-theme dictionaries.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
