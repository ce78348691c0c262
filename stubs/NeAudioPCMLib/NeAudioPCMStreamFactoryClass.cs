// Stand-in for the native audio decoder's COM interop (NeAudioPCMLib), which the first commit lacks.
// NeAudioPCMStreamFactoryClass: the PCM stream factory of the plain audio decoder. It opens a file that exists
// (another path fails with "file not found"); it decodes nothing, so the stream it gives holds the samples of a
// PCM .wav file as they are stored, whatever output format is set, and none of any other file (see PcmStream).
using System.IO;
using System.Runtime.InteropServices;

namespace NeAudioPCMLib
{
    public class NeAudioPCMStreamFactoryClass : NeAudioPCMStreamFactory
    {
        public void SetOutputFormat(int bitsPerSample, int sampleRate, int channelMask)
        {
        }

        public NeAudioPCMStream GetStreamFromFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new COMException("The file " + fileName + " is not found.", unchecked((int)0x80070002));
            }
            return new PcmStream(fileName);
        }
    }
}
