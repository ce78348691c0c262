// Stand-in for the native audio decoder's COM interop (NeAudioPCMLib), which the first commit lacks.
// NeAudioPCMStreamFactoryClass: the PCM stream factory coclass. Creating it fails like an unregistered class.
namespace NeAudioPCMLib
{
    public class NeAudioPCMStreamFactoryClass : NeAudioPCMStreamFactory
    {
        public NeAudioPCMStreamFactoryClass()
        {
            throw AudioDecoderNotAvailable.Create();
        }

        public void SetOutputFormat(int bitsPerSample, int sampleRate, int channelMask)
        {
            throw AudioDecoderNotAvailable.Create();
        }

        public NeAudioPCMStream GetStreamFromFile(string fileName)
        {
            throw AudioDecoderNotAvailable.Create();
        }
    }
}
