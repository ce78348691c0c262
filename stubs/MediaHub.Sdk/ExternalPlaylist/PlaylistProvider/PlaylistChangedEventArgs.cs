// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// PlaylistChangedEventArgs: the playlist that a playlist provider added or removed.

using System;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Sdk.ExternalPlaylist.PlaylistProvider
{
    public class PlaylistChangedEventArgs : EventArgs
    {
        public PlaylistChangedEventArgs(IPlaylistViewModel playlist)
        {
            this.Playlist = playlist;
        }

        public IPlaylistViewModel Playlist { get; private set; }
    }
}
