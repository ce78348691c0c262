// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// ImageOperationFactoryClass: the coclass that creates image operations by their registered names
// (resize, orientation, combination); a name it does not know gives null.

namespace ImageProcessLib
{
    public class ImageOperationFactoryClass : ImageOperationFactory
    {
        public object CreateOperation(string operationName)
        {
            if (operationName == "Image.Operation.Resize.{CAED5A4E-31D8-4c35-AB97-857102300D2C}")
                return new NMImageOperationResize();
            if (operationName == "Image.Operation.Orientation.{B3EC005C-959C-4cca-9048-592F02F82D0E}")
                return new NMImageOperationOrientation();
            if (operationName == "Image.Operation.Combination.{EDF3BACA-B427-4b78-BC7B-408814E6AF2D}")
                return new NMImageOperationCombination();
            return null;
        }
    }
}
