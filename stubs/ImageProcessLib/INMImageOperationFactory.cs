// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// INMImageOperationFactory: creates an image operation by its registered name.

namespace ImageProcessLib
{
    public interface INMImageOperationFactory
    {
        object CreateOperation(string operationName);
    }
}
