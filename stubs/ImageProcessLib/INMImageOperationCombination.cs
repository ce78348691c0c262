// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// INMImageOperationCombination: an operation made of several operations run in order.

namespace ImageProcessLib
{
    public interface INMImageOperationCombination
    {
        void AddOperation(INMImageOperation operation);
    }
}
