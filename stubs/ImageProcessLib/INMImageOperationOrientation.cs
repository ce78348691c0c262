// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// INMImageOperationOrientation: the orientation operation.

namespace ImageProcessLib
{
    public interface INMImageOperationOrientation
    {
        bool AutoOrientation { get; set; }
        bool Lossless { get; set; }
    }
}
