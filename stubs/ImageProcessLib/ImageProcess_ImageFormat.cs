// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// ImageProcess_ImageFormat: the encoded image formats.

namespace ImageProcessLib
{
    public enum ImageProcess_ImageFormat
    {
        ImageProcess_ImageFormat_Bmp,
        ImageProcess_ImageFormat_Jpeg,
    }
}
