/*
 * Code-behind for a list control that shows the contents of a data compilation and forwards user
 * actions to a DataCompilationViewModel taken from DataContext. Double-click or Enter on a folder
 * sets the view model's CurrentFolder. Backspace calls GoLevelUp and Delete calls DeleteSelection.
 * Dropped files go to AddFiles. Every selection change is copied into the view model's
 * SelectedItems, which is cleared again on unload. Up and Down get a preview step that selects the
 * focused edge row when nothing is selected. NewFolderCommand wraps the view model's command so
 * the list can scroll first.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvdaZa;
using EvdaZa.Extensions;
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.UI
{
    /// <summary>
    /// Interaction logic for DataCompilationListView.xaml
    /// </summary>
    public partial class DataCompilationListView: UserControl
    {
        public DataCompilationListView()
        {
            InitializeComponent();

            // Unsubscribing is not needed for the control's own event; the handler only resets the
            // view model's selection.
            this.Unloaded += DataCompilationListView_Unloaded;
        }

		private DataCompilationViewModel ViewModel
		{
			get
			{
				// Hard cast: it is null when DataContext is null, and it throws when DataContext
				// is a different type.
				return (DataCompilationViewModel)DataContext;
			}
		}

        void DataCompilationListView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Drops the reference to the list's SelectedItems collection, so the view model stops
            // seeing this control's selection once it leaves the visual tree.
            this.ViewModel.SelectedItems = null;
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            // OriginalSource is the innermost element that was clicked, such as a TextBlock inside
            // a row, so the code walks up to the containing row.
            ListViewItem item = ((FrameworkElement)e.OriginalSource).TryFindAncestor<ListViewItem>();

            if (item != null)
            {
                // Only folder nodes are opened; double-clicking any other item does nothing here.
                IVXSFolderNode folder = item.DataContext as IVXSFolderNode;

                if (folder != null)
                {
                    this.ViewModel.CurrentFolder = folder;
                }
            }
        }

        private void listOfItems_Drop(object sender, DragEventArgs e)
        {
            // GetData returns null when the dragged data has no file list, and then the drop is
            // left unhandled.
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

            if (files != null)
            {
                this.ViewModel.AddFiles(files);

                e.Handled = true;
            }
        }

        private void listOfItems_DragOver(object sender, DragEventArgs e)
        {
            DataObject dataObject = e.Data as DataObject;

            // Marked handled up front, so the Effects chosen below are the ones the drag source
            // sees.
            e.Handled = true;

            if (dataObject != null)
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

                // Copy is offered only for a non-empty file list; a non-DataObject payload or an
                // empty list falls through to None.
                if (!files.IsNullOrEmpty())
                {
                    e.Effects = DragDropEffects.Copy;
                    return;
                }
            }

            e.Effects = DragDropEffects.None;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Back and Delete are always consumed. Return is consumed only when exactly one item
            // is selected and it is a folder; otherwise it is dropped without reaching base. All
            // other keys go to base.
            switch (e.Key)
            {
                case Key.Back:
                    e.Handled = true;
                    this.ViewModel.GoLevelUp();
                    break;
                case Key.Delete:
                    e.Handled = true;
                    this.ViewModel.DeleteSelection();
                    break;
                case Key.Return:
                    if (this.listOfItems.SelectedItems != null &&
                        this.listOfItems.SelectedItems.Count == 1)
                    {
                        var folder = this.listOfItems.SelectedItem as IVXSFolderNode;
                        if (folder != null)
                        {
                            this.ViewModel.CurrentFolder = folder;
                            e.Handled = true;
                        }
                    }
                    break;
                default:
                    base.OnKeyDown(e);
                    break;
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Neither arrow key is marked handled, so the list's own arrow navigation still
                // runs after the selection fix-up.
                case Key.Up:
                case Key.Down:         
                    SelectFocusedItemIfNeeded(e.Key);                  
                    break;
                default:
                    base.OnPreviewKeyDown(e);
                    break;
            }
        }

        /// <summary>
        /// When nothing is selected and focus sits on the first row (Up) or the last row (Down),
        /// arrow navigation cannot move, so the focused row is selected instead. Example: no
        /// selection, focus on row 0, Up → row 0 becomes selected.
        /// </summary>
        private void SelectFocusedItemIfNeeded(Key key)
        {
            //returning if any item is selected
            if (this.listOfItems.SelectedItem != null)
            {
                return;
            }

            //try cast focused element and otherwise return
            ListViewItem focusedItem = Keyboard.FocusedElement as ListViewItem;
            if (focusedItem == null)
            {
                return;
            }

            //check if the focused element is a direct scion and otherwise return
            if ((object)this != focusedItem.TryFindAncestor<DataCompilationListView>())
            {
                return;
            }

            //its possible that there is no items in list
            ItemCollection items = this.listOfItems.Items;
            if (items == null)
            {
                return;
            }
            if (items.Count < 1)
            {
                return;
            }

            bool found = false;

            if (key == Key.Up)
            {   //if first item in list
                // Reference comparison between the item object and the row's data.
                if (items[0] == focusedItem.DataContext)
                {
                    found = true;
                }
            }
            else if (key == Key.Down)
            {   //if last item in list
                int lastIndex = this.listOfItems.Items.Count - 1;
                if (items[lastIndex] == focusedItem.DataContext)
                {
                    found = true;
                }
            }

            if (found)
            {   //when item is found...highlight it !
                // Replaces the selection with just the focused row's data item.
                this.listOfItems.SetSelectedItemCollection(new object[] { focusedItem.DataContext });
            }
        }

        private void listOfItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Passes the list's own collection rather than a copy. The requery refreshes command
            // CanExecute states that depend on the selection.
            this.ViewModel.SelectedItems = this.listOfItems.SelectedItems;

            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Each get builds a new command. With no view model, CanExecute returns false and Execute
        /// does nothing.
        /// </summary>
        public ICommand NewFolderCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = param =>
                    {
                        DataCompilationViewModel viewModel = this.ViewModel;
                        if (viewModel == null)
                        {
                            return false;
                        }

                        return viewModel.NewFolderCommand.CanExecute(null);
                    },
                    ExecuteCallback = param =>
                    {
                        //ensure new folder placed in the list is visible
                        //even if it is the last item, it still under the edit components most probably

                        DataCompilationViewModel viewModel = this.ViewModel;
                        if (viewModel == null)
                        {
                            return;
                        }

                        if (this.listOfItems.HasItems)
                        {
                            // The index is read before the folder is created, so it points at the
                            // current last item.
                            int scrollToIndex = this.listOfItems.Items.Count - 1;
                            this.listOfItems.ScrollIndexIntoView(scrollToIndex);
                        }

                        viewModel.NewFolderCommand.Execute(null);
                    }
                };
            }
        }
    }
}
