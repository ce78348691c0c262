// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// TranscoderNotAvailable: the failure every engine class reports here: the transcoder is not installed, so its classes are not
// registered (REGDB_E_CLASSNOTREG). The callers already treat this as any COM failure of the engine (the
// import and analysis tasks fail, the profile factories give null).
using System.Runtime.InteropServices;
namespace NMTTranscoderLib
{
    internal static class TranscoderNotAvailable
    {
        internal static COMException Create()
        {
            return new COMException("The native transcoder is not available.", unchecked((int)0x80040154));
        }
    }
}
