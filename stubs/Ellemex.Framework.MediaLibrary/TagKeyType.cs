// Stand-in for the suite's media library, absent from the first commit: the kind of a tag index
// row (FileTag2.KeyType).
namespace Ellemex.MediaLibrary
{
    public enum TagKeyType
    {
        NormalTag = 1
    }
}
