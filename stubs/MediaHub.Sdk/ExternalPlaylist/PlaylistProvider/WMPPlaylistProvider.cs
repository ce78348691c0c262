// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// WMPPlaylistProvider: the playlists of Windows Media Player. They are kept in Windows Media
// Player's own library, reached only through its COM interface (WMPLib) on Windows, which is not
// here: the provider finds none; Start reports the (empty) update as completed.

using System;
using System.Windows.Threading;

namespace Elnolin.Sdk.ExternalPlaylist.PlaylistProvider
{
    public class WMPPlaylistProvider : IPlaylistProvider
    {
        public event EventHandler<PlaylistChangedEventArgs> PlaylistAdded;

        public event EventHandler<PlaylistChangedEventArgs> PlaylistRemoved;

        public event EventHandler<EventArgs> PlaylistUpdateCompleted;

        public void Initialize(Dispatcher dispatcher)
        {
        }

        public void Start()
        {
            var completed = this.PlaylistUpdateCompleted;
            if (completed != null)
                completed(this, EventArgs.Empty);
        }

        public void Stop()
        {
        }

        public void Dispose()
        {
        }
    }
}
