// Stand-in for the suite's media library, absent from the first commit: the kinds of playlist rows.
namespace Ellemex.Framework.MediaLibrary
{
    public enum PlaylistType : short
    {
        Normal = 0,
        Album = 2,
        Playing = 3,
        MusicMarked = 4,
        PhotoVideoMarked = 5
    }
}
