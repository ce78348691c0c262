// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ExternalPlaylistViewModel: a playlist read from an outside player's library: its name, whether
// it is an auto playlist, how many tracks it holds and, once opened, the tracks. OnActivated is
// called when the playlist is opened: the tracks are read afresh from the player's files on a
// worker thread, and Tracks and Count report the change (PropertyChanged, on that thread).

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Sdk.ExternalPlaylist
{
    public class ExternalPlaylistViewModel : IExternalPlaylistViewModel, INotifyPropertyChanged
    {
        private readonly Func<IList<ExternalPlaylistTrack>> readTracks;

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnActivated()
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                var tracks = this.readTracks();
                this.Tracks = tracks;
                this.Count = tracks.Count;
                this.ReportPropertyChanged("Tracks");
                this.ReportPropertyChanged("Count");
            });
        }

        public ExternalPlaylistViewModel(string playlistName, bool isAutoPlaylist, int count, Func<IList<ExternalPlaylistTrack>> readTracks)
        {
            this.PlaylistName = playlistName;
            this.IsAutoPlaylist = isAutoPlaylist;
            this.Count = count;
            this.readTracks = readTracks;
            this.Tracks = new ExternalPlaylistTrack[0];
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

        /// <summary>
        /// The tracks, in the playlist's order; empty until the playlist is opened.
        /// </summary>
        public IList<ExternalPlaylistTrack> Tracks { get; private set; }

        private void ReportPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
