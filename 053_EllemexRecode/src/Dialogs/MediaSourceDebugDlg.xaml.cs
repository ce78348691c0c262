/*
 * Code-behind for a debug window whose grid is bound to a MediaSourceDebugVM; selecting a tree
 * node passes that node to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Dialogs
{
    /// <summary>
    /// Interaction logic for MediaSourceDebugDlg.xaml
    /// </summary>
    public partial class MediaSourceDebugDlg : Window
    {
        public MediaSourceDebugDlg()
        {
            InitializeComponent();
        }

        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var vm = grid.DataContext as MediaSourceDebugVM;

            if (vm != null)
            {
                // Nodes that are not IItem, and a null NewValue, are ignored, so SelectedItem
                // keeps its previous item.
                var jobItem = e.NewValue as Ellemex.Recode.CommonContracts.IItem;
                if (jobItem != null)
                {
                    vm.SelectedItem = jobItem;
                }
            }
        }
    }
}
