// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// ImageProcess_PixelFormat: the pixel layouts of image data in memory.

namespace ImageProcessLib
{
    public enum ImageProcess_PixelFormat
    {
        ImageProcess_PixelFormat_32bppBGRa,
        ipfBGRX,
    }
}
