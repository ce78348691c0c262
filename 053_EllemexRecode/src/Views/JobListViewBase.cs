/*
 * Shows the view model's active overlay inside the "OverlayView" control, and tells a file job
 * list when its view is loaded or unloaded and when its import progress has started. Each data
 * context change moves the OverlayIsActive and OverlayType change subscriptions from the old view
 * model to the new one, then redraws the overlay at once. Loaded and Unloaded attach and detach
 * the import-state handler as a pair.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.ViewModels;
using Ellemex.Recode.Views.Overlays;

namespace Ellemex.Recode.Views
{
    /// <summary>
    /// Base of the job list views. The view model is the data context; while the view model has an
    /// overlay up (OverlayIsActive, OverlayType), the overlay's view fills the control named
    /// "OverlayView". A file job list learns when its view is shown (its import waits for it) and
    /// when the import progress is shown: at once, as the view plays no animation.
    /// </summary>
    public class JobListViewBase<TVM> : UserControl where TVM : JobListVMBase
    {
        /// <summary>
        /// The view model being watched, kept because ViewModel already returns the new data
        /// context by the time the old subscriptions must be removed from the old one.
        /// </summary>
        private TVM _viewModel;

        public JobListViewBase()
        {
            DataContextChanged += OnDataContextChanged;
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        public TVM ViewModel
        {
            get { return DataContext as TVM; }
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The descriptors are looked up on MainVMBase's properties; RemoveValueChanged only
            // detaches a handler added earlier with the same component and handler.
            var overlayIsActive = DependencyPropertyDescriptor.FromProperty(MainVMBase.OverlayIsActiveProperty, typeof(MainVMBase));
            var overlayType = DependencyPropertyDescriptor.FromProperty(MainVMBase.OverlayTypeProperty, typeof(MainVMBase));
            if (_viewModel != null)
            {
                overlayIsActive.RemoveValueChanged(_viewModel, OnOverlayChanged);
                overlayType.RemoveValueChanged(_viewModel, OnOverlayChanged);
            }
            _viewModel = ViewModel;
            if (_viewModel != null)
            {
                overlayIsActive.AddValueChanged(_viewModel, OnOverlayChanged);
                overlayType.AddValueChanged(_viewModel, OnOverlayChanged);
            }
            // This also runs when the new data context is not a TVM: with _viewModel null, the
            // host is collapsed and any old overlay is cleared.
            OnOverlayChanged(this, EventArgs.Empty);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var fileJobList = ViewModel as TranscodeFileJobListVM;
            if (fileJobList != null)
            {
                fileJobList.ImportStateChange += OnImportStateChange;
                // This is called before CheckForRunningImport, so the view model already knows the
                // view is shown when it checks for an import in progress.
                fileJobList.JobsViewInitialized(true);
                fileJobList.CheckForRunningImport();
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            var fileJobList = ViewModel as TranscodeFileJobListVM;
            if (fileJobList != null)
            {
                fileJobList.ImportStateChange -= OnImportStateChange;
                fileJobList.JobsViewInitialized(false);
            }
        }

        private void OnImportStateChange(object sender, EventArgsProgressState e)
        {
            var fileJobList = sender as TranscodeFileJobListVM;
            if (fileJobList != null && e.State == ProgressState.Started)
            {
                // This is queued on the dispatcher rather than called directly, so the view model
                // hears of it only after the current state-change handling has returned.
                Dispatcher.BeginInvoke(new Action(fileJobList.ImportProgressAnimationCompleted));
            }
        }

        private void OnOverlayChanged(object sender, EventArgs e)
        {
            // A view that has no control named "OverlayView" ignores all overlay changes.
            var host = FindName("OverlayView") as Control;
            if (host == null)
            {
                return;
            }
            // An overlay that is inactive, or whose type has no view, gives null, and the host is
            // emptied and collapsed.
            Type overlayViewType = _viewModel != null && _viewModel.OverlayIsActive ? OverlayViewType(_viewModel.OverlayType) : null;
            if (overlayViewType == null)
            {
                host.Template = null;
                host.Visibility = Visibility.Collapsed;
                return;
            }
            host.DataContext = _viewModel;
            // A new template is built on each change, so WPF creates a fresh instance of the
            // overlay view, which takes _viewModel from the host as its data context.
            host.Template = new ControlTemplate(typeof(Control)) { VisualTree = new FrameworkElementFactory(overlayViewType) };
            host.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Any overlay type not listed here, null included, gives null.
        /// </summary>
        private static Type OverlayViewType(string overlayType)
        {
            switch (overlayType)
            {
                case MainViewMode.RipDvdCustomOverlay:
                    return typeof(RipDvdCustomOverlayView);
                case MainViewMode.RipDvdEntireDiscOverlay:
                    return typeof(RipDvdEntireDiscOverlayView);
                case MainViewMode.RipDvdMainMovieOverlay:
                    return typeof(RipDvdMainMovieOverlayView);
                case MainViewMode.RipDvdSeveralMainMoviesOverlay:
                    return typeof(RipDvdSeveralMainMoviesOverlayView);
                case "MainViewMode.RipBdOverlay":
                    return typeof(RipBbOverlayView);
                case "MainViewMode.TranscodingOverlay":
                    return typeof(TranscodingOverlayView);
                default:
                    return null;
            }
        }
    }
}
