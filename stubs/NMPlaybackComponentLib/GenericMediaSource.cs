// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// GenericMediaSource: a media source of the plain playback engine: the file (by path or stream) or the disc
// (by its path; the engine plays every kind of disc alike) it was given.
using System.Runtime.InteropServices.ComTypes;

namespace NMPlaybackComponentLib
{
    internal class GenericMediaSource : INMPCGenericFileSource, INMPCGenericDiscSource
    {
        internal string Path { get; private set; }
        internal IStream Stream { get; private set; }

        public void SetFileUri(string path)
        {
            Path = path;
        }

        public void SetFileStream(IStream stream)
        {
            Stream = stream;
        }

        public void SetDiscType(NMPC_DISC_TYPE discType)
        {
        }

        public void SetDiscUri(string uri)
        {
            Path = uri;
        }
    }
}
