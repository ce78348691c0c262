// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// NMHardwareAccelerationEnumeratorClass: the hardware encoder list coclass. Creating it fails like an unregistered class.
namespace NMTTranscoderLib
{
    public class NMHardwareAccelerationEnumeratorClass : NMHardwareAccelerationEnumerator
    {
        public NMHardwareAccelerationEnumeratorClass()
        {
            throw TranscoderNotAvailable.Create();
        }

        public int Count
        {
            get { throw TranscoderNotAvailable.Create(); }
        }

        public string get_TypeByIndex(int index)
        {
            throw TranscoderNotAvailable.Create();
        }

        public bool get_IsSupported(string type)
        {
            throw TranscoderNotAvailable.Create();
        }
    }
}
