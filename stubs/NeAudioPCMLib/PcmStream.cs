// Stand-in for the native audio decoder's COM interop (NeAudioPCMLib), which the first commit lacks.
// PcmStream: a PCM stream of the plain audio decoder. The decoder decodes nothing: the stream ends at once (Read
// gives 0 bytes).
namespace NeAudioPCMLib
{
    internal class PcmStream : NeAudioPCMStream
    {
        public uint Read(byte[] buffer)
        {
            return 0;
        }
    }
}
