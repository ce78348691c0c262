// Stand-in for the suite's media library, absent from the first commit: the kinds of content a library
// upgrade brings up to date.
namespace Ellemex.Framework.MediaLibrary
{
    public enum UpgradeContent
    {
        Thumbnail,
        Tag,
        TimeSource
    }
}
