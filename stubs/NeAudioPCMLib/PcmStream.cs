// Stand-in for the native audio decoder's COM interop (NeAudioPCMLib), which the first commit lacks.
// PcmStream: a PCM stream of the audio decoder. NAudio's wave reader decodes a .wav file (PCM or IEEE float, also as
// WAVE_FORMAT_EXTENSIBLE), NLayer any other file as MPEG audio (layers 1-3); NAudio's managed resampler and channel
// mapping then give the samples in the output format asked for (interleaved, little endian). A .wav in another
// encoding, or a file with no MPEG frame, fails at opening. The file is closed when its samples end.
using System;
using System.IO;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using NLayer;

namespace NeAudioPCMLib
{
    internal class PcmStream : NeAudioPCMStream
    {
        private Stream _file;
        private IWaveProvider _output;

        public PcmStream(string fileName, int bitsPerSample, int sampleRate, int channels)
        {
            _file = File.OpenRead(fileName);
            try
            {
                Open(bitsPerSample, sampleRate, channels);
            }
            catch
            {
                _file.Dispose();
                throw;
            }
        }

        private void Open(int bitsPerSample, int sampleRate, int channels)
        {
            ISampleProvider samples;
            try
            {
                var wave = new WaveFileReader(_file);
                var format = wave.WaveFormat;
                IWaveProvider source = wave;
                if (format.Encoding == WaveFormatEncoding.Extensible)
                {
                    // The sub-format GUID (after 6 bytes of the extension) starts with the plain format tag.
                    var tag = (WaveFormatEncoding)BitConverter.ToUInt16(((WaveFormatExtraData)format).ExtraData, 6);
                    source = new RawSourceWaveStream(wave, WaveFormat.CreateCustomFormat(tag, format.SampleRate, format.Channels, format.AverageBytesPerSecond, format.BlockAlign, format.BitsPerSample));
                }
                samples = source.ToSampleProvider();
            }
            catch (FormatException)
            {
                _file.Position = 0;
                samples = new MpegSamples(new MpegFile(_file));
            }
            // Each output channel takes the input channel of its number, or the first ones again (mono gives both sides).
            samples = new MultiplexingSampleProvider(new[] { samples }, channels);
            if (samples.WaveFormat.SampleRate != sampleRate)
            {
                samples = new WdlResamplingSampleProvider(samples, sampleRate);
            }
            _output = bitsPerSample == 24 ? (IWaveProvider)new SampleToWaveProvider24(samples) : new SampleToWaveProvider16(samples);
        }

        public uint Read(byte[] buffer)
        {
            int read = _file == null ? 0 : _output.Read(buffer, 0, buffer.Length - buffer.Length % _output.WaveFormat.BlockAlign);
            if (read == 0 && _file != null)
            {
                _file.Dispose();
                _file = null;
            }
            return (uint)read;
        }

        private class MpegSamples : ISampleProvider
        {
            private readonly MpegFile _mpeg;

            public MpegSamples(MpegFile mpeg)
            {
                _mpeg = mpeg;
                WaveFormat = WaveFormat.CreateIeeeFloatWaveFormat(mpeg.SampleRate, mpeg.Channels);
            }

            public WaveFormat WaveFormat { get; }

            public int Read(float[] buffer, int offset, int count) => _mpeg.ReadSamples(buffer, offset, count);
        }
    }
}
