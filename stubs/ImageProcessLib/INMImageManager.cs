// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// INMImageManager: one opened image with its operation list, previews and exports.
using System.Runtime.InteropServices.ComTypes;

namespace ImageProcessLib
{
    public interface INMImageManager
    {
        ImageProcess_ImageFormat RawFormat { get; }
        tagSIZE ImageResolution { get; }
        INMImageOperationList OperationList { get; }
        INMImageOption Option { get; }
        void CreateThumbnail(ImageProcess_ImageFormat format, tagSIZE size, int flags, int reserved1, int reserved2, IStream target);
        void Preview(INMImageOperation operation, ImageProcess_ImageFormat format, tagSIZE size, IStream target);
        INMImageData PreviewDirect(INMImageOperation operation, ImageProcess_PixelFormat pixelFormat, tagSIZE size);
        void ExportTo(ImageProcess_ImageFormat format, IStream target);
        INMImageData ExportDirect(ImageProcess_PixelFormat pixelFormat);
    }
}
