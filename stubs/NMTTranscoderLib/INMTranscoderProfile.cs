// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderProfile: an encoding profile of the older profile factory; its extensions (audio, video, ...)
// are looked up by id, and it serializes to its type and settings.
namespace NMTTranscoderLib
{
    public interface INMTranscoderProfile
    {
        object GetProfileExtension(string extensionId);
        void Serialize(out string profileType, out string profile);
    }
}
