// Stand-in for the native audio decoder's COM interop (NeAudioPCMLib), which the first commit lacks.
// INeAudioPCMStream: a decoded PCM stream; Read fills the buffer and gives the bytes read (0 at the end).
namespace NeAudioPCMLib
{
    public interface INeAudioPCMStream
    {
        uint Read(byte[] buffer);
    }
}
