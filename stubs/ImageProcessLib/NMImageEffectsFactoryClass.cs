// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// NMImageEffectsFactoryClass: the coclass of the image effects; the callers create it and use none.

namespace ImageProcessLib
{
    public class NMImageEffectsFactoryClass : INMImageEffectFactory
    {
    }
}
