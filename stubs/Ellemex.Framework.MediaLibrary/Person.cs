// Stand-in for the suite's media library, absent from the first commit: a person row: a name given
// to faces, with the face that stands for the person (FKKeyFace; -1 while none has been chosen).
namespace Ellemex.Framework.MediaLibrary
{
    public class Person
    {
        public long PKPerson { get; set; }

        public string PersonName { get; set; }

        public long FKKeyFace { get; set; }
    }
}
