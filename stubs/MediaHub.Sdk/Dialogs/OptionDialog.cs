// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// OptionDialog: the host's options dialog; BrowseForFolder lets the user pick a folder, starting
// at the one given, and gives its path (null when cancelled). As a window it shows the option tabs
// exported with ExportOptionTabAttribute, in their order (the one that asks for it selected), each
// made afresh for the dialog (a page is an element of one window only); OK applies every tab whose
// DataContext is an IOptionsDialog, Cancel reverts them.

using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Sdk.Dialogs
{
    public class OptionDialog : Window
    {
        public OptionDialog()
        {
            var tabs = new TabControl();
            var pages = new ContractBasedImportDefinition(AttributedModelServices.GetContractName(typeof(OptionTab)), AttributedModelServices.GetTypeIdentity(typeof(OptionTab)),
                                                          null, ImportCardinality.ZeroOrMore, false, false, CreationPolicy.NonShared);
            foreach (var export in CompositionHelper.Default.Container.GetExports(pages).OrderBy(item => (int)item.Metadata["Order"]))
            {
                var tab = (OptionTab)export.Value;
                var item = new TabItem { Header = tab.GetType().Name, Content = tab };
                tabs.Items.Add(item);
                if (tab.IsDefaultSelected)
                {
                    tabs.SelectedItem = item;
                }
            }

            var ok = new Button { Content = "OK", IsDefault = true, MinWidth = 75, Margin = new Thickness(4) };
            var cancel = new Button { Content = "Cancel", IsCancel = true, MinWidth = 75, Margin = new Thickness(4) };
            ok.Click += (sender, e) => Close(tabs, true);
            cancel.Click += (sender, e) => Close(tabs, false);
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            var root = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            root.Children.Add(buttons);
            root.Children.Add(tabs);
            Content = root;
            Width = 480;
            Height = 360;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        private void Close(TabControl tabs, bool apply)
        {
            foreach (var page in tabs.Items.OfType<TabItem>().Select(item => ((FrameworkElement)item.Content).DataContext).OfType<IOptionsDialog>())
            {
                if (apply)
                {
                    page.Apply();
                }
                else
                {
                    page.Revert();
                }
            }

            DialogResult = apply;
        }

        public static string BrowseForFolder(string initialFolder)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = initialFolder ?? string.Empty })
            {
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.SelectedPath : null;
            }
        }
    }
}
