// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// LibraryOptionsViewModelBase: the base of the library options page. The "show external
// playlists" option is edited on two pages at once (the library tab and an extension such as the
// External Playlist plug-in's); each page reports its unapplied change through
// ExternalPlaylistVisibleInExternalTabChanged, and every page keeps in step through the static
// AreExternalPlaylistsVisibleChanged event.
// The "hide offline files" option: HideOfflineFiles is the page's value, HideOfflineFilesState the
// stored one; Apply stores a changed value (SaveHideOfflineFilesState), Revert takes the stored one
// back. IsMiniHubOptions / IsMiniHub tell the MiniHub's own page.

using System;

namespace Elnolin.Sdk.ViewModels
{
    public abstract class LibraryOptionsViewModelBase : ViewModelBase, IOptionsDialog
    {
        private bool hideOfflineFiles;

        public bool HideOfflineFiles
        {
            get { return hideOfflineFiles; }
            set
            {
                if (hideOfflineFiles != value)
                {
                    hideOfflineFiles = value;
                    ReportPropertyChanged("HideOfflineFiles");
                }
            }
        }

        public bool IsMiniHubOptions { get; set; }

        protected virtual bool HideOfflineFilesState
        {
            get { return Properties.CommonSettings.Instance.HideOfflineFiles; }
        }

        protected virtual bool IsMiniHub
        {
            get { return false; }
        }

        protected virtual void SaveHideOfflineFilesState()
        {
            Properties.CommonSettings.Instance.HideOfflineFiles = HideOfflineFiles;
        }

        public virtual void Apply()
        {
            if (HideOfflineFiles != HideOfflineFilesState)
            {
                SaveHideOfflineFilesState();
            }
        }

        public virtual void Revert()
        {
            HideOfflineFiles = HideOfflineFilesState;
        }

        public static event EventHandler<ExternalPlaylistsVisibleChangedEventArgs> AreExternalPlaylistsVisibleChanged;

        public static void ExternalPlaylistVisibleInExternalTabChanged(bool value)
        {
            var handler = AreExternalPlaylistsVisibleChanged;
            if (handler != null)
            {
                handler(null, new ExternalPlaylistsVisibleChangedEventArgs(value));
            }
        }
    }
}
