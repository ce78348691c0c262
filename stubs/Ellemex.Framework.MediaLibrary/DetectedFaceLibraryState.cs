// Stand-in for the suite's media library, absent from the first commit: face states the library
// stores (StateInternal); a face used for its person's picture counts the file for that person.
namespace Ellemex.Framework.MediaLibrary
{
    public enum DetectedFaceLibraryState
    {
        isUsedForRepresentativeImage = 6
    }
}
