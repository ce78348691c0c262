// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderProfileGeneric: an encoding profile: its general, video and audio property containers.
namespace NMTTranscoderLib
{
    public interface INMTranscoderProfileGeneric
    {
        string Type { get; }
        INMProfilePropertyContainer PropertyContainer { get; }
        INMProfilePropertyContainer get_VideoPropertyContainer(int index);
        INMProfilePropertyContainer get_AudioPropertyContainer(int index);
        void AddAudioStream();
        int CurrentAudioStreamCount { get; }
        int SupportedAudioStreamCount { get; }
        int SupportedVideoStreamCount { get; }
        int SupportedSubpictureStreamCount { get; }
    }
}
