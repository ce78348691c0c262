// Stand-in for the suite's media library, absent from the first commit: what a smart album's
// condition refers to.
namespace Ellemex.Framework.MediaLibrary
{
    public enum SmartAlbumTagType
    {
        Tag,
        IndirectTag,
        Person
    }
}
