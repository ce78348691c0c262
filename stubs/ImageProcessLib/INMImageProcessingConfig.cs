// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// INMImageProcessingConfig: behaviour flags of the image factory.

namespace ImageProcessLib
{
    public interface INMImageProcessingConfig
    {
        int BehaviorFlags { get; set; }
    }
}
