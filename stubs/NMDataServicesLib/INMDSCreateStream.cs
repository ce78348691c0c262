// Stand-in for the native NMDataServices component's COM interop: INMDSCreateStream, the accessor that
// opens the content of a media object as a COM stream.
using System.Runtime.InteropServices.ComTypes;

namespace NMDataServicesLib
{
    public interface INMDSCreateStream
    {
        IStream CreateStream();
    }
}
