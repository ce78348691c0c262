// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// The failure every native imaging class reports here: the component is not installed, so the class is
// not registered (REGDB_E_CLASSNOTREG), which the callers already treat as a missing component (a COM
// failure: ImageManager stays invalid, ThumbnailImageManager gives no thumbnail).
using System.Runtime.InteropServices;

namespace ImageProcessLib
{
    internal static class ImageProcessNotAvailable
    {
        internal static COMException Create()
        {
            return new COMException("The native image processing component is not available.", unchecked((int)0x80040154));
        }
    }
}
