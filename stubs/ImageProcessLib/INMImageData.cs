// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// INMImageData: the pixels of a rendered image in memory.

namespace ImageProcessLib
{
    public interface INMImageData
    {
    }
}
