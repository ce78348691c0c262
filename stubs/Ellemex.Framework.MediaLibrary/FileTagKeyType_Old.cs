// Stand-in for the suite's media library, absent from the first commit: the key types of the older
// tag rows (FileTag2.KeyType); Predefined is the plain number 0 the queries also compare with.
namespace Ellemex.Framework.MediaLibrary
{
    public static class FileTagKeyType_Old
    {
        public const int Predefined = 0;
    }
}
