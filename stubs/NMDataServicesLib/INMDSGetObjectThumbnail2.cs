// Stand-in for the native NMDataServices component's COM interop: INMDSGetObjectThumbnail2, an accessor interface
// that SmmBasics names as a key of its accessor map; it gives the thumbnail of an object as a stream.
using System.Runtime.InteropServices.ComTypes;

namespace NMDataServicesLib
{
    public interface INMDSGetObjectThumbnail2
    {
        IStream GetThumbnailStream(string format, int size, uint flags);
    }
}
