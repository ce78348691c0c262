// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// INMImageOption: the export options of an image.

namespace ImageProcessLib
{
    public interface INMImageOption
    {
        double JPEGQuality { get; set; }
        bool AllowExifDataTransfer { get; set; }
    }
}
