// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// MainViewModel (Elnolin.ViewModels): the host application's main view model (exported by the
// host, also as the IMainViewModel that the plug-ins ask for). It shows one view model of the main
// area at a time: TrySelectOverview / TrySelectView take the view model exported under the view
// mode (the first, when several are), leave the one shown (Deactivate), show the new one (Activate)
// with the view and the taskbar exported under that view mode ("<view mode>.Taskbar"; null when
// none is), and raise ViewModeChanged; TrySelectView also hands it the item to show. CurrentView
// and CurrentTaskbar are what the window shows, with the view model as their data context. The
// host's own media features (slideshow, publishing, upload, albums, image editing, dates, opening
// files) are not offered (NullCommand). GoToAppStoreCommand switches the main area to the App
// Store's view.

using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Elnolin.Sdk;
using Elnolin.Sdk.ViewModels;
using EvdaZa;

namespace Elnolin.ViewModels
{
    [Export]
    [Export(typeof(IMainViewModel))]
    public class MainViewModel : ViewModelBase, IMainViewModel
    {
        public event EventHandler ViewModeChanged;

        public MainViewModelBase CurrentViewModel { get; private set; }

        public MainViewModelBase CurrentContentViewModel
        {
            get { return CurrentViewModel == null ? null : CurrentViewModel.ContentViewModel; }
        }

        public FrameworkElement CurrentView { get; private set; }

        public FrameworkElement CurrentTaskbar { get; private set; }

        public bool TrySelectOverview(string viewMode)
        {
            return TrySelect(viewMode, viewModel => { });
        }

        public bool TrySelectView(string viewMode, object itemContext = null)
        {
            return TrySelect(viewMode, viewModel => viewModel.ItemContext = itemContext);
        }

        public ICommand CreateSlideshowCommand => NullCommand.Default;
        public ICommand PublishCommand => NullCommand.Default;
        public ICommand UploadCommand => NullCommand.Default;
        public ICommand CreateVirtualAlbumCommand => NullCommand.Default;
        public ICommand EditImageCommand => NullCommand.Default;
        public ICommand ChangeDateAndTimeCommand => NullCommand.Default;
        public ICommand OpenFileDialogCommand => NullCommand.Default;

        public ICommand GoToAppStoreCommand
        {
            get
            {
                return new GenericCommand { ExecuteCallback = e => TrySelectOverview("AppStore.AppStoreViewModel") };
            }
        }

        private bool TrySelect(string viewMode, Action<MainViewModelBase> prepare)
        {
            var viewModel = CompositionHelper.Default.Container.GetExports<ViewModelBase>(viewMode)
                .Select(export => export.Value).OfType<MainViewModelBase>().FirstOrDefault();
            if (viewModel == null)
            {
                return false;
            }

            prepare(viewModel);
            if (viewModel == CurrentViewModel && viewModel.ViewMode == viewMode)
            {
                return true;
            }

            if (CurrentViewModel != null)
            {
                CurrentViewModel.Deactivate();
            }

            CurrentViewModel = viewModel;
            CurrentView = ElementOf(viewMode);
            CurrentTaskbar = ElementOf(viewMode + ".Taskbar");
            viewModel.Activate(viewMode);
            ReportPropertyChanged("CurrentViewModel");
            ReportPropertyChanged("CurrentView");
            ReportPropertyChanged("CurrentTaskbar");

            var handler = ViewModeChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }

            return true;
        }

        private static FrameworkElement ElementOf(string contractName)
        {
            return CompositionHelper.Default.Container.GetExports<FrameworkElement>(contractName).Select(export => export.Value).FirstOrDefault();
        }
    }
}
