/*
 * Shows a folder picker owned by the main window, with a localized caption and the given starting
 * path, and returns what BrowseForFolder.SelectFolder returns.
 */
using Ellemex.Recode.Properties;
using Ellemex.Recode.Resources;
using Ellemex.Recode.Utilities;
using System.Windows.Interop;
using System.Windows;

namespace Ellemex.Recode.Helper
{
    internal class RecodePickerDialog
    {
        public static string SelectFolder(string currentPath)
        {
            var dlg = new BrowseForFolder();
            return dlg.SelectFolder(StringLoader.LoadString("idsSelectFolderCaption"), currentPath, new WindowInteropHelper(Application.Current.MainWindow).Handle);
        }
    }
}
