// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// NMProfileFactoryGenericClass: the profile factory coclass. Creating it fails like an unregistered class.
namespace NMTTranscoderLib
{
    public class NMProfileFactoryGenericClass : NMProfileFactoryGeneric
    {
        public NMProfileFactoryGenericClass()
        {
            throw TranscoderNotAvailable.Create();
        }

        public INMTranscoderProfileGeneric CreateProfileByType(string profileType)
        {
            throw TranscoderNotAvailable.Create();
        }

        public INMTranscoderProfileGeneric CreateProfileByXml(string xmlData)
        {
            throw TranscoderNotAvailable.Create();
        }
    }
}
