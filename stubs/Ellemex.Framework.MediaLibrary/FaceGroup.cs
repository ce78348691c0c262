// Stand-in for the suite's media library, absent from the first commit: a face group row: a named
// group of persons (FaceGroupPerson rows), with the sorting the user last chose for it.
namespace Ellemex.Framework.MediaLibrary
{
    public class FaceGroup
    {
        public long PKGroup { get; set; }

        public string GroupName { get; set; }

        public int FaceGroupSortingMode { get; set; }
    }
}
