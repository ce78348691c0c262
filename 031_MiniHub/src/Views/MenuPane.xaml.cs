/*
 * Hosts the menu list, turning a selection into a view switch on the main view model. It remembers
 * the selected index for each menu source. The SearchStackControl property lets a binding hide the
 * selection and later restore it, and each change of menu source restores that source's saved
 * index. lastSelectedIndex is the shared state: HideSelection writes it, while GoBack and
 * MenuSource_Changed read it.
 */
namespace MiniHub.Views
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    using EvdaZa;

    using MiniHub.ViewModels;

    using Elnolin.Sdk;
    using Elnolin.Sdk.ViewModels;

    /// <summary>
    /// Interaction logic for MenuPane.xaml
    /// </summary>
    public partial class MenuPane : UserControl
    {
        private IMainViewModel mainViewModel;

        /// <summary>
        /// Registered under the name "MenuSource", which the MenuSource wrapper property uses.
        /// Changes go through MenuSource_Changed.
        /// </summary>
        public static readonly DependencyProperty CurrentMenuProperty = DependencyProperty.Register(
            "MenuSource",
            typeof(System.ComponentModel.ICollectionView),
            typeof(MenuPane),
            new FrameworkPropertyMetadata(MenuSource_Changed));

        /// <summary>
        /// Identifies the <see cref="SearchStackControl"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SearchStackControlProperty =
            DependencyProperty.Register(
                "SearchStackControl",
                typeof(SearchStackControl),
                typeof(MenuPane),
                new FrameworkPropertyMetadata(
                    SearchStackControl.None,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    StackAction_Changed));

        /// <summary>
        /// Resolved from the composition container on first use and cached.
        /// </summary>
        private IMainViewModel MainViewModel
        {
            get
            {
                if (this.mainViewModel == null)
                {
                    this.mainViewModel = CompositionHelper.Default.Container.GetExportedValue<IMainViewModel>();
                }

                return this.mainViewModel;
            }
        }

        public System.ComponentModel.ICollectionView MenuSource
        {
            get
            {
                return (System.ComponentModel.ICollectionView)this.GetValue(MenuPane.CurrentMenuProperty);
            }

            set
            {
                this.SetValue(MenuPane.CurrentMenuProperty, value);
            }
        }

        /// <summary>
        /// Maps each menu source collection view to the index last selected in it, so each menu
        /// keeps its position across source switches and searches.
        /// </summary>
        private readonly Dictionary<object, int> lastSelectedIndex = new Dictionary<object, int>();

        public MenuPane()
        {
            this.InitializeComponent();
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((sender as ListBox).SelectedItem == null)
            {
                return;
            }

            ViewModeInfo viewMode = (sender as ListBox).SelectedItem as ViewModeInfo;
            if (viewMode != null)
            {
                // Switches the main view first, then notifies the item. Next it allows dragging
                // from the list only if this mode is a drag source, and finally resets
                // SearchStackControl through its two-way default binding.
                this.MainViewModel.TrySelectView(viewMode.ViewMode, viewMode.ItemContext);
                viewMode.OnActivated();
                this.menuList.SetValue(DragDropHelper.IsDragSourceProperty, viewMode.IsDragSource);
                // Resetting to None lets a later HideSelection or GoBack fire the change callback
                // again, since the callback runs only when the value changes.
                this.SearchStackControl = SearchStackControl.None;
            }
        }

        /// <summary>
        /// Gets or sets a dependency property that controls the behavior
        /// of the search stack.
        /// </summary>
        public SearchStackControl SearchStackControl
        {
            get
            {
                return (SearchStackControl)this.GetValue(MenuPane.SearchStackControlProperty);
            }

            set
            {
                this.SetValue(MenuPane.SearchStackControlProperty, value);
            }
        }

        private static void StackAction_Changed(object sender, DependencyPropertyChangedEventArgs e)
        {
            MenuPane self = sender as MenuPane;
            if (self == null)
            {
                return;
            }

            switch ((SearchStackControl)e.NewValue)
            {
                case SearchStackControl.HideSelection:
                    // Saves the index under the current source, then clears the selection with the
                    // handler detached, so clearing it never reaches ListBox_SelectionChanged.
                    self.lastSelectedIndex[self.MenuSource] = self.menuList.SelectedIndex;
                    self.menuList.SelectionChanged -= self.ListBox_SelectionChanged;
                    self.menuList.SelectedIndex = -1;
                    self.menuList.SelectionChanged += self.ListBox_SelectionChanged;
                    break;
                case SearchStackControl.GoBack:
                    int index;
                    // Restores the saved index with the handler attached, so the restored item
                    // passes through ListBox_SelectionChanged and switches the view again. With no
                    // saved index nothing changes.
                    if (self.lastSelectedIndex.TryGetValue(self.MenuSource, out index))
                    {
                        self.menuList.SelectedIndex = index;
                    }

                    break;
                default:
                    break;
            }
        }

        private static void MenuSource_Changed(object sender, DependencyPropertyChangedEventArgs e)
        {
            MenuPane self = sender as MenuPane;
            if (self == null || e.NewValue == null)
            {
                return;
            }

            int index;
            if (self.lastSelectedIndex.TryGetValue(e.NewValue, out index))
            {
                // The saved index is queued on the dispatcher and not set inside the property
                // change itself. A null source, or one with no saved index, is ignored.
                self.Dispatcher.BeginInvoke(new Action(() => { self.menuList.SelectedIndex = index; }));
            }
        }
    }
}
