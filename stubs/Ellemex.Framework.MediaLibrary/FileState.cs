// Stand-in for the suite's media library, absent from the first commit: the content state of a file row.
namespace Ellemex.Framework.MediaLibrary
{
    public enum FileState
    {
        ValidContent
    }
}
