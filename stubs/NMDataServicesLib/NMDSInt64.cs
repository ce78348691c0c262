// Stand-in for the native NMDataServices component's COM interop: NMDSInt64, a 64-bit number split into
// its low and high 32-bit halves.
namespace NMDataServicesLib
{
    public struct NMDSInt64
    {
        public int lLow;
        public int lHigh;
    }
}
