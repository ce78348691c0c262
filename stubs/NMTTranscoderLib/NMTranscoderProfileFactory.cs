// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// NMTranscoderProfileFactory: the coclass interface of the older profile factory (NMTranscoderProfileFactoryClass).
using System.Runtime.InteropServices;
namespace NMTTranscoderLib
{
    [ComImport, Guid("7C2E5B1A-3F4D-4A8E-B6C9-1D0E2F3A4B05"), CoClass(typeof(NMTranscoderProfileFactoryClass))]
    public interface NMTranscoderProfileFactory
    {
        INMTranscoderProfile CreateProfile(string profileType, object parameters);
    }
}
