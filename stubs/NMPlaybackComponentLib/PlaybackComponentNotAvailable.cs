// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// The failure every engine class reports here: the playback engine is not installed, so its classes
// are not registered (REGDB_E_CLASSNOTREG). The callers treat this as any COM failure of the engine
// (BasicPlayback.StartPlayback reports PlaybackErrorCode.ComException with this HRESULT).
using System.Runtime.InteropServices;

namespace NMPlaybackComponentLib
{
    internal static class PlaybackComponentNotAvailable
    {
        internal static COMException Create()
        {
            return new COMException("The native playback component is not available.", unchecked((int)0x80040154));
        }
    }
}
