// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// NMTranscoderProfileFactoryClass: the older profile factory coclass. Creating it fails like an unregistered class.
namespace NMTTranscoderLib
{
    public class NMTranscoderProfileFactoryClass : NMTranscoderProfileFactory
    {
        public NMTranscoderProfileFactoryClass()
        {
            throw TranscoderNotAvailable.Create();
        }

        public INMTranscoderProfile CreateProfile(string profileType, object parameters)
        {
            throw TranscoderNotAvailable.Create();
        }
    }
}
