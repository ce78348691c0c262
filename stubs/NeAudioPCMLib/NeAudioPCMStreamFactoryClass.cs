// Stand-in for the native audio decoder's COM interop (NeAudioPCMLib), which the first commit lacks.
// NeAudioPCMStreamFactoryClass: the PCM stream factory of the audio decoder. It opens a file that exists (another
// path fails with "file not found") as a stream of samples in the output format set last: 16 or 24 bits, any rate,
// one channel per bit of the channel mask (another format is refused; 16 bits, 44,100 Hz, stereo until set).
// PcmStream decodes it.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace NeAudioPCMLib
{
    public class NeAudioPCMStreamFactoryClass : NeAudioPCMStreamFactory
    {
        private int _bitsPerSample = 16;
        private int _sampleRate = 44100;
        private int _channels = 2;

        public void SetOutputFormat(int bitsPerSample, int sampleRate, int channelMask)
        {
            int channels = 0;
            for (int mask = channelMask; mask != 0; mask &= mask - 1)
            {
                channels++;
            }
            if ((bitsPerSample != 16 && bitsPerSample != 24) || sampleRate <= 0 || channels == 0)
            {
                throw new ArgumentException("The output format is not supported.");
            }
            _bitsPerSample = bitsPerSample;
            _sampleRate = sampleRate;
            _channels = channels;
        }

        public NeAudioPCMStream GetStreamFromFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new COMException("The file " + fileName + " is not found.", unchecked((int)0x80070002));
            }
            return new PcmStream(fileName, _bitsPerSample, _sampleRate, _channels);
        }
    }
}
