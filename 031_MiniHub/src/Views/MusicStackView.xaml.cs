/*
 * Code-behind for a list box whose entries are either music groups (CollectionViewGroup) or
 * individual media items, backed by a MusicBrowsingViewModel in DataContext. Selection changes are
 * copied into the view model, as groups when any group is selected and as items otherwise. On
 * load, groups the view model already holds are pushed back into the list box. A double-click or
 * Return on a group opens the view model's detail view. A double-click on plain items adds them
 * through MainViewModel.AddSelection.
 */
#region Using Directives


using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Elnolin.Sdk;
using Elnolin.Sdk.Attributes;
using EvdaZa.Extensions;
using System.ComponentModel.Composition;
using MiniHub.ViewModels;
using Ellemex.MediaLibrary;
using EvdaZa;
using System.Windows.Input;


#endregion


namespace MiniHub.Views
{
    /// <summary>
    /// Interaction logic for MusicStackView.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ExportView("MiniHub.ItemViewMode.MusicStack")]
    public partial class MusicStackView : UserControl
    {
        #region Constructor
        public MusicStackView()
        {
            this.InitializeComponent();
            Loaded += self_Loaded;
        }
        #endregion
        #region Properties
        /// <summary>
        /// The cast throws if DataContext holds another type and yields null when DataContext is
        /// unset.
        /// </summary>
        private MusicBrowsingViewModel ViewModel
        {
            get
            {
                return (MusicBrowsingViewModel)this.DataContext;
            }
        }
        #endregion
        #region Selection
        /// <summary>
        /// Only double-clicks that land inside a ListBoxItem and occur while there is a selection
        /// take effect. If any selected entry is a group, the detail view opens. Otherwise the
        /// exported MainViewModel adds the selected items.
        /// </summary>
        private void listBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var element = e.OriginalSource as FrameworkElement;
            if (element == null)
            {
                return;
            }

            // Ignore double clicks which are not on a thumbnail
            var listBoxItem = element.TryFindAncestor<ListBoxItem>();
            if (listBoxItem == null)
            {
                return;
            }

            if (this.IsLoaded)
            {
                var items = this.listBox.SelectedItems;
                if (items.Count == 0)
                {
                    return;
                }

                var selectedGroups = items.OfType<CollectionViewGroup>();
                if (selectedGroups.Any())
                {
                    this.SwitchToDetailedView();
                }
                else
                {
                    var mainViewModel = CompositionHelper.Default.Container.GetExportedValue<MainViewModel>();
                    mainViewModel.AddSelection();
                }
            }
        }

        /// <summary>
        /// Restores a group selection kept in the view model. The index is reset to -1 first so
        /// that any existing list selection is cleared before the stored groups are applied.
        /// </summary>
        private void self_Loaded(object sender, RoutedEventArgs e)
        {
            var selectedGroups = ViewModel != null ? ViewModel.SelectedGroups : null;

            if (!selectedGroups.IsNullOrEmpty())
            {
                this.listBox.SelectedIndex = -1;
                listBox.SetSelectedItemCollection(selectedGroups);
            }
        }

        private void listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The IsLoaded guard ignores selection changes raised while the control is being
            // built.
            if (this.IsLoaded)
            {
                var items = this.listBox.SelectedItems;

                // If any group is selected, the whole selection is passed as groups. Only a
                // selection with no groups is passed as media items.
                if (items.OfType<CollectionViewGroup>().Any())
                {
                    ViewModel.SetSelectedGroups(items.Cast<CollectionViewGroup>());
                }
                else
                {
                    var typedItems = items.Cast<IUIMediaItem>().ToArray();
                    ViewModel.SetSelectedItems(typedItems);
                }
            }
        }

        private void listBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Return acts like a double-click only for group selections. It never adds plain
            // items.
            if (e.Key == Key.Return && this.listBox.SelectedItems.OfType<CollectionViewGroup>().Any())
            {
                this.SwitchToDetailedView();
            }
        }
        #endregion


        /// <summary>
        /// The view model's detail view handles only one group. If three groups are selected, the
        /// view model's selection is narrowed to the first of them before switching, while the list
        /// box itself keeps all three selected.
        /// </summary>
        private void SwitchToDetailedView()
        {
            // SwitchToDetailView works only for single selection
            if (this.listBox.SelectedItems.Count > 1)
            {
                var groups = this.listBox.SelectedItems.Cast<CollectionViewGroup>();
                this.ViewModel.SetSelectedGroups(groups.Take(1));
            }

            this.ViewModel.SwitchToDetailView();
        }
    }
}
