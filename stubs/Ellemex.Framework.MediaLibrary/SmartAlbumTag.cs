// Stand-in for the suite's media library, absent from the first commit: a tag or person condition
// of a smart album; FKTagorPerson below zero means the condition names its tag or person only
// (TagName).
namespace Ellemex.Framework.MediaLibrary
{
    public class SmartAlbumTag
    {
        public long FKSmartAlbum { get; set; }

        public long FKTagorPerson { get; set; }

        public string TagName { get; set; }

        public int TagType { get; set; }

        public int TagState { get; set; }
    }
}
