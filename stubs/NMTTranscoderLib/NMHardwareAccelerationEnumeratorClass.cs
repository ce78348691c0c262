// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// NMHardwareAccelerationEnumeratorClass: the hardware encoders of the plain engine: it encodes with none, so the
// list is empty.
namespace NMTTranscoderLib
{
    public class NMHardwareAccelerationEnumeratorClass : NMHardwareAccelerationEnumerator
    {
        public int Count
        {
            get { return 0; }
        }

        public string get_TypeByIndex(int index)
        {
            throw EngineError.InvalidArgument("There is no hardware encoder " + index + ".");
        }

        public bool get_IsSupported(string type)
        {
            return false;
        }
    }
}
