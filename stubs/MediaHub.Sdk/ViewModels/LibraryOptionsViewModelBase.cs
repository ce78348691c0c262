// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// LibraryOptionsViewModelBase: the base of the library options page. The "show external
// playlists" option is edited on two pages at once (the library tab and an extension such as the
// External Playlist plug-in's); each page reports its unapplied change through
// ExternalPlaylistVisibleInExternalTabChanged, and every page keeps in step through the static
// AreExternalPlaylistsVisibleChanged event.

using System;

namespace Elnolin.Sdk.ViewModels
{
    public abstract class LibraryOptionsViewModelBase
    {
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
