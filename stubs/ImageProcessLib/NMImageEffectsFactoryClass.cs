// Stand-in for the native imaging component's COM interop (ImageProcessLib), which the first commit lacks.
// NMImageEffectsFactoryClass: the coclass of the image effects. Creating it fails like an unregistered class.

namespace ImageProcessLib
{
    public class NMImageEffectsFactoryClass : INMImageEffectFactory
    {
        public NMImageEffectsFactoryClass()
        {
            throw ImageProcessNotAvailable.Create();
        }
    }
}
