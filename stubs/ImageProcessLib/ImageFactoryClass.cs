// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// ImageFactoryClass: the coclass that opens images. Creating it fails like an unregistered class.
using System.Runtime.InteropServices.ComTypes;

namespace ImageProcessLib
{
    public class ImageFactoryClass : INMImageFactory2
    {
        public ImageFactoryClass()
        {
            throw ImageProcessNotAvailable.Create();
        }

        public INMImageManager OpenJPEGImage(IStream stream, bool readOnly)
        {
            throw ImageProcessNotAvailable.Create();
        }

        public void OpenImage(string path, IStream stream, int flags, out int format, out INMImageManager image)
        {
            throw ImageProcessNotAvailable.Create();
        }
    }
}
