// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// LibraryOptionsViewModel (Elnolin.ViewModels): the library page of the host's options (exported
// by the host); WatchedFolders are the folders the user has the library watch, as the host's page
// lists them (none until it adds them).

using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

namespace Elnolin.ViewModels
{
    [Export]
    public class LibraryOptionsViewModel
    {
        private readonly ObservableCollection<WatchedFolderViewModel> watchedFolders = new ObservableCollection<WatchedFolderViewModel>();

        public ObservableCollection<WatchedFolderViewModel> WatchedFolders
        {
            get { return watchedFolders; }
        }
    }
}
