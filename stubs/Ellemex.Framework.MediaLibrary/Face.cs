// Stand-in for the suite's media library, absent from the first commit: a face row: a face found
// (or drawn by the user) on a file, named by the Guid of its crop image and face record, with its
// place on the photo ("x,y,w,h") and its state (FaceStateInternal).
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
    }
}
