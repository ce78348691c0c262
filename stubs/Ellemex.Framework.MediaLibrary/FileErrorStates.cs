// Stand-in for the suite's media library, absent from the first commit: the error states of a file row,
// stored as a byte.
namespace Ellemex.Framework.MediaLibrary
{
    public enum FileErrorStates : byte
    {
        NoError = 0
    }
}
