// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// INMImageOperation: one image operation.

namespace ImageProcessLib
{
    public interface INMImageOperation
    {
    }
}
