// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// NMTranscoderManager: the coclass interface of the transcoder manager.
using System.Runtime.InteropServices;
namespace NMTTranscoderLib
{
    [ComImport, Guid("3B0D6F0E-8C1E-4C55-9A38-4E1A7B3F0D01"), CoClass(typeof(NMTranscoderManagerClass))]
    public interface NMTranscoderManager : INMTranscoderManager
    {
    }
}
