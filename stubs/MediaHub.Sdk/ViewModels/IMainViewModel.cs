// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IMainViewModel: the host's main window view model, exported by the host. TrySelectOverview
// shows the view model exported under the given view mode (ExportViewModelAttribute) and tells
// whether one was found; TrySelectView does the same for a view, optionally on an item.
// CurrentViewModel is the view model shown; ViewModeChanged fires when another is shown. Its
// commands work on the current view's selection (slideshow, publish, upload, album, image editing,
// date and time, open files).

using System;
using System.Windows.Input;

namespace Elnolin.Sdk.ViewModels
{
    public interface IMainViewModel
    {
        event EventHandler ViewModeChanged;

        MainViewModelBase CurrentViewModel { get; }

        bool TrySelectOverview(string viewMode);

        /// <summary>
        /// Shows the view exported under the view mode, for the given item (null: none); tells
        /// whether one was found.
        /// </summary>
        bool TrySelectView(string viewMode, object itemContext = null);

        /// <summary>
        /// The view model shown inside the current one's area.
        /// </summary>
        MainViewModelBase CurrentContentViewModel { get; }

        ICommand CreateSlideshowCommand { get; }

        ICommand PublishCommand { get; }

        ICommand UploadCommand { get; }

        ICommand CreateVirtualAlbumCommand { get; }

        ICommand EditImageCommand { get; }

        ICommand ChangeDateAndTimeCommand { get; }

        ICommand OpenFileDialogCommand { get; }
    }
}
