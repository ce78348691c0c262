// Stand-in for the suite's media library, absent from the first commit: a row that puts a person
// into a face group.
namespace Ellemex.Framework.MediaLibrary
{
    public class FaceGroupPerson
    {
        public long FKGroup { get; set; }

        public long FKPerson { get; set; }
    }
}
