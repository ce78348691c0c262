// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// NMHardwareAccelerationEnumerator: the coclass interface that lists the hardware encoders.
using System.Runtime.InteropServices;
namespace NMTTranscoderLib
{
    [ComImport, Guid("3B0D6F0E-8C1E-4C55-9A38-4E1A7B3F0D04"), CoClass(typeof(NMHardwareAccelerationEnumeratorClass))]
    public interface NMHardwareAccelerationEnumerator
    {
        int Count { get; }
        string get_TypeByIndex(int index);
        bool get_IsSupported(string type);
    }
}
