// Stand-in for the suite's media library, absent from the first commit: the bits kept in a file
// row's StateInternal (FaceDetected: the face scanner has looked at the photo).
namespace Ellemex.Framework.MediaLibrary
{
    public enum SpecialState
    {
        FaceDetected = 1
    }
}
