// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IMainViewModel: the host's main window view model, exported by the host. TrySelectOverview
// shows the view model exported under the given view mode (ExportViewModelAttribute) and tells
// whether one was found. CurrentViewModel is the view model shown; ViewModeChanged fires when
// another is shown.

using System;

namespace Elnolin.Sdk.ViewModels
{
    public interface IMainViewModel
    {
        event EventHandler ViewModeChanged;

        MainViewModelBase CurrentViewModel { get; }

        bool TrySelectOverview(string viewMode);
    }
}
