/*
 * Code-behind that keeps the item selection of a faces browsing view model and its content view in
 * step. On load it pushes the model's group selection into the view, and it pushes it again each
 * time IsQueryRunning changes. It reports the view's selection back to the model, and on a double
 * click or Enter it opens the image editing view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Windows.Input;
using EvdaZa;
using EvdaZa.Extensions;
using Ellemex.MediaLibrary;
using Elnolin.Plugins.FaceRecognition.ViewModels;

namespace Elnolin.Plugins.FaceRecognition.Views
{
    /// <summary>
    /// Interaction logic for GroupDetailView.xaml
    /// </summary>
    public partial class GroupDetailView
    {
        FacesBrowsingViewModelBase viewModel = null;
        PropertyBinding<bool> isQueryRunning = null;

        public GroupDetailView()
        {
            InitializeComponent();
            Loaded += self_Loaded;
            Unloaded += self_Unloaded;
        }

        /// <summary>
        /// Detaches and disposes the IsQueryRunning binding; viewModel stays set until the next
        /// load replaces it.
        /// </summary>
        void self_Unloaded(object sender, RoutedEventArgs e)
        {
            if (isQueryRunning != null)
            {
                isQueryRunning.ValueChanged -= QueryLoaded_ValueChanged;
                isQueryRunning.Dispose();
                isQueryRunning = null;
            }
        }

        void self_Loaded(object sender, RoutedEventArgs e)
        {
            viewModel = this.DataContext as FacesBrowsingViewModelBase;

            if (viewModel != null)
            {
                isQueryRunning = new PropertyBinding<bool>(viewModel, "IsQueryRunning");
                isQueryRunning.ValueChanged += QueryLoaded_ValueChanged;
                // While the model is still loading, the group selection is applied later by the
                // IsQueryRunning change handler.
                if (!viewModel.IsLoading)
                {
                    contentView.SetSelectedItemCollection(viewModel.GroupSelectedItems);
                }
            }
        }

        void QueryLoaded_ValueChanged(object sender, PropertyChangedEventArgs<bool> e)
        {
            if (viewModel != null)
            {
                contentView.SetSelectedItemCollection(viewModel.GroupSelectedItems);
            }
        }

        private void contentView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ReportSelectionChanged();
        }

        private void contentView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Navigation happens only when the double click lands inside a list item and not on a
            // CheckBox within it, so clicks on empty space or on item checkboxes change nothing.
            FrameworkElement fe = e.OriginalSource as FrameworkElement;
            if (fe == null)
            {
                return;
            }
            CheckBox chkb = fe.TryFindAncestor<CheckBox>();
            if (chkb != null)
            {
                return;
            }
            ListBoxItem lbi = fe.TryFindAncestor<ListBoxItem>();
            if (lbi == null)
            {
                return;
            }
            SwitchToPhotoEditingView();
        }

        private void contentView_KeyDown(object sender, KeyEventArgs e)
        {
            if (viewModel == null)
            {
                return;
            }
            if (e.Key == Key.Return)
            {
                SwitchToPhotoEditingView();
                e.Handled = true;
            }
        }

        private void SwitchToPhotoEditingView()
        {
            // The current selection is pushed to the model first, so the editing view opens on the
            // items just selected.
            ReportSelectionChanged();

            if (viewModel != null)
            {
                ((FacesBrowsingViewModel)viewModel).GoToEditImageView();
            }
        }

        private void ReportSelectionChanged()
        {
            if ( IsLoaded && DataContext != null && viewModel != null )
            {
                // Only selected entries that are IUIMediaItem are passed; OfType drops every other
                // kind.
                viewModel.SetSelectedItems(contentView.SelectedItems.OfType<IUIMediaItem>().ToArray());
            }
        }
    }
}
