// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// INMImageFactory2: opens an image from a path or a COM stream and tells its format.
using System.Runtime.InteropServices.ComTypes;

namespace ImageProcessLib
{
    public interface INMImageFactory2 : INMImageFactory
    {
        void OpenImage(string path, IStream stream, int flags, out int format, out INMImageManager image);
    }
}
