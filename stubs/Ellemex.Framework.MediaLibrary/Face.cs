// Stand-in for the suite's media library, absent from the first commit: a face row: a face found
// (or drawn by the user) on a file, named by the Guid of its crop image and face record, with its
// place on the photo ("x,y,w,h") and its state (FaceStateInternal), the person it is given to and
// the face it was matched with (-1: none) with the score of that match.
namespace Ellemex.Framework.MediaLibrary
{
    public class Face
    {
        public long PKFace { get; set; }

        public string Guid { get; set; }

        public long FKFile { get; set; }

        public int StateInternal { get; set; }

        public bool? IsManual { get; set; }

        public bool? IsIgnored { get; set; }

        public string Location { get; set; }

        public long FKPerson { get; set; } = -1;

        public long FKMatchingFace { get; set; } = -1;

        public double MatchingScore { get; set; }

        public FaceState State
        {
            get { return (FaceState)StateInternal; }
        }

        public static Face GetFace(Entities entities, long pkFace)
        {
            return System.Linq.Queryable.FirstOrDefault(entities.Face, face => face.PKFace == pkFace);
        }
    }
}
