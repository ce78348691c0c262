// Stand-in for the suite's media library, absent from the first commit: what is still to be written
// for a file after its content changed.
namespace Ellemex.Framework.MediaLibrary
{
    public enum FileStates
    {
        NoAdditionalFilesToWrite
    }
}
