// Stand-in for the native audio decoder's COM interop (NeAudioPCMLib), which the first commit lacks.
// INeAudioPCMStreamFactory: opens an audio file as a PCM stream in the chosen output format.
namespace NeAudioPCMLib
{
    public interface INeAudioPCMStreamFactory
    {
        void SetOutputFormat(int bitsPerSample, int sampleRate, int channelMask);
        NeAudioPCMStream GetStreamFromFile(string fileName);
    }
}
