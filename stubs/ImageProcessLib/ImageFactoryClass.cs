// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// ImageFactoryClass: the coclass that opens images (any format System.Drawing decodes) from a path or
// a COM stream, read at once; a source that is no image throws its decoding error.
using System.IO;
using System.Runtime.InteropServices.ComTypes;

namespace ImageProcessLib
{
    public class ImageFactoryClass : INMImageFactory2
    {
        public INMImageManager OpenJPEGImage(IStream stream, bool readOnly)
        {
            return new NMImageManager(ComStream.ReadToEnd(stream));
        }

        /// <summary>
        /// Opens the file at the path, or else the stream; format is the image's
        /// ImageProcess_ImageFormat.
        /// </summary>
        public void OpenImage(string path, IStream stream, int flags, out int format, out INMImageManager image)
        {
            image = new NMImageManager(path != null ? File.ReadAllBytes(path) : ComStream.ReadToEnd(stream));
            format = (int)image.RawFormat;
        }
    }
}
