// Example host: the view of the library options (its data context: the SDK's
// LibraryOptionsViewModel); a folder picked with the options dialog's folder browser is added to
// the watched folders when the page is applied.

using System.Windows;
using System.Windows.Controls;
using Elnolin.Sdk.Dialogs;
using Elnolin.ViewModels;

namespace PluginHost
{
    public partial class LibraryOptionsView : UserControl
    {
        public LibraryOptionsView()
        {
            InitializeComponent();
        }

        private void AddFolder_Click(object sender, RoutedEventArgs e)
        {
            string folder = OptionDialog.BrowseForFolder(null);
            if (folder != null)
            {
                ((LibraryOptionsViewModel)DataContext).TryAddFolder(folder);
            }
        }
    }
}
