// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// INMImageFactory: opens an image from a COM stream.
using System.Runtime.InteropServices.ComTypes;

namespace ImageProcessLib
{
    public interface INMImageFactory
    {
        INMImageManager OpenJPEGImage(IStream stream, bool readOnly);
    }
}
