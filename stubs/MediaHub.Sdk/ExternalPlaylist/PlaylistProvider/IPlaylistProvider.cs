// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IPlaylistProvider: reports the playlists of an outside player. After Initialize (with the UI
// dispatcher) and Start it raises PlaylistAdded for each playlist it finds, then
// PlaylistUpdateCompleted; Stop (and Dispose) raise PlaylistRemoved for each one reported. The
// events may come on any thread.

using System;
using System.Windows.Threading;

namespace Elnolin.Sdk.ExternalPlaylist.PlaylistProvider
{
    public interface IPlaylistProvider : IDisposable
    {
        event EventHandler<PlaylistChangedEventArgs> PlaylistAdded;

        event EventHandler<PlaylistChangedEventArgs> PlaylistRemoved;

        event EventHandler<EventArgs> PlaylistUpdateCompleted;

        void Initialize(Dispatcher dispatcher);

        void Start();

        void Stop();
    }
}
