// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ExternalPlaylistViewModel: a playlist read from an outside player's library: its name, whether
// it is an auto playlist, and how many tracks it holds. OnActivated is called when the playlist is
// opened; the tracks come with the playlist from its provider, so there is nothing more to load,
// and its name and count do not change afterwards (PropertyChanged is not raised).

using Elnolin.Sdk.ViewModels;

using System.ComponentModel;

namespace Elnolin.Sdk.ExternalPlaylist
{
    public class ExternalPlaylistViewModel : IExternalPlaylistViewModel, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnActivated()
        {
        }

        public ExternalPlaylistViewModel(string playlistName, bool isAutoPlaylist, int count)
        {
            this.PlaylistName = playlistName;
            this.IsAutoPlaylist = isAutoPlaylist;
            this.Count = count;
        }

        public string PlaylistName { get; private set; }

        /// <summary>
        /// An outside player's playlist is an ordinary one.
        /// </summary>
        public PlaylistKind PlaylistKind
        {
            get { return PlaylistKind.Normal; }
        }

        public bool IsAutoPlaylist { get; private set; }

        public int Count { get; private set; }
    }
}
