// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// PlaybackError: the COM errors the plain playback engine reports: E_NOINTERFACE for an interface it does not
// offer, and the "file not found" error for a source that is not there.
using System.Runtime.InteropServices;

namespace NMPlaybackComponentLib
{
    internal static class PlaybackError
    {
        internal static COMException NoInterface()
        {
            return new COMException("The playback engine does not offer this interface.", unchecked((int)0x80004002));
        }

        internal static COMException NotFound(string path)
        {
            return new COMException("The source " + path + " is not found.", unchecked((int)0x80070002));
        }
    }
}
