// Stand-in for the native audio decoder's COM interop (NeAudioPCMLib), which the first commit lacks.
// NeAudioPCMStream: the coclass interface of a decoded PCM stream.
namespace NeAudioPCMLib
{
    public interface NeAudioPCMStream : INeAudioPCMStream
    {
    }
}
