// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// LibraryOptionsViewModel (Elnolin.ViewModels): the library page of the host's options (exported
// by the host, also as the ILibraryOptionsViewModel that the plug-ins ask for). WatchedFolders are
// the folders the local library indexes (its IndexedFolders), then those added on the page and not
// yet applied. TryAddFolder takes a folder that no watched folder holds yet; Apply adds the page's
// new folders to the library, each on its drive, and has the library's indexed folders scanned
// (MediaLibraryIndexingManager); Revert drops them and reads the library's list again. The "hide
// offline files" option is the base page's.

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.MediaLibrary.FolderManagement;
using Ellemex.Framework.MediaLibrary.Helper;
using Elnolin.IndexingManager;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.ViewModels
{
    [Export]
    [Export(typeof(ILibraryOptionsViewModel))]
    public class LibraryOptionsViewModel : LibraryOptionsViewModelBase, ILibraryOptionsViewModel
    {
        private readonly ObservableCollection<WatchedFolderViewModel> watchedFolders = new ObservableCollection<WatchedFolderViewModel>();
        private readonly List<IndexedFolder> addedFolders = new List<IndexedFolder>();

        public LibraryOptionsViewModel()
        {
            Revert();
        }

        public ObservableCollection<WatchedFolderViewModel> WatchedFolders
        {
            get { return watchedFolders; }
        }

        public bool TryAddFolder(string folder)
        {
            string path = Path.GetFullPath(folder);
            if (watchedFolders.Any(item => IsInFolder(path, item.IndexedFolder.FolderPath)))
            {
                return false;
            }

            var indexedFolder = new IndexedFolder { FolderPath = path };
            addedFolders.Add(indexedFolder);
            watchedFolders.Add(new WatchedFolderViewModel(indexedFolder));
            return true;
        }

        public override void Apply()
        {
            base.Apply();
            var added = addedFolders.ToList();
            addedFolders.Clear();
            MediaLibraries.LocalLibrary.Invoke(library =>
            {
                foreach (var folder in added)
                {
                    folder.Drive = library.FindConnectedDrive(LibraryPathHelper.GetDriveNamePart(new Uri(folder.FolderPath)));
                    library.IndexedFolders.Add(folder);
                }

                library.IndexedFolders.SaveChanges(true);
            });
            if (added.Any())
            {
                MediaLibraryIndexingManager.Instance.StartScanning();
            }
        }

        public override void Revert()
        {
            base.Revert();
            addedFolders.Clear();
            watchedFolders.Clear();
            foreach (var folder in MediaLibraries.LocalLibrary.Invoke(library => library.IndexedFolders.ToList()))
            {
                watchedFolders.Add(new WatchedFolderViewModel(folder));
            }
        }

        /// <summary>
        /// Whether the path is the folder or lies below it.
        /// </summary>
        private static bool IsInFolder(string path, string folder)
        {
            char[] separators = { '\\', '/' };
            return (path.TrimEnd(separators) + Path.DirectorySeparatorChar).StartsWith(folder.TrimEnd(separators) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }
    }
}
