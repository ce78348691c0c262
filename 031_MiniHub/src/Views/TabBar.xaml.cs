namespace MiniHub.Views
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;

    using Elnolin.Sdk;
    using Elnolin.Sdk.ViewModels;

    using MiniHub.ViewModels;

    /// <summary>
    /// The tabs of the window: the checked tab's entries fill the menu pane, and the view of the
    /// view mode the main view model shows (the view exported under that view mode, with the view
    /// model as its DataContext) fills the content area. Only the image/video tab has a tab model
    /// (ImageVideoTabViewModel); the music tab shows no entries.
    /// </summary>
    public partial class TabBar : UserControl
    {
        private ITabViewModel activeTab;
        private MainViewModel mainViewModel;

        public TabBar()
        {
            InitializeComponent();
        }

        private void Tab_Checked(object sender, RoutedEventArgs e)
        {
            if (mainViewModel == null)
            {
                mainViewModel = CompositionHelper.Default.Container.GetExportedValue<MainViewModel>();
                mainViewModel.ViewModeChanged += MainViewModel_ViewModeChanged;
            }

            activeTab = sender == ImageVideoTab ? CompositionHelper.Default.Container.GetExportedValue<ImageVideoTabViewModel>() : null;
            if (activeTab != null)
            {
                ((INotifyPropertyChanged)activeTab).PropertyChanged += Tab_PropertyChanged;
                activeTab.OnActivated();
            }

            menuPane.MenuSource = activeTab != null ? activeTab.TabEntries : null;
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
            var view = mainViewModel.ViewMode == null ? null : CompositionHelper.Default.Container.GetExportedValueOrDefault<FrameworkElement>(mainViewModel.ViewMode);
            if (view != null)
            {
                view.DataContext = mainViewModel.CurrentViewModel;
            }

            content.Content = view;
        }
    }
}
