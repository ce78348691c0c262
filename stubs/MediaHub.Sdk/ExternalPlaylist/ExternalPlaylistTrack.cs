// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ExternalPlaylistTrack: a track of an outside player's playlist: its title and where its file is.

namespace Elnolin.Sdk.ExternalPlaylist
{
    public class ExternalPlaylistTrack
    {
        public ExternalPlaylistTrack(string title, string location)
        {
            this.Title = title;
            this.Location = location;
        }

        public string Title { get; private set; }

        public string Location { get; private set; }
    }
}
