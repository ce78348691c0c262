// Stand-in for the suite's media library, absent from the first commit: the sub-kind of a tag.
namespace Ellemex.Framework.MediaLibrary
{
    public enum SubKind
    {
        Unknown = 0
    }
}
