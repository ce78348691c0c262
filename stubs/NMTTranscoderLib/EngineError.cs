// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// EngineError: the COM errors the engine reports (E_INVALIDARG for an unknown item or value, E_FAIL for a
// source it cannot open).
using System.Runtime.InteropServices;
namespace NMTTranscoderLib
{
    internal static class EngineError
    {
        internal static COMException InvalidArgument(string message)
        {
            return new COMException(message, unchecked((int)0x80070057));
        }

        internal static COMException Failed(string message)
        {
            return new COMException(message, unchecked((int)0x80004005));
        }
    }
}
