// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ExternalPlaylistViewModel: a playlist read from an outside player's library: its name, whether
// it is an auto playlist, and how many tracks it holds.

namespace Elnolin.Sdk.ExternalPlaylist
{
    public class ExternalPlaylistViewModel : IExternalPlaylistViewModel
    {
        public ExternalPlaylistViewModel(string playlistName, bool isAutoPlaylist, int count)
        {
            this.PlaylistName = playlistName;
            this.IsAutoPlaylist = isAutoPlaylist;
            this.Count = count;
        }

        public string PlaylistName { get; private set; }

        public bool IsAutoPlaylist { get; private set; }

        public int Count { get; private set; }
    }
}
