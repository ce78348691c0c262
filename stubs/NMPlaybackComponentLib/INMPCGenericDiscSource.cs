// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCGenericDiscSource: the disc side of a generic media source: disc type and disc path.
namespace NMPlaybackComponentLib
{
    public interface INMPCGenericDiscSource
    {
        void SetDiscType(NMPC_DISC_TYPE discType);
        void SetDiscUri(string uri);
    }
}
