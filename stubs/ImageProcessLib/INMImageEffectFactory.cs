// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// INMImageEffectFactory: the factory of image effects.

namespace ImageProcessLib
{
    public interface INMImageEffectFactory
    {
    }
}
