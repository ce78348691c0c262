// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// WatchedFolderViewModel (Elnolin.ViewModels): an entry of LibraryOptionsViewModel.WatchedFolders,
// the indexed folder it shows.

using Ellemex.Framework.MediaLibrary.FolderManagement;

namespace Elnolin.ViewModels
{
    public class WatchedFolderViewModel
    {
        public WatchedFolderViewModel(IndexedFolder indexedFolder)
        {
            IndexedFolder = indexedFolder;
        }

        public IndexedFolder IndexedFolder { get; private set; }
    }
}
