/*
 * Flat song list view. It forwards the list's selection to the browsing view model when songs are
 * grouped alphabetically. It also runs the main view model's add command on a double-click on an
 * item or on Return. List handlers are hooked on Loaded and unhooked on Unloaded, and the current
 * selection is pushed right after hooking.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvdaZa.Extensions;
using Ellemex.MediaLibrary;
using Elnolin.Sdk;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.ViewModels;
using MiniHub.ViewModels;

namespace MiniHub.Views
{
    [ExportView(ViewMode.SongBrowsing)]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class MusicFlatView : UserControl
    {
        /// <summary>
        /// Resolved from the composition container when the view is created, so a missing
        /// MainViewModel export makes construction fail.
        /// </summary>
        private ICommand addCommand = CompositionHelper.Default.Container.GetExportedValue<MainViewModel>().AddCommand;

        public MusicFlatView()
        {
            InitializeComponent();

            Loaded += MusicFlatView_Loaded;
            Unloaded += MusicFlatView_Unloaded;
        }

        private void MusicFlatView_Loaded(object sender, RoutedEventArgs e)
        {
            listView.SelectionChanged += ListView_SelectionChanged;
            listView.MouseDoubleClick += new MouseButtonEventHandler(listView_MouseDoubleClick);
            listView.KeyDown += new KeyEventHandler(listView_KeyDown);
            // Pushes the current selection at load. The handler never reads its event args, so
            // passing null is harmless.
            ListView_SelectionChanged(this, null);
        }

        private void MusicFlatView_Unloaded(object sender, RoutedEventArgs e)
        {
            listView.SelectionChanged -= ListView_SelectionChanged;
            // Removing a freshly built delegate works because delegates compare equal by target
            // and method.
            listView.MouseDoubleClick -= new MouseButtonEventHandler(listView_MouseDoubleClick);
            listView.KeyDown -= new KeyEventHandler(listView_KeyDown);
        }

        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsLoaded && DataContext != null)
            {
                MainBrowsingViewModelBase browsingModel = listView.DataContext as MainBrowsingViewModelBase;
                // Other grouping modes leave the model's selection untouched.
                if (browsingModel != null && browsingModel.MediaItemGroupingMode == MediaItemGroupingMode.SongAlphabetical)
                {
                    browsingModel.SetSelectedItems(listView.SelectedItems.OfType<IUIMediaItem>().ToList());
                }
            }
        }

        private void listView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DependencyObject originalSource = e.OriginalSource as DependencyObject;
            // Only double-clicks whose source sits inside a ListBoxItem run the command; clicks
            // elsewhere in the list are ignored.
            if ((originalSource != null) &&
                (originalSource.TryFindAncestor<ListBoxItem>(listView, x => true) != null))
            {
                if (addCommand.CanExecute(null))
                {
                    addCommand.Execute(null);
                }
            }
        }

        void listView_KeyDown(object sender, KeyEventArgs e)
        {
            // Return runs the same add command as a double-click, whichever item in the list has
            // focus.
            if ((e.Key == Key.Return) && (addCommand.CanExecute(null)))
            {
                addCommand.Execute(null);
            }
        }
    }
}
