// Stand-in for the suite's media library, absent from the first commit: the error states stored in a
// file row's byte column (Normal is the state of a file read without error).
namespace Ellemex.Framework.MediaLibrary
{
    public static class ErrorState
    {
        public const byte Normal = 0;
    }
}
