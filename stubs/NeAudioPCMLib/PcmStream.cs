// Stand-in for the native audio decoder's COM interop (NeAudioPCMLib), which the first commit lacks.
// PcmStream: a PCM stream of the plain audio decoder. The decoder decodes nothing: a PCM .wav file gives the
// samples of its RIFF data chunk as they are stored (no format is converted); any other file ends at once (Read
// gives 0 bytes). The file is closed when its samples end.
using System;
using System.IO;
using System.Text;

namespace NeAudioPCMLib
{
    internal class PcmStream : NeAudioPCMStream
    {
        private Stream _data;
        private long _left;

        public PcmStream(string fileName)
        {
            var file = File.OpenRead(fileName);
            var reader = new BinaryReader(file);
            string riff = Encoding.ASCII.GetString(reader.ReadBytes(12));
            bool pcm = false;
            if (riff.StartsWith("RIFF") && riff.EndsWith("WAVE"))
            {
                while (file.Length - file.Position >= 8)
                {
                    string id = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    long size = reader.ReadUInt32();
                    if (id == "data" && pcm)
                    {
                        _data = file;
                        _left = size;
                        return;
                    }
                    long next = file.Position + size + (size & 1);
                    if (id == "fmt ")
                    {
                        pcm = reader.ReadInt16() == 1; // WAVE_FORMAT_PCM
                    }
                    file.Position = next;
                }
            }
            file.Dispose();
        }

        public uint Read(byte[] buffer)
        {
            int read = _data == null ? 0 : _data.Read(buffer, 0, (int)Math.Min(buffer.Length, _left));
            _left -= read;
            if (read == 0 && _data != null)
            {
                _data.Dispose();
                _data = null;
            }
            return (uint)read;
        }
    }
}
