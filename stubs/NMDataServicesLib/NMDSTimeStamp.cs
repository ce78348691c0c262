// Stand-in for the native NMDataServices component's COM interop: NMDSTimeStamp, a FILETIME split into
// its low and high 32-bit halves.
namespace NMDataServicesLib
{
    public struct NMDSTimeStamp
    {
        public int lLow;
        public int lHigh;
    }
}
