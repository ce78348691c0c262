namespace MiniHub.Views
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;

    using Elnolin.Sdk;
    using Elnolin.Sdk.ViewModels;

    using MiniHub.ViewModels;

    /// <summary>
    /// The tabs of the window: the checked tab's entries (ImageVideoTabViewModel or
    /// MusicTabViewModel) fill the menu pane, and the view of the view mode the main view model
    /// shows (the view exported under that view mode, with the view model as its DataContext) fills
    /// the content area. The search box is the search of the checked tab: Enter hands its text to
    /// the search result view model of the tab's content type.
    /// </summary>
    public partial class TabBar : UserControl, ISearchViewModel
    {
        private ITabViewModel activeTab;
        private MainViewModel mainViewModel;

        public TabBar()
        {
            InitializeComponent();
        }

        string ISearchViewModel.SearchQuery
        {
            get { return searchBox.Text; }
            set { searchBox.Text = value; }
        }

        /// <summary>
        /// The view exported under the view mode, showing the given view model; null when none is.
        /// </summary>
        internal static FrameworkElement CreateView(string viewMode, object viewModel)
        {
            var view = viewMode == null ? null : CompositionHelper.Default.Container.GetExportedValueOrDefault<FrameworkElement>(viewMode);
            if (view != null)
            {
                view.DataContext = viewModel;
            }

            return view;
        }

        private void Tab_Checked(object sender, RoutedEventArgs e)
        {
            if (mainViewModel == null)
            {
                mainViewModel = CompositionHelper.Default.Container.GetExportedValue<MainViewModel>();
                mainViewModel.ViewModeChanged += MainViewModel_ViewModeChanged;
            }

            activeTab = sender == ImageVideoTab
                ? (ITabViewModel)CompositionHelper.Default.Container.GetExportedValue<ImageVideoTabViewModel>()
                : CompositionHelper.Default.Container.GetExportedValue<MusicTabViewModel>();
            ((INotifyPropertyChanged)activeTab).PropertyChanged += Tab_PropertyChanged;
            activeTab.OnActivated();

            menuPane.MenuSource = activeTab.TabEntries;
        }

        private void Tab_Unchecked(object sender, RoutedEventArgs e)
        {
            if (activeTab != null)
            {
                ((INotifyPropertyChanged)activeTab).PropertyChanged -= Tab_PropertyChanged;
                activeTab.OnDeactivated();
                activeTab = null;
            }
        }

        private void Tab_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TabEntries" && sender == activeTab)
            {
                menuPane.MenuSource = activeTab.TabEntries;
            }
        }

        private void MainViewModel_ViewModeChanged(object sender, EventArgs e)
        {
            content.Content = CreateView(mainViewModel.ViewMode, mainViewModel.CurrentViewModel);
        }

        /// <summary>
        /// The menu pane follows the search (SearchStackControl): it hides its selection while the
        /// results show and takes it back when the search ends.
        /// </summary>
        private void SearchBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return || string.IsNullOrEmpty(searchBox.Text))
            {
                return;
            }

            var contentType = ImageVideoTab.IsChecked == true ? "ContentType.ImageVideo" : "ContentType.Music";
            var searchResult = CompositionHelper.Default.Container.GetExportedValue<ISearchResultViewModel>(contentType);
            menuPane.SetBinding(MenuPane.SearchStackControlProperty, new Binding("SearchStackControl") { Source = searchResult });
            searchResult.BeginHandleSearchRequest(this);
        }
    }
}
