// Example host: its main window. The sidebar lists the sidebar categories (SidebarGroup) with the
// items of the sidebar item providers exported for them, and the devices of the device browsing;
// a click on a category or an item shows its view model with its view and taskbar in the content
// area (through the host's IMainViewModel, the SDK's MainViewModel), as does a start page task.
// Below: the progress area (IProgressInfoViewModel) and the state of the plug-ins. The options
// dialog shows the exported option tabs; the guided workflow marks the content and taskbar areas.

using System;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using System.Windows.Threading;
using Ellemex.DeviceManagerLibrary;
using Elnolin.Sdk;
using Elnolin.Sdk.Dialogs;
using Elnolin.Sdk.ViewModels;
using Elnolin.StartPage.Controls;
using Elnolin.ViewModels;

namespace PluginHost
{
    public partial class MainWindow : Window
    {
        private readonly MainViewModel mainViewModel;

        public MainWindow()
        {
            InitializeComponent();
            CompositionContainer container = CompositionHelper.Default.Container;
            mainViewModel = container.GetExportedValue<MainViewModel>();
            DataContext = mainViewModel;
            progressArea.DataContext = container.GetExportedValue<IProgressInfoViewModel>();
            devices.DataContext = container.GetExportedValue<IDeviceBrowsingViewModel>();
            // A plug-in that starts joins the sidebar, once its EntryPoint has merged its resources;
            // so do those that start later (after a serial number is activated).
            CompositionHelper.Default.Catalog.Changed += (sender, e) => Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(RefreshSidebar));
        }

        public void ShowStatus(string text)
        {
            pluginStatus.Text = text;
        }

        /// <summary>
        /// Every plug-in has been started: the sidebar lists theirs, and the start page opens unless
        /// the settings skip it.
        /// </summary>
        public void OnPluginsStarted()
        {
            RefreshSidebar();
            var settings = CompositionHelper.Default.Container.GetExportedValue<ICoreSettings>();
            if (settings.ShowStartPage)
            {
                mainViewModel.TrySelectOverview("MainViewMode.StartPage");
            }
        }

        /// <summary>
        /// Lays the guided workflow's step markers over the content area and the taskbar; they follow
        /// the window's size until the guide is closed.
        /// </summary>
        public void StartGuide()
        {
            var overlay = new GuidedWorkflowOverlay();
            overlay.AddStep("Select the photos and videos for your project", AreaOf(contentArea));
            overlay.AddStep("Create your project from the taskbar", AreaOf(taskbarArea));
            SizeChangedEventHandler follow = (sender, e) =>
            {
                overlay.UpdateStep(0, AreaOf(contentArea));
                overlay.UpdateStep(1, AreaOf(taskbarArea));
            };
            SizeChanged += follow;
            overlay.CloseRequested += (sender, e) =>
            {
                SizeChanged -= follow;
                overlayLayer.Children.Remove(overlay);
            };
            overlayLayer.Children.Add(overlay);
        }

        private Rect AreaOf(FrameworkElement element)
        {
            return element.TransformToVisual(overlayLayer).TransformBounds(new Rect(element.RenderSize));
        }

        private void RefreshSidebar()
        {
            sidebar.ItemsSource = SidebarGroup.FromComposition(CompositionHelper.Default.Container);
        }

        private void SidebarGroup_Click(object sender, RoutedEventArgs e)
        {
            var group = (SidebarGroup)((FrameworkElement)sender).DataContext;
            if (group.Category != null)
            {
                group.Category.OnClick();
            }
        }

        /// <summary>
        /// An item opens the view mode it names for its item; a playlist without one opens in the
        /// host's playlist view.
        /// </summary>
        private void SidebarItem_Click(object sender, RoutedEventArgs e)
        {
            var item = (SidebarItem)((FrameworkElement)sender).DataContext;
            string viewMode = item.ViewMode ?? (item.ItemContext is IPlaylistViewModel ? PlaylistViewModel.ViewModeName : null);
            if (viewMode != null)
            {
                mainViewModel.TrySelectView(viewMode, item.ItemContext);
            }
        }

        private void Options_Click(object sender, RoutedEventArgs e)
        {
            new OptionDialog { Owner = this }.ShowDialog();
        }
    }
}
