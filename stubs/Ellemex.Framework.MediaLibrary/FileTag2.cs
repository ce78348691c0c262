// Stand-in for the suite's media library, absent from the first commit: a tag row of a file
// (PrimaryKey: the file's key), with the flags the tag parsers set once they have read the file.
namespace Ellemex.Framework.MediaLibrary
{
    public class FileTag2
    {
        public long PrimaryKey { get; set; }

        public int KeyType { get; set; }

        public string Tag { get; set; }

        public bool? IsFolderTagParsed { get; set; }

        public bool IsUserTagParsed { get; set; }
    }
}
