// Stand-in for the suite's media library, absent from the first commit: a row linking a file to a
// playlist.
namespace Ellemex.Framework.MediaLibrary
{
    public class PlaylistFile
    {
        public long FKPlaylist { get; set; }

        public long FKFile { get; set; }
    }
}
