/*
 * Links a list view's ListBox to its view model and to the add command. Subclasses supply
 * ContentView. On Loaded the selection, double-click and key handlers attach and the current
 * selection is pushed once; on Unloaded they detach, so loading again never doubles them.
 */
namespace MiniHub.Views
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Ellemex.MediaLibrary;
    using Elnolin.Sdk;
    using EvdaZa.Extensions;

    using MiniHub.ViewModels;

    /// <summary>
    /// Base of the list views: the selection of the view's list (ContentView) goes to its view
    /// model, and a double click on an item or Enter adds the selection to the host through the
    /// main view model's add command.
    /// </summary>
    public abstract class CommonBrowsingView : UserControl
    {
        /// <summary>
        /// Handlers attach on Loaded rather than here, because ContentView of the XAML views is set
        /// by InitializeComponent, which runs only after this base constructor.
        /// </summary>
        protected CommonBrowsingView()
        {
            Loaded += self_Loaded;
            Unloaded += self_Unloaded;
        }

        protected abstract ListBox ContentView { get; }

        private static ICommand AddCommand
        {
            // Looked up from the composition container at each use.
            get { return CompositionHelper.Default.Container.GetExportedValue<MainViewModel>().AddCommand; }
        }

        private void self_Loaded(object sender, RoutedEventArgs e)
        {
            ContentView.SelectionChanged += ContentView_SelectionChanged;
            ContentView.MouseDoubleClick += ContentView_MouseDoubleClick;
            ContentView.KeyDown += ContentView_KeyDown;
            // Pushes the selection the list already has; the handler does not read its event
            // arguments, so null is passed.
            ContentView_SelectionChanged(this, null);
        }

        private void self_Unloaded(object sender, RoutedEventArgs e)
        {
            ContentView.SelectionChanged -= ContentView_SelectionChanged;
            ContentView.MouseDoubleClick -= ContentView_MouseDoubleClick;
            ContentView.KeyDown -= ContentView_KeyDown;
        }

        private void ContentView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // When the DataContext is not a provider, selection changes are ignored.
            var provider = DataContext as ISelectedItemsProvider;
            if (provider != null)
            {
                provider.SetSelectedItems(ContentView.SelectedItems.OfType<IUIMediaItem>().ToList());
            }
        }

        private void ContentView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var source = e.OriginalSource as DependencyObject;
            // Only a double click inside a ListBoxItem adds; clicks elsewhere in the list do
            // nothing.
            if (source != null && source.TryFindAncestor<ListBoxItem>(ContentView, x => true) != null)
            {
                Add();
            }
        }

        private void ContentView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Add();
            }
        }

        private static void Add()
        {
            var command = AddCommand;
            // The command is run only when CanExecute allows it with a null parameter.
            if (command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
    }
}
