// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// NMTranscoderProfileFactoryClass: the older profile factory of the plain engine: it makes an empty profile of
// the type asked for (see Profile).
namespace NMTTranscoderLib
{
    public class NMTranscoderProfileFactoryClass : NMTranscoderProfileFactory
    {
        public INMTranscoderProfile CreateProfile(string profileType, object parameters)
        {
            return new Profile(profileType);
        }
    }
}
