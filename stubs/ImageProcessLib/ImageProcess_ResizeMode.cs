// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// ImageProcess_ResizeMode: how a resize fits the image to the target size.

namespace ImageProcessLib
{
    public enum ImageProcess_ResizeMode
    {
        ImageProcess_ResizeMode_Crop,
        ImageProcess_ResizeMode_MaximumSize,
        ImageProcess_ResizeMode_MixAndScale,
    }
}
