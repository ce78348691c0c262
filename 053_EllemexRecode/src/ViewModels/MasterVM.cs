using System.Windows;
using System.Windows.Controls;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// The view model of the main window: which view (home, a job list, a playback) it shows, the
    /// job and playback being worked on, and the window-wide states (wait indicator, closing).
    /// </summary>
    public class MasterVM : ViewModelBase
    {
        private MainVMBase _currentViewModel;
        private bool _enableMainView = true;
        private bool _showWaitIndicator;

        /// <summary>
        /// The name of the view shown (see MainViewMode).
        /// </summary>
        public string ViewMode { get; private set; }

        public MainVMBase CurrentViewModel
        {
            get { return _currentViewModel; }
            private set
            {
                _currentViewModel = value;
                ReportPropertyChanged("CurrentViewModel");
            }
        }

        /// <summary>
        /// The job being edited in a job list.
        /// </summary>
        public JobVMBase CurrentJobViewModel { get; set; }

        /// <summary>
        /// The playback view model that is active (null when no preview is shown).
        /// </summary>
        public MasterPlaybackVM CurrentPlaybackViewModel { get; set; }

        public GenericPlaybackController ActivePlaybackController { get; set; }

        public bool EnableMainView
        {
            get { return _enableMainView; }
            set
            {
                _enableMainView = value;
                ReportPropertyChanged("EnableMainView");
            }
        }

        public bool ShowWaitIndicator
        {
            get { return _showWaitIndicator; }
            set
            {
                _showWaitIndicator = value;
                ReportPropertyChanged("ShowWaitIndicator");
            }
        }

        public bool IsAppClosing { get; private set; }

        /// <summary>
        /// Whether the getting started application is there to be run.
        /// </summary>
        public bool IsGetStartedAllowed
        {
            get { return GettingStartedAppHelper.IsAvailable; }
        }

        /// <summary>
        /// Shows the view of the mode (see Locator.GetView) with its view model, unless the view
        /// model shown now refuses to be left. True when the view was changed.
        /// </summary>
        public bool TrySelectView(string mode)
        {
            var viewModel = Locator.Instance.GetViewModel(mode);
            var view = Locator.Instance.GetView(mode);
            if (viewModel == null || view == null)
            {
                return false;
            }
            if (CurrentViewModel != null && CurrentViewModel != viewModel)
            {
                if (!CurrentViewModel.CanLeave())
                {
                    return false;
                }
                CurrentViewModel.IsActive = false;
            }

            view.DataContext = viewModel;
            PlaceView(view);

            ViewMode = mode;
            CurrentViewModel = viewModel;
            viewModel.IsActive = true;
            ReportPropertyChanged("ViewMode");
            return true;
        }

        /// <summary>
        /// The overlay state changed; the main window has no home button that follows it.
        /// </summary>
        public void EnableOrDisableHomeButton()
        {
        }

        /// <summary>
        /// The main window is loaded: the view selected at start-up, before the window existed, is
        /// placed in it, and the saved job stack comes back.
        /// </summary>
        public void OnAppLoaded()
        {
            if (ViewMode != null)
            {
                PlaceView(Locator.Instance.GetView(ViewMode));
            }
            JobStack.Load();
            JobStack.InitLogging();
        }

        public void OnAppClosing()
        {
            IsAppClosing = true;
            if (CurrentViewModel != null)
            {
                CurrentViewModel.OnAppClosing();
            }
            JobStack.Save();
        }

        /// <summary>
        /// Profiles or devices changed: the job list shown reads its devices and profiles again.
        /// </summary>
        public void RefreshJobPresenter()
        {
            var jobListViewModel = CurrentViewModel as JobListVMBase;
            if (jobListViewModel != null)
            {
                jobListViewModel.RefreshJobViewModel();
            }
        }

        /// <summary>
        /// Shows the view in the main window's content grid; without a main window yet, nothing is
        /// placed (OnAppLoaded places it).
        /// </summary>
        private static void PlaceView(FrameworkElement view)
        {
            var mainWindow = Application.Current.MainWindow as MainWindow;
            var host = mainWindow != null ? mainWindow.MainContentGrid as Panel : null;
            if (host == null)
            {
                return;
            }
            var oldParent = view.Parent as Panel;
            if (oldParent != null && oldParent != host)
            {
                oldParent.Children.Remove(view);
            }
            host.Children.Clear();
            host.Children.Add(view);
        }
    }
}
