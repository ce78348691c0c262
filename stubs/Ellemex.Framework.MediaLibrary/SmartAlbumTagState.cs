// Stand-in for the suite's media library, absent from the first commit: whether a smart album's
// condition includes (Active) or excludes (InActive) its files.
namespace Ellemex.Framework.MediaLibrary
{
    public enum SmartAlbumTagState
    {
        Active,
        InActive
    }
}
