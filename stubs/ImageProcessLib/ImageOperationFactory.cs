// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// ImageOperationFactory: the coclass interface of ImageOperationFactoryClass, the name callers declare it by.

namespace ImageProcessLib
{
    public interface ImageOperationFactory : INMImageOperationFactory
    {
    }
}
