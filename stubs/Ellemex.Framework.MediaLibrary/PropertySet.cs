// Stand-in for the suite's media library, absent from the first commit: the property set a tag row's
// key type names (None: the file's own tags).
namespace Ellemex.Framework.MediaLibrary
{
    public enum PropertySet
    {
        None = 0
    }
}
