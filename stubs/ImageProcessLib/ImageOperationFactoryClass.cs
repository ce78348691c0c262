// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// ImageOperationFactoryClass: the coclass that creates image operations by their registered names.
// Creating it fails like an unregistered class.

namespace ImageProcessLib
{
    public class ImageOperationFactoryClass : ImageOperationFactory
    {
        public ImageOperationFactoryClass()
        {
            throw ImageProcessNotAvailable.Create();
        }

        public object CreateOperation(string operationName)
        {
            throw ImageProcessNotAvailable.Create();
        }
    }
}
