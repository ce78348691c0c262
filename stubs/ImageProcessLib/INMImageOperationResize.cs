// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// INMImageOperationResize: the resize operation.

namespace ImageProcessLib
{
    public interface INMImageOperationResize
    {
        bool KeepAspectRatio { get; set; }
        bool CropToAspectRatio { get; set; }
        ImageProcess_ResizeMode ResizeMode { get; set; }
        tagSIZE Resolution { get; set; }
        tagRECT SourceRect { get; set; }
    }
}
