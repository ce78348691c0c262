// Stand-in for the suite's media library, absent from the first commit: a playlist row.
namespace Ellemex.Framework.MediaLibrary
{
    public class Playlist
    {
        public long PKPlaylist { get; set; }

        public short TypeAsNumber { get; set; }

        public string Name { get; set; }

        public int SortingMode { get; set; }

        public PlaylistType PlaylistType
        {
            get { return (PlaylistType)TypeAsNumber; }
        }
    }
}
