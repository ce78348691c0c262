// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// NMImageData: the image data a direct preview or export hands out; the callers pass it on and read
// no pixels from it, so it holds none.

namespace ImageProcessLib
{
    public class NMImageData : INMImageData
    {
    }
}
