/*
 * Code-behind for an exported option tab: on Loaded it initialises its PCShareOptionViewModel data
 * context, and a checkbox handler keeps the box matched to the view model.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Elnolin.Plugins.Sync.ViewModels;
using System.Windows.Controls;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Plugins.Sync.OptionTabs
{
    /// <summary>
    /// Interaction logic for PCShareOptionTab.xaml
    /// </summary>
    [ExportOptionTab(2000)]
    public partial class PCShareOptionTab : OptionTab
    {
        public PCShareOptionTab()
        {
            InitializeComponent();

            Loaded += new RoutedEventHandler(PCShareOptionTab_Loaded);
        }

        private PCShareOptionViewModel ViewModel
        {
            get { return DataContext as PCShareOptionViewModel; }
        }

        private void PCShareOptionTab_Loaded(object obj, RoutedEventArgs e)
        {
            // Skips initialisation when DataContext is absent or of another type, since the cast
            // then yields null.
            if (ViewModel != null)
            {
                ViewModel.InitProperties();
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Resets a user toggle back to IsPCShareEnable, so the box mirrors the view model's
            // value.
            if (ckbEnablePC.IsChecked != ViewModel.IsPCShareEnable)
            {
                ckbEnablePC.IsChecked = ViewModel.IsPCShareEnable;
            }
        }
    }
}
