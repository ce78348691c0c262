// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCGenericFileSource: a media source that plays a file, given by its path or as a stream.
using System.Runtime.InteropServices.ComTypes;

namespace NMPlaybackComponentLib
{
    public interface INMPCGenericFileSource : INMPCMediaSource
    {
        void SetFileUri(string path);
        void SetFileStream(IStream stream);
    }
}
